// Stand-in for Prime31's Facebook plug-in for Android (Facebook, FacebookAndroid, FacebookManager, HTTPVerb),
// written from the game's calls. A sign-in succeeds as one local player. What the game posts (its score,
// messages, graph posts, dialogs) is kept in persistentDataPath/facebook.json and read back by the calls
// that read it; the scores of other players are those the file holds, never invented.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb { GET, POST, PUT, DELETE }
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;
	internal static void SessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
	internal static void LoginFailed(string error) { if (loginFailedEvent != null) loginFailedEvent(error); }
}

public static class FacebookAndroid
{
	/// <summary>
	/// Nothing is initialised here and the flag is ignored.
	/// </summary>
	public static void init(bool printDebug) { }
	public static bool isSessionValid() { return Facebook.Store.Value<bool>("session"); }
	/// <summary>
	/// Unlike the plug-in, which opens Facebook's sign-in, no prompt is shown and the permissions
	/// are ignored: with a connection, the session is marked open and saved at once.
	/// </summary>
	public static void loginWithReadPermissions(string[] permissions)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			FacebookManager.LoginFailed("The Internet connection appears to be offline.");
			return;
		}
		Facebook.Store["session"] = true;
		Facebook.Save();
		Debug.Log("[Facebook] logged in as " + Facebook.Me["name"]);
		FacebookManager.SessionOpened();
	}
	public static void logout()
	{
		Facebook.Store["session"] = false;
		Facebook.Save();
		Debug.Log("[Facebook] logged out");
	}
	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		Facebook.Keep("dialogs", new JObject { ["dialog"] = dialogType, ["parameters"] = JObject.FromObject(parameters) });
	}
}

public class Facebook
{
	static Facebook s_instance;
	static JObject s_store;
	public static Facebook instance { get { return s_instance ?? (s_instance = new Facebook()); } }

	static string FilePath { get { return Path.Combine(Application.persistentDataPath, "facebook.json"); } }
	internal static JObject Store
	{
		get
		{
			if (s_store != null) return s_store;
			s_store = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
			if (s_store["session"] == null) s_store["session"] = false;
			if (s_store["me"] == null) s_store["me"] = new JObject { ["id"] = "1000001", ["name"] = "Local Player" };
			if (s_store["scores"] == null) s_store["scores"] = new JArray();
			return s_store;
		}
	}
	internal static JObject Me { get { return (JObject)Store["me"]; } }
	internal static void Save() { File.WriteAllText(FilePath, Store.ToString()); }
	internal static void Keep(string list, JToken item)
	{
		if (Store[list] == null) Store[list] = new JArray();
		((JArray)Store[list]).Add(item);
		Save();
		Debug.Log("[Facebook] " + list + ": " + item.ToString(Newtonsoft.Json.Formatting.None));
	}

	/// <summary>
	/// A fixed text stands in for the token that a real session would carry.
	/// </summary>
	public string accessToken { get { return FacebookAndroid.isSessionValid() ? "local-access-token" : ""; } }

	static string Refusal()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) return "The Internet connection appears to be offline.";
		return FacebookAndroid.isSessionValid() ? null : "No valid session";
	}

	public void graphRequest(string graphPath, Prime31.HTTPVerb verb, Action<string, object> completionHandler)
	{
		graphRequest(graphPath, verb, new Dictionary<string, object>(), completionHandler);
	}

	/// <summary>
	/// Only a GET of "me" and POST requests are answered, from and into the local file; every other
	/// request gets an error here instead of reaching the Graph API.
	/// </summary>
	public void graphRequest(string graphPath, Prime31.HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		string error = Refusal();
		object result = null;
		if (error == null && verb == Prime31.HTTPVerb.GET && graphPath == "me")
			result = new Hashtable { { "id", (string)Me["id"] }, { "name", (string)Me["name"] } };
		else if (error == null && verb == Prime31.HTTPVerb.POST)
		{
			Keep("graph", new JObject { ["path"] = graphPath, ["parameters"] = JObject.FromObject(parameters) });
			result = new Hashtable { { "id", ((JArray)Store["graph"]).Count.ToString() } };
		}
		else if (error == null) error = "Unsupported graph request: " + verb + " " + graphPath;
		if (completionHandler != null) completionHandler(error, result);
	}

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		string error = Refusal();
		if (error == null) Keep("posts", new JObject { ["message"] = message });
		if (completionHandler != null) completionHandler(error, error == null ? "posted" : null);
	}

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		string error = Refusal();
		if (error == null) Keep("posts", new JObject { ["message"] = message, ["link"] = link, ["name"] = linkName, ["picture"] = linkToImage, ["caption"] = caption });
		if (completionHandler != null) completionHandler(error, error == null ? "posted" : null);
	}

	/// <summary>
	/// The app id and secret are ignored, and no request is made.
	/// </summary>
	public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
	{
		if (completionHandler != null) completionHandler(Refusal() == null ? "local-app-token" : null);
	}

	// The player's score replaces the one kept for the player.
	public void postScore(string userId, int score, Action<bool> completionHandler)
	{
		bool ok = Refusal() == null;
		if (ok)
		{
			JArray scores = (JArray)Store["scores"];
			JToken mine = scores.FirstOrDefault(s => (string)s["user"]["id"] == userId);
			if (mine != null) mine["score"] = score;
			else scores.Add(new JObject { ["user"] = new JObject { ["id"] = userId, ["name"] = (string)Me["name"] }, ["score"] = score });
			Save();
			Debug.Log("[Facebook] score " + score + " posted for " + userId);
		}
		if (completionHandler != null) completionHandler(ok);
	}

	// The scores kept, highest first, as the service lists them.
	public void getAllScores(string appId, Action<string, object> completionHandler)
	{
		// The scores are read from the local file, not from the service.
		string error = Refusal();
		object result = null;
		if (error == null)
		{
			ArrayList data = new ArrayList();
			foreach (JToken s in ((JArray)Store["scores"]).OrderByDescending(s => (long)s["score"]))
				data.Add(new Hashtable
				{
					{ "score", (long)s["score"] },
					{ "user", new Hashtable { { "id", (string)s["user"]["id"] }, { "name", (string)s["user"]["name"] } } }
				});
			result = new Hashtable { { "data", data } };
		}
		if (completionHandler != null) completionHandler(error, result);
	}
}
