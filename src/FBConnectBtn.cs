/*
 * Drives a connect/disconnect button whose label shows the Facebook login state. Update polls
 * FB.IsInitialized and runs OnInitComplete when OninitCompleteYet is false. Logout clears that
 * flag, and a polling coroutine runs OnInitComplete again once the SDK reports the user as logged
 * out. Toggle logs in or out depending on the current state. When LinkAccount is set, Toggle also
 * arms bCanLink, so the next logged-in refresh links the player's Facebook id and closes the
 * popup.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine.UI;

public class FBConnectBtn : MonoBehaviour {	
	private bool OninitCompleteYet = false;
	public bool LinkAccount = false;
	/// <summary>
	/// Once Toggle sets it, it stays true, so each later logged-in refresh calls FBLink again.
	/// </summary>
	private bool bCanLink = false;
	public bool LinkingInProgress = false;

	void CallFBInit()
	{
	}
	
	// Update is called once per frame
void Update () {
		if (FB.IsInitialized && OninitCompleteYet == false)
		{
			OnInitComplete();
		}
	}

	void OnInitComplete()
	{
		OninitCompleteYet = true;
		if(FB.IsLoggedIn)
		{
			Debug.LogWarning("FB Already : "+FBCaller.GetFBUserId());
			if(LinkAccount == true)
			{
				gameObject.transform.Find("Text").gameObject.GetComponent<Text>().text = i18n.GetInstance().getTranslation("FB_CONNECT");
				
				// Set through linkingInProgress; when a login completes during linking, the fader
				// is restored, "Main" is reloaded and the flag is cleared.
				if(LinkingInProgress == true)
				{
					FadeOut.GetInstance().RestoreFader();
					Fader.Instance.FadeIn(0.0f);
					Application.LoadLevelAsync("Main");
					LinkingInProgress = false;
				}

				if(bCanLink)
				{
					Joueur.GetInstance().FBLink(FBCaller.GetFBUserId(), 
					                            delegate() { FBConnectPopup.GetInstance().Close(); });
				}
			}
			else
			{
				gameObject.transform.Find("Text").gameObject.GetComponent<Text>().text = i18n.GetInstance().getTranslation("FB_DISCONNECT");
			}
		}
		else
		{
			gameObject.transform.Find("Text").gameObject.GetComponent<Text>().text = i18n.GetInstance().getTranslation("FB_CONNECT");
		}
	}

	public void linkingInProgress()
	{
		LinkingInProgress = true;
	}

	public void Login()
	{
		List<string> permissions = new List<string>();
		permissions.Add("public_profile");
		permissions.Add("email");
		permissions.Add("user_friends");

		FB.LogInWithReadPermissions(permissions, delegate (ILoginResult result){AuthCallback(result);});
	}
	
	public void Logout()
	{
		FB.LogOut();
		// Clearing the flag lets Update and the coroutine refresh the label again.
		OninitCompleteYet = false;
		StartCoroutine("CheckForSuccessfulLogout");
	}

	/// <summary>
	/// Checks every 0.1 seconds by starting a fresh copy of itself, until FB.IsLoggedIn turns
	/// false.
	/// </summary>
	IEnumerator CheckForSuccessfulLogout()
	{
		if (FB.IsLoggedIn)
		{
			yield return new WaitForSeconds(0.1f);
			StartCoroutine("CheckForSuccessfulLogout");
		}
		else
		{
			OnInitComplete();
		}
	}

	public void Toggle()
	{
		if(LinkAccount)
		{
			bCanLink = true;
		}
		
		if(FB.IsLoggedIn)
		{
			Logout();
		}
		else
		{
			Login();
		}
	}


	void AuthCallback (IResult result)
	{
		if (FB.IsLoggedIn)
		{
			OnInitComplete();
			Debug.LogWarning("facebook AuthCallback #"+FBCaller.GetFBUserId()+"#");
		}
		else
		{
			Debug.LogWarning("User cancelled login");			
		}
	}

}
