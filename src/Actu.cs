/*
 * Keeps the actu_id of the latest server reply and shows its panel. Awake stores the instance that
 * GetInstance returns. The indexer throws if the reply has no actu_id.
 */
using UnityEngine;
using System.Collections.Generic;

public class Actu : MonoBehaviour {
	public GameObject panel;
	public string actu_id = "";
	private static Actu Instance;

	void Awake(){
		Instance = this;
	}

	public static Actu GetInstance(){
		return Instance;
	}

	public void CallbackGetActu(SortedDictionary<string, string> SD){
		actu_id = SD["actu_id"];
		panel.SetActive(true);
	}
}
