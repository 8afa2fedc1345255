using UnityEngine;

//This class used to shorter our Statistics.cs
//This allows us to store all the screen names as readable names
//Eg Statistics.SendView("Hello") or Statistics.SendView("!@#%&*@!*#")  THIS ARE BOTH USELESS
//To get around this we will use StatisticsViewManager.SetView(StatisticsViewManager.View.MainMenu);
//This class takes the View.MainMenu and replaces it with the readable name eg "MainMenu"
//NOTE: This class will be useless if you are not using Statistics.cs
public class StatisticsViewManager : MonoBehaviour
{
	/// <summary>
	/// Order must match the View enum values, because SetView indexes this array by them.
	/// </summary>
	private static string[] viewNames = new string[]{
		"NoView"			,
		"MainMenu"			,
		"Shop"				,
		"Options"			,
		"Game"				,
		"SplashScreen"		,
	};

	public enum View
	{
		NoView			= 0,
		MainMenu		= 1,
		Shop			= 2,
		Options			= 3,
		Game			= 4,
		SplashScreen	= 5
	}

	private static View currentView = View.NoView;

	// Use this for initialization
	void Awake ()
	{
		Statistics.Start ();
	}

	void OnDestroy()
	{
		Statistics.Stop();
	}

	//Remember the current view and send it
	public static void SetView(View newView)
	{
		// Kept so the same screen can be sent again when the app resumes.
		currentView = newView;
		Statistics.SendView(viewNames[(int)newView]);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// On resume the session restarts and the last screen is sent again; on pause it stops.
		if(pauseStatus == false)
		{
			Statistics.Start();
			Statistics.SendView(viewNames[(int)currentView]);
		}
		else
		{
			Statistics.Stop();
		}
	}
}
