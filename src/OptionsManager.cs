/*
 * Runs the options screen while it is shown. Each frame a ray is cast from the GUI camera through
 * the mouse to find which listed ButtonScript is under the cursor, and a mouse release acts on
 * that button. Clicks pick a control scheme, toggle the tutorial, or start a Facebook login or
 * logout. The chosen scheme's button is tinted with the active colour. A pending-login flag,
 * cleared only by LoginCallback, blocks repeated login requests. Show and Hide switch the menus
 * and the optionsOn flag, which Update checks before doing anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsManager : MonoBehaviour
{

	[SerializeField]
	GameObject optionsMenu;
	[SerializeField]
	GameObject mainMenu;
	[SerializeField]
	float speed;
	[SerializeField]
	Camera camGui;
	[SerializeField]
	Color activeCol;
	[SerializeField]
	Color disabledCol;
	
	[SerializeField]
	ButtonScript controlKeyboard;
	[SerializeField]
	ButtonScript controlTouch;
	[SerializeField]
	ButtonScript controlTouchTap;
	[SerializeField]
	ButtonScript controlSegment;
	[SerializeField]
	ButtonScript controlCamera;
	[SerializeField]
	ButtonScript tutorialSwitch;
	[SerializeField]
	ButtonScript fbLogin;
	[SerializeField]
	ButtonScript buttonBack;

	[SerializeField]
	TextMesh txtFBstate;
	TextMesh txtTutSwitch;

	bool optionsOn = false;

	/// <summary>
	/// Button under the cursor on the last raycast, or null; ProcessClick reads it to decide which
	/// action to take.
	/// </summary>
	ButtonScript prevFocused;
	Color prevColor;

	/// <summary>
	/// Maps each control scheme to its button, so the highlight can be redrawn by comparing each
	/// key with OptionsContainer.control.
	/// </summary>
	Dictionary<OptionsContainer.Controls, ButtonScript> controlButtons;

	//To prevent user from sending Login request many times while unity is chilling to connect to FB
	bool fbLogUserInProcess = false;
	// Use this for initialization
	void Start()
	{

		OptionsContainer.ApplyVolumeSettingsInScene();

		// The label names the action the button will take, so a logged-in user sees "Log out".
		if (FB.IsLoggedIn) {
			txtFBstate.text = "Log out";
		} else {
			txtFBstate.text = "Log in";
		}

		txtTutSwitch = (TextMesh)tutorialSwitch.GetComponentInChildren (typeof(TextMesh));
		txtTutSwitch.text = OptionsContainer.showTutorial ? "ON" : "OFF";

		// The keys must match the schemes that ProcessClick picks for each button, or the highlight
		// will not follow the chosen scheme.
		controlButtons = new Dictionary<OptionsContainer.Controls, ButtonScript> ();

		// Dictionary.Add throws on a repeated key, so each scheme may appear only once.
		controlButtons.Add (OptionsContainer.Controls.KeyboardControl, controlKeyboard);
		controlButtons.Add (OptionsContainer.Controls.TouchControl, controlTouch);
		controlButtons.Add (OptionsContainer.Controls.SegmentControl, controlSegment);
		controlButtons.Add (OptionsContainer.Controls.CameraControl, controlCamera);
		controlButtons.Add(OptionsContainer.Controls.TouchControlTap, controlTouchTap);

		// Every button is greyed first, and only the one matching the stored scheme is tinted
		// active.
		foreach (KeyValuePair<OptionsContainer.Controls, ButtonScript> pair in controlButtons) {

			pair.Value.SetColor (disabledCol);

			if (pair.Key == OptionsContainer.control) {
				pair.Value.SetColor (activeCol);
			}

		}

			
		// The menu starts hidden; Show must be called to open it.
		optionsMenu.SetActive (false);
		optionsOn = false;
	}
	
	// Update is called once per frame
	void Update()
	{

		if (optionsOn) {


			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Hide ();
			}
					 

			// The ray comes from the GUI camera, so only colliders that camera sees are hit.
			Ray ray = camGui.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit))
			{
				
				ButtonScript currentButton = hit.transform.gameObject.GetComponent<ButtonScript>();

				// Hits on any other object, or on an object without a ButtonScript, are treated
				// like a miss and clear the focus.
				if (currentButton != null && currentButton.IsIn(controlKeyboard, controlCamera, controlSegment, controlTouch, controlTouchTap, tutorialSwitch, fbLogin, buttonBack)) {

					//Little costyl', cannot make previous and current colors different
					//(because of constant mouse hovering, probably should check for mouse movements, not sure)
					if (prevFocused != null) {
						// The old focus is dropped before the new one is set, so only one button
						// has focus at a time.
						prevFocused.hasFocus = false;
					} else {
						prevColor = currentButton.GetColor ();
					}

					prevFocused = currentButton;
					prevFocused.hasFocus = true;

					// The action fires on release, not on press, and only while the cursor is
					// still over a listed button.
					if (Input.GetMouseButtonUp(0))
						ProcessClick ();

				} else if (prevFocused != null) {
					prevFocused.hasFocus = false;
					prevFocused = null;
				}



			}
			else if (prevFocused != null) {
				prevFocused.hasFocus = false;
				prevFocused = null;
			}
		}
	}

	void ProcessClick() {
				
		if (prevFocused.IsIn (controlKeyboard, controlCamera, controlSegment, controlTouch, controlTouchTap)) {

			// The IsIn guard limits prevFocused to the five scheme buttons, so the last fallback
			// of the chain can only be controlCamera.
			OptionsContainer.SetControl (prevFocused == controlKeyboard ? OptionsContainer.Controls.KeyboardControl : 
				prevFocused == controlTouch ? OptionsContainer.Controls.TouchControl : prevFocused == controlTouchTap ? OptionsContainer.Controls.TouchControlTap : prevFocused == controlSegment ? OptionsContainer.Controls.SegmentControl : OptionsContainer.Controls.CameraControl);
			OptionsContainer.ActivateNewControls ();

			// The highlights are recoloured after SetControl, so they show whatever scheme
			// OptionsContainer now holds.
			foreach (KeyValuePair<OptionsContainer.Controls, ButtonScript> pair in controlButtons) {

				if (pair.Key == OptionsContainer.control) {
					pair.Value.SetColor (activeCol);
				} else {
					pair.Value.SetColor (disabledCol);
				}

			}
		}

		else if (prevFocused == tutorialSwitch) {
			OptionsContainer.showTutorial = !OptionsContainer.showTutorial;
			// The toggle is saved at once, and the label is then updated from the stored value.
			OptionsContainer.SaveOptions ();
			txtTutSwitch.text = OptionsContainer.showTutorial ? "ON" : "OFF";
		} else if (prevFocused == fbLogin) {

			Debug.Log("Is FB initialized? : " + FacebookCommunication.isInit.ToString());
			Debug.Log("LogIn/Out button pressed, already login in process? : " + fbLogUserInProcess.ToString());
			// Clicks are ignored while a login is pending or before FacebookCommunication reports
			// that it is initialised.
			if (!fbLogUserInProcess && FacebookCommunication.isInit) {
				if (FB.IsLoggedIn) {
					// On logout the label changes right away, since no callback is passed to
					// FB.Logout.
					txtFBstate.text = "Log in";
					FB.Logout ();
				} else {
					// The flag is set before the request, so any click that arrives before
					// LoginCallback runs is ignored.
					fbLogUserInProcess = true;
					FB.Login("publish_actions", LoginCallback);
				}

			}
		} else if (prevFocused == buttonBack) {
			Hide ();
		}


	}

	public void Show() {
		optionsMenu.SetActive (true);
		optionsOn = true;
	}

	void Hide() {
		// Hiding brings the main menu back, while Show turns on only the options menu.
		mainMenu.SetActive (true);
		optionsMenu.SetActive (false);
		optionsOn = false;
	}

	void LoginCallback(FBResult result) {
		Debug.Log ("Login callback result: " + (string.IsNullOrEmpty (result.Error) ? "ok" : result.Error));
		
		// The flag is cleared whatever the result, so a failed login can be tried again.
		fbLogUserInProcess = false;

		// The label follows the actual login state, not the callback's error text.
		if (!FB.IsLoggedIn) {		

			txtFBstate.text = "Log in";

		} else {
			txtFBstate.text = "Log out";
		}
	}
}
