/*
 * Shows a horizontally scrolling row of level previews built from inspector data and lets the
 * player drag or fling it. A tap either starts an owned level, shows a brief not-enough-credits
 * notice, or opens a purchase confirmation. OnEnable builds the previews once. Update reads
 * pointer input each frame and sends drags to SlideDrag, flings to Slide and short taps to
 * ProcessClick. SlideDrag and Slide share the active window lb..rb and the centred index
 * currentPreview. Ownership lives in PlayerPrefs under "level"+index, and a started level's index
 * is passed on through OptionsContainer.raceBuilderNum.
 */
using UnityEngine;

public class LevelSelectionMenu : MonoBehaviour {
    [SerializeField]
    private Camera camGui;

    [SerializeField]
    private GameObject levelPreviewPrefab;

    [System.Serializable]
    private class LevelProperties {
        public string levelName;
        public string levelDescription;
        public int cost;
        public Texture2D screenPreview;
    }

    [SerializeField]
    private LevelProperties[] levelProperties;

    /// <summary>
    /// One instantiated preview per levelProperties entry at the same index; created once and kept
    /// across later enables.
    /// </summary>
    private GameObject[] levelPreviews;
    
    [SerializeField]
    private Vector3 zeroPos;

    [SerializeField]
    private Vector3 deltaPos;

    [SerializeField]
    private int maxVisiblePreviews;

    [SerializeField]
    private float speedDropRate;

    [SerializeField]
    private string startSceneName;
    [SerializeField]
    private string startSkipTutorial;

    [SerializeField]
    private GameObject notEnoughMoneyObj;

    [SerializeField]
    private ConfirmBuyWindow confirmBuyScript;

    [SerializeField]
    private GameObject mainMenu;

    [SerializeField]
    private StartManager startManagerScript;

    [SerializeField]
    private Color disabledColor;

    [SerializeField]
    private Transform buttonBack;

    /// <summary>
    /// Cleared while the purchase confirmation is open; Update ignores all input while it is false.
    /// </summary>
    public bool controlsOn = true;
    #region private variables
    
    /// <summary>
    /// prevMousePos is last frame's pointer position; prevMousePos2 is the position before the last
    /// frame in which the pointer actually moved.
    /// </summary>
    private Vector3 prevMousePos;
    private Vector3 prevMousePos2;
    /// <summary>
    /// touchDeltaTimeTmp accumulates time since the last movement; touchDeltaTime keeps the
    /// duration of the last movement step, used for the release speed.
    /// </summary>
    private float touchDeltaTimeTmp;
    private float touchDeltaTime;

    private float timePressStart;

    /// <summary>
    /// Fling speed in local units per second, positive to the right.
    /// </summary>
    private float remainingSpeed;

    /// <summary>
    /// World units per screen pixel for the orthographic GUI camera, used to turn pixel deltas into
    /// local moves.
    /// </summary>
    private float unitsPerPixel;

    /// <summary>
    /// Total absolute horizontal pixels moved during the current press, used to tell a tap from a
    /// drag.
    /// </summary>
    private float pathLength;

    /// <summary>
    /// Index of the preview nearest zeroPos; it stays within 0..levelPreviews.Length-1.
    /// </summary>
    private int currentPreview;

    #endregion

    private bool selectionCreated = false;

    #region level block

    /// <summary>
    /// Active window of previews: lb inclusive, rb exclusive; only these are moved and hit-tested.
    /// </summary>
    private int lb;
    private int rb;

    #endregion

    /// <summary>
    /// Called by Invoke one second after the notice appears.
    /// </summary>
    private void TurnOffNotEnoughMoneyObj() {
        notEnoughMoneyObj.SetActive(false);
    }

