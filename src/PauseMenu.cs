/*
 * Pauses the game with a back or continue menu. Show sets the time scale to zero, and Hide starts
 * a countdown measured in real time. Update then restores the saved time scale and gives control
 * back to the character once the countdown has run its full length.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	[SerializeField]
	private Transform buttonBack;
	
	[SerializeField]
	private Transform buttonContinue;

	[SerializeField]
	private GameObject tapButtonsObj;

	[SerializeField]
	private Camera guiCam;

	[SerializeField]
	private Start321Counter startCounter;
	
	private bool isWorking;
	
	private bool touchBack;

	private bool touchContinue;

	private bool counterRunning = false;

	float counterTimeStart;

	float counterTotalDelta;
	
	private CharacterControl ccs;
	
	/// <summary>
	/// Time scale in effect before the pause; Update restores it when the countdown ends.
	/// </summary>
	private float prevTimeScale = 1.0f;
	private float prevFixedDeltaTime = 0.01f;
	
	[SerializeField]
	private string startSceneName;
	
	[SerializeField]
	private IPhonePauseButton iPhonePause;

	private void Awake () {
		ccs = (CharacterControl)FindObjectOfType(typeof(CharacterControl));
	}

	public void Show () {
	
		
		// Values are saved only while time is running, so calling Show again during a pause does
		// not save a zero scale.
		if (Time.timeScale > 0.0f) {
			prevFixedDeltaTime = Time.fixedDeltaTime;
			prevTimeScale = Time.timeScale;

		}
		
		Time.timeScale = 0;
		
		
		isWorking = true;

		touchBack = false;
		touchContinue = false;
		
		counterRunning = false;

		// Countdown length is one step's full duration times (number of strings − 1). For example,
		// steps of 0.5+0.2+0.2+0.1 = 1.0 s with four strings give 3.0 s.
		counterTotalDelta = (startCounter.stayTime + startCounter.fadeInTime + startCounter.fadeOutTime + startCounter.afterFadeTime) *
				(startCounter.strCounters.Length - 1);
		
		gameObject.SetActive(true);

		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
			r.enabled = true;
				}

	}
	
	private void Hide () {

		// Tap buttons come back only for the tap scheme, before the countdown starts.
		if (OptionsContainer.control == OptionsContainer.Controls.TouchControlTap) {
			tapButtonsObj.SetActive (true);
		}
		
		isWorking = false;

		startCounter.gameObject.SetActive(true);
		startCounter.Begin ();
		counterRunning = true;
		
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
			r.enabled = false;
		}

		// Real time is used because timeScale is still zero, so scaled time would not advance.
		counterTimeStart = Time.realtimeSinceStartup;
	
	}

	private void Update () {
		// Deactivating the object at the end stops further Update calls, which ends the countdown.
		if (counterRunning && (Time.realtimeSinceStartup - counterTimeStart >= counterTotalDelta)) {
			((CharacterControl)FindObjectOfType (typeof(CharacterControl))).controlState = CharacterControl.ControlState.MainGame;
			Time.timeScale = prevTimeScale;
			ccs.UnmuteEngine ();
			gameObject.SetActive (false);
		}
	}

	private void OnGUI () {
		if (isWorking) {
			Event e = Event.current;
			if (e.isMouse) {
				// A press marks the button under the pointer, and a release acts only if it lands
				// on that same marked button.
				if (e.type == EventType.MouseDown) {


					Bounds bBack = buttonBack.renderer.bounds;
					Bounds bContinue = buttonContinue.renderer.bounds;
					
					// GUI event y counts from the top of the screen, so it is flipped to the
					// bottom-origin screen space that ScreenPointToRay expects.
					Ray rtest = guiCam.ScreenPointToRay(new Vector3(e.mousePosition.x , Screen.height - e.mousePosition.y , 0));



					if (bBack.IntersectRay(rtest)) {
						touchBack = true;
					}
					else if (bContinue.IntersectRay(rtest))
						touchContinue = true;
				}
				else if (e.type == EventType.MouseUp) {

					Bounds bBack = buttonBack.renderer.bounds;
					Bounds bContinue = buttonContinue.renderer.bounds;
					
					Ray rtest = guiCam.ScreenPointToRay(new Vector3(e.mousePosition.x , Screen.height- e.mousePosition.y ,  0));

					if (bBack.IntersectRay(rtest) && touchBack) {
						
						// Time scale is static and outlives the scene load, so it is reset before
						// loading the start scene.
						Time.timeScale = 1;
						Application.LoadLevel (startSceneName);
					}
					else if (bContinue.IntersectRay(rtest) && touchContinue) {
						Hide();
					}
					else {
						// A release anywhere else cancels the press, so the user must press again.
						touchBack = false;
						touchContinue = false;
					}
					
				}
			}
		}
	}


}
