// Stand-in for the Prime31 Flurry and Chartboost Android plug-ins (an ad service): each call is logged with
// the game time and no ad is shown.
using UnityEngine;

public enum FlurryAdPlacement
{
	BannerBottom
}

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
	{
		Debug.Log("Flurry: session started");
	}

	public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement placement)
	{
		Debug.Log("Flurry: ads fetched for " + adSpace);
	}

	public static void displayAd(string adSpace, FlurryAdPlacement placement, long timeout)
	{
		Debug.Log("Flurry: no ad shown for " + adSpace);
	}
}

public static class ChartboostAndroid
{
	public static void init(string appId, string appSignature, bool requestInterstitialsInFirstSession)
	{
		Debug.Log("Chartboost: started");
	}
}
