// Stand-in for the ConsoliAds ad service: shows no ad and logs the request.
using UnityEngine;

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds();

	public void ShowInterstitial(int index) => Debug.Log("ConsoliAds: interstitial " + index + " requested, no ad shown");
}
