/*
 * Marks the image a server reply names as gained: the preference "image_" plus its value is set to
 * 1 and saved.
 */
using UnityEngine;
using System.Collections.Generic;

public class Album : MonoBehaviour {
	private static Album Instance;

	void Awake(){
		Instance = this;
	}

	public static Album GetInstance(){
		return Instance;
	}

	public void CallbackGetImageGain(SortedDictionary<string, string> SD){
		MyPlayerPrefs.SetInt("image_" + SD["image"], 1);
	}
}
