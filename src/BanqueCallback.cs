/*
 * Listens for the validated-purchase broadcast and applies the product's effect. The timeconsuming
 * sku sets a timestamp flag, while earlybird is saved and its offer closed. Then every sku resets
 * the server timer and skips the next interstitial.
 */
using UnityEngine;

public class BanqueCallback : MonoBehaviour {

	void Start(){
		Messenger.AddListener<string>(Banque.PURCHASE_COMPLETE, callback);
	}
	public static void callback(string sku){
		// Timeconsuming - Remove advertising 
		if(sku == Config.GetInstance().inAppRoot + "timeconsuming"){
			HistoireGoogleFU.GetInstance().TimeConsumingTimeStamp = 1;
		}else if(sku == Config.GetInstance().inAppRoot + "earlybird"){
			MyPlayerPrefs.SetInt("earlybird_already", 1);
            Earlybird.GetInstance().alreadyBought = true;
            Earlybird.GetInstance().Close();
		}
		
		GetTimeStamp.GetInstance().elapseTime = GetTimeStamp.GetInstance().secondesBetweenCheckServer + 1;
		BanquePopup.GetInstance().nextDisplayAdsOrNot = false;
	}
}
