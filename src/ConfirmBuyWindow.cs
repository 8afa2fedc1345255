/*
 * Yes/No confirmation dialog for spending credits on a body, wheel, bonus upgrade or level, chosen
 * by type, with the item index num and the price cost set by the caller before enabling it. Each
 * frame it raycasts from the GUI camera to move hover focus between the two buttons and acts on
 * mouse release. Yes deducts credits, records ownership, saves, refreshes ShopManager or
 * LevelSelectionMenu and closes; No just returns control to whichever menu opened it.
 */
using UnityEngine;

public class ConfirmBuyWindow : MonoBehaviour {
	public int type = 0;//0-body 1-wheels 2-bonus 3-level
	public int num;
	public int cost;
	
	[SerializeField] private Camera camGui;
	[SerializeField] private ButtonScript buttonYes;
	[SerializeField] private ButtonScript buttonNo;
	
	private ButtonScript prevFocused = null;
	
	[SerializeField] private ShopManager shopManager;
	[SerializeField] private LevelSelectionMenu levelSelectMenu;
	
	private BonusesContainer bc;
	private BolidePartsContainer bpc;
	private int[] bodyReverseInd, wheelReverseInd;
	
	/// <summary>
	/// Builds inverse lookups of the display orders; for example, bodyOrder {2,0,1} gives
	/// bodyReverseInd {1,2,0}. Each order must be a permutation of 0..n-1, or the indexing fails.
	/// </summary>
	void Awake(){
		bpc = (BolidePartsContainer)FindObjectOfType(typeof(BolidePartsContainer));
		bodyReverseInd = new int[bpc.bodyOrder.Length];
		wheelReverseInd = new int[bpc.wheelOrder.Length];
		for (int i = 0; i < bpc.bodyOrder.Length; i++){
			bodyReverseInd[bpc.bodyOrder[i]] = i;
		}
		for (int i = 0; i < bpc.wheelOrder.Length; i++){
			wheelReverseInd[bpc.wheelOrder[i]] = i;
		}
	}
	
	void Update () {
		if (bc == null)
			bc = (BonusesContainer)FindObjectOfType(typeof(BonusesContainer));
		Ray ray = camGui.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)){
			ButtonScript buttonScr = hit.transform.gameObject.GetComponent<ButtonScript>();
			// A hit on anything other than the two buttons leaves the last focus as it is; only a
			// miss clears it.
			if (buttonScr != null && buttonScr.IsIn(buttonYes, buttonNo)){
				if (prevFocused != null)
					prevFocused.hasFocus = false;
				prevFocused = buttonScr;
				prevFocused.hasFocus = true;
				if (Input.GetMouseButtonUp(0)){
					if (buttonScr == buttonNo){
						if (type.IsIn(0, 1, 2)){
							shopManager.buttonsActive = true;
						}else if (type == 3){
							levelSelectMenu.controlsOn = true;
						}
						gameObject.SetActive(false);
					}
					if (buttonScr == buttonYes){
						switch (type){
							case 0:
								OptionsContainer.bodyOwned[num] = true;
								OptionsContainer.credits -= cost;
								OptionsContainer.SaveOptions();
								// The saved body choice is a display position, so the owned part
								// index is mapped back through the inverse table before
								// GetInfoFromPlayerPrefs reads it.
								PlayerPrefs.SetInt("Body", bodyReverseInd[num]);
								shopManager.GetInfoFromPlayerPrefs();
								shopManager.SelectPart();
								shopManager.UpdateSpeedLiveMoneyTexts();
								shopManager.UpdatePriceBuySelectWindow();
								Statistics.SendEvent("Shop", "Buy", "Body " + num);
								shopManager.buttonsActive = true;
								gameObject.SetActive(false);
							break;
							case 1:
								OptionsContainer.wheelOwned[num] = true;
								OptionsContainer.credits -= cost;
								OptionsContainer.SaveOptions();
								PlayerPrefs.SetInt("Wheel", wheelReverseInd[num]);
								shopManager.GetInfoFromPlayerPrefs();
								shopManager.SelectPart();
								shopManager.UpdateSpeedLiveMoneyTexts();
								shopManager.UpdatePriceBuySelectWindow();
								Statistics.SendEvent("Shop", "Buy", "Wheel " + num);
								shopManager.buttonsActive = true;
								gameObject.SetActive(false);
							break;
							case 2:
								// Raises the bonus tier by one; the statistics label below reads
								// the tier again after LoadOptions, so it reports the new tier.
								bc.SetUpgradeValue(num, bc.GetUpgradeValue(num)+1);
								OptionsContainer.credits -= cost;
								OptionsContainer.SaveOptions();
								shopManager.GetInfoFromPlayerPrefs();
								shopManager.SelectPart();
								shopManager.UpdateSpeedLiveMoneyTexts();
								OptionsContainer.LoadOptions();
								shopManager.UpdateUpgradeModel(num);
								shopManager.UpdatePriceBuySelectWindow();
								Statistics.SendEvent("Shop", "Buy", "Bonus " + BonusesContainer.bonusName[num] + " " + bc.GetUpgradeValue(num));
								shopManager.buttonsActive = true;
								gameObject.SetActive(false);
							break;
							case 3:
								OptionsContainer.credits -= cost;
								// Marks the level as bought under a per-level PlayerPrefs key
								// before saving and starting it.
								PlayerPrefs.SetInt("level" + num, 1);
								OptionsContainer.SaveOptions();
								OptionsContainer.LoadOptions();
								levelSelectMenu.UpdateInfoAndStart(num);
								Statistics.SendEvent("Shop", "Buy", "Level " + num);
								gameObject.SetActive(false);
							break;
						}
					}
				}
			}
		}else{
			if (prevFocused != null){
				prevFocused.hasFocus = false;
				prevFocused = null;
			}
		}
	}
}
