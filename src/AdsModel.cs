/*
 * Starts the Flurry and Chartboost sessions one second after Start through a coroutine; only when
 * isTesting is set does it also fetch a bottom banner and display it three seconds later.
 */
using UnityEngine;
using System.Collections;

public class AdsModel : MonoBehaviour
{
	private bool isTesting = false;

	void Start ()
	{
		StartCoroutine(InitAdsSoon());
	}
	
	void Update ()
	{
	}

	private IEnumerator InitAdsSoon()
	{
		yield return new WaitForSeconds(1f);
		Debug.Log ("Initing Ads");
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", true, true);
		ChartboostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", true);

		if (isTesting)
		{
			string adsName = "testAds";
			FlurryAndroid.fetchAdsForSpace(adsName, FlurryAdPlacement.BannerBottom);
			yield return new WaitForSeconds(3f);
			FlurryAndroid.displayAd(adsName, FlurryAdPlacement.BannerBottom, 10);
		}
	}
}
