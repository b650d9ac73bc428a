using GameAnalyticsSDK;

/// <summary>
/// Hands the game's analytics events on to GameAnalytics.
/// </summary>
public class GAManager {

	public static readonly GAManager Instance = new GAManager();

	public void LogDesignEvent(string eventName)
	{
		GameAnalytics.NewDesignEvent(eventName);
	}

	public void LogProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03)
	{
		GameAnalytics.NewProgressionEvent(status, progression01, progression02, progression03);
	}
}
