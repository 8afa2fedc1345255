/*
 * Passes analytics calls from Unity to a Java statistics class on Android through
 * AndroidJavaClass. Start hands over the current Unity activity, read from
 * UnityPlayer.currentActivity. Stop and the send methods call static Java methods by name through
 * CallStatic, which builds a new class handle for every call.
 */
using UnityEngine;

public static class Statistics
{
	const string id = "UA-00000000-0";
	const string trackerName = "wheelrushGAtracker";

	public static void Start()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass gaClass = new AndroidJavaClass("com.RaldaVan.statistics.GoogleStatistics");
		
		gaClass.CallStatic("Start", jo);
	}
	
	public static void Stop()
	{
		AndroidJavaClass gaClass = new AndroidJavaClass("com.RaldaVan.statistics.GoogleStatistics");
		
		gaClass.CallStatic("Stop");
	}
	
	public static void CallStatic(string methodName, params object[] list)
	{
        AndroidJavaClass gaClass = new AndroidJavaClass ("com.RaldaVan.statistics.GoogleStatistics");
		gaClass.CallStatic(methodName, list);
	}

	//Отправляет экран
	public static void SendView (string screenName)
	{
		CallStatic("sendView", screenName);
	}
	
	//Отправляет событие
	public static void SendEvent (string category, string action, string label, long val)
	{
		// The value is wrapped as a java.lang.Long object, so both SendEvent overloads put an
		// object in the fourth slot; the shorter overload puts null there.
		AndroidJavaObject valueObject = new AndroidJavaObject("java.lang.Long", val);
		
		CallStatic("sendEvent", category, action, label, valueObject);
	}
	
	//Отправляет событие
	public static void SendEvent (string category, string action, string label)
	{
		CallStatic("sendEvent", category, action, label, null);
	}

	//Отправляет время хита
	public static void SendTiming (string category, long intervalInMilliseconds, string name, string label)
	{
		// Here the long goes across as a plain value, unlike the one in SendEvent.
		CallStatic("sendTiming", category, intervalInMilliseconds, name, label);
	}
}
