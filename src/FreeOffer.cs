/*
 * Exposes the component through a static instance set in Start; its click and offer-wall handlers
 * do nothing.
 */
using UnityEngine;
public class FreeOffer : MonoBehaviour {
	public static FreeOffer instance;

	public static FreeOffer GetInstance()
	{
		return instance;
	}


	void Start () {
		instance = this;
	}
	public void OnClick()
	{
	}
	
	public void ShowOfferWall()
	{
	}
}
