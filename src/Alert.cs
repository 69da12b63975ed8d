/*
 * Shows a message in its Text, and on OnOk hides it and runs the callback from the latest Display.
 * A second Display replaces the first callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class Alert : MonoBehaviour {
	public Text texte;
	private System.Action onOk;
	private static Alert Instance;

	void Awake(){
		Instance = this;
	}

	public static Alert GetInstance(){
		return Instance;
	}

	public void Display(System.Action onOk, string text){
		this.onOk = onOk;
		texte.text = text;
		texte.gameObject.SetActive(true);
	}

	public void OnOk(){
		texte.gameObject.SetActive(false);
		onOk();
	}
}
