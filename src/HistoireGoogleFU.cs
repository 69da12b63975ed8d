/*
 * Holds three position counters that start at 1, and a token table. CallbackLoadTokens fills the
 * table from a JSON object's keys, each value as text. A later load overwrites keys it repeats and
 * keeps the others.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class HistoireGoogleFU : MonoBehaviour {
	public int chapitre = 1;
	public int scene = 1;
	public int phrase = 1;
	public int TimeConsumingTimeStamp = 0;
	public Dictionary<string, string> tokens = new Dictionary<string, string>();
	private static HistoireGoogleFU Instance;

	void Awake(){
		Instance = this;
	}

	public static HistoireGoogleFU GetInstance(){
		return Instance;
	}

	public void CallbackLoadTokens(JSONNode content){
		foreach(string k in content.Keys){
			tokens[k] = content[k].Value;
		}
	}
}
