// Stand-in of the ad service: it logs and counts the interstitials it was asked to show.
using UnityEngine;

public class AdsManager
{
	static AdsManager Instance = new AdsManager();
	public int interstitialsShown;

	public static AdsManager GetInstance() { return Instance; }

	public void showInterstitial()
	{
		interstitialsShown++;
		Debug.Log("AdsManager.showInterstitial");
	}
}
