/*
 * Saves the screen as a numbered PNG in the folder above Application.dataPath each time K is
 * pressed.
 */
using UnityEngine;
using System.Collections;

public class ScreenShot : MonoBehaviour {
	
	
	private int count;
	void Update() {
		if (Input.GetKeyDown("k")) {
			StartCoroutine(ScreenshotEncode());
		}
   	}
	
	private IEnumerator ScreenshotEncode() {
		// ReadPixels must read a fully rendered frame, so the capture waits for the end of the
		// frame.
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();   
 
		yield return 0;  
		 
		byte[] bytes = texture.EncodeToPNG();
		System.IO.File.WriteAllBytes(Application.dataPath + "/../testscreen-" + count + ".png", bytes);
		
		count++;
		
		DestroyObject(texture);
	}
}
