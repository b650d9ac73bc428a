// Stand-in for the GameAnalytics SDK: each event is logged with what it was given; nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName)
		{
			Debug.Log("GameAnalytics design event: " + eventName);
		}

		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03)
		{
			Debug.Log("GameAnalytics progression event: " + status + " " + progression01 + ":" + progression02 + ":" + progression03);
		}
	}
}
