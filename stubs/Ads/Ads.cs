// Stand-in for the AdMob, ChartBoost and MoPub ad networks: no ad is fetched or shown, the calls are logged.
// A requested interstitial counts as loaded until it is shown.
using UnityEngine;

public static class MoPubManager
{
	public enum INTERSTITIAL_STATES { NOT_LOADED, LOADED }

	public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE = INTERSTITIAL_STATES.NOT_LOADED;
}

public static class AdManager
{
	public static void RequestAdMobInterstitial()
	{
		Debug.Log("Ads: interstitial requested");
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.LOADED;
	}

	public static void ShowAdmonInterstitial()
	{
		Debug.Log("Ads: interstitial shown");
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.NOT_LOADED;
	}

	public static void showChartBoost()
	{
		Debug.Log("Ads: ChartBoost ad shown");
	}
}
