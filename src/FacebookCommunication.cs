/*
 * Keeps its object alive across scene loads and starts Facebook SDK initialization on Awake.
 * isInit turns true once the SDK reports completion, so other code can check it before using FB.
 * The static strings hold share text and links.
 */
using UnityEngine;

public class FacebookCommunication : MonoBehaviour
{
	private static string message = "Check my Wheel rush highscore!";
	private static string name = "Wheel Rush";
	private static string caption = "Caption";
	private static string description = string.Empty;
	private static string linkPic = @"http://www.studio.example/images/wr.png",
	link = @"https://www.facebook.com/WheelRush";
	public static bool isInit;

	private void Awake ()
	{
		DontDestroyOnLoad (gameObject);
		CallFBInit ();
	}

	private static void CallFBInit ()
	{
		Debug.Log ("Facebook init called.");
		FB.Init (OnInitComplete, OnHideUnity, null);
	}
	
	private static void OnInitComplete ()
	{
		Debug.Log ("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit = true;
	}
	
	/// <summary>
	/// Only logs whether the game is being shown.
	/// </summary>
	private static void OnHideUnity (bool isGameShown)
	{
		Debug.Log ("Is game showing? " + isGameShown);
	}
}
