// Stand-in for the Tapjoy plug-in; there is no Tapjoy server here.
// A connect request succeeds when it has an app id and a secret key, and fails when either is empty.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;

	public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, object> flags)
	{
		Debug.Log("Tapjoy: connect request for " + appId);
		Action result = string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(secretKey) ? connectCallFailed : connectCallSucceeded;
		if (result != null) result();
	}

	public static void ActionComplete(string actionId)
	{
		Debug.Log("Tapjoy: action complete " + actionId);
	}
}
