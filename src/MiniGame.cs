/*
 * Singleton holding one GameObject field, Pastille, which is set from outside.
 */
using UnityEngine;

public class MiniGame : MonoBehaviour {
	public GameObject Pastille;
	private static MiniGame Instance;

	void Awake(){
		Instance = this;
	}

	public static MiniGame GetInstance(){
		return Instance;
	}
}
