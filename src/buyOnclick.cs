/*
 * Button handler that builds the full product id, starts the purchase and reports an
 * attempted-purchase value to FBCaller.
 */
using UnityEngine;

public class buyOnclick : MonoBehaviour {
	public string productId;

	public void OnClick(){
		string product = productId;
		// Only ids containing "inapp" get the A/B suffix, so earlybird never does; "inapp3" with
		// suffix "c" becomes inAppRoot + "inapp3c".
		if(product.Contains("inapp"))
			product += Config.GetInstance().abBanque;
		Banque.purchase(Config.GetInstance().inAppRoot + product);
		
		// Track Pixel Conversion
		if(productId == "inapp1"){ 			// 3.99$
			// Each value is the commented price times 0.7, e.g. 3.99 × 0.7 = 2.793, which is the
			// same factor Banque uses after validation.
			FBCaller.GetInstance().TrackTryToBuy(2.793f, "EUR");
		}else if(productId == "inapp2"){ 	// 4.99$
			FBCaller.GetInstance().TrackTryToBuy(3.4929998f, "EUR");
		}else if(productId == "inapp3"){	// 8.99$
			FBCaller.GetInstance().TrackTryToBuy(6.2929997f, "EUR");
		}else if(productId == "inapp4"){	// 19.99$
			FBCaller.GetInstance().TrackTryToBuy(13.993f, "EUR");
		}else if(productId == "inapp5"){	// 49.99$
			FBCaller.GetInstance().TrackTryToBuy(34.993f, "EUR");
		}else if(productId == "earlybird"){	// 9.99$
			FBCaller.GetInstance().TrackTryToBuy(6.9929996f, "EUR");
		}
		
		Debug.Log("buyOnClick " + product);
	}
	
	public void Restore(){
		Debug.Log("Restore");
		Banque.restore();
	}
}
