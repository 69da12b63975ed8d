using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GatewayTests : SceneTest
{
	[Fact]
	public void StartUpChecksVersionInitialisesBillingAndFacebookThenPollsTime()
	{
		// This is set before the first run, so the ts_nrj answer carries 77 and the label reads 77
		// plus the default bonus of 5.
		server.Energie = 77;
		EngineLoop.Run(1);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.True(server.Sent("version").Single().ChecksumOk);
		Assert.True(Config.GetInstance().VersionOK);
		Assert.True(Config.GetInstance().abBanqueInit);
		Assert.True(Find<Banque>("Banque").Initialised);
		Assert.True(Facebook.Unity.FB.IsInitialized);
		Assert.Same(Find<FreeOffer>("FreeOffer"), FreeOffer.GetInstance());
		// No time poll happens in the first second; one is seen within the next ten, with a server
		// time no older than 30 seconds.
		Assert.Empty(server.Sent("ts_nrj"));
		EngineLoop.Run(10);
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Assert.InRange(GetTimeStamp.GetInstance().GetLastServerTime(), now - 30, now);
		Assert.Equal("77 + 5", Find<Text>("Energie").text);
	}

	[Fact]
	public void SignedAnswerReachesEachHandlerThenTheCallback()
	{
		EngineLoop.Run(1);
		foreach (string kv in new[] { "image=7", "token={\"t1\":\"3\"}", "actu_id=12", "minigame=2", "pastille=4", "promo=1", "timestamp=1234567",
			"chapitre_max=5", "reload=1", "histoire_progression=1", "video_jour=1" })
			server.Next.Add(new KeyValuePair<string, string>(kv.Split('=')[0], kv.Split('=')[1]));
		SortedDictionary<string, string> answer = null;
		GetWWWCrypt.GetInstance().POST("gateway.php?action=news", new SortedDictionary<string, string> { { "a", "b" } }, sd => answer = sd, () => { });
		EngineLoop.Run(1);
		Assert.True(server.Sent("news").Single().ChecksumOk);
		Assert.Equal("1", answer["ok"]);
		Assert.Equal(1, MyPlayerPrefs.GetInt("image_7", 0));
		Assert.Equal("3", HistoireGoogleFU.GetInstance().tokens["t1"]);
		Assert.Equal("12", Actu.GetInstance().actu_id);
		Assert.True(Actu.GetInstance().panel.activeSelf);
		Assert.Equal("2", MiniGame.GetInstance().Pastille.GetComponent<Text>().text);
		Assert.All(PastillePointer.GetInstance().pastille, p => Assert.True(p.activeSelf && p.GetComponent<Text>().text == "4"));
		Assert.Equal(1, Count("TweenUIPosition Earlybird forward"));
		Assert.Equal(1234567, GetTimeStamp.GetInstance().GetLastServerTime());
		Assert.Equal(5, Config.GetInstance().ChapitreMax);
		Assert.True(Config.GetInstance().video_jour);
		// Count reads the whole log since the scene was built, so these totals include start-up.
		Assert.Equal(1, Count("Fader.FadeIn 0"));
		Assert.Equal(2, Count("Application.LoadLevelAsync Main"));
	}

	[Fact]
	public void AnswerWithBadChecksumReachesNothing()
	{
		server.CryptoKey = "another key";
		EngineLoop.Run(1);
		Assert.False(server.Sent("version").Single().ChecksumOk);
		Assert.Equal(2, Count("Error: Checksum non valide"));
		Assert.False(Config.GetInstance().VersionOK);
		Assert.False(Config.GetInstance().abBanqueInit);
	}

	[Fact]
	public void OutOfDateVersionAsksToDownload()
	{
		server.MinVersion = "2.0";
		EngineLoop.Run(1);
		Assert.False(Config.GetInstance().VersionOK);
		Assert.Equal(i18n.GetInstance().getTranslation("VERSION_OUT_OF_DATE"), GameObject.Find("Confirm").transform.Find("Message").GetComponent<Text>().text);
		MainScene.Click("yes");
		Assert.Equal(server.VersionUrl, Application.openedURL);
	}

	[Fact]
	public void AbSettingsSetTheBankByCohort()
	{
		// Cohort 2 maps to abBanque "b", freebuy "1" turns the free offer off, and purchase ids
		// then carry the b suffix, so inapp1 becomes inapp1b.
		server.AbSettings["cohorte"] = "2";
		server.AbSettings["freebuy"] = "1";
		server.AbSettings["palier5"] = "900";
		server.AbSettings["max_nrj"] = "200";
		server.AbSettings["bv"] = "v2";
		EngineLoop.Run(1);
		Config config = Config.GetInstance();
		Assert.Equal(("b", false, 900, 200, "v2"), (config.abBanque, config.freeBuy, config.BanquePalierEnergie[5], config.MaxNrj, config.BanqueVersion));
		MainScene.Click("inapp1");
		Assert.Equal(1, Count("Banque.cs Purchase com.s1492.app2.inapp1b"));
	}

	[Fact]
	public void FailedAbRequestIsMadeAgainTwoSecondsLater()
	{
		int port = FreePort();
		// This points a new build at a port with no server, so its requests fail and two WWW
		// errors are logged in the first second.
		MainScene.Build("http://localhost:" + port + "/");
		EngineLoop.Run(1);
		Assert.Equal(2, Log.Split('\n').Count(l => l.StartsWith("WWW Error")));
		Assert.False(Config.GetInstance().abBanqueInit);
		// A server is started on that port only now; within 1.5 seconds the AB request is made
		// again and succeeds, while the version request is not repeated.
		GameServer later = new GameServer(port);
		later.Start();
		EngineLoop.Run(1.5f);
		later.Stop();
		Assert.Single(later.Sent("ab_get"));
		Assert.Empty(later.Sent("version"));
		Assert.True(Config.GetInstance().abBanqueInit);
	}
}
