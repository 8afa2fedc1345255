/*
 * End-of-run screen: Awake hides it, and Set fills in the score and money, sends a score
 * statistic, shows the screen and, if a Facebook session exists, fetches the stored score so a
 * higher one can be posted. While the screen is active, Update counts the money label up from the
 * old to the new amount over five seconds and reveals the delayed elements after delayedTime real
 * seconds. Only after that reveal does OnGUI accept presses on Back, Retry and Share. Share either
 * posts a feed story or starts a login, and FeedScoreCallback records the outcome.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameOver : MonoBehaviour {
	/// <summary>
	/// Key looked up in the feed response for the created post.
	/// </summary>
	private string post_id = "id";
	
	[SerializeField] private GameObject[] delayedElements;
	[SerializeField] private float delayedTime;
	private bool delayedOn;
	[SerializeField] private GameObject shareObj;
	[SerializeField] private Transform buttonBack;
	[SerializeField] private Transform buttonRetry;
	[SerializeField] private Transform buttonShare;
	
	[SerializeField] private TextMesh txtScore;
	[SerializeField] private TextMesh txtMoney;
	
	[SerializeField] private Camera guiCam;
	
	[SerializeField] private string startSceneName;
	
	[SerializeField] private GameObject txtNewHighscore; 
	
	[SerializeField] private StageColorifer stageColorifer;
	
	[SerializeField] private PublishingIndicator publishIndicator;
	
	[SerializeField] private TextMesh debugPublishText;
	
	[SerializeField] private GameObject[] objsToDisable;
	
	private int oldMoney;
	private int newMoney;
	private int score;
	/// <summary>
	/// Scaled seconds the screen has been active, capped at 5, which drive the money count-up.
	/// </summary>
	private float timer;
	/// <summary>
	/// Real-time reference for the delayed reveal, taken in Set.
	/// </summary>
	private float prevRealTime;
	
	private bool isWorking;
	
	private bool touchBack = false;
	private bool touchRetry = false;
	private bool touchShare = false;
	
	/// <summary>
	/// Set while a feed post awaits its callback, which blocks a second post; once a post succeeds,
	/// isPublished blocks sharing for good.
	/// </summary>
	private bool publishingInProcess = false;
	private bool isPublished = false;

	void Awake(){
		timer = 0f;
		touchBack = false;
		touchRetry = false;
		gameObject.SetActive(false);
	}
	
	public void Set(int _oldMoney, int _newMoney, int _score, bool isNewHighscore){
	
	
		EarnedAchievesGUIManager	earnedAchievesGUIManager = (EarnedAchievesGUIManager)FindObjectOfType(typeof(EarnedAchievesGUIManager));
		if (earnedAchievesGUIManager != null){
			earnedAchievesGUIManager.StartSlideShow();
		}
		
	
		oldMoney = _oldMoney;
		newMoney = _newMoney;
		score = _score;
		
		isWorking = true;
		// Real time is used so the reveal delay does not depend on Time.timeScale.
		prevRealTime = Time.realtimeSinceStartup;
		delayedOn = false;
		
		foreach (GameObject obj in delayedElements){
			obj.SetActive(false);
		}
		foreach (GameObject obj in objsToDisable){
			obj.SetActive(false);
		}
		Statistics.SendEvent("Game", "Score", "Stage " + stageColorifer.GetStage(), _score);
		txtScore.text = string.Format("{0:n0}", score);
		txtMoney.text = string.Format("{0:n0}", oldMoney);
		gameObject.SetActive(true);
		if (isNewHighscore){
			txtNewHighscore.SetActive(true);
		}else{
			txtNewHighscore.SetActive(false);
		}
		if (FB.IsLoggedIn){
			UpdateScoreOnFacebook(score);
		}
	}
	
	private void UpdateScoreOnFacebook(int newScore){
		FB.API("/me/scores", Facebook.HttpMethod.GET, FBGetScoreCallback);
	}
	
	void FBGetScoreCallback(FBResult result) {
		if (result.Error == null || result.Error == string.Empty){
			Debug.Log("Response FBScore: " + result.Text);
			try{
				var dict = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;  
				var data = dict["data"] as List<object>;
				Debug.Log("data_array: " + data);
				// Takes the first entry of "data" as the player's own score; an empty list, no score
				// stored yet, counts as a score of 0.
				var data_dict = data.Count > 0 ? data[0] as Dictionary<string, object> : new Dictionary<string, object> { { "score", 0L } };
				Debug.Log("data_array_dictionary: " + data_dict);
				foreach (var kv in data_dict){
					Debug.Log(kv.Key.ToString() + ": " + kv.Value.ToString());
				}
				// JSON numbers come back boxed as long, so the score is unboxed as long before
				// being narrowed to int; a missing key or a different shape lands in the catch
				// below.
				int currentHighscore = (int)(long)data_dict["score"];
				Debug.Log("data_array_dictionary_score: " + currentHighscore);
				// Posts only on improvement: a stored 1,200 with a new 1,500 is posted, but 1,500
				// against 1,500 is not.
				if  (score > currentHighscore){
					Dictionary<string, string> newScore = new Dictionary<string, string>();
					newScore.Add("score", score.ToString());
					
					FB.API ("/me/scores", Facebook.HttpMethod.POST, null, newScore);
					Debug.Log("Tried to send /me/scores");
				}
			}catch (System.Exception ex){
				Debug.Log("Data parsed is not a valid dictionary. Exception: " + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Source);
			}
				
		}else{
			Debug.Log("Error getting score from facebook: " + result.Error + "; result.Text: " + result.Text);
		}
	}
	
	void Reload(){
		Application.LoadLevel(Application.loadedLevel);
	}
	
	void OnGUI(){
		if (isWorking){
		if (delayedOn){
			Event e = Event.current;
			// A button fires only if both the press and the release hit it: mouseDown records
			// which button was pressed, and mouseUp checks the same button again.
			if (e.isMouse && e.type == EventType.mouseDown){
				Bounds boundsBack = buttonBack.renderer.bounds;
				Bounds boundsRetry = buttonRetry.renderer.bounds;
				Bounds boundsShare = buttonShare.renderer.bounds;
				// GUI event coordinates count y from the top, so y is flipped into the bottom-up
				// screen space that ScreenPointToRay expects; each button is tested against its
				// renderer's world bounds.
				Ray ray = guiCam.ScreenPointToRay(new Vector3(e.mousePosition.x, Screen.height - e.mousePosition.y, 0));
				
				if (boundsBack.IntersectRay(ray)){
					touchBack = true;
				}else if (boundsRetry.IntersectRay(ray)){
					touchRetry = true;
				}else if (boundsShare.IntersectRay(ray)){
					touchShare = true;
				}
			}
			if (e.isMouse && e.type == EventType.mouseUp){
				Bounds boundsBack = buttonBack.renderer.bounds;
				Bounds boundsRetry = buttonRetry.renderer.bounds;
				Bounds boundsShare = buttonShare.renderer.bounds;
				Ray ray = guiCam.ScreenPointToRay(new Vector3(e.mousePosition.x, Screen.height - e.mousePosition.y, 0));
				if (boundsBack.IntersectRay(ray) && touchBack){
					Application.LoadLevel(startSceneName);
				}else if (boundsRetry.IntersectRay(ray) && touchRetry){
					Application.LoadLevel(Application.loadedLevel);
				}else if (boundsShare.IntersectRay(ray) && touchShare && !publishingInProcess && !isPublished){
					
					if (FB.IsLoggedIn && !publishingInProcess){
						string f_message = "Check out my new score!" + System.Environment.NewLine + "Score: " +  string.Format("{0:n0}", score);
						FB.Feed(FB.UserId.ToString(), "https://www.facebook.com/WheelRush", "Wheel rush", string.Empty, f_message, 
							"http://www.studio-site.example/images/wr.png", string.Empty, string.Empty, string.Empty, string.Empty, null, FeedScoreCallback);
					
						publishingInProcess = true;	
					}else{
						// Without a session this only logs in; the player must tap Share again to
						// post.
						FB.Login(string.Empty);						
					}
					
				}else{
					touchBack = false;
					touchRetry = false;
				}
			}
		}
		}
	}
	
	/// <summary>
	/// The pending flag is cleared first, so an error or a cancelled post allows another try.
	/// </summary>
	void FeedScoreCallback(FBResult result){
		publishingInProcess = false;
		
		if (result.Error == null || result.Error == string.Empty){
			Debug.Log("Feed score result: " + result.Text);
			try{
				var dict = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;  
				
				// A response without a cancelled key counts as not cancelled, so the share button
				// is hidden and the post is treated as done.
				bool cancelled = false;
				try{
					cancelled = (bool)dict["cancelled"];
					Debug.Log("Have cancelled in data " + cancelled);
				}catch{
					Debug.Log("Have no cancelled in data");
				}
				if (cancelled){
					Debug.Log("Post cancelled");
					return;
				}else{
					shareObj.gameObject.SetActive(false);
					isPublished = true;
				}
				
				Debug.Log("Before post_id check, post_id = " + post_id);
				// This only logs whether a post id came back; the result does not change any
				// state.
				try{
					string curId = (string)dict[post_id];
					Debug.Log("I am here, exception not raised: " + curId);
					
				}catch{
					Debug.Log("Have no " + post_id + " in data");
				}
				
				
			}catch{
				Debug.Log("Feed callback data wasn't parsed as valid dictionary.");
			}
		}
	}

	void Update () {
	if (timer < 5f){
		timer += Time.deltaTime;
		// The clamp keeps timer / 5 within 0 to 1 for the Lerp below.
		timer = Mathf.Clamp(timer, 0f, 5f);
	}
	if (!delayedOn){
		if (Time.realtimeSinceStartup - prevRealTime > delayedTime){
			foreach (GameObject obj in delayedElements){
				obj.SetActive(true);
			}
			delayedOn = true;
		}
	}
	// Linear count-up: for example, going from 100 to 600, timer 2.5 shows 350. FloorToInt keeps
	// the number whole, and {0:n0} adds group separators.
	txtMoney.text = string.Format("{0:n0}", Mathf.FloorToInt(Mathf.Lerp(oldMoney, newMoney, timer / 5f)));
	}
}
