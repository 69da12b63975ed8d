/*
 * Reports the Google Play Games local user: its id and a fixed portal name while it is
 * authenticated, and empty strings otherwise.
 */
using UnityEngine;
using GooglePlayGames;

public class MyGameCenter : MonoBehaviour {
	private static MyGameCenter Instance;

	void Awake(){
		Instance = this;
	}

	public static MyGameCenter GetInstance(){
		return Instance;
	}

	public string PlayerId {
		get { return PlayGamesPlatform.Instance.localUser.authenticated ? PlayGamesPlatform.Instance.localUser.id : ""; }
	}

	public string PortailName {
		get { return PlayGamesPlatform.Instance.localUser.authenticated ? "GooglePlayGames" : ""; }
	}
}
