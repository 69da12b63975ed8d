// The host's part, which Unity plays in the game: builds scene Main in code with the inspector's values,
// runs the frames, and performs the clicks named on the command line (a buy button's product id, restore,
// freebuy, bank, back, ok, yes, fb), with frames between them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
	/// <summary>
	/// Objects made without a parent, in creation order; the end of Build activates each of them.
	/// </summary>
	static List<GameObject> roots = new List<GameObject>();

	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// A root starts inactive, so AddComponent runs no Awake yet, and neither do the root's
		// children. Scripts awake only at the end of Build, after the fields below are filled in.
		if (parent == null) { go.SetActive(false); roots.Add(go); }
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// The Text goes on a new child; active false keeps it hidden until a script shows it, as Alert
	/// and Confirm do with their message.
	/// </summary>
	static Text Label(string name, Transform parent, bool active)
	{
		Text text = Add<Text>(name, parent);
		text.gameObject.SetActive(active);
		return text;
	}

	// Clears the scene that was there, then builds Main; host2 points Config at another server stand-in.
	public static void Build(string host2 = null)
	{
		EngineLoop.Clear();
		// Forgets the old roots so that only this build's roots are activated at the end.
		roots.Clear();
		Config config = Add<Config>("Config");
		config.useHost2 = true;
		// A null host2 keeps Config's own value.
		config.host2 = host2 ?? config.host2;
		config.activateABTesting = true;
		config.BanquePalierEnergie = new int[8];
		config.inAppRoot = config.Bundle + ".";
		Add<Joueur>("Joueur");
		Add<MyGameCenter>("MyGameCenter");
		Add<i18n>("i18n");
		Add<BackButton>("BackButton");
		Add<VibrationMute>("VibrationMute");
		Add<HistoireGoogleFU>("HistoireGoogleFU");
		Add<Album>("Album");
		Add<PanelLoader>("PanelLoader");
		Add<FBCaller>("FBCaller");
		Add<GetTimeStamp>("GetTimeStamp");
		Add<FreeOffer>("FreeOffer");
		Add<AndroidBugFixes>("AndroidBugFixes");
		GameObject banque = Obj("Banque");
		banque.AddComponent<Banque>();
		banque.AddComponent<BanqueCallback>();
		// Each button object is named after its product id, and Click finds it by that name;
		// restore is found the same way for its Restore call.
		foreach (string id in new[] { "inapp1", "inapp2", "inapp3", "inapp4", "inapp5", "earlybird", "timeconsuming", "restore" })
			Add<buyOnclick>(id).productId = id;
		Add<freeBuy>("freebuy");

		BanquePopup popup = Add<BanquePopup>("BanquePopup");
		popup.gameObject.AddComponent<TweenUIPosition>().to = new Vector3(0, 1000, 0);
		popup.freeOneGO = Obj("FreeOne", popup.transform);
		popup.HideIfFreeOne = new[] { Obj("Offers", popup.transform) };
		// Earlybird reaches its tween with GetComponent on its own object, so both must share one
		// object.
		Add<TweenUIPosition>("Earlybird").gameObject.AddComponent<Earlybird>();
		Add<HideIfAmazon>("RateButton");

		// Message labels start hidden; Display shows them, and OnOk or OnYes hides them again.
		Alert alert = Add<Alert>("Alert");
		alert.texte = Label("Message", alert.transform, false);
		Confirm confirm = Add<Confirm>("Confirm");
		confirm.texte = Label("Message", confirm.transform, false);
		Actu actu = Add<Actu>("Actu");
		actu.panel = Obj("Panel", actu.transform);
		// The panel stays hidden until CallbackGetActu shows it.
		actu.panel.SetActive(false);
		// DisplayNRJ writes into a Text on Energie's own object.
		Add<Energie>("Energie").gameObject.AddComponent<Text>();
		MiniGame miniGame = Add<MiniGame>("MiniGame");
		miniGame.Pastille = Label("Pastille", miniGame.transform, false).gameObject;
		PastillePointer pointer = Add<PastillePointer>("PastillePointer");
		pointer.pastille = new[] { Label("Pastille1", pointer.transform, false).gameObject, Label("Pastille2", pointer.transform, false).gameObject };
		// SetBadge writes the Text that Label put on each of these objects and shows the object
		// only for a count above zero.
		foreach (GameObject badge in new[] { miniGame.Pastille, pointer.pastille[0], pointer.pastille[1] }) badge.AddComponent<Pastille>();

		FBConnectPopup fbPopup = Add<FBConnectPopup>("FBConnectPopup");
		// The button sits inside the popup, so once the popup is closed GameObject.Find skips it
		// and the fb click has no target.
		Label("Text", Add<FBConnectBtn>("FBConnectBtn", fbPopup.transform).transform, true);
		Add<FadeOut>("FadeOut").ScreenFaderGO = Obj("ScreenFader");
		Obj("UI_fadeout");
		Add<FX>("Sprite");
		// Activating each root runs Awake on its scripts and on its active children's scripts.
		// Roots go in creation order, so Config's script awakes first and every singleton is set
		// before the first frame.
		foreach (GameObject go in roots) go.SetActive(true);
	}

	static T Find<T>(string name)
	{
		// GameObject.Find skips inactive objects and returns null when nothing matches, and then
		// GetComponent throws; each click needs its target active.
		return GameObject.Find(name).GetComponent<T>();
	}

	public static void Click(string click)
	{
		Debug.Log("> click " + click);
		switch (click)
		{
			case "restore": Find<buyOnclick>("restore").Restore(); break;
			case "freebuy": Find<freeBuy>("freebuy").OnClick(); break;
			case "bank": BanquePopup.GetInstance().Open(); break;
			// PressKey only marks Escape. The next frame's Updates see it through
			// Input.GetKeyDown, then it is cleared, so BackButton calls its newest handler once.
			case "back": EngineLoop.PressKey(KeyCode.Escape); break;
			// ok and yes answer the latest Alert or Confirm Display and run the callback it
			// stored.
			case "ok": Alert.GetInstance().OnOk(); break;
			case "yes": Confirm.GetInstance().OnYes(); break;
			case "fb": Find<FBConnectBtn>("FBConnectBtn").Toggle(); break;
			// Any other word is taken as the name of a buy button, such as inapp1.
			default: Find<buyOnclick>(click).OnClick(); break;
		}
	}

	public static void Main(string[] args)
	{
		Build();
		// Eleven simulated seconds at 0.02 s a frame, about 550 frames, let Start, coroutines and
		// requests settle before the first click.
		EngineLoop.Run(11);
		foreach (string click in args)
		{
			Click(click);
			// Two seconds, about 100 frames, run between clicks so that each click's effects play
			// out.
			EngineLoop.Run(2);
		}
	}
}
