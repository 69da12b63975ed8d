/*
 * Keeps the latest server time by asking the server every secondesBetweenCheckServer seconds.
 * Update starts GetServerTime, which sends an empty POST through GetWWWCrypt. The reply reaches
 * the static CallbackGetServerTime, which stores the "time" field and passes it to the most
 * recently registered callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetTimeStamp : MonoBehaviour {
	public delegate void CallbackEventHandler(int t);
	private CallbackEventHandler callback;
	private static GetTimeStamp Instance;
	private static int lastServerTime = 0;
	public float elapseTime = 0;
	public float secondesBetweenCheckServer = 10.0f;

	public string url = "gateway.php?action=ts_nrj";
	
	GetTimeStamp()
	{
	}

	// Use this for initialization
	public void Start () 
	{
		if (Instance == null) {
			Instance = this;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		elapseTime += Time.deltaTime;
		if(elapseTime > secondesBetweenCheckServer)
		{
			elapseTime = 0;
			StartCoroutine(GetServerTime(delegate(int t) { }));
		}
	}

	public static GetTimeStamp GetInstance()
	{
		if (Instance == null) {
			Instance = new GameObject ("GetTimeStampContainer").AddComponent<GetTimeStamp> ();
		}
		return Instance;
	}

	public int GetLastServerTime()
	{
		return lastServerTime;
	}

	public IEnumerator GetServerTime(CallbackEventHandler c)
	{	
		// Only one callback is kept, so a later call replaces it and the reply goes to whichever
		// caller asked last.
		callback = c;	
		Debug.LogWarning ("GetServerTime");
		GetWWWCrypt retour =  GetWWWCrypt.GetInstance();
		SortedDictionary<string,string> SD = new SortedDictionary<string,string>();
		retour.POST (url, SD, CallbackGetServerTime, delegate() { });
		yield return 1;
	}

	public static void CallbackGetServerTime(SortedDictionary<string,string> SD)
	{
		// GetWWWCrypt also calls this directly for promo replies; int.Parse throws when "time" is
		// missing or not an integer.
		int intTime = int.Parse (SD ["time"]);

		lastServerTime = intTime;

		if (GetInstance().callback != null) {
			GetInstance().callback(intTime);
		}
	}

}
