/*
 * Start-up scene: sets the gyro flag, loads saved options and volume, applies the volume,
 * activates the chosen controls, then after 3 seconds loads the scene named in nextScene.
 */
using UnityEngine;

public class InitScene : MonoBehaviour {

    [SerializeField]
    private string nextScene;

	// Use this for initialization
	void Start () 
    {
		OptionsContainer.GetControl(); 

        // This is set before LoadOptions runs, so it acts as the starting value.
        OptionsContainer.gyro = true;
        OptionsContainer.LoadOptions();
        OptionsContainer.LoadVolumeOptions();
        OptionsContainer.ApplyVolumeSettingsInScene();
        OptionsContainer.ActivateNewControls();

		// Invoke finds LoadNextScene by its name string, so renaming that method breaks scene
		// loading without any compile error.
		Invoke("LoadNextScene", 3);
	}

    private void OsCommand(string command)
    {
        System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo("su", command);

        procStartInfo.UseShellExecute = false;
        System.Diagnostics.Process proc = new System.Diagnostics.Process();
        proc.StartInfo = procStartInfo;
        proc.Start();
        proc.WaitForExit();
    }

	void LoadNextScene()
	{
		Application.LoadLevel(nextScene);
	}
}
