/*
 * F9 toggles continuous capture and Q takes single shots, spaced at least deltaTime apart in real
 * time.
 */
using System.IO;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour {
    public string path = @"C:\Screenshots\";
    public float deltaTime = 0f;
 
    private int screenshotCount = 0;
    private bool takeShots = false;
    private float lastShotTime = 0;
 
    void Update() {
        if (Input.GetKeyDown(KeyCode.F9)) {
            takeShots = !takeShots;
        }
 
        if (takeShots || Input.GetKeyDown(KeyCode.Q)) {
            if ((Time.realtimeSinceStartup - lastShotTime) > deltaTime) {
                lastShotTime = Time.realtimeSinceStartup;
                string filename;
                // Picks the first number with no existing file: if screenshot1 and screenshot2
                // exist, it writes screenshot3.
                do {
                    screenshotCount++;
                    filename = path + "screenshot" + screenshotCount + ".png";
                } while (File.Exists(filename));
                Application.CaptureScreenshot(filename);
            }
        }
    }
}
