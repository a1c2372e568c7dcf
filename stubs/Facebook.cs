// Stand-in for the Facebook SDK (a sign-in service, not rebuilt here): Init calls back, Login logs in and
// calls back, Feed shows the post that it is given and calls back.
using System;
using System.Collections.Generic;

namespace Facebook
{
	public delegate void FacebookDelegate (FBResult result);
}

public class FBResult
{
}

public static class FB
{
	public static bool IsLoggedIn { get; private set; }

	public static void Init (Action onInitComplete, Action<bool> onHideUnity)
	{
		onInitComplete();
	}

	public static void Login (string scope, Facebook.FacebookDelegate callback)
	{
		IsLoggedIn = true;
		callback(new FBResult());
	}

	public static void Feed (string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, Facebook.FacebookDelegate callback)
	{
		Console.WriteLine("feed: " + linkName + " / " + linkCaption + " / " + linkDescription + " (" + link + ")");
		callback(new FBResult());
	}
}
