/*
 * Checks the Facebook calls, the screen fader, the story sprite effects, the vibration switch and
 * the Amazon build of scene Main. Each outcome is read from game objects, singletons or lines
 * counted in the console log after EngineLoop.Run advances the scene.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Unibill;
using Xunit;

public class FacebookFxTests : SceneTest
{
	[Fact]
	public void FacebookInitLogsInAndCallsReachFacebook()
	{
		// This is set before the first run so Facebook start-up logs in, and the share link is
		// logged once during it.
		Find<FBCaller>("FBCaller").FBLoginEnable = true;
		EngineLoop.Run(0.1f);
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(1, Count("FB ShareLink https://itunes.apple.com/app/sample-story-app/id100000000   http://sample-story.example/image/image_top.jpg"));
		FBCaller.GetInstance().AppRequest("Viens jouer");
		Assert.Equal(1, Count("AppRequest Viens jouer"));
		FBCaller.GetInstance().AppInvite("https://invite.example/", "https://invite.example/pic.png");
		Assert.Equal(1, Count("FB AppInvite https://invite.example/ https://invite.example/pic.png"));
		FBCaller.GetInstance().TrackPurchase(2.5f, "EUR");
		FBCaller.GetInstance().TrackPurchase(2.5f, "EUR");
		Assert.Equal(2, Count("FB LogPurchase 2.5 EUR"));
		// Two purchases log two LogPurchase lines but the first-spender event only once.
		Assert.Equal(1, Count("FB LogAppEvent FirstTimeSpender"));
	}

	[Fact]
	public void ConnectButtonTogglesLoginAndLinksTheAccount()
	{
		EngineLoop.Run(0.1f);
		Text label = GameObject.Find("FBConnectBtn").transform.Find("Text").GetComponent<Text>();
		Assert.Equal(i18n.GetInstance().getTranslation("FB_CONNECT"), label.text);
		// The label flips at once on the first click; logging out on the second click needs the
		// loop to run.
		MainScene.Click("fb");
		Assert.Equal(i18n.GetInstance().getTranslation("FB_DISCONNECT"), label.text);
		MainScene.Click("fb");
		EngineLoop.Run(0.1f);
		Assert.False(FB.IsLoggedIn);
		Assert.Equal(i18n.GetInstance().getTranslation("FB_CONNECT"), label.text);

		// With LinkAccount on, a login posts fb_link carrying the Facebook user id, and the
		// connect popup is not left open.
		Find<FBConnectBtn>("FBConnectBtn").LinkAccount = true;
		MainScene.Click("fb");
		EngineLoop.Run(1);
		Assert.Equal(FBCaller.GetFBUserId(), server.Sent("fb_link").Single().Form["fbid"]);
		Assert.Null(GameObject.Find("FBConnectPopup"));
	}

	[Fact]
	public void ScreenFadeHidesOldFadersAndTheLoader()
	{
		EngineLoop.Run(0.1f);
		// This is a leftover object already named ScreenFader; Display renames it ScreenFader_old
		// and hides it, so that name then finds the fader's own object.
		GameObject old = new GameObject("ScreenFader");
		FadeOut fade = FadeOut.GetInstance();
		fade.StartCoroutine(fade.Display());
		EngineLoop.Run(0.5f);
		Assert.Equal(("ScreenFader_old", false), (old.name, old.activeSelf));
		Assert.True(GameObject.Find("ScreenFader") == fade.ScreenFaderGO);
		Assert.Null(GameObject.Find("UI_fadeout"));
		Assert.Null(GameObject.Find("PanelLoader"));

		old.SetActive(true);
		// This is checked without running the loop, so both objects are hidden by the time
		// StartCoroutine returns.
		fade.StartCoroutine(fade.DestroyFader());
		Assert.False(old.activeSelf);
		Assert.False(fade.ScreenFaderGO.activeSelf);
	}

	[Fact]
	public void StoryEffectsMoveAndFadeTheSprite()
	{
		EngineLoop.Run(0.1f);
		GameObject sprite = GameObject.Find("Sprite");
		sprite.transform.parent = new GameObject("Canvas").transform;
		sprite.transform.parent.position = new Vector3(40, 50, 0);
		// Each tuple is a direction and the expected end point for distance 100, time 0.6, x 10, y
		// 20. The out directions add the distance, so horizontalout ends at x 10 + 100 = 110 and
		// verticalout at y 20 + 100 = 120. The canvas offset of (40, 50) appears in none of them.
		foreach ((string dir, float x, float y) in new[] { ("horizontal", 10f, 20f), ("vertical", 10f, 20f), ("horizontalout", 110f, 20f), ("verticalout", 10f, 120f) })
		{
			sprite.transform.position = new Vector3(300, 300, 0);
			sprite.SendMessage("Translation", new[] { dir, "100", "0.6", "10", "20" });
			EngineLoop.Run(0.5f);
			Assert.Equal((x, y), (sprite.transform.position.x, sprite.transform.position.y));
		}
		sprite.transform.position = new Vector3(300, 300, 0);
		// Reset puts the sprite back at (10, 20), the x and y the translations were given.
		sprite.SendMessage("Reset");
		Assert.Equal((10f, 20f), (sprite.transform.position.x, sprite.transform.position.y));

		// A distance that is not a number is checked only through the line it writes to the log.
		sprite.SendMessage("Translation", new[] { "horizontal", "loin", "1", "0", "0" });
		Assert.Contains("horizontal loin 1 1 1", Log);

		sprite.SendMessage("FadeOut", 2f);
		EngineLoop.Run(0.1f);
		Assert.Equal(1, Count("iTween.FadeTo Sprite alpha 0 time 2"));
		// EndEffectNOW issues a second fade to alpha 0, this time with time 0.
		sprite.SendMessage("EndEffectNOW");
		EngineLoop.Run(0.1f);
		Assert.Equal(1, Count("iTween.FadeTo Sprite alpha 0 time 0"));
	}

	[Fact]
	public void VibrationFollowsTheMuteSwitch()
	{
		EngineLoop.Run(0.1f);
		FX.Vibrate();
		Assert.Equal(1, Count("Handheld.Vibrate"));
		// After the mute switch is clicked, Vibrate logs nothing more, so the count stays 1.
		VibrationMute.GetInstance().OnClick();
		FX.Vibrate();
		Assert.Equal(1, Count("Handheld.Vibrate"));
	}

	[Fact]
	public void AmazonBuildHidesItsObjectsAndSendsAmazonReceipts()
	{
		EngineLoop.Run(0.1f);
		Assert.NotNull(GameObject.Find("RateButton"));
		// The base class built the scene as a Google Play install; rebuilding with the Amazon
		// installer name hides the rate button and sends receipts to callback_amazon.php instead
		// of callback_android.php.
		Application.installerName = "com.amazon.venezia";
		MainScene.Build(Host);
		EngineLoop.Run(1);
		Assert.Null(GameObject.Find("RateButton"));
		Unibiller.SetPaid(true);
		MainScene.Click("inapp1");
		EngineLoop.Run(1);
		Assert.Single(server.Sent("callback_amazon.php"));
		Assert.Empty(server.Sent("callback_android.php"));
	}
}
