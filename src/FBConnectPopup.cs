/*
 * Singleton whose Close deactivates its own object, and with it every child.
 */
using UnityEngine;

public class FBConnectPopup : MonoBehaviour {
	private static FBConnectPopup Instance;

	void Awake(){
		Instance = this;
	}

	public static FBConnectPopup GetInstance(){
		return Instance;
	}

	public void Close(){
		gameObject.SetActive(false);
	}
}
