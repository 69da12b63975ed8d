/*
 * Sends signed POST requests to the game server and checks the signatures on replies. POST
 * prefixes the configured host and adds the caller's fields, device, player and platform
 * identifiers, and a checksum. The checksum is the MD5 of the caller's fields joined as
 * "key=value&" in sorted-key order, followed by CryptoKey. WaitForRequest parses the reply as JSON
 * and rebuilds the same string from every key except "checksum". Only if the MD5 matches does it
 * pass recognized keys to other singletons and then call the caller's callback.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using GooglePlayGames;
using Facebook.Unity;

public class GetWWWCrypt : MonoBehaviour {
	private static GetWWWCrypt Instance;
	/// <summary>
	/// Filled from Config in Start or GetInstance; POST reloads both fields from Config while apps
	/// is still empty.
	/// </summary>
	public string CryptoKey = string.Empty;	
	public string apps = string.Empty;


	GetWWWCrypt()
	{
	}

	public void Start()
	{
		CryptoKey = Config.GetInstance().CryptoKey;
		apps = Config.GetInstance().apps;
	}

	public static GetWWWCrypt GetInstance()
	{
		if (Instance == null) {
			Instance = new GameObject ("GetWWWCryptContainer").AddComponent<GetWWWCrypt> ();
			Instance.CryptoKey = Config.GetInstance().CryptoKey;
			Instance.apps = Config.GetInstance().apps;
		}
		return Instance;
	}

	public delegate void CallbackEventErrorHandler();
	public delegate void CallbackEventHandler(SortedDictionary<string,string> post);

	public WWW POST(string url, SortedDictionary<string,string> post, CallbackEventHandler callback, CallbackEventErrorHandler callbackError) 
	{	
		WWWForm    FormData = new WWWForm();
		
		url =Config.GetInstance().host + url;
		
		if(apps == string.Empty)
		{
			CryptoKey = Config.GetInstance().CryptoKey;
			apps = Config.GetInstance().apps;
			Debug.LogWarning("apps is empty APPS IS EMPTY APPS IS EMPTY APPS IS EMPTY APPS IS EMPTY");
		}

		string text = string.Empty;
		foreach(KeyValuePair<string,string> ele in post)
		{
			FormData.AddField(ele.Key, ele.Value); 
			// Example: {a:"1", b:"2"} gives "a=1&b=2&", and the checksum is the MD5 of that string
			// plus CryptoKey; the identifiers added below are not covered by it.
			text += ele.Key+"="+ele.Value+"&";
		}

		string checksum =  GetCheckSum(text);

		FormData.AddField("apps", apps); 
		FormData.AddField("longId",  UniqueId.GetUniqueId()); 		
		FormData.AddField("Portail_PlayerId",  MyGameCenter.GetInstance().PlayerId); 	
		FormData.AddField("Portail_PortailName",  MyGameCenter.GetInstance().PortailName); 	
		FormData.AddField("connect_idfa",  Joueur.GetIDFA()); 	
		FormData.AddField("connect_idfv",  SystemInfo.deviceUniqueIdentifier); 	

		FormData.AddField("connect_idfa_first",  Joueur.GetInstance().GetFirstIDFA()); 	
		FormData.AddField("connect_idfv_first",  Joueur.GetInstance().GetFirstDeviceId()); 	

		
		if(FBCaller.GetFBUserId() != null)
		{
			FormData.AddField("fbid", FBCaller.GetFBUserId());
		}
		if(GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
		{
			FormData.AddField("gpid", GooglePlayGames.PlayGamesPlatform.Instance.localUser.id);
		}

		FormData.AddField("checksum", checksum); 	
		FormData.AddField("platform", "android"); 	
		FormData.AddField("version", CurrentBundleVersion.shortVersion); 	

		Debug.LogWarning("POST "+url+" "+text + " " +checksum + " "+apps+" "+UniqueId.GetUniqueId());
		WWW www = new WWW(url,FormData); 
		StartCoroutine(WaitForRequest(www, callback, callbackError)); 
		
		return www;
	}

	IEnumerator WaitForRequest(WWW www, CallbackEventHandler callback, CallbackEventErrorHandler callbackError)	
	{	
		yield return www; 
		
		// Replies longer than 409600 characters are dropped without calling either callback.
		if(www.text.Length > 409600)
		{
			Debug.LogWarning("RETURN WWW 409600 " + www.text.Length);
			yield break;
		}
		// check for errors 
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text.Substring(0, Mathf.Min(80960, www.text.Length)) + " " + callback); 
			
			bool bCallback = false;
			SortedDictionary<string,string> SD = new SortedDictionary<string,string>();
			var Nodes = JSON.Parse (www.text);
			string text = string.Empty;
			// Keys are joined in the order the JSON parser yields them, so the checksum matches
			// only if the server signed them in that same order.
			foreach(string k in Nodes.Keys )
			{
				if(k != "checksum")
				{
					text += k+"="+Nodes[k].Value+"&";
					SD.Add(k, Nodes[k].Value);
				}
			}
			
			
			string myCheckSum = GetCheckSum(text);
			Debug.Log(myCheckSum+" "+Nodes["checksum"].Value);
			Debug.Log(text);
			
			if(ChecksumValid(text, Nodes["checksum"].Value))
			{
				
				// Each recognized key triggers its own handler, so one reply can update several
				// systems.
				if(SD.ContainsKey("image"))
				{
					Album.GetInstance().CallbackGetImageGain(SD);
				}
				if(SD.ContainsKey("token"))
				{
					Debug.LogWarning("TOKEN "+SD["token"]);
					JSONNode content = JSON.Parse(SD["token"]);
					HistoireGoogleFU.GetInstance().CallbackLoadTokens(content);
				}				
				if(SD.ContainsKey("actu_id"))
				{
					Actu.GetInstance().CallbackGetActu(SD);
				}
				if(SD.ContainsKey("version_ok"))
				{
					Config.GetInstance().CallbackCheckVersion(SD);
				}
				if(SD.ContainsKey("cohorte"))
				{
					Config.GetInstance().CallbackGetAbBanque(SD);
				}
				if(SD.ContainsKey("energie"))
				{
					// "energie_bonus" must come with "energie", or the lookup throws.
					Energie.GetInstance().DisplayNRJ(int.Parse(SD["energie"]), int.Parse(SD["energie_bonus"]));
				}
				if(SD.ContainsKey("minigame"))
				{
					MiniGame.GetInstance().Pastille.GetComponent<Pastille>().SetBadge(int.Parse(SD["minigame"]));
				}
				if(SD.ContainsKey("pastille"))
				{
					int pastille = int.Parse(SD["pastille"]);
					for(int i = 0; i < PastillePointer.GetInstance().pastille.Length; i++)
					{
						PastillePointer.GetInstance().pastille[i].GetComponent<Pastille>().SetBadge(pastille);
					}
				}
				if(SD.ContainsKey("promo"))
				{
					Earlybird.GetInstance().CallbackGetServerPromo(SD);
				}
				if(SD.ContainsKey("chapitre_max"))
				{
					Config.GetInstance().ChapitreMax = int.Parse(SD["chapitre_max"]);
				}
				if(SD.ContainsKey("promo"))
				{
					if(SD.ContainsKey("timestamp"))
					{
						// "timestamp" is copied to "time" for GetTimeStamp; SD.Add throws if
						// "time" is already present.
						SD.Add("time",SD["timestamp"]);
					}
					if(SD.ContainsKey("time"))
					{
						GetTimeStamp.CallbackGetServerTime(SD);
					}
				}
				
				// Only a "reload" of 1 reloads; other integers are ignored, and a non-integer
				// makes int.Parse throw.
				if(SD.ContainsKey("reload") && int.Parse(SD["reload"]) == 1)
				{
					Debug.Log("Reload Reload Reload Reload Reload !!");
					FadeOut.GetInstance().RestoreFader();
					Fader.Instance.FadeIn(0.0f);
					Application.LoadLevelAsync("Main");
				}

				// Reloads "Main" when the server reports progress while the story sits at chapitre
				// 1, scene 1, phrase 1.
				if(SD.ContainsKey("histoire_progression") && int.Parse(SD["histoire_progression"]) == 1 && HistoireGoogleFU.GetInstance().chapitre == 1 && HistoireGoogleFU.GetInstance().scene == 1 && HistoireGoogleFU.GetInstance().phrase == 1)
				{
					Debug.Log("Reload Reload Reload Reload Reload !!");
					Application.LoadLevelAsync("Main");
				}

				if(SD.ContainsKey("video_jour"))
				{
					Config.GetInstance().video_jour = int.Parse(SD["video_jour"]) == 1;
				}
				bCallback = true;
			}
			else
			{
				Debug.LogError("Checksum non valide");
				Debug.LogError(text+"  "+myCheckSum+ " "+Nodes["checksum"].Value );
				Debug.LogError(myCheckSum+" <-> "+Nodes["checksum"].Value );
			}
			// The dispatch above runs for every valid reply, but the caller's callback is skipped
			// while Config.NoCallbackNow is set.
			if(bCallback == true && !Config.GetInstance().NoCallbackNow)  
			{
				callback(SD);
			}
		} else {
			Debug.Log("WWW Error: "+www.error);
			callbackError();
			// The exception ends the coroutine after the error callback has already run.
			throw new Exception("getwww2 "+www.error);
		}
	}

	private string GetCheckSum(string text)
	{
		Debug.LogWarning("CHECKSUM "+text+"  "+MD5.Md5Sum(text+CryptoKey));
		return MD5.Md5Sum(text+CryptoKey);
	}

	private bool ChecksumValid(string text, string checksum)
	{
		return GetCheckSum (text) == checksum;
	}
}
