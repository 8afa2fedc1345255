/*
 * Runs the main menu. Each frame it eases the main camera toward a target position. Until Start is
 * chosen, it raycasts the mouse from the GUI camera to highlight one of seven menu buttons. A
 * click counts only when the press and the release both land on the same highlighted button.
 * ProcessClick then switches panels, sets the camera target or opens a link, and MoveCameraBack
 * lets other menus send the camera home.
 */
using UnityEngine;

public class StartManager : MonoBehaviour {
	
	[SerializeField] GameObject mainMenu;
	[SerializeField] GameObject stageSelectWindow;
	[SerializeField] ButtonScript buttonStart;
	[SerializeField] ButtonScript buttonOptions;
	[SerializeField] ButtonScript buttonShop;
	[SerializeField] ButtonScript buttonAchievements;
	[SerializeField] ButtonScript buttonQuit;
	[SerializeField] ButtonScript buttonLinkFB;
	[SerializeField] ButtonScript buttonLinkVK;
	[SerializeField] Camera camGui;
	[SerializeField] Transform mainCam;
	[SerializeField] GameObject optManagerGO;
	[SerializeField] OptionsManager optManager;
	[SerializeField] ShopManager shopManager;
	[SerializeField] AchievementsMenu achievementsMenu;
	[SerializeField] float damp = 0.01f;
	[SerializeField] Vector3 defaultMainCamPos;
	[SerializeField] Vector3 shopMainCamPos;
	[SerializeField] Vector3 achievementsCamPos;
	[SerializeField] Color colorFocused;
	
	Vector3 currentMainCamPos;
	
	ButtonScript prevFocused;
	ButtonScript prevPressedDown;
	
	/// <summary>
	/// Once true, hover and click handling stop; nothing in this class sets it back to false.
	/// </summary>
	public bool startPressed = false;
	
	void Start() {
		StatisticsViewManager.SetView(StatisticsViewManager.View.MainMenu);
		currentMainCamPos = defaultMainCamPos;
	}
	
	void Update() {
		UpdateMainCamPosition();
		
		if (!startPressed) {
			
			Ray ray = camGui.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit)) {
				ButtonScript focused = hit.transform.gameObject.GetComponent<ButtonScript>();
				// Hits on objects that are not one of these buttons clear the highlight, just as a
				// miss does.
				if (focused != null && Helper.IsIn(focused, buttonStart, buttonOptions, buttonShop, buttonAchievements, buttonQuit, buttonLinkFB, buttonLinkVK)) {
					// de-highlighting
					if (prevFocused != null)
						prevFocused.hasFocus = false;
					
					// highlighting
					prevFocused = focused;
					prevFocused.hasFocus = true;
					
					// checking if user clicked
					if (Input.GetMouseButtonDown(0)) {
						// Remembers the button the press began on, so releasing over a different
						// button does not click.
						prevPressedDown = prevFocused;
					} 
					
					if (Input.GetMouseButtonUp(0) && prevPressedDown == prevFocused)
						ProcessClick();
				}
				else {
					if (prevFocused != null) {
						prevFocused.hasFocus = false;
						prevFocused = null;
					}
				}
			}
			else {
				if (prevFocused != null) {
					prevFocused.hasFocus = false;
					prevFocused = null;
				}
			}
		}
	}
	
	void UpdateMainCamPosition() {
		// Frame-rate independent easing: damp is the fraction of the gap left after one second, so
		// 0.01 closes about 99% per second, and at 60 fps each frame moves about 7.4%.
		mainCam.position = Vector3.Lerp(mainCam.position, currentMainCamPos, 1.0f - Mathf.Pow(damp, Time.deltaTime));
	}
	
	public void MoveCameraBack() {
		currentMainCamPos = defaultMainCamPos;
	}
	
	void ProcessClick() {
		if (prevFocused == buttonQuit) {
			// Quit loads a different scene instead when a stored flag is still 0 and more than 600
			// real seconds have passed since startup.
			if (PlayerPrefs.GetInt("AskedForReview", 0) == 0 && Time.realtimeSinceStartup > 600) {
				Application.LoadLevel("Review");
			}
			else
				Application.Quit();
		}
		if (prevFocused == buttonStart) {
			stageSelectWindow.SetActive(true);
			mainMenu.SetActive(false);
			startPressed = true;
			
		}
		if (prevFocused == buttonOptions) {
			currentMainCamPos = defaultMainCamPos;
			StatisticsViewManager.SetView(StatisticsViewManager.View.Options);
			mainMenu.SetActive(false);
			optManager.Show();
		}
		if (prevFocused == buttonShop) {
			currentMainCamPos = shopMainCamPos;
			shopManager.shopActive = true;
			shopManager.Show();
			StatisticsViewManager.SetView(StatisticsViewManager.View.Shop);
			
			// shopActive was just set to true, so this picks shopMainCamPos unless Show cleared
			// the flag.
			currentMainCamPos = shopManager.shopActive?shopMainCamPos:defaultMainCamPos;
			mainMenu.SetActive(false);
		}
		if (prevFocused == buttonAchievements) {
			currentMainCamPos = achievementsCamPos;
			achievementsMenu.Show();
			mainMenu.SetActive(false);
			
		}
		if (prevFocused == buttonLinkFB)
			Application.OpenURL("https://facebook.com/ExampleRacer");
		if (prevFocused == buttonLinkVK)
			Application.OpenURL("https://www.vk.com/exampleRacer");
	}
}
