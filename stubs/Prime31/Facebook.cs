// Stand-in for Prime31's Facebook plugin, as the game calls it: FacebookCombo, Facebook, FacebookManager
// and P31Error (global namespace in the plugin version used), Prime31.HTTPVerb and Prime31.Json.
// No Facebook here: it never logs in, so its calls end in the failure events the game handles, unless a
// test's own call to setAccount gives it an account to log in with.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class P31Error
{
	public string message;

	public P31Error(string aMessage)
	{
		message = aMessage;
	}

	public override string ToString()
	{
		return message;
	}
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<P31Error> dialogFailedEvent;

	internal static void sessionOpened()
	{
		if (sessionOpenedEvent != null)
			sessionOpenedEvent();
	}

	internal static void loginFailed(P31Error aError)
	{
		if (loginFailedEvent != null)
			loginFailedEvent(aError);
	}

	internal static void dialogFailed(P31Error aError)
	{
		if (dialogFailedEvent != null)
			dialogFailedEvent(aError);
	}
}

public static class FacebookCombo
{
	// the graph's "me" of the account a login opens; null: no login
	internal static Dictionary<string, object> account;

	// only tests call this
	public static void setAccount(Dictionary<string, object> aMe)
	{
		account = aMe;
	}

	// nothing to set up without Facebook
	public static void init()
	{
	}

	public static bool isSessionValid()
	{
		return false;
	}

	public static void loginWithReadPermissions(string[] aPermissions)
	{
		if (account != null)
			FacebookManager.sessionOpened();
		else
			FacebookManager.loginFailed(new P31Error("Facebook is not available"));
	}

	public static void showDialog(string aDialogType, Dictionary<string, object> aOptions)
	{
		FacebookManager.dialogFailed(new P31Error("Facebook is not available"));
	}
}

public class Facebook
{
	public static Facebook instance = new Facebook();

	// answers "me" with the logged-in account, anything else with an error and no result
	public void graphRequest(string aPath, Prime31.HTTPVerb aVerb, Action<string, object> aCompletionHandler)
	{
		if (aPath == "me" && FacebookCombo.account != null)
			aCompletionHandler(null, new Dictionary<string, object>(FacebookCombo.account));
		else
			aCompletionHandler("Facebook is not available", null);
	}
}

namespace Prime31
{
	public enum HTTPVerb { GET }

	public static class Json
	{
		public static bool useSimpleJson;

		public static string encode(object aObject)
		{
			return JsonConvert.SerializeObject(aObject);
		}
	}
}
