/*
 * Shows a question in its Text and hides it on either answer. Only OnYes runs the callback stored
 * by the latest Display. Awake sets the instance that GetInstance returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class Confirm : MonoBehaviour {
	public Text texte;
	private System.Action onYes;
	private static Confirm Instance;

	void Awake(){
		Instance = this;
	}

	public static Confirm GetInstance(){
		return Instance;
	}

	public void Display(System.Action onYes, string text){
		this.onYes = onYes;
		texte.text = text;
		texte.gameObject.SetActive(true);
	}

	public void OnYes(){
		texte.gameObject.SetActive(false);
		onYes();
	}

	public void OnNo(){
		texte.gameObject.SetActive(false);
	}
}
