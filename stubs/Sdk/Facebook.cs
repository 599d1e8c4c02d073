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
		GET,
		POST,
		DELETE
	}
}

public class FBResult
{
	private readonly string text;

	public FBResult(string text)
	{
		this.text = text;
	}

	public string Text
	{
		get { return text; }
	}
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
		onInitComplete?.Invoke();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		UnityEngine.Debug.Log("[Facebook] Login " + scope);
		loggedIn = true;
		callback?.Invoke(new FBResult("logged in"));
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
		callback?.Invoke(new FBResult("posted"));
	}

	// The WWWForm stand-in offers no public way to read its fields, so only query and method print.
	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, UnityEngine.WWWForm formData)
	{
		UnityEngine.Debug.Log("[Facebook] API " + query + " " + method + (formData == null ? "" : " " + System.Text.Encoding.UTF8.GetString(formData.data)));
		callback?.Invoke(new FBResult("posted"));
	}

	private static string Part(string name, string value)
	{
		return string.IsNullOrEmpty(value) ? "" : " " + name + "=" + value;
	}
}
