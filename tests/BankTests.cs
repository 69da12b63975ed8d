using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Unibill;
using Xunit;

public class BankTests : SceneTest
{
	[Fact]
	public void PricesComeFromTheInventory()
	{
		EngineLoop.Run(0.1f);
		Assert.True(Find<Banque>("Banque").Initialised);
		Assert.Equal("$3.99", Banque.GetLocalizedPrice("com.s1492.app2.inapp1"));
		Assert.Equal(49.99m, Banque.GetPriceWithoutCurrency("com.s1492.app2.inapp5"));
		Assert.Equal(0, Banque.getPurchaseCount("com.s1492.app2.inapp1"));
		// A product id that is not in the inventory gives an empty price string and zeros rather
		// than an error.
		Assert.Equal("", Banque.GetLocalizedPrice("com.other.inapp1"));
		Assert.Equal(0, Banque.GetPriceWithoutCurrency("com.other.inapp1"));
		Assert.Equal(0, Banque.getPurchaseCount("com.other.inapp1"));
	}

	[Fact]
	public void UnpaidPurchaseFailsAndGrantsNothing()
	{
		EngineLoop.Run(1);
		MainScene.Click("inapp1");
		EngineLoop.Run(1);
		// Without Unibiller.SetPaid(true) billing fails, yet the checkout event is still logged
		// once and no receipt reaches the server.
		Assert.Equal(1, Count("FB LogAppEvent fb_mobile_initiated_checkout 2.793"));
		Assert.Equal(1, Count("Purchase failed: com.s1492.app2.inapp1"));
		Assert.Empty(server.Sent("callback_android.php"));
		Assert.Equal(0, Banque.getPurchaseCount("com.s1492.app2.inapp1"));
	}

	[Fact]
	public void PaidPurchaseIsValidatedThenGranted()
	{
		EngineLoop.Run(1);
		Unibiller.SetPaid(true);
		MainScene.Click("timeconsuming");
		EngineLoop.Run(1);
		// server.Sent also matches on the end of the request path, so the callback file name finds
		// the receipt post; Single also proves it was posted once.
		GameServer.Request receipt = server.Sent("callback_android.php").Single();
		Assert.Equal(UniqueId.GetUniqueId(), receipt.Form["user_id"]);
		Assert.Equal(("USD", "2.99", "apps1"), (receipt.Form["curr"], receipt.Form["amount"], receipt.Form["apps"]));
		Assert.Contains("com.s1492.app2.timeconsuming", receipt.Form["receipt"]);
		Assert.Equal(1, Banque.getPurchaseCount("com.s1492.app2.timeconsuming"));
		Assert.Equal(1, HistoireGoogleFU.GetInstance().TimeConsumingTimeStamp);
		Assert.False(BanquePopup.GetInstance().nextDisplayAdsOrNot);
		Assert.Equal(1, Count("FB LogAppEvent FirstTimeSpender"));

		// This is a second paid purchase in the same test, checked through its stored flag, the
		// singleton and one reverse tween of Earlybird; no bank_error may follow either purchase.
		MainScene.Click("earlybird");
		EngineLoop.Run(1);
		Assert.Equal(1, MyPlayerPrefs.GetInt("earlybird_already", 0));
		Assert.True(Earlybird.GetInstance().alreadyBought);
		Assert.Equal(1, Count("TweenUIPosition Earlybird reverse"));
		Assert.Empty(server.Sent("bank_error"));
	}

	[Fact]
	public void RefusedReceiptIsReportedAndNotGranted()
	{
		server.RefuseReceipts = true;
		EngineLoop.Run(1);
		Unibiller.SetPaid(true);
		MainScene.Click("timeconsuming");
		EngineLoop.Run(1);
		// A refused receipt makes the game post bank_error once with the product id in its error
		// field, and the time-consuming purchase is not applied.
		Assert.Contains("com.s1492.app2.timeconsuming", server.Sent("bank_error").Single().Form["error"]);
		Assert.Equal(0, HistoireGoogleFU.GetInstance().TimeConsumingTimeStamp);
	}

	[Fact]
	public void RestoreReachesBilling()
	{
		EngineLoop.Run(0.1f);
		MainScene.Click("restore");
		// This is checked without advancing the loop, so the restore call reaches billing during
		// the click itself.
		Assert.Equal(1, Count("onTransactionsRestored"));
	}

	[Fact]
	public void BankPopupOpensAndClosesOnBack()
	{
		EngineLoop.Run(1);
		Assert.True(Config.GetInstance().freeBuy);
		MainScene.Click("bank");
		Assert.True(GameObject.Find("FreeOne").activeSelf);
		Assert.Null(GameObject.Find("Offers"));
		// While open, the popup sits at y 1000; back moves it to 0 within the next second and
		// makes one ts_nrj request.
		Assert.Equal(1000, GameObject.Find("BanquePopup").transform.position.y);
		MainScene.Click("back");
		EngineLoop.Run(1);
		Assert.Equal(0, GameObject.Find("BanquePopup").transform.position.y);
		Assert.Single(server.Sent("ts_nrj"));
		// This is taken after the first close, so the last assertion covers only the second close.
		int shown = AdsManager.GetInstance().interstitialsShown;

		Config.GetInstance().freeBuy = false;
		MainScene.Click("bank");
		Assert.Null(GameObject.Find("FreeOne"));
		Assert.True(GameObject.Find("Offers").activeSelf);
		// With ads turned off for the next display, closing the popup shows no interstitial.
		BanquePopup.GetInstance().nextDisplayAdsOrNot = false;
		MainScene.Click("back");
		EngineLoop.Run(1);
		Assert.Equal(2, server.Sent("ts_nrj").Count);
		Assert.Equal(shown, AdsManager.GetInstance().interstitialsShown);
	}

	[Fact]
	public void FreeBuyOnceThenAlreadyTakenThenServerDown()
	{
		EngineLoop.Run(1);
		// The same alert Text is read after each of the three free-buy clicks.
		Text alert = GameObject.Find("Alert").transform.Find("Message").GetComponent<Text>();
		MainScene.Click("freebuy");
		EngineLoop.Run(1);
		Assert.Equal(i18n.GetInstance().getTranslation("ACHAT_EFFECTUE"), alert.text);
		MainScene.Click("ok");
		Assert.False(Config.GetInstance().freeBuy);
		MainScene.Click("freebuy");
		EngineLoop.Run(1);
		Assert.Equal(i18n.GetInstance().getTranslation("ACHAT_FREE_DEJA"), alert.text);

		server.Stop();
		MainScene.Click("freebuy");
		EngineLoop.Run(1);
		Assert.Equal(i18n.GetInstance().getTranslation("ERROR_CONNEXION_SERVER"), alert.text);
		MainScene.Click("ok");
		Assert.Equal("Main", Application.loadedLevel);
	}
}
