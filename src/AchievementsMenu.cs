using UnityEngine;
using System.Text;

/// <summary>
/// Lists every achievement as earned or not. Back or Escape goes back to the main menu, like the
/// other menus.
/// </summary>
public class AchievementsMenu : MonoBehaviour {
	[SerializeField] private GameObject achievementsMenu;
	[SerializeField] private GameObject mainMenu;
	[SerializeField] private Camera camGui;
	[SerializeField] private ButtonScript buttonBack;
	[SerializeField] private TextMesh txtList;

	private bool menuOn = false;

	public void Show(){
		StringBuilder sb = new StringBuilder();
		foreach (AchievementManager.Achievement a in AchievementManager.achievements){
			sb.AppendLine(a.title + (a.IsEarned() ? " - earned" : " - not earned"));
		}
		txtList.text = sb.ToString().TrimEnd();
		achievementsMenu.SetActive(true);
		menuOn = true;
	}

	void Hide(){
		((StartManager)FindObjectOfType(typeof(StartManager))).MoveCameraBack();
		StatisticsViewManager.SetView(StatisticsViewManager.View.MainMenu);
		buttonBack.hasFocus = false;
		mainMenu.SetActive(true);
		achievementsMenu.SetActive(false);
		menuOn = false;
	}

	void Update(){
		if (menuOn){
			if (Input.GetKeyDown(KeyCode.Escape)){
				Hide();
				return;
			}
			RaycastHit hit;
			// A click counts on release over Back, as in the options menu.
			buttonBack.hasFocus = Physics.Raycast(camGui.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform == buttonBack.transform;
			if (buttonBack.hasFocus && Input.GetMouseButtonUp(0)){
				Hide();
			}
		}
	}
}
