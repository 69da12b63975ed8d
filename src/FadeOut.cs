/*
 * Manages the full-screen fader object. GetInstance returns the component set in Awake, or creates
 * one on a new GameObject and looks up the scene object named "ScreenFader". Display renames every
 * other "ScreenFader" to "ScreenFader_old". It then fades in instantly and out over 2 seconds
 * while deactivating the old copies, and after 0.2 s hides "UI_fadeout" and the panel loader.
 */
using UnityEngine;
using System.Collections;

public class FadeOut : MonoBehaviour {
	public GameObject ScreenFaderGO;
	private static FadeOut Instance;

	public FadeOut()
	{
	}

	
	void Awake () {
		// Replaces any existing Instance, so the most recently awakened component wins.
		Instance = this;
	}
	
	public static FadeOut GetInstance()
	{
		if (Instance == null) {
			Instance = new GameObject ("FadeOutContainer").AddComponent<FadeOut> ();
			if(Instance.ScreenFaderGO == null)
			{
				Instance.ScreenFaderGO = GameObject.Find("ScreenFader");
			}
		}
		return Instance;
	}



	public IEnumerator Display()
	{
		TagOldFadersAsOld();
		RestoreFader();
		Fader.Instance.StopAllFadings();
		Fader.Instance.FadeIn(0.0f).StartCoroutine(GetInstance(), DestroyOldFaders()).FadeOut(2.0f);
		yield return new WaitForSeconds(0.2f);
		
		GameObject UI_accueil = GameObject.Find("UI_fadeout");		
		if(UI_accueil)
		{
			UI_accueil.SetActive(false);
		}
		
		if(PanelLoader.GetInstance() != null)
		{
			PanelLoader.GetInstance().hide();
		}
	}

	public void RestoreFader()
	{
		ScreenFaderGO.SetActive (true);
	}


	public IEnumerator DestroyFader()
	{
		ScreenFaderGO.SetActive (false);
		StartCoroutine(DestroyOldFaders());
		yield break;
	}

	public void TagOldFadersAsOld()
	{
		GameObject ScreenFaders = GameObject.Find ("ScreenFader");
		// Each object found is renamed before the next Find, so the loop ends once none keep the
		// name; the kept one waits as "ScreenFader_real" and gets its name back afterwards.
		while (ScreenFaders != null) {
			if(ScreenFaders == ScreenFaderGO)
			{
				ScreenFaders.name = "ScreenFader_real";
			}
			else
			{
				ScreenFaders.name = "ScreenFader_old";
			}
			ScreenFaders = GameObject.Find ("ScreenFader");		
		}

		ScreenFaders = GameObject.Find("ScreenFader_real");
		if(ScreenFaders != null)
		{
			ScreenFaders.name = "ScreenFader";
		}
	}

	public IEnumerator DestroyOldFaders()
	{			
		GameObject ScreenFaders = GameObject.Find ("ScreenFader_old");
		// GameObject.Find returns only active objects, so each deactivation removes one match and
		// the loop ends.
		while (ScreenFaders != null) {
			ScreenFaders.SetActive (false);	
			ScreenFaders = GameObject.Find ("ScreenFader_old");		
		}
		yield break;
	}
}
