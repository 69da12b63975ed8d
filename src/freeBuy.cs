/*
 * Claims the free bank offer through the gateway and shows the outcome in an Alert. A connection
 * error sends the player back to the Main scene once the alert is dismissed.
 */
using UnityEngine;
using System.Collections.Generic;

public class freeBuy : MonoBehaviour {
	public string urlFreeBuy = "gateway.php?action=free_buy";

	public void OnClick(){
		GetWWWCrypt retour = GetWWWCrypt.GetInstance();
		SortedDictionary<string, string> dataToSend = new SortedDictionary<string, string>();
		
		retour.POST(urlFreeBuy, dataToSend, delegate(SortedDictionary<string, string> SD2) {
				// The response must contain "ok". A value of "1" skips the next interstitial and
				// turns freeBuy off once the alert is dismissed; any other value shows the
				// ACHAT_FREE_DEJA message.
				if(SD2["ok"] == "1"){
					Alert.GetInstance().Display(delegate() {
					Config.GetInstance().freeBuy = false;
				}, i18n.GetInstance().getTranslation("ACHAT_EFFECTUE"));
				BanquePopup.GetInstance().nextDisplayAdsOrNot = false;
				}else{
					Alert.GetInstance().Display(delegate() {
					}, i18n.GetInstance().getTranslation("ACHAT_FREE_DEJA"));
				}
				
		
		}, delegate() {
				// Error
			Alert.GetInstance().Display(delegate() {
					Application.LoadLevelAsync("Main"); // in this failure case, a new try showIntro is mandatory
			}, i18n.GetInstance().getTranslation("ERROR_CONNEXION_SERVER"));
		});
	}
}
