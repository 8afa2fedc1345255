/*
 * Runs the shop screen, where the player browses and equips car bodies and wheels, buys upgrades
 * and buys credit packs. Update casts a ray from the GUI camera under the mouse, highlights
 * buttons and acts on clicks according to the active tab in cursorPos. Body and wheel are tracked
 * as positions in bpc.bodyOrder and bpc.wheelOrder: the current* fields hold what is being browsed
 * and the possible* fields hold what is equipped and saved to PlayerPrefs. Start must run before
 * Show or Update, because it finds the containers and loads the saved positions. Credit pack
 * prices are fetched on a worker thread through JNI, and the result reaches the UI only through
 * flags that Update polls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;

public class ShopManager : MonoBehaviour
{
	#region public SerializeField fields

	/// <summary>
	/// Camera from which the mouse ray is cast in Update to find which button is under the pointer.
	/// </summary>
	[SerializeField]
	private Camera camGui;

	[SerializeField]
	private GameObject mainMenu;

	[SerializeField]
	private GameObject shopContainer;

	[SerializeField]
	private GameObject modelHolder;

	[SerializeField]
	private GameObject creditsModel;

	[SerializeField]
	public ConsumptionWarning consumptionObj;

	/// <summary>
	/// Deactivated by ShowUpgradesElements and reactivated by HideUpgradesElements.
	/// </summary>
	[SerializeField]
	private GameObject[] objsDisableOnUpgrades;

	[SerializeField]
	private Transform bodyParentTransform;

	[SerializeField]
	private Transform wheelParentTransform;

	[SerializeField]
	private Transform upgrHolderTransform;

	[SerializeField]
	private Transform creditsBoxTransform;

	/// <summary>
	/// Local position of the credits box while the shop is shown; Show applies it and Hide applies
	/// creditsHidePos.
	/// </summary>
	[SerializeField]
	private Vector3 creditsShowPos;
	
	[SerializeField]
	private Vector3 creditsHidePos;

	[SerializeField]
	private Transform buttonBack;

	[SerializeField]
	private Transform buttonLeft;

	[SerializeField]
	private Transform buttonRight;

	[SerializeField]
	private Transform buttonBody;

	[SerializeField]
	private Transform buttonWheel;

	[SerializeField]
	private Transform buttonUpgrade;

	[SerializeField]
	private Transform buttonCreds;

	[SerializeField]
	private Transform buttonBuy;

	[SerializeField]
	private Transform buttonSelect;

	[SerializeField]
	private Transform buttonBuyCreds;

	[SerializeField]
	private Transform buttonDescription;

	/// <summary>
	/// Renderers of the four bottom tab buttons; UpdateCursorPosition swaps their first material to
	/// mark the active tab.
	/// </summary>
	[SerializeField]
	private Renderer renderBody;

	[SerializeField]
	private Renderer renderWheel;

	[SerializeField]
	private Renderer renderUpgrade;

	[SerializeField]
	private Renderer renderCreds;

	/// <summary>
	/// Built in Start to map each tab to its button renderer, so UpdateCursorPosition can look up
	/// the active one.
	/// </summary>
	private Dictionary<CursorPosition, Renderer> renders;

	[SerializeField]
	private Material matEnabled;

	[SerializeField]
	private Material matDisabled;

	[SerializeField]
	private Transform cursor;

	[SerializeField]
	private UpgradeBar upgradeBar;

	[SerializeField]
	private TextMesh txtPartIndex;

	[SerializeField]
	private TextMesh txtMoney;

	[SerializeField]
	private TextMesh txtHighscore;

	[SerializeField]
	private TextMesh txtPrice;

	[SerializeField]
	private TextMesh txtUpgradeDescription;

	/// <summary>
	/// Bars whose x scale is a stat divided by 10; the delta bars show the difference between the
	/// browsed part and the equipped part.
	/// </summary>
	[SerializeField]
	private Transform totalAcceleration;

	[SerializeField]
	private Transform totalLive;

	[SerializeField]
	private Transform deltaAcceleration;

	[SerializeField]
	private Transform deltaLive;
	/// <summary>
	/// Looked up in Start and tinted green or red by UpdateSpeedLiveMoneyTexts.
	/// </summary>
	private Renderer rendererDeltaSpeed;
	private Renderer rendererDeltaLive;

	[SerializeField]
	private GameObject upgradesWindowObj;

	[SerializeField]
	private GameObject notEnoughMoneyObj;

	[SerializeField]
	private GameObject confirmWindowObj;

	[SerializeField]
	private GameObject buyCreditsWindowObj;

	[SerializeField]
	private GameObject bonusDescriptionObj;
	/// <summary>
	/// Taken from confirmWindowObj in Start; TryPurchase fills in its type, num and cost before it
	/// opens the window.
	/// </summary>
	private ConfirmBuyWindow confirmBuyScript;

	[SerializeField]
	private GameObject priceBuyWindow;

	[SerializeField]
	private GameObject selectWindow;

	[SerializeField]
	private GameObject emptyWindow;

	[SerializeField]
	private GameObject emptyWindowUpgrades;

	#endregion public SerializeField fields

	#region public

	/// <summary>
	/// Update handles input only while this and buttonsActive are both true; Back and Escape clear
	/// it.
	/// </summary>
	public bool shopActive;
	
	#endregion public
	
	#region private
	
	/// <summary>
	/// Active shop tab; it decides what the left, right, buy and select buttons act on.
	/// </summary>
	enum CursorPosition {
		Body,
		Wheel,
		Upgrades,
		Credits
	}
	
	/// <summary>
	/// Browse position in bpc.bodyOrder, not a part index; bpc.bodyOrder[currentBodyIndex] is the
	/// index into bodyParts and bodyOwned.
	/// </summary>
	private int currentBodyIndex;
	private int currentWheelIndex;
	private int currentCreditsPack;
	/// <summary>
	/// Position of the equipped body. Leaving a tab or the shop copies it back into
	/// currentBodyIndex, so browsing without Select is undone.
	/// </summary>
	private int possibleBodyIndex;
	private int possibleWheelIndex;
	private int currentUpgrade;
	
	private GameObject currentBody;
	private GameObject currentWheel;
	private GameObject currentUpgrBonus;
	
	private CursorPosition cursorPos;
	private BolidePartsContainer bpc;
	private BonusesContainer bc;
	private ButtonScript prevButton;
	
	/// <summary>
	/// Parallel arrays indexed by currentCreditsPack; they must keep the same length and order.
	/// </summary>
	private string[] creditPackIds = {"coins_pack", "coins_pack_300", "coins_pack_500"};
	private string[] creditPackStatNames = {"100k", "300k", "500k"};
	private string[] creditPackNames = {"100,000 credits pack", "300,000 credits pack", "500,000 credits pack"};
	private Thread retrieveCostThread;
	/// <summary>
	/// Cleared when the confirm or buy-credits window opens. Nothing in this class sets it back to
	/// true; it is public so other code can.
	/// </summary>
	public bool buttonsActive = true;
	/// <summary>
	/// Set by the worker thread and read and cleared by Update on the main thread, so the TextMesh
	/// is only written from Update.
	/// </summary>
	private bool retrieveComplete = false;
	
	/// <summary>
	/// PlayerPrefs keys; the stored values are browse positions in the order arrays, not part
	/// indices.
	/// </summary>
	private string plPrefWheel = "Wheel";
	private string plPrefBody = "Body";
	private string plPrefMoney = "Money";

	private string retrievedCost = string.Empty;
	private string retrieveName = string.Empty;

	/// <summary>
	/// Created on the main thread in UpdatePriceBuySelectWindow before the worker thread that uses
	/// them starts.
	/// </summary>
	AndroidJavaClass mActivityClass;
	AndroidJavaObject mActivity;
	
	// --=== Functions ===-- //

	void RetrieveCost()
	{
		// Runs on retrieveCostThread, so it attaches to the Java VM before making JNI calls and
		// detaches at the end.
		AndroidJNI.AttachCurrentThread();
		try
		{
			Debug.Log("Name: " + retrieveName);
			Debug.Log("Got activityClass: " + mActivityClass);
			Debug.Log("Got activity: " + mActivity);

			// Asks the current Android activity for the price string of the SKU in retrieveName.
			retrievedCost = mActivity.Call<string> ("GetSkuPrice", retrieveName);
			
			Debug.Log("Got cost: " + retrievedCost);
		}
		catch (System.Exception e)
		{
			Debug.Log("Caught exception in GetPrice: " + e.Message);
			// Turns an empty result into "error" so Update has text to show. retrievedCost is not
			// cleared between fetches, so this only fires while it is still empty.
			if (retrievedCost == string.Empty) retrievedCost = "error";
		}
		if (retrievedCost == string.Empty) retrievedCost = "error";

		// Set after retrievedCost is written, so Update reads the finished value when it sees the
		// flag.
		retrieveComplete = true;
		AndroidJNI.DetachCurrentThread();
	}

	/// <summary>
	/// Refreshes the texts, windows and model from the current indices every time the shop opens,
	/// then moves the credits box into view.
	/// </summary>
	public void Show()
	{
		shopContainer.SetActive(true);
		UpdateSpeedLiveMoneyTexts();
		UpdatePartIndexText();
		ShowBolidePartsElements();
		UpdatePriceBuySelectWindow();
		UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
		creditsBoxTransform.localPosition = creditsShowPos;
	}

	/// <summary>
	/// Moves the credits box away and deactivates the shop container.
	/// </summary>
	public void Hide()
	{
		creditsBoxTransform.localPosition = creditsHidePos;
		shopContainer.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
		// The order matters here: renders must exist before UpdateCursorPosition runs, and bpc
		// must be found before GetInfoFromPlayerPrefs, which indexes bpc.bodyOrder.
		cursorPos = CursorPosition.Body;

		renders = new Dictionary<CursorPosition, Renderer> {
			{CursorPosition.Body, renderBody},
			{CursorPosition.Wheel, renderWheel},
			{CursorPosition.Upgrades, renderUpgrade},
			{CursorPosition.Credits, renderCreds}
		};

		rendererDeltaSpeed = deltaAcceleration.GetComponentInChildren(typeof(Renderer)) as Renderer;
		rendererDeltaLive = deltaLive.GetComponentInChildren(typeof(Renderer)) as Renderer;
		confirmBuyScript = confirmWindowObj.GetComponent<ConfirmBuyWindow>();

		bpc = FindObjectOfType(typeof(BolidePartsContainer)) as BolidePartsContainer;
		bc = FindObjectOfType(typeof(BonusesContainer)) as BonusesContainer;


		// Loads the saved positions, falling back to the first owned part, and sets the possible*
		// fields.
		GetInfoFromPlayerPrefs();

		UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], 
		                  bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);

		possibleBodyIndex = currentBodyIndex;
		// Publishes the equipped parts to OptionsContainer. The totals are body plus wheel, so
		// acceleration 3 plus 2 gives 5, which draws a bar with x scale 0.5.
		OptionsContainer.body = bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]];
		
		possibleWheelIndex = currentWheelIndex;
		OptionsContainer.wheel = bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]];

		OptionsContainer.totalAcceleration = OptionsContainer.body.GetComponent<BolidePartDescription>().acceleration +
											 OptionsContainer.wheel.GetComponent<BolidePartDescription>().acceleration;
		OptionsContainer.totalStructure = OptionsContainer.body.GetComponent<BolidePartDescription>().structure +
										  OptionsContainer.wheel.GetComponent<BolidePartDescription>().structure;

		UpdateSpeedLiveMoneyTexts();
		UpdatePartIndexText();
		UpdatePriceBuySelectWindow();
		HideUpgradesElements();
		UpdateCursorPosition();
		creditsModel.SetActive(false);
		// The shop starts hidden until Show is called.
		Hide();
	}

	/// <summary>
	/// Destroys the previous preview instances and instantiates new copies under the body and wheel
	/// parents at zero local position and rotation.
	/// </summary>
	void UpdateBolideModel(GameObject newBody, GameObject newWheel)
	{
		if (currentBody != null)
			Destroy(currentBody);
		if (currentWheel != null)
			Destroy(currentWheel);

		currentBody = Instantiate(newBody, Vector3.zero, Quaternion.identity) as GameObject;
		// Particle emitters on the preview body are switched off.
		foreach (var es in currentBody.GetComponentsInChildren<ParticleEmitter>()) {
			es.enabled = false;
		}
		currentBody.transform.parent = bodyParentTransform;
		currentBody.transform.localPosition = Vector3.zero;
		currentBody.transform.localRotation = Quaternion.identity;

		currentWheel = Instantiate(newWheel, Vector3.zero, Quaternion.identity) as GameObject;
		currentWheel.transform.parent = wheelParentTransform;
		currentWheel.transform.localPosition = Vector3.zero;
		currentWheel.transform.localRotation = Quaternion.identity;
		
		// In the Wheel tab the body is hidden so that only the wheel is visible.
		if (cursorPos == CursorPosition.Wheel) {
			if (currentBody != null)
				currentBody.SetActive(false);
		} else {
			if (currentBody != null)
				currentBody.SetActive(true);
		}
	}

	/// <summary>
	/// Replaces the upgrade preview with bc.bonus[index] and shows its description and its level on
	/// the bars; index must be valid for bc.bonus and bc.bonusDescription.
	/// </summary>
	public void UpdateUpgradeModel(int index)
	{
		if (currentUpgrBonus != null)
			Destroy(currentUpgrBonus);

		currentUpgrBonus = Instantiate(bc.bonus[index], Vector3.zero, Quaternion.identity) as GameObject;
		currentUpgrBonus.transform.parent = upgrHolderTransform;
		currentUpgrBonus.transform.localPosition = Vector3.zero;
		currentUpgrBonus.transform.localRotation = Quaternion.identity;

		txtUpgradeDescription.text = bc.bonusDescription[index];

		upgradeBar.SetBars(bc.GetUpgradeValue(index));
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Hands the price from the worker thread to the TextMesh on the main thread.
		if (retrieveComplete)
		{
			txtPrice.text = retrievedCost;
			retrieveComplete = false;
		}

		if (shopActive && buttonsActive) {
			Ray ray = camGui.ScreenPointToRay(Input.mousePosition);

			// GetKey is true on every frame the key is held, but clearing shopActive below makes
			// this run only once.
			if (Input.GetKey(KeyCode.Escape)) {
				((StartManager)FindObjectOfType(typeof(StartManager))).MoveCameraBack();

				// Reverts browsing to the equipped parts before the model and stats are rebuilt.
				currentBodyIndex = possibleBodyIndex;
				currentWheelIndex = possibleWheelIndex;
				
				UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], 
					              bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);

				UpdateSpeedLiveMoneyTexts();
				UpdatePartIndexText();
				mainMenu.SetActive(true);
				if (prevButton != null) {
					prevButton.hasFocus = false;
				}
				shopActive = false;

				StatisticsViewManager.SetView(StatisticsViewManager.View.MainMenu);

				HideUpgradesElements();
				ShowBolidePartsElements();
				cursorPos = CursorPosition.Body;
				creditsModel.SetActive(false);
				UpdateCursorPosition();
				UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]],
						          bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
				
				Hide();
			}

			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit)) {
				// Only this subset of buttons gets hover focus; the tab buttons can be clicked but
				// are not highlighted.
				if (hit.transform.IsIn(buttonBack, buttonLeft, buttonRight, buttonBuy, buttonSelect, buttonBuyCreds, buttonDescription)) {
					if (prevButton != null)
						prevButton.hasFocus = false;
					prevButton = hit.transform.gameObject.GetComponent<ButtonScript>();
					prevButton.hasFocus = true;
				}
				// Clicks act on mouse release, and only on one of the listed buttons.
				if (Input.GetMouseButtonUp(0) && 
				    hit.transform.IsIn(buttonBack, buttonLeft, buttonRight, buttonBody, buttonWheel, 
					                   buttonCreds, buttonUpgrade, buttonBuy, buttonSelect, buttonBuyCreds, buttonDescription)) {
					// back to main menu
					if (hit.transform == buttonBack) {
						((StartManager)FindObjectOfType(typeof(StartManager))).MoveCameraBack();

						currentBodyIndex = possibleBodyIndex;
						currentWheelIndex = possibleWheelIndex;
						
						UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], 
							              bpc.wheelParts[currentWheelIndex]);

						UpdateSpeedLiveMoneyTexts();
						UpdatePartIndexText();
						mainMenu.SetActive(true);
						prevButton.hasFocus = false;
						prevButton.SetColor(Color.white);
						shopActive = false;
						HideUpgradesElements();
						ShowBolidePartsElements();
						cursorPos = CursorPosition.Body;
						creditsModel.SetActive(false);

						StatisticsViewManager.SetView(StatisticsViewManager.View.MainMenu);

						UpdateCursorPosition();
						UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]],
								          bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
						Hide();
					}

					// side button left
					if (hit.transform == buttonLeft) {
						switch (cursorPos) {
						case CursorPosition.Body:
							// Wraps backwards. With 5 parts, position 0 gives (0 - 1 + 5) % 5 = 4.
							// It uses bodyParts.Length as the count of positions, so bodyOrder
							// must be the same length.
							currentBodyIndex = (currentBodyIndex - 1 + bpc.bodyParts.Length) % bpc.bodyParts.Length;
							UpdateSpeedLiveMoneyTexts();
							UpdatePartIndexText();
							UpdatePriceBuySelectWindow();
							UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
							break;
						case CursorPosition.Wheel:
							currentWheelIndex = (currentWheelIndex - 1 + bpc.wheelParts.Length) % bpc.wheelParts.Length;
							UpdateSpeedLiveMoneyTexts();
							UpdatePartIndexText();
							UpdatePriceBuySelectWindow();
							UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
							break;
						case CursorPosition.Upgrades:
							// Same wrap over the upgrades; the model is rebuilt because the
							// upgrade preview shows a different bonus.
							currentUpgrade = (currentUpgrade - 1 + bc.bonus.Length) % bc.bonus.Length;
							UpdateUpgradeModel(currentUpgrade);
							UpdatePartIndexText();
							UpdatePriceBuySelectWindow();
							break;
						case CursorPosition.Credits:
							currentCreditsPack = (currentCreditsPack - 1 + creditPackIds.Length) % creditPackIds.Length;
							UpdatePartIndexText();
							UpdatePriceBuySelectWindow();
							break;
						}
					}
					// side button right
					if (hit.transform == buttonRight) {
						switch (cursorPos) {
						case CursorPosition.Body:
							// Wraps forwards: with 5 parts, position 4 gives (4 + 1) % 5 = 0.
							currentBodyIndex = (currentBodyIndex + 1) % bpc.bodyParts.Length;
							UpdateSpeedLiveMoneyTexts();
							UpdatePartIndexText();
							UpdatePriceBuySelectWindow();
							UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
							break;
						case CursorPosition.Wheel:
							currentWheelIndex = (currentWheelIndex + 1) % bpc.wheelParts.Length;
							UpdateSpeedLiveMoneyTexts();
							UpdatePartIndexText();
							UpdatePriceBuySelectWindow();
							UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
							break;
						case CursorPosition.Upgrades:
							currentUpgrade = (currentUpgrade + 1) % bc.bonus.Length;
							UpdateUpgradeModel(currentUpgrade);
							UpdatePriceBuySelectWindow();
							UpdatePartIndexText();
							break;
						case CursorPosition.Credits:
							currentCreditsPack = (currentCreditsPack + 1 + creditPackIds.Length) % creditPackIds.Length;
							UpdatePriceBuySelectWindow();
							UpdatePartIndexText();
							break;
						}
					}
					// bottom button body
					if (hit.transform == buttonBody) {
						cursorPos = CursorPosition.Body;
						currentWheelIndex = possibleWheelIndex;
						UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
						UpdatePartIndexText();
						UpdatePriceBuySelectWindow();
						UpdateSpeedLiveMoneyTexts();
						ShowBolidePartsElements();
						HideUpgradesElements();
						creditsModel.SetActive(false);
						UpdateCursorPosition();
					}
					// bottom button wheels
					if (hit.transform == buttonWheel) {
						cursorPos = CursorPosition.Wheel;
						currentBodyIndex = possibleBodyIndex;
						UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
						UpdatePartIndexText();
						UpdatePriceBuySelectWindow();
						UpdateSpeedLiveMoneyTexts();
						ShowBolidePartsElements();
						HideUpgradesElements();
						creditsModel.SetActive(false);
						UpdateCursorPosition();
					}
					// bottom button upgrade
					if (hit.transform == buttonUpgrade) {
						cursorPos = CursorPosition.Upgrades;
						currentBodyIndex = possibleBodyIndex;
						currentWheelIndex = possibleWheelIndex;
						UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
						UpdatePartIndexText();
						UpdatePriceBuySelectWindow();
						UpdateSpeedLiveMoneyTexts();
						HideBolidePartsElements();
						ShowUpgradesElements();
						UpdateUpgradeModel(currentUpgrade);
						creditsModel.SetActive(false);
						UpdateCursorPosition();
					}
					// bottom button credits
					if (hit.transform == buttonCreds) {
						cursorPos = CursorPosition.Credits;
						currentBodyIndex = possibleBodyIndex;
						currentWheelIndex = possibleWheelIndex;
						UpdateBolideModel(bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]], bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]]);
						UpdatePartIndexText();
						UpdatePriceBuySelectWindow();
						HideBolidePartsElements();
						HideUpgradesElements();
						creditsModel.SetActive(true);
						UpdateCursorPosition();
					}
					// BUY
					if (hit.transform == buttonBuy) {
						// For body and wheel the position is mapped through the order array to a
						// part index; for upgrades the upgrade index is passed directly.
						if (cursorPos.IsIn(CursorPosition.Body, CursorPosition.Wheel, CursorPosition.Upgrades))
							TryPurchase(cursorPos == CursorPosition.Body ? bpc.bodyOrder[currentBodyIndex] 
							            : cursorPos == CursorPosition.Wheel ? bpc.wheelOrder[currentWheelIndex] : currentUpgrade);
						else {
							// A credit pack purchase starts only while the consumption warning
							// object is inactive.
							if (!consumptionObj.gameObject.activeSelf) {
								InAppBilling.BuyItem(creditPackIds[currentCreditsPack]);
								Statistics.SendEvent("In-app purchases", creditPackStatNames[currentCreditsPack], "Click");
							}
						}
						UpdatePriceBuySelectWindow();
						UpdateSpeedLiveMoneyTexts();
					}
					// description
					if (hit.transform == buttonDescription) {
						bonusDescriptionObj.SetActive(!bonusDescriptionObj.activeSelf);
					}
					// SELECT
					if (hit.transform == buttonSelect) {
						SelectPart();
						UpdatePriceBuySelectWindow();
						UpdateSpeedLiveMoneyTexts();
					}
					// Opening the buy-credits window stops this script's input until buttonsActive
					// is set again.
					if (hit.transform == buttonBuyCreds) {
						buyCreditsWindowObj.SetActive(true);
						buttonsActive = false;
					}
				}
			} else {
				// With nothing under the pointer, the focused button loses focus.
				if (prevButton != null)
				{
					prevButton.hasFocus = false;
					prevButton = null;
				}
			}
		}
	}
	
	private void ShowBolidePartsElements()
	{
		modelHolder.SetActive(true);
	}

	private void HideBolidePartsElements()
	{
		modelHolder.SetActive(false);
	}
	
	private void ShowUpgradesElements()
	{
		upgrHolderTransform.gameObject.SetActive(true);
		upgradeBar.gameObject.SetActive(true);
		upgradesWindowObj.SetActive(true);
		buttonDescription.gameObject.SetActive(true);

		foreach (var obj in objsDisableOnUpgrades) {
			obj.SetActive(false);
		}
	}

	/// <summary>
	/// Also closes the bonus description, so it does not stay open after leaving the upgrades tab.
	/// </summary>
	private void HideUpgradesElements()
	{
		upgrHolderTransform.gameObject.SetActive(false);
		upgradeBar.gameObject.SetActive(false);
		upgradesWindowObj.SetActive(false);
		buttonDescription.gameObject.SetActive(false);
		bonusDescriptionObj.SetActive(false);
		
		foreach (var obj in objsDisableOnUpgrades) {
			obj.SetActive(true);
		}
	}

	/// <summary>
	/// Called by name through Invoke and CancelInvoke in TryPurchase, so the method name must match
	/// those strings.
	/// </summary>
	private void TurnOffNotEnoughMoneyObj()
	{
		notEnoughMoneyObj.SetActive(false);
	}

	/// <summary>
	/// Equips the browsed body or wheel only if it is owned, recomputes both totals from the new
	/// part plus the other equipped part, and saves the positions. In the Upgrades and Credits tabs
	/// it does nothing.
	/// </summary>
	public void SelectPart()
	{
		switch (cursorPos) {
			case CursorPosition.Body:
				if (OptionsContainer.bodyOwned[bpc.bodyOrder[currentBodyIndex]]) {
					possibleBodyIndex = currentBodyIndex;
					OptionsContainer.body = bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]];
					OptionsContainer.totalAcceleration = OptionsContainer.body.GetComponent<BolidePartDescription>().acceleration +
														 OptionsContainer.wheel.GetComponent<BolidePartDescription>().acceleration;
					OptionsContainer.totalStructure = OptionsContainer.body.GetComponent<BolidePartDescription>().structure +
													  OptionsContainer.wheel.GetComponent<BolidePartDescription>().structure;
					SavePlayerPrefs();
				}
				break;
			case CursorPosition.Wheel:
				if (OptionsContainer.wheelOwned[bpc.wheelOrder[currentWheelIndex]]) {
					possibleWheelIndex = currentWheelIndex;
					OptionsContainer.wheel = bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]];
					OptionsContainer.totalAcceleration = OptionsContainer.body.GetComponent<BolidePartDescription>().acceleration +
														 OptionsContainer.wheel.GetComponent<BolidePartDescription>().acceleration;
					OptionsContainer.totalStructure = OptionsContainer.body.GetComponent<BolidePartDescription>().structure +
													  OptionsContainer.wheel.GetComponent<BolidePartDescription>().structure;
					SavePlayerPrefs();
				}
				break;
		}
	}
	
	/// <summary>
	/// index is a part index for body or wheel and an upgrade index otherwise. An upgrade costs
	/// upgrTiersCosts at its current level, so level 2 costs upgrTiersCosts[2].
	/// </summary>
	private void TryPurchase(int index)
	{
		int cost = cursorPos == CursorPosition.Body ? bpc.bodyParts[index].GetComponent<BolidePartDescription>().cost
				 : cursorPos == CursorPosition.Wheel ? bpc.wheelParts[index].GetComponent<BolidePartDescription>().cost
				 : bc.upgrTiersCosts[bc.GetUpgradeValue(currentUpgrade)];
		
		// CancelInvoke restarts the two-second timer, so repeated clicks keep the message up for
		// two seconds after the last click.
		if (OptionsContainer.credits < cost) {
			notEnoughMoneyObj.SetActive(true);
			CancelInvoke("TurnOffNotEnoughMoneyObj");
			Invoke("TurnOffNotEnoughMoneyObj", 2f);
		} else { // enough money
			// Type code for the confirm window: 0 is body, 1 is wheel and 2 is upgrade.
			confirmBuyScript.type = (cursorPos == CursorPosition.Body ? 0 : cursorPos == CursorPosition.Wheel ? 1 : 2);
			confirmBuyScript.num = index;
			confirmBuyScript.cost = cost;
			buttonsActive = false;
			confirmWindowObj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Writes the display name of the item being browsed in the active tab.
	/// </summary>
	private void UpdatePartIndexText()
	{
		switch (cursorPos) {
			case CursorPosition.Body:
				txtPartIndex.text = bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]].GetComponent<BolidePartDescription>().name;
				break;
			case CursorPosition.Wheel:
				txtPartIndex.text = bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]].GetComponent<BolidePartDescription>().name;
				break;
			case CursorPosition.Upgrades:
				txtPartIndex.text = bc.bonusShortDescr[currentUpgrade];
				break;
			case CursorPosition.Credits:
				txtPartIndex.text = creditPackNames[currentCreditsPack];
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Turns on one of the price, select, empty or upgrades-empty windows. An owned part that is
	/// not equipped shows Select, the equipped part shows the empty window, and an unowned part
	/// shows its cost formatted with group separators, such as 12500 shown as 12,500.
	/// </summary>
	public void UpdatePriceBuySelectWindow()
	{
		switch (cursorPos) {
			case CursorPosition.Body:
				if (OptionsContainer.bodyOwned[bpc.bodyOrder[currentBodyIndex]]) {
					priceBuyWindow.SetActive(false);
					if (possibleBodyIndex != currentBodyIndex) {
						selectWindow.SetActive(true);
						emptyWindow.SetActive(false);
						emptyWindowUpgrades.SetActive(false);
					} else {
						selectWindow.SetActive(false);
						emptyWindow.SetActive(true);
						emptyWindowUpgrades.SetActive(false);
					}
				} else {
					txtPrice.text = string.Format("{0:n0}", bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]].GetComponent<BolidePartDescription>().cost);
					priceBuyWindow.SetActive(true);
					selectWindow.SetActive(false);
					emptyWindow.SetActive(false);
					emptyWindowUpgrades.SetActive(false);
				}
				break;
			case CursorPosition.Wheel:
				if (OptionsContainer.wheelOwned[bpc.wheelOrder[currentWheelIndex]]) {
					priceBuyWindow.SetActive(false);
					if (possibleWheelIndex != currentWheelIndex) {
						selectWindow.SetActive(true);
						emptyWindow.SetActive(false);
						emptyWindowUpgrades.SetActive(false);
					} else {
						selectWindow.SetActive(false);
						emptyWindow.SetActive(true);
						emptyWindowUpgrades.SetActive(false);
					}
				} else {
					txtPrice.text = string.Format("{0:n0}", bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]].GetComponent<BolidePartDescription>().cost);
					priceBuyWindow.SetActive(true);
					selectWindow.SetActive(false);
					emptyWindow.SetActive(false);
					emptyWindowUpgrades.SetActive(false);
				}
				break;
			case CursorPosition.Upgrades:
				selectWindow.SetActive(false);
				
				// Levels 0 to 3 show the cost at upgrTiersCosts[level]; level 4 or higher shows
				// emptyWindowUpgrades and no price.
				if (bc.GetUpgradeValue(currentUpgrade) < 4) {
					txtPrice.text = string.Format("{0:n0}", bc.upgrTiersCosts[bc.GetUpgradeValue(currentUpgrade)]);
					priceBuyWindow.SetActive(true);
					emptyWindow.SetActive(false);
					emptyWindowUpgrades.SetActive(false);
				} else {
					priceBuyWindow.SetActive(false);
					emptyWindow.SetActive(false);
					emptyWindowUpgrades.SetActive(true);
				}
				break;
			case CursorPosition.Credits:
				selectWindow.SetActive(false);
				emptyWindow.SetActive(false);
				emptyWindowUpgrades.SetActive(false);
				// Shows a placeholder until Update receives the fetched price.
				txtPrice.text = "retrieving...";
				// Only one fetch runs at a time; a running one is aborted before a new one starts
				// for the newly browsed pack.
				if (retrieveCostThread != null)
					retrieveCostThread.Abort();
				
				// The activity is read from the Unity player class here on the main thread, so the
				// worker thread only makes the price call.
				mActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				
				mActivity = mActivityClass.GetStatic<AndroidJavaObject>("currentActivity");

				retrieveName = creditPackIds[currentCreditsPack];
				retrieveCostThread = new Thread(RetrieveCost);
				retrieveCostThread.Start();

				priceBuyWindow.SetActive(true);

				break;
		}
	}
	
	/// <summary>
	/// Sets material slot 0 of all four tab renderers to matDisabled and then sets the active tab's
	/// to matEnabled. The other material slots of all four come from the active tab's renderer.
	/// </summary>
	private void UpdateCursorPosition()
	{
		Material[] mats = renders[cursorPos].sharedMaterials;
		
		mats[0] = matDisabled;
		renderBody.sharedMaterials = mats;
		renderWheel.sharedMaterials = mats;
		renderUpgrade.sharedMaterials = mats;
		renderCreds.sharedMaterials = mats;
		
		mats[0] = matEnabled;
		renders[cursorPos].sharedMaterials = mats;
	}
	
	/// <summary>
	/// The total bars show the equipped values divided by 10. The delta bars show (browsed minus
	/// equipped) / 10, divided by the total bar's x scale. For example, equipped 5 and browsed 7
	/// give total 0.5, delta (2 / 10) / 0.5 = 0.4, shown in green. An equipped total of 0 makes the
	/// divisor 0.
	/// </summary>
	public void UpdateSpeedLiveMoneyTexts()
	{
		float deltaAccel = bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]].GetComponent<BolidePartDescription>().acceleration +
						   bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]].GetComponent<BolidePartDescription>().acceleration;
		float deltaLi = bpc.bodyParts[bpc.bodyOrder[currentBodyIndex]].GetComponent<BolidePartDescription>().structure +
						bpc.wheelParts[bpc.wheelOrder[currentWheelIndex]].GetComponent<BolidePartDescription>().structure;
		totalAcceleration.localScale = new Vector3(OptionsContainer.totalAcceleration / 10.0f, 1.0f, 1.0f);
		totalLive.localScale = new Vector3(OptionsContainer.totalStructure / 10.0f, 1.0f, 1.0f);
		deltaLive.localScale = new Vector3((deltaLi - OptionsContainer.totalStructure) / 10.0f / totalLive.localScale.x, 1.0f, 1.0f);
		deltaAcceleration.localScale = new Vector3((deltaAccel - OptionsContainer.totalAcceleration) / 10.0f / totalAcceleration.localScale.x, 1.0f, 1.0f);

		// Green only when the browsed value is strictly greater; equal or lower values show red.
		rendererDeltaSpeed.material.color = deltaAccel > OptionsContainer.totalAcceleration ? Color.green : Color.red;
		rendererDeltaLive.material.color = deltaLi > OptionsContainer.totalStructure ? Color.green : Color.red;
		
		txtMoney.text = string.Format("{0:n0}", OptionsContainer.credits);
		txtHighscore.text = string.Format("{0:n0}", OptionsContainer.highscore);
	}
	
	#endregion private

	#region Private and Public Functions

	/// <summary>
	/// Reads the saved positions, defaulting to 0. If the part at a saved position is not owned, it
	/// takes the lowest owned part index and converts it back to a position with IndexOf, which
	/// returns -1 if the order array lacks that index. With nothing owned the saved position stays.
	/// Needs bpc to be set.
	/// </summary>
	public void GetInfoFromPlayerPrefs()
	{
		currentBodyIndex = PlayerPrefs.GetInt(plPrefBody, 0);
		currentWheelIndex = PlayerPrefs.GetInt(plPrefWheel, 0);

		// if no this parts in inventory - switch to first owned part
		if (!OptionsContainer.bodyOwned[bpc.bodyOrder[currentBodyIndex]]) { 
			for (int i = 0; i < OptionsContainer.bodyOwned.Count; i++) {
				if (OptionsContainer.bodyOwned[i]) {
					currentBodyIndex = System.Array.IndexOf(bpc.bodyOrder, i);
					PlayerPrefs.SetInt(plPrefBody, currentBodyIndex);
					break;
				}
			}
		}

		if (!OptionsContainer.wheelOwned[bpc.wheelOrder[currentWheelIndex]]) { 
			for (int i = 0; i < OptionsContainer.wheelOwned.Count; i++) {
				if (OptionsContainer.wheelOwned[i]) {
					currentWheelIndex = System.Array.IndexOf(bpc.wheelOrder, i);
					PlayerPrefs.SetInt(plPrefWheel, currentWheelIndex);
					break;
				}
			}
		}

		possibleBodyIndex = currentBodyIndex;
		possibleWheelIndex = currentWheelIndex;
	}

	/// <summary>
	/// Stores the equipped positions, not the browsed ones, under the PlayerPrefs keys.
	/// </summary>
	public void SavePlayerPrefs()
	{
		PlayerPrefs.SetInt(plPrefBody, possibleBodyIndex);
		PlayerPrefs.SetInt(plPrefWheel, possibleWheelIndex);
	}

	#endregion Private and Public Functions
	
}
