/*
 * Gives the ids of this install and links a Facebook id on the server. The user id comes from
 * UniqueId. The first device id and the first advertising id are each kept under their own
 * preference key, so later calls return what was stored first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Joueur : MonoBehaviour {
	private static Joueur Instance;

	void Awake(){
		Instance = this;
	}

	public static Joueur GetInstance(){
		return Instance;
	}

	public string GetUserID(){
		return UniqueId.GetUniqueId();
	}

	// The advertising id that the device gives: none on this build
	public static string GetIDFA(){
		return string.Empty;
	}

	public string GetFirstIDFA(){
		return KeepFirst("first_idfa", GetIDFA());
	}

	public string GetFirstDeviceId(){
		return KeepFirst("first_idfv", SystemInfo.deviceUniqueIdentifier);
	}

	/// <summary>
	/// Writes value only while the key is unset or holds "", so the first non-empty value sticks;
	/// an empty value is written but can still be replaced by a later call.
	/// </summary>
	private string KeepFirst(string key, string value){
		if(PlayerPrefs.GetString(key, "") == ""){
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetString(key, "");
	}

	public void FBLink(string fbid, System.Action done){
		SortedDictionary<string, string> dataToSend = new SortedDictionary<string, string>();
		dataToSend.Add("fbid", fbid);
		// Sends fbid as the only field. done runs from the first callback, and the reply's content
		// is not used.
		GetWWWCrypt.GetInstance().POST("gateway.php?action=fb_link", dataToSend, delegate(SortedDictionary<string, string> SD) {
			done();
		}, delegate() {
		});
	}
}
