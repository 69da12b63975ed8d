/*
 * Shows a count in its Text and hides the object when the count is zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pastille : MonoBehaviour {
	public void SetBadge(int n){
		gameObject.GetComponent<Text>().text = n.ToString();
		gameObject.SetActive(n > 0);
	}
}
