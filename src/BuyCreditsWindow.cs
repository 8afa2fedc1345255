/*
 * In-app purchase dialog for three credit packs: each time it is enabled it fills the price labels
 * from the billing plugin, and each frame it handles Escape or a click raycast from the GUI camera
 * onto the buy or cancel buttons. Closing hands input back to the shop by setting
 * shopManager.buttonsActive before the window deactivates itself.
 */
using UnityEngine;

public class BuyCreditsWindow : MonoBehaviour {
	
	private bool havePrices = false;
	
	[SerializeField] private Camera camGui;
	[SerializeField] private GameObject buttonBuy100;
	[SerializeField] private GameObject buttonBuy300;
	[SerializeField] private GameObject buttonBuy500;
	[SerializeField] private GameObject buttonCancel;
	
	[SerializeField] private TextMesh price100;
	[SerializeField] private TextMesh price300;
	[SerializeField] private TextMesh price500;
	
	[SerializeField] private ShopManager shopManager;
	
	void OnEnable(){
		if (!havePrices){
			try{
				price100.text = InAppBilling.GetProductPrice("coins_pack");
				price300.text = InAppBilling.GetProductPrice("coins_pack_300");
				price500.text = InAppBilling.GetProductPrice("coins_pack_500");
				// Prices count as loaded only when all three came back non-empty; otherwise the
				// next enable queries them again.
				if (price100.text != string.Empty &&
					price300.text != string.Empty &&
					price500.text != string.Empty){
					havePrices = true;
					}
			}catch{
				price100.text = "error";
				price300.text = "error";
				price500.text = "error";
				havePrices = false;
			}
		}
	}
	
	void Update () {
		// GetKey stays true while the key is held, but the window deactivates on the first frame,
		// so this runs once.
		if (Input.GetKey(KeyCode.Escape)){
			shopManager.buttonsActive = true;
			gameObject.SetActive(false);
		}else
		if (Input.GetMouseButtonDown(0)){
			Ray ray = camGui.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)){
				GameObject obj = hit.transform.gameObject;
				// This only starts the purchase and logs the click; the window stays open.
				if (obj == buttonBuy100){
					InAppBilling.BuyItem("coins_pack");
					Statistics.SendEvent("In-app purchases", "100k", "Click");
				}else if (obj == buttonBuy300){
					InAppBilling.BuyItem("coins_pack_300");
					Statistics.SendEvent("In-app purchases", "300k", "Click");
				}else if (obj == buttonBuy500){
					InAppBilling.BuyItem("coins_pack_500");
					Statistics.SendEvent("In-app purchases", "500k", "Click");
				}else if (obj == buttonCancel){
					shopManager.buttonsActive = true;
					gameObject.SetActive(false);
				}
			}
		}
	}
}