    // Use this for initialization
    void OnEnable() {
        // The build step below is guarded by selectionCreated, so re-enabling after BackToMain
        // keeps the existing previews and their positions.
        buttonBack.gameObject.SetActive(false);
	    if (!selectionCreated) {
            // Visible width is 2 * orthographicSize * aspect; for example size 5, aspect 16/9 and
            // 1920 pixels give about 0.0093 units per pixel.
            unitsPerPixel = 2.0f * camGui.orthographicSize * camGui.aspect / Screen.width;
            lb = 0;
            // currentPreview is 0 on first build, so the window is the first (maxVisiblePreviews +
            // 1) / 2 previews, e.g. 3 when it is 5.
            rb = Mathf.Min(currentPreview + (maxVisiblePreviews + 1) / 2, levelProperties.Length);
            if (levelPreviews == null) {
                levelPreviews = new GameObject[levelProperties.Length];
                for (int i = 0; i < levelProperties.Length; ++i) {
                    levelPreviews[i] = (GameObject)Instantiate(levelPreviewPrefab);
                    levelPreviews[i].name = "levelPreview" + i;
                    SetLevelPreviewInfo(levelPreviews[i], levelProperties[i], i);
                    levelPreviews[i].transform.parent = this.gameObject.transform;
                    levelPreviews[i].transform.localPosition = zeroPos + i * deltaPos;
                    if (i >= rb) {
                        levelPreviews[i].SetActive(false);
                    }
                }
            }
            selectionCreated = true;
        }
    }

    /// <summary>
    /// Shows level ind as owned (no price, white tint) and starts it; it does not write the
    /// ownership key itself.
    /// </summary>
    public void UpdateInfoAndStart(int ind) {
        levelPreviews[ind].transform.FindChild("txtPrice").gameObject.GetComponent<TextMesh>().text = string.Empty;
        levelPreviews[ind].transform.FindChild("txtPrice").gameObject.SetActive(false);
        levelPreviews[ind].transform.FindChild("preview").gameObject.renderer.material.color = Color.white;
        OptionsContainer.raceBuilderNum = ind;
        StartGame();
    }

    /// <summary>
    /// Fills one preview's labels and texture and shows the price or ownership state for level ind.
    /// </summary>
    private void SetLevelPreviewInfo(GameObject levelPreview, LevelProperties property, int ind) {
        levelPreview.transform.FindChild("txtLevel").gameObject.GetComponent<TextMesh>().text = property.levelName;
        levelPreview.transform.FindChild("txtDescription").gameObject.GetComponent<TextMesh>().text = property.levelDescription;
        levelPreview.transform.FindChild("preview").gameObject.renderer.material.mainTexture = property.screenPreview;
        // Free levels are recorded as owned before the read below, so they never show a price.
        if (property.cost == 0) {
            PlayerPrefs.SetInt("level" + ind, 1);
        }
        if (PlayerPrefs.GetInt("level" + ind, 0) != 0) {
            levelPreview.transform.FindChild("txtPrice").gameObject.GetComponent<TextMesh>().text = string.Empty;
            levelPreview.transform.FindChild("txtPrice").gameObject.SetActive(false);
        } else {
            levelPreview.transform.FindChild("txtPrice").gameObject.SetActive(true);
            // {0:n0} adds group separators, e.g. cost 1500 gives "Buy for\n1,500 credits",
            // depending on the current culture.
            levelPreview.transform.FindChild("txtPrice").gameObject.GetComponent<TextMesh>().text = "Buy for\n" + string.Format("{0:n0}", property.cost) + " credits";
            levelPreview.transform.FindChild("preview").gameObject.renderer.material.color = disabledColor;
        }
    }

