// Stand-in for the Facebook SDK for Unity: a local user signs in; scores and feed posts stay in memory, no network.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }
	internal FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
	public const string LocalUserId = "100000000000001";
	static long score;
	static bool scored;
	static int posts;

	static FB() { StandIn.OnReset += () => { IsLoggedIn = false; score = 0; scored = false; posts = 0; }; }

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? LocalUserId : ""; } }
	// The last score POSTed to /me/scores (0 before any); for the host and tests.
	public static long Score { get { return score; } }

	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
	{
		// Signs the local user in at once, with no dialog, and ignores scope; the real SDK asks
		// the player to log in and grant the permissions.
		IsLoggedIn = true;
		if (callback != null) callback(new FBResult("{\"user_id\":\"" + LocalUserId + "\"}"));
	}

	public static void Logout() { IsLoggedIn = false; }

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FBResult r;
		string s;
		// Only /me/scores is answered, and from memory; the real SDK sends any Graph query to
		// Facebook.
		if (!IsLoggedIn) r = new FBResult("", "not logged in");
		else if (query != "/me/scores") r = new FBResult("", "unknown query " + query);
		else if (method == Facebook.HttpMethod.GET) r = new FBResult(scored ? "{\"data\":[{\"score\":" + score + "}]}" : "{\"data\":[]}");
		else if (method == Facebook.HttpMethod.POST && formData != null && formData.TryGetValue("score", out s) && long.TryParse(s, out score)) { scored = true; r = new FBResult("true"); }
		else r = new FBResult("", "bad request");
		if (callback != null) callback(r);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, Facebook.FacebookDelegate callback = null)
	{
		FBResult r = IsLoggedIn ? new FBResult("{\"id\":\"" + LocalUserId + "_" + (++posts) + "\"}") : new FBResult("", "not logged in");
		if (callback != null) callback(r);
	}
}
