using UnityEngine;

public class HideIfAmazon : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Deactivates this object at start when Amazon.isItAmazon() is true. Nothing here
		// reactivates it.
		if(Amazon.isItAmazon())
		{
			gameObject.SetActive(false);
		}
	}
}
