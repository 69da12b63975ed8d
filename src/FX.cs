/*
 * Scripted visual effects for one scene object: iTween fades, translations driven by string
 * parameters, and a static helper that vibrates the device. defaultX and defaultY start at -1000,
 * which SaveDefaultXY treats as "not yet saved" and replaces with the current position the first
 * time. Reset and Translation both rely on this saved home position. bFadeIn and bFadeOut record
 * which fade last ran, so EndEffectNOW can finish it by running it again with zero duration.
 */
using System.Collections;
using UnityEngine;

public class FX : MonoBehaviour
{
	Color colorStart;
	Color colorEnd;
	/// <summary>
	/// -1000 marks "not saved yet"; SaveDefaultXY overwrites only while defaultX still equals it.
	/// </summary>
	float defaultX = -1000f, defaultY = -1000f;	
	string[] paramsTranslation;
	
	private bool bFadeIn = false;
	private bool bFadeOut = false;
	
	Vector3 Destination;
	Vector3 LastDestination;
	
	public FX()
	{
	}
	public static void Vibrate()
	{
		// Vibrates only when a VibrationMute instance exists and reports vibration as available.
		if(VibrationMute.GetInstance ()!= null && VibrationMute.GetInstance ().VibrationAvailable())
		{
			Handheld.Vibrate();
			Debug.Log("viiiiiibration");
		}
	}
	public void SaveDefaultXY()
	{
		if(defaultX == -1000)
		{
			defaultX = transform.position.x;
			defaultY = transform.position.y;
		}
	}
	
	private IEnumerator Reset()
	{
		paramsTranslation = null;
		bFadeIn = false;
		bFadeOut = false;
		
		SaveDefaultXY();
		// Snaps back to the saved home position and restores full opacity at once (time 0).
		transform.position = new Vector3(defaultX, defaultY, transform.position.z);
		iTween.FadeTo(gameObject, iTween.Hash("alpha",1, "time",0));
		yield return 1;
	}
	
	private void EndEffectNOW()
	{
		if(bFadeOut == true)
		{
			// Running the fade again with duration 0 completes it immediately.
			StartCoroutine(this.FadeOut(0));
		}
		else if(bFadeIn == true)
		{
			StartCoroutine(this.FadeIn(0));
		}
	}
	
	
	private IEnumerator FadeOut (float d)
	{	
		Debug.Log("FadeOut "+d);
		// The first fade-out forces the object and its children fully opaque, waits 0.01 s, then
		// fades; a repeated call skips that reset and fades from the current alpha.
		if(!bFadeOut)
		{
			bFadeOut = true;
			iTween.FadeTo(gameObject, iTween.Hash("alpha",1 , "time",0, "includechildren", true));
			yield return new WaitForSeconds(0.01f);
		}		
		iTween.FadeTo (gameObject, iTween.Hash ("alpha", 0, "time", d, "includechildren", true));
		// Clearing bFadeIn lets a later FadeIn run again.
		bFadeIn = false;
	}
	
	private IEnumerator FadeIn (float d)
	{
		if (!bFadeIn) 
		{
			// FadeFrom animates from alpha 0 up to the current alpha over d seconds; bFadeIn is
			// set one frame later and blocks further fade-ins until a fade-out clears it.
			iTween.FadeFrom (gameObject, iTween.Hash ("alpha", 0f, "time", d, "includechildren", true));
			yield return 1;
			bFadeIn = true;
		}		
	}
	

	/// <summary>
	/// param holds direction, distance, duration, home X and home Y as strings. Each parse failure
	/// is rethrown with its step number and HistoireGoogleFU's chapitre, scene and phrase, which
	/// locate the bad entry.
	/// </summary>
	private IEnumerator Translation(string[] param)
	{
		if(param.Length < 5)
		{
			throw new System.Exception("translation "+HistoireGoogleFU.GetInstance().chapitre + " " + HistoireGoogleFU.GetInstance().scene + " " + HistoireGoogleFU.GetInstance().phrase);
		}

		paramsTranslation = param;
		string dir = paramsTranslation[0];
		float distance = 0;
		try
		{
			distance = float.Parse(paramsTranslation[1]);
		}
		catch (System.Exception e)
		{
			throw new System.Exception("translation 1 " + e.Message + " " + dir + " " + paramsTranslation[1] + " " + HistoireGoogleFU.GetInstance().chapitre + " " + HistoireGoogleFU.GetInstance().scene + " " + HistoireGoogleFU.GetInstance().phrase);
		}

		float d = 0;
		try
		{
			d = float.Parse(paramsTranslation[2]);
		}
		catch (System.Exception e)
		{
			throw new System.Exception("translation 2 " + e.Message + " " + dir + " " + paramsTranslation[2] + " " + HistoireGoogleFU.GetInstance().chapitre + " " + HistoireGoogleFU.GetInstance().scene + " " + HistoireGoogleFU.GetInstance().phrase);
		}
		Destination = transform.position;
		
		SaveDefaultXY();
		try
		{
			defaultX = float.Parse(paramsTranslation[3]);
		}
		catch (System.Exception e)
		{
			throw new System.Exception("translation 3 " + e.Message +" "+dir + " "+paramsTranslation[3] + " " + HistoireGoogleFU.GetInstance().chapitre + " " + HistoireGoogleFU.GetInstance().scene + " " + HistoireGoogleFU.GetInstance().phrase);
		}

		try
		{
			defaultY = float.Parse(paramsTranslation[4]);
		}
		catch (System.Exception e)
		{
			throw new System.Exception("translation 4 " + e.Message + " " + dir + " " + paramsTranslation[4] + " " + HistoireGoogleFU.GetInstance().chapitre + " " + HistoireGoogleFU.GetInstance().scene + " " + HistoireGoogleFU.GetInstance().phrase);
		}
		Destination = transform.position;
		
		SaveDefaultXY();
		defaultX =  float.Parse(paramsTranslation[3]);
		defaultY =  float.Parse(paramsTranslation[4]);
		// The home position comes from the parameters and replaces the saved one.
		transform.position = new Vector3(defaultX, defaultY, transform.position.z);
		

		// Example: home (0,0), distance 5, duration 3, "horizontal": the object jumps to (5,0) and
		// moves linearly back to (0,0) in 1 s. With "horizontalout" it moves from where it was to
		// (5,0) instead.
		if(dir == "horizontalout")
		{
			transform.position = new Vector3(defaultX + distance, defaultY, transform.position.z);
		}
		else if(dir ==  "verticalout")
		{
			transform.position = new Vector3(defaultX , defaultY + distance, transform.position.z);
		}
		else if(dir == "horizontal")
		{
			Destination = new Vector3(defaultX + distance , defaultY, transform.position.z);
		}
		else if(dir == "vertical")
		{
			Destination = new Vector3(defaultX , defaultY + distance, transform.position.z);
		}


		LastDestination = transform.position;
		transform.position = Destination;
		// The tween runs for a third of the given duration with linear easing; setPosition applies
		// each interpolated Vector3.
		iTween.ValueTo(gameObject, iTween.Hash("from",Destination, 
		                                       "to",LastDestination, 
		                                       "time",d/3f, "easetype","linear", "onupdate","setPosition", "oncomplete","setLastPosition"));


		yield return 1;
	}
	private void setPosition(Vector3 p)
	{
		transform.position = p;
	}
	private void setLastPosition()
	{
	}
}