    /// <summary>
    /// Deactivating this object stops Update; the next activation runs OnEnable, which skips the
    /// rebuild.
    /// </summary>
    private void BackToMain() {
        mainMenu.SetActive(true);
        startManagerScript.startPressed = false;
        this.gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
        if (controlsOn) {
            // GetKey fires on every held frame, but the first call deactivates this object, so it
            // acts once.
            if (Input.GetKey(KeyCode.Escape)) {
                BackToMain();
            }
            // A new press resets the tap measurements and stops any fling.
            if (Input.GetMouseButtonDown(0)) {
                timePressStart = Time.realtimeSinceStartup;
                prevMousePos = Input.mousePosition;
                pathLength = 0;
                remainingSpeed = 0;
            } else if (Input.GetMouseButton(0)) {
                float moveX = (Input.mousePosition - prevMousePos).x;
                float move = moveX * unitsPerPixel;
                pathLength += Mathf.Abs(moveX);
                SlideDrag(move);
                touchDeltaTimeTmp += Time.deltaTime;
                // Timing is recorded only on frames where the pointer moved. Frames held still
                // therefore extend the next step's duration, and a pause before release lowers the
                // fling speed.
                if (Input.mousePosition != prevMousePos) {
                    prevMousePos2 = prevMousePos;
                    touchDeltaTime = touchDeltaTimeTmp;
                    touchDeltaTimeTmp = 0;
                }
                prevMousePos = Input.mousePosition;
            } else if (Input.GetMouseButtonUp(0)) {
                float moveX = (Input.mousePosition - prevMousePos).x;
                float move = moveX * unitsPerPixel;
                pathLength += Mathf.Abs(moveX);
                // A tap is shorter than 0.5 s with total travel under 10% of the spacing; for
                // example deltaPos.x 4 allows under 0.4 units of travel.
                if ((Time.realtimeSinceStartup - timePressStart < 0.5f) && (Mathf.Abs(pathLength * unitsPerPixel) < 0.1f * Mathf.Abs(deltaPos.x))) {
                    ProcessClick();
                } else {
                    // Release speed is the last movement step over its duration, e.g. 20 px × 0.01
                    // units/px / 0.02 s = 10 units/s. The guard avoids dividing by zero.
                    if (touchDeltaTime > 0) {
                        remainingSpeed = unitsPerPixel * (prevMousePos - prevMousePos2).x / touchDeltaTime;
                    }
                    SlideDrag(move);
                }
            } else if (Mathf.Abs(remainingSpeed) > 0.01f) {
                Slide();
                if ((Time.deltaTime * speedDropRate) > Mathf.Abs(remainingSpeed)) {
                    remainingSpeed = 0;
                } else {
                    remainingSpeed -= Mathf.Sign(remainingSpeed) * Time.deltaTime * speedDropRate;
                }
            }
        }
	}

