/*
 * Plays the TweenUIPosition on its own object forward when a reply has promo "1" and
 * earlybird_already was not 1 at Awake. It then registers Close with BackButton, so Escape plays
 * the tween back and unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Earlybird : MonoBehaviour {
	public bool alreadyBought = false;
	private static Earlybird Instance;

	void Awake(){
		Instance = this;
		alreadyBought = MyPlayerPrefs.GetInt("earlybird_already", 0) == 1;
	}

	public static Earlybird GetInstance(){
		return Instance;
	}

	public void CallbackGetServerPromo(SortedDictionary<string, string> SD){
		if(SD["promo"] == "1" && !alreadyBought){
			gameObject.GetComponent<TweenUIPosition>().PlayForward();
			BackButton.GetInstance().Register(Close);
		}
	}

	public void Close(){
		gameObject.GetComponent<TweenUIPosition>().PlayReverse();
		BackButton.GetInstance().Unregister(Close);
	}
}
