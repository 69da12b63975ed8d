/*
 * Singleton holding an array of GameObjects, pastille, which is assigned from outside.
 */
using UnityEngine;

public class PastillePointer : MonoBehaviour {
	public GameObject[] pastille;
	private static PastillePointer Instance;

	void Awake(){
		Instance = this;
	}

	public static PastillePointer GetInstance(){
		return Instance;
	}
}
