/*
 * Scene-wide settings object that other classes reach through GetInstance once Awake has run.
 * Awake sets the frame rate and picks the server host. Start asks the server whether this build is
 * current and, when A/B testing is on, fetches bank settings. These settings can change free-buy,
 * the energy tiers, the bank version and the product suffix that buyOnclick appends. While A/B
 * testing stays on, a failed fetch retries every two seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Config : MonoBehaviour {
	public static string LangFallBack = "FR";

	public bool NoCallbackNow = false;
	public Color HighlightedButtonColor;

	[HideInInspector]
	public bool VersionOK = false;

	public string AppName = "Otome1"; 
	public string Bundle = "com.s1492.app2";
	public string iOSID = "";
	public string supportEmail = "support@studio.example";
	public string raterEmail = "opinion@studio.example";
	public string urlCheckVersion = "gateway.php?action=version";
	public string WinVersion = "0.1";
	public string MacVersion = "0.1";
	[HideInInspector]
	public string versionDLUrl = "";

	/// <summary>
	/// Base URL for every relative gateway and Banque path; Awake may replace it with host2 or
	/// host3.
	/// </summary>
	public string host 			= "http://api.example/";
	[Tooltip("Utiliser uniquement sur l'editor")]
	public string host2 			= "http://localhost:12080/";
	public string host3			= "http://test.example/dev/";
	[Tooltip("Utiliser uniquement sur l'editor")]
	public bool useHost2 		= false;
	[Tooltip("Utiliser uniquement sur l'editor")]
	public bool useHost3 		= false;
	public int fps = 60;

	public bool FBConnectAvailable = false;
	public GameObject ViralPic;

	public int MaxNrj = 150;
	public bool activateABTesting = false;
	public bool abBanqueInit = false;
	public bool freeBuy = false;
	public int[] BanquePalierEnergie;
	public int BanquePalierEnergieEarlybird;

	public int ChapitreMax 		= 1;
	public string CryptoKey 	= "YOUR_CRYPTO_KEY";
	public string apps 			= "apps1";
	/// <summary>
	/// Prefixed directly onto product ids, so inAppRoot + "earlybird" is the sku that
	/// BanqueCallback compares against.
	/// </summary>
	[Tooltip("Il faut que cela finisse par un point (.)")]
	public string inAppRoot 	= "net.isitlove.cartercorp.gabriel.";

	private static Config instance;
	
	public bool Connected = false;
	public GameObject QTEBtn;
	public bool video_jour;

	public string urlAbBanque = "gateway.php?action=ab_get&ab_key=bank";
	public string BanqueWebUrl = "Banque/web.php?user_id={USER_ID}&apps={APPS}&packageName={PACKAGE_NAME}&product={PRODUCT}&histoire={HISTOIRE}&chapitre={CHAPITRE}&scene={SCENE}&phrase={PHRASE}";
	public string abBanque = "";
	public string BanqueVersion = "v1";
	public bool saveServer = true;

	public string UnityAdsIOSId = "YOUR_UNITY_ADS_IOS_ID";
	public string UnityAdsAndroidId = "YOUR_UNITY_ADS_ANDROID_ID";
	public string crashReportingProjectId = "YOUR_CRASH_REPORTING_PROJECT_ID";
	public string OneSignalAppId = "";
	public string AdTrialAndroid = "YOUR_ADTRIAL_ANDROID_KEY";
	public string AdTrialiOS = "YOUR_ADTRIAL_IOS_KEY";


	public static Config GetInstance(){
		return instance;
	}

	void Awake(){
		instance = this;	
		Application.targetFrameRate = fps;
		// useHost3 is checked last, so it wins when both flags are set.
		if(useHost2) host = host2;
		if(useHost3) host = host3;
	}

	void Start () {
		CheckVersion();
		GetAbBanque();
	}

	private void GetAbBanque(){
		if(!activateABTesting)
			return;

		GetWWWCrypt retour = GetWWWCrypt.GetInstance();
		SortedDictionary<string, string> dataToSend = new SortedDictionary<string, string>();
		
		retour.POST(urlAbBanque, dataToSend, CallbackGetAbBanque, delegate() {
			StartCoroutine(WaitAndGetAbBanqueAgain());			
		});
	}
	
	public void CallbackGetAbBanque(SortedDictionary<string, string> SD2) {
		// A server value of "0" turns freeBuy on and any other value turns it off; a missing key
		// leaves freeBuy unchanged.
		if(SD2.ContainsKey("freebuy")){
			if(SD2["freebuy"] == "0"){
				freeBuy = true;
			}else{
				freeBuy = false;
			}
		}
		if(SD2.ContainsKey("max_nrj")){
			MaxNrj = int.Parse(SD2["max_nrj"]);
		}
		
		// Only palier1 is checked, but the block reads palier0 through palier5 and palier_early.
		// All seven keys must therefore be present and numeric, and BanquePalierEnergie needs at
		// least six elements, or eight when palier6 and palier7 also arrive.
		if(SD2.ContainsKey("palier1")){
			BanquePalierEnergie[0] = int.Parse(SD2["palier0"]);
			BanquePalierEnergie[1] = int.Parse(SD2["palier1"]);
			BanquePalierEnergie[2] = int.Parse(SD2["palier2"]);
			BanquePalierEnergie[3] = int.Parse(SD2["palier3"]);
			BanquePalierEnergie[4] = int.Parse(SD2["palier4"]);
			BanquePalierEnergie[5] = int.Parse(SD2["palier5"]);
			BanquePalierEnergieEarlybird = int.Parse(SD2["palier_early"]);
		}
		
		if(SD2.ContainsKey("palier6")){
			BanquePalierEnergie[6] = int.Parse(SD2["palier6"]);
		}
		
		if(SD2.ContainsKey("palier7")){
			BanquePalierEnergie[7] = int.Parse(SD2["palier7"]);
		}
		
		if(SD2.ContainsKey("bv")){
			if(SD2["bv"] == "v2"){
				BanqueVersion = "v2";
			}
		}

		// Defaults set before the cohort check: any response marks the bank settings as
		// initialised with no product suffix.
		abBanqueInit = true;
		abBanque = "";

		if(!activateABTesting)
			return;

		// Cohort 1 keeps no suffix, 2 gives "b" and 3 gives "c", so cohort 2 turns "inapp2" into
		// "inapp2b" in buyOnclick; any other value keeps the empty suffix.
		if(SD2.ContainsKey("cohorte")){
			if(SD2["cohorte"] == "1"){
				abBanqueInit = true;
				abBanque = "";
			}else if(SD2["cohorte"] == "2"){
				abBanqueInit = true;
				abBanque = "b";
			}else if(SD2["cohorte"] == "3"){
				abBanqueInit = true;
				abBanque = "c";
			}
		}
	}
	
	/// <summary>
	/// Each failed POST starts this coroutine, which waits two seconds and calls GetAbBanque again;
	/// the loop stops once A/B testing is off.
	/// </summary>
	private System.Collections.IEnumerator WaitAndGetAbBanqueAgain(){
		if(!activateABTesting)
			yield break;

		yield return new WaitForSeconds(2);
		GetAbBanque();
	}
	
	private void CheckVersion(){
		GetWWWCrypt retour = GetWWWCrypt.GetInstance();
		SortedDictionary<string, string> dataToSend = new SortedDictionary<string, string>();
		dataToSend.Add("platform", "android");
		dataToSend.Add("version", CurrentBundleVersion.shortVersion);
		
		retour.POST(urlCheckVersion, dataToSend, CallbackCheckVersion, delegate() {
			// Error
		});
	}
	
	public void CallbackCheckVersion(SortedDictionary<string, string> SD2) {
		// A missing version_ok key leaves VersionOK as it was, which is false by default. A value
		// of "0" stores the download URL and offers to open it through Confirm; any other value
		// marks the build as current.
		if(SD2.ContainsKey("version_ok")){
			Debug.LogWarning("Version " + CurrentBundleVersion.shortVersion);
			if(SD2["version_ok"] == "0"){
				versionDLUrl = SD2["version_url"];
				Debug.Log("-->" + Config.GetInstance().versionDLUrl);
				Confirm.GetInstance().Display(delegate () {
					Debug.Log("---->" + Config.GetInstance().versionDLUrl);
					Application.OpenURL(Config.GetInstance().versionDLUrl);
				}, i18n.GetInstance().getTranslation("VERSION_OUT_OF_DATE"));
				
				VersionOK = false;
			}else{
				VersionOK = true;
			}
		}
	}
}
