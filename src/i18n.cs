/*
 * Parses i18n.json from Resources at Awake. getTranslation then looks up a key under the language
 * that Config.LangFallBack gives.
 */
using UnityEngine;
using SimpleJSON;

public class i18n : MonoBehaviour {
	private static i18n Instance;
	private JSONNode translations;

	void Awake(){
		Instance = this;
		translations = JSON.Parse(((TextAsset) Resources.Load("i18n.json")).text);
	}

	public static i18n GetInstance(){
		return Instance;
	}

	public string getTranslation(string key){
		return translations[Config.LangFallBack][key].Value;
	}
}
