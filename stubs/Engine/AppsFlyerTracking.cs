// Stand-in of the AppsFlyer analytics service: it logs.
using UnityEngine;

public class AppsFlyerTracking
{
	public static void TrackPurchase(string currency, string revenue) { Debug.Log("AppsFlyer purchase " + revenue + " " + currency); }
}
