/*
 * Singleton whose hide deactivates its own object, and with it every child.
 */
using UnityEngine;

public class PanelLoader : MonoBehaviour {
	private static PanelLoader Instance;

	void Awake(){
		Instance = this;
	}

	public static PanelLoader GetInstance(){
		return Instance;
	}

	public void hide(){
		gameObject.SetActive(false);
	}
}
