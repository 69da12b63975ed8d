/*
 * Handles in-app purchases through Unibill and checks each completed purchase with the game
 * server. Start registers the Unibiller event handlers and initialises the biller. A completed
 * purchase posts its receipt and the player's identifiers to a callback URL, and the valideReceipt
 * coroutine waits for the reply. Only a reply of exactly "1" leads to tracking and the
 * PURCHASE_COMPLETE broadcast that BanqueCallback turns into in-game effects. Static helpers give
 * other classes prices and purchase counts, and start purchases and restores.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Unibill;

public class Banque : MonoBehaviour {

	/// <summary>
	/// Messenger event name, broadcast with the purchased item id only after the server accepts the
	/// receipt.
	/// </summary>
	public static string PURCHASE_COMPLETE = "PURCHASE_COMPLETE";
	/// <summary>
	/// Set on any biller-ready result, including CRITICAL_ERROR.
	/// </summary>
	public bool Initialised = false;

	void Start () {
		// Without the inventory resource the component disables itself before registering
		// handlers, so no purchase callback ever runs.
		if (Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		// Handlers are attached before Initialise so the ready and purchase events have listeners
		// whenever Unibill raises them.
		Unibiller.onBillerReady += onInitialised;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		
		Unibiller.Initialise(null);
	}

	private void onInitialised(UnibillState result){
		Debug.Log("Unibill onInitialised " + result.ToString());
		Initialised = true;
		// Each error is followed by " ---- ", so errors A and B are logged as "A ---- B ---- ".
		if(result == UnibillState.CRITICAL_ERROR || result == UnibillState.SUCCESS_WITH_ERRORS) {
			string errorMsg = string.Empty;
			for(int i=0; i<Unibiller.Errors.Length; i++)
				errorMsg += Unibiller.Errors[i] + " ---- ";
			if( errorMsg != string.Empty )
				Debug.Log("Errors " + errorMsg);
		}
	}

	private void onTransactionsRestored(bool success){
		Debug.Log("onTransactionsRestored");
		Debug.Log(success);
	}

	private void onFailed(PurchaseFailedEvent e){
		HidePreloader();
		Debug.Log("Purchase failed: " + e.PurchasedItem.Id);
		Debug.Log(e.Reason.ToString());
	}

	private void onPurchased(PurchaseEvent e){
		HidePreloader();
		// Does the same two updates as BanqueCallback.callback: elapseTime goes one second past
		// secondesBetweenCheckServer, and the next interstitial after the bank popup closes is
		// skipped.
		GetTimeStamp.GetInstance().elapseTime = GetTimeStamp.GetInstance().secondesBetweenCheckServer + 1;
		BanquePopup.GetInstance().nextDisplayAdsOrNot = false;
	
		Debug.Log("onPurchased");
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log("" + e.PurchasedItem.name + " has now been purchased " + Unibiller.GetPurchaseCount(e.PurchasedItem) + " times.");

		WWWForm form = new WWWForm();
		
		form.AddField("receipt", e.Receipt);
		form.AddField("user_id", Joueur.GetInstance().GetUserID());
		form.AddField("curr", e.PurchasedItem.isoCurrencySymbol.ToString());
		form.AddField("amount", ((float) e.PurchasedItem.priceInLocalCurrency).ToString());
		form.AddField("apps", GetWWWCrypt.GetInstance().apps);
		form.AddField("connect_idfa", Joueur.GetIDFA());
		form.AddField("connect_idfv", SystemInfo.deviceUniqueIdentifier);
		form.AddField("connect_idfa_first", Joueur.GetInstance().GetFirstIDFA());
		form.AddField("connect_idfv_first", Joueur.GetInstance().GetFirstDeviceId());
		
		// Optional identifiers: fbid is sent only when FBCaller has a user id, and gpid only when
		// the Play Games user is authenticated.
		if(FBCaller.GetFBUserId() != null)
			form.AddField("fbid", FBCaller.GetFBUserId());

		if(GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
			form.AddField("gpid", GooglePlayGames.PlayGamesPlatform.Instance.localUser.id);

		string urlToCall = string.Empty;
		if(Amazon.isItAmazon()){
			urlToCall = "Banque/callback_amazon.php";
		}else{
			urlToCall = "Banque/callback_android.php";
		}

		// The relative endpoint is appended to Config.host, so the result is host +
		// "Banque/callback_android.php" or the Amazon path.
		urlToCall = Config.GetInstance().host + urlToCall;
		Debug.LogWarning(urlToCall);
		Debug.LogWarning(form);

		WWW www = new WWW(urlToCall, form);
		StartCoroutine(valideReceipt(www, e));
	}

	IEnumerator valideReceipt(WWW www, PurchaseEvent e) {
		Debug.LogWarning("valideReceipt before yield");
		// After the request finishes the body must be exactly "1"; any other text, including that
		// of a failed request, takes the error branch.
		yield return www;
		Debug.Log("On www return " + e.PurchasedItem.Id);
		Debug.Log(www.text);

		
		if(www.text == "1"){
			// Tracked revenue is 70% of the local price, e.g. 4.99 × 0.7 = 3.493.
			FBCaller.GetInstance().TrackPurchase((float) (e.PurchasedItem.priceInLocalCurrency) * 0.7f, e.PurchasedItem.isoCurrencySymbol.ToString());
			MyGameAnalytics.TrackPurchase(e.PurchasedItem.Id, e.PurchasedItem.isoCurrencySymbol.ToString(), (float) (e.PurchasedItem.priceInLocalCurrency) * 0.7f);
			
			Messenger.Broadcast<string>(PURCHASE_COMPLETE, e.PurchasedItem.Id);
			AppsFlyerTracking.TrackPurchase(e.PurchasedItem.isoCurrencySymbol.ToString(), ""+((float) (e.PurchasedItem.priceInLocalCurrency) * 0.7f));
		}else{
			GetWWWCrypt retour = GetWWWCrypt.GetInstance();
			SortedDictionary<string, string> dataToSend = new SortedDictionary<string, string>();
			// The error report carries the www error, the response text and the full receipt; the
			// empty callbacks ignore the gateway's answer.
			dataToSend.Add("error", "valideReceipt " + www.error + " " + www.text + " " + e.Receipt);

			retour.POST("gateway.php?action=bank_error", dataToSend, delegate(SortedDictionary<string, string> SD2) {
			}, delegate() {
			});
		}
	}

	/// <summary>
	/// An unknown id gives an empty string here and 0 in GetPriceWithoutCurrency, not null.
	/// </summary>
	public static string GetLocalizedPrice(string purchasableId){
		PurchasableItem p = Unibiller.GetPurchasableItemById(purchasableId);
		if(p != null)
			return p.localizedPriceString;
		return string.Empty;
		
	}

	public static decimal GetPriceWithoutCurrency(string purchasableId){
		PurchasableItem p = Unibiller.GetPurchasableItemById(purchasableId);
		if(p != null)
			return p.priceInLocalCurrency;
		return 0;
		
	}

	/// <summary>
	/// ShowPreloader here pairs with HidePreloader in onFailed and onPurchased, which end the
	/// purchase flow.
	/// </summary>
	public static void purchase(string purchasableId){
		ShowPreloader();
		Debug.Log("Banque.cs Purchase " + purchasableId);
		Unibiller.initiatePurchase (purchasableId, string.Empty);
	}
	public static void restore(){
		Unibiller.restoreTransactions();
	}
	public static int getPurchaseCount(string purchasableId){
		return Unibiller.GetPurchaseCount(purchasableId);
	}

	public static void ShowPreloader(){
	}

	public static void HidePreloader(){
	}
}
