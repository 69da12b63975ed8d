// Stand-in of the game analytics service: it logs.
using UnityEngine;

public class MyGameAnalytics
{
	public static void TrackPurchase(string productId, string currency, float amount) { Debug.Log("GameAnalytics purchase " + productId + " " + amount + " " + currency); }
}
