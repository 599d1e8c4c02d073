// Stand-in for the Facebook Unity SDK (FB, FBResult; Facebook.HttpMethod).
// A plain stand-in written from the game's calls (MyFacebookManager). Nothing reaches Facebook:
// Init and Login succeed at once, Feed and API print what they would post, and every callback is
// called at once with a new FBResult.
using System;
using System.Collections.Generic;

namespace Facebook
{
	public enum HttpMethod
	{
		POST
	}
}

public class FBResult
{
}

public static class FB
{
	private static bool initialized;
	private static bool loggedIn;

	public static bool IsInitialized
	{
		get { return initialized; }
	}

	public static bool IsLoggedIn
	{
		get { return loggedIn; }
	}

	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		UnityEngine.Debug.Log("[Facebook] Init");
		initialized = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		UnityEngine.Debug.Log("[Facebook] Login " + scope);
		loggedIn = true;
		if (callback != null)
		{
			callback(new FBResult());
		}
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption,
		string linkDescription, string picture, string mediaSource, string actionName,
		string actionLink, string reference, Dictionary<string, string[]> properties,
		Action<FBResult> callback)
	{
		string text = "[Facebook] Feed";
		text += Part("toId", toId) + Part("link", link) + Part("linkName", linkName);
		text += Part("linkCaption", linkCaption) + Part("linkDescription", linkDescription);
		text += Part("picture", picture) + Part("mediaSource", mediaSource);
		text += Part("actionName", actionName) + Part("actionLink", actionLink);
		text += Part("reference", reference);
		UnityEngine.Debug.Log(text);
		if (callback != null)
		{
			callback(new FBResult());
		}
	}

	// Prints the query, the method and the form's data.
	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, UnityEngine.WWWForm formData)
	{
		UnityEngine.Debug.Log("[Facebook] API " + query + " " + method + (formData == null ? "" : " " + System.Text.Encoding.UTF8.GetString(formData.data)));
		if (callback != null)
		{
			callback(new FBResult());
		}
	}

	private static string Part(string name, string value)
	{
		return string.IsNullOrEmpty(value) ? "" : " " + name + "=" + value;
	}
}
