/*
 * Bank popup that slides in and out with TweenUIPosition and shows either the free offer or the
 * paid items, depending on Config.freeBuy. After it closes it refreshes the server time and may
 * show an interstitial.
 */
using UnityEngine;
using System.Collections;

public class BanquePopup : MonoBehaviour {

	public bool nextDisplayAdsOrNot = true;
	public GameObject freeOneGO;
	public GameObject[] HideIfFreeOne;

	/// <summary>
	/// Set by Awake, so GetInstance returns null before then and the most recently awakened popup
	/// afterwards.
	/// </summary>
	private static BanquePopup Instance;
	
	void Awake(){
		Instance = this;
	}
	
	public static BanquePopup GetInstance() {
		return Instance;
	}

	public void Open(){
		if(Config.GetInstance().freeBuy){
			freeOneGO.SetActive(true);
			for(int i=0; i<HideIfFreeOne.Length; i++)
				HideIfFreeOne[i].SetActive(false);
		}else{
			freeOneGO.SetActive(false);
			for(int i=0; i<HideIfFreeOne.Length; i++)
				HideIfFreeOne[i].SetActive(true);
		}

		gameObject.GetComponent<TweenUIPosition>().PlayForward();
		// Close is registered with the back button here and unregistered in Close, so each open
		// pairs with one close.
		BackButton.GetInstance().Register(Close);
	}
	
	private void Close(){
		gameObject.GetComponent<TweenUIPosition>().PlayReverse();
		BackButton.GetInstance().Unregister(Close);
		Debug.LogWarning("GetServerTime call");
		StartCoroutine(GetTimeStamp.GetInstance().GetServerTime(null));
		StartCoroutine(DisplayAds());
	}

	private IEnumerator DisplayAds(){
		yield return new WaitForSeconds(0.5f);
		// A purchase clears this flag, which skips one interstitial; the flag is then reset to
		// true, so the suppression lasts for a single close.
		if (nextDisplayAdsOrNot){
			Debug.Log("DISPLAYADS");
			AdsManager.GetInstance().showInterstitial();
		}
		nextDisplayAdsOrNot = true;
	}
	private IEnumerator DisplayOfferWall(){
		yield return new WaitForSeconds(0.5f);
		if (nextDisplayAdsOrNot){
			Debug.Log("DisplayOfferWall");
		}
		nextDisplayAdsOrNot = true;
	}
}
