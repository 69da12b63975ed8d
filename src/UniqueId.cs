/*
 * Makes a random GUID on first use and saves it, then returns that same string every time after.
 */
using UnityEngine;

public class UniqueId {
	public static string GetUniqueId(){
		if(PlayerPrefs.GetString("unique_id", "") == ""){
			PlayerPrefs.SetString("unique_id", System.Guid.NewGuid().ToString());
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetString("unique_id", "");
	}
}
