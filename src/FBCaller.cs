/*
 * Initializes the Facebook SDK once, can start a login, and passes sharing, invite and analytics
 * calls on to the SDK. Start keeps the first instance in the static Instance and destroys later
 * copies, then calls FB.Init unless the static FbInit flag is already set. OnInitComplete sets
 * FbInit, and every Track method does nothing until that has happened. TrackPurchase also calls
 * TrackFirstTimeSpender, which uses a saved preference so that event is logged at most once per
 * stored profile.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Facebook.Unity;

public class FBCaller : MonoBehaviour
{
	//facebook
	private static FBCaller Instance;
	/// <summary>
	/// Static, so all instances share it; it is set only in OnInitComplete and read by Start and by
	/// every Track method.
	/// </summary>
	private static bool FbInit = false;
	public bool FBLoginEnable;

    public bool FBAppInstalled;

	private FBCaller()
	{
	}


	void Start () {
		// Unity applies Destroy at the end of the frame, so a duplicate still reaches the FbInit
		// check below.
		if(GetInstance() == null)
		{
			Instance = this;
		}
		else
		{
			Destroy (gameObject);
		}

		if(FbInit == false)
		{
			CallFBInit();
		}
	}

    private void checkOpenParams()
    {
        
    }

    private void AppLinkCallback(IAppLinkResult response)
    {
       
    }
	public static FBCaller GetInstance()
	{
		return Instance;
	}

	void CallFBInit()
	{
		Debug.Log("callfbinit");
		// OnInitComplete is passed as the SDK's completion callback; init state is read later
		// through FbInit and FB.IsLoggedIn.
		FB.Init(OnInitComplete, null, string.Empty);
	}

	/// <summary>
	/// Returns null when the SDK holds no access token; GetWWWCrypt.POST tests for null before
	/// adding the id.
	/// </summary>
	public static string GetFBUserId()
	{
		if(AccessToken.CurrentAccessToken != null)
		{
			return AccessToken.CurrentAccessToken.UserId;
		}	
		return null;
	}

	
	void OnInitComplete()
	{
		Debug.Log("fb OnInitComplete");
		FB.ActivateApp();
		Debug.Log("Activate App FB");
		// Set before the login branch, so analytics calls made while a login is pending are
		// already accepted.
		FbInit = true;
		if(FB.IsLoggedIn == true)
		{
			Debug.LogWarning("ALREADY LOGGED? "+FBCaller.GetFBUserId());			
		}
		else if(FBLoginEnable)
		{
			// Runs only when FBLoginEnable is set and no session exists yet.
			GetInstance().Login ();
		}
	}	

	public void AppRequest(string msg)
	{
		FB.AppRequest(msg, null, null, null, null, string.Empty, string.Empty, LogCallback);
	}

	public void ShareLink(string url, string title, string desc, string photoURL)
	{
		FB.ShareLink(new System.Uri(url), title, desc, new System.Uri(photoURL), null);
	}

	public void AppInvite(string url, string photoURL)
	{
		FB.Mobile.AppInvite(new System.Uri(url), new System.Uri(photoURL), null);
	}

	public void AppInviteTest()
	{
		FB.Mobile.AppInvite(new System.Uri("http://sample-story.example"), new System.Uri("http://sample-story.example/image/logo_corp.png"), null);
	}

	void Logout()
	{
		FB.LogOut();
	}

	void Login()
	{
        // The result goes to AuthCallback, which checks FB.IsLoggedIn rather than reading the
        // result object.
        FB.LogInWithReadPermissions(null, delegate (ILoginResult result){AuthCallback(result);});
	}

	void LogCallback(IResult response)
	{
		Debug.Log(response.RawResult);
	}

	void AuthCallback (IResult result) 
	{
		if (FB.IsLoggedIn) 
		{
			Debug.LogWarning(AccessToken.CurrentAccessToken.UserId);			
			// After a successful login, a share dialog opens at once for a fixed store link with
			// an empty title and description.
			GetInstance().ShareLink("https://itunes.apple.com/app/sample-story-app/id100000000", "", "", "http://sample-story.example/image/image_top.jpg");
		} 
		else 
		{
			Debug.LogWarning("User cancelled login");			
		}
	}
	
	public void TrackPurchase(float amount, string curr) 
	{		
		if(FbInit)
		{
			FB.LogPurchase(amount, curr);
			// Called after every logged purchase; TrackFirstTimeSpender limits its own event to
			// the first one.
			TrackFirstTimeSpender();
		}
	}


	public void TrackLevel(int level) 
	{		
		if(FbInit)
		{
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			// The level number becomes the AppEventParameterName.Level parameter of the standard
			// achieved-level event.
			eventParameters[AppEventParameterName.Level] = level;
			FB.LogAppEvent (AppEventName.AchievedLevel, null, eventParameters);
		}
	}

	public void TrackTutorial() 
	{		
		if(FbInit)
		{
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			FB.LogAppEvent (AppEventName.CompletedTutorial, null, eventParameters);
		}
	}
	

	public void TrackTryToBuy(float amount, string curr)
	{
        Debug.Log("fb event TrackTryToBuy");
			if(FbInit) 
		{
			  Debug.Log("fb event init TrackTryToBuy");
			  Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			  eventParameters["fb_currency"] = curr;
			  // amount is sent as the event's value to sum and the currency as a parameter.
			  FB.LogAppEvent("fb_mobile_initiated_checkout", amount,  eventParameters);
		}
   }
	
	public void TrackRated(float stars)
	{
        Debug.Log("fb event TrackRated");
		if(FbInit)
		{
			Debug.Log("fb event init TrackRated");
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			FB.LogAppEvent("fb_mobile_rate", stars,  eventParameters);
		}
   }
	public void TrackViewRewardedVideo()
	{
		Debug.Log("fb event TrackViewRewardedVideo");
		if(FbInit)
		{
			Debug.Log("fb event init TrackViewRewardedVideo");
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			// Each view logs a value of 1, so summing the event value counts views.
			FB.LogAppEvent("RewardedVideo", 1,  eventParameters);
		}
	}

	public void TrackFirstTimeSpender()
	{
		Debug.Log("fb event TrackFirstTimeSpender");
		// "fb_already_spent" stays 0 until the first logged spend and is set to 1 right after the
		// event, so later purchases skip it; while FbInit is false the flag is left unchanged.
		if(FbInit && MyPlayerPrefs.GetInt("fb_already_spent", 0) == 0)
		{
			Debug.Log("fb event init TrackFirstTimeSpender");
			FB.LogAppEvent("FirstTimeSpender", null,  null);
			MyPlayerPrefs.SetInt("fb_already_spent", 1);
		}
	}
}