    /// <summary>
    /// Raycasts from the GUI camera. It checks the back button first, then only the previews in the
    /// active window, and acts on an owned level, an unaffordable one or an affordable one.
    /// </summary>
    private void ProcessClick() {
        Ray ray = camGui.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        int clickedInd = -1;

        if (Physics.Raycast(ray, out hit)) {
            GameObject hittedObj = hit.transform.gameObject;

            if (hittedObj.Equals(buttonBack.gameObject)) {
                BackToMain();
                return;
            }
            for (int i = lb; i < rb; ++i) {
                if (hittedObj == levelPreviews[i]) {
                    clickedInd = i;
                }
            }
            if (clickedInd > -1) {
                if (PlayerPrefs.GetInt("level" + clickedInd, 0) != 0) {
                    OptionsContainer.raceBuilderNum = clickedInd;
                    StatisticsViewManager.SetView(StatisticsViewManager.View.Game);
                    StartGame();
                } else {
                    if (OptionsContainer.credits < levelProperties[clickedInd].cost) {
                        notEnoughMoneyObj.SetActive(true);
                        // Cancelling first restarts the one-second timer on repeated taps instead
                        // of stacking calls.
                        CancelInvoke("TurnOffNotEnoughMoneyObj");
                        Invoke("TurnOffNotEnoughMoneyObj", 1f);
                    } else {
                        // Input stays off until controlsOn is set again; the confirmation receives
                        // cost, index and the fixed type value 3.
                        controlsOn = false;
                        confirmBuyScript.cost = levelProperties[clickedInd].cost;
                        confirmBuyScript.type = 3;
                        confirmBuyScript.num = clickedInd;
                        confirmBuyScript.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the tutorial start scene when OptionsContainer.showTutorial is set, otherwise the
    /// scene that skips it.
    /// </summary>
    private void StartGame() {
        if (OptionsContainer.showTutorial) {
           Application.LoadLevel(startSceneName);
        } else {
           Application.LoadLevel(startSkipTutorial); 
        }
        
    }

    /// <summary>
    /// Moves the active previews by moveX units. When the window touches either end, the move is
    /// clamped so the first preview can't pass right of zeroPos.x and the last can't pass left of
    /// it.
    /// </summary>
    private void SlideDrag(float moveX) {
        if (lb == 0) {
            if (levelPreviews[0].transform.localPosition.x + moveX - zeroPos.x > 0) {
                moveX = zeroPos.x - levelPreviews[0].transform.localPosition.x;
            }
        }
        if (rb == levelPreviews.Length) {
            if (levelPreviews[rb - 1].transform.localPosition.x + moveX - zeroPos.x < 0) {
                moveX = zeroPos.x - levelPreviews[rb - 1].transform.localPosition.x;
            }
        }
        for (int i = lb; i < rb; ++i) {
            levelPreviews[i].transform.localPosition += moveX * Vector3.right;
        }
        // Past half a spacing, the centred index jumps by the rounded number of spacings moved;
        // e.g. spacing 4 and an offset of -9 gives round(2.25) = 2. This lets one large drag frame
        // skip several previews.
        if (Mathf.Abs(levelPreviews[currentPreview].transform.localPosition.x - zeroPos.x) > deltaPos.x / 2.0f) {
            int currentDeltaPos = Mathf.RoundToInt((-levelPreviews[currentPreview].transform.localPosition.x + zeroPos.x) / deltaPos.x);
            currentPreview += currentDeltaPos;
            currentPreview = Mathf.Clamp(currentPreview, 0, levelPreviews.Length - 1);
            int lb1 = Mathf.Max(currentPreview - (maxVisiblePreviews - 1) / 2, 0);
            int rb1 = Mathf.Min(currentPreview + (maxVisiblePreviews + 1) / 2, levelPreviews.Length);
            // Walks the union of the old and new windows. Previews leaving are deactivated;
            // previews entering are placed relative to the old lb preview, which is still
            // correctly positioned, and then activated.
            for (int i = Mathf.Min(lb, lb1); i < Mathf.Max(rb, rb1); ++i) {
                if ((i >= rb1) || (i < lb1)) {
                    if (levelPreviews[i].activeSelf) {
                        levelPreviews[i].SetActive(false);
                    }
                } else if (!levelPreviews[i].activeSelf) {
                    levelPreviews[i].transform.localPosition = levelPreviews[lb].transform.localPosition + (i - lb) * deltaPos;
                    levelPreviews[i].SetActive(true);
                }
            }

            lb = lb1;
            rb = rb1;
        }
    }

    /// <summary>
    /// Applies one frame of fling. Hitting either end stops the fling, and the centred index
    /// advances one step per threshold crossing; stepping past the ends also stops it and clamps.
    /// </summary>
    private void Slide() {
        float moveX = remainingSpeed * Time.deltaTime;

        if (lb == 0) {
            if (levelPreviews[0].transform.localPosition.x + moveX - zeroPos.x > 0) {
                moveX = zeroPos.x - levelPreviews[0].transform.localPosition.x;
                remainingSpeed = 0;
            }
        }
        if (rb == levelPreviews.Length) {
            if (levelPreviews[rb - 1].transform.localPosition.x + moveX - zeroPos.x < 0) {
                moveX = zeroPos.x - levelPreviews[rb - 1].transform.localPosition.x;
                remainingSpeed = 0;
            }
        }

        for (int i = lb; i < rb; ++i) {
            levelPreviews[i].transform.localPosition += Vector3.right * moveX;
        }
        
        float tmpunitsMoved = (levelPreviews[currentPreview].transform.localPosition - zeroPos).x;
        if (Mathf.Abs(tmpunitsMoved) > deltaPos.x / 2.0f) {
            currentPreview = tmpunitsMoved > 0 ? currentPreview - 1 : currentPreview + 1;
            if ((currentPreview < 0) || (currentPreview >= levelPreviews.Length)) {
                remainingSpeed = 0;
                currentPreview = Mathf.Clamp(currentPreview, 0, levelPreviews.Length - 1);
            }
            int lb1 = Mathf.Max(currentPreview - (maxVisiblePreviews - 1) / 2, 0);
            int rb1 = Mathf.Min(currentPreview + (maxVisiblePreviews + 1) / 2, levelPreviews.Length);
            for (int i = Mathf.Min(lb, lb1); i < Mathf.Max(rb, rb1); ++i) {
                if ((i >= rb1) || (i < lb1)) {
                    if (levelPreviews[i].activeSelf) {
                        levelPreviews[i].SetActive(false);
                    }
                } else if (!levelPreviews[i].activeSelf) {
                    // As in SlideDrag, newly shown previews are aligned to the old lb preview
                    // before lb and rb are replaced.
                    levelPreviews[i].transform.localPosition = levelPreviews[lb].transform.localPosition + (i - lb) * deltaPos;
                    levelPreviews[i].SetActive(true);
                }
            }

            lb = lb1;
            rb = rb1;
        }        
    }
}
