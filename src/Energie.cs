/*
 * DisplayNRJ writes its two numbers into the Text on its own object, so 5 and 2 show "5 + 2".
 */
using UnityEngine;
using UnityEngine.UI;

public class Energie : MonoBehaviour {
	private static Energie Instance;

	void Awake(){
		Instance = this;
	}

	public static Energie GetInstance(){
		return Instance;
	}

	public void DisplayNRJ(int energie, int bonus){
		gameObject.GetComponent<Text>().text = energie + " + " + bonus;
	}
}
