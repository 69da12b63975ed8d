/*
 * Unity component whose Awake hook runs no code when the object loads.
 */
using UnityEngine;

public class AndroidBugFixes : MonoBehaviour {
	void Awake () {	
	}
}
