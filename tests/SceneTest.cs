/*
 * Base for the scene tests. Its constructor starts a GameServer, clears prefs and static login and
 * time state, routes Console into a log and builds the scene; Dispose stops the server and
 * restores Console. Tests run one at a time because they share this state.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a fresh start of the game: scene Main built as the host builds it, against a server stand-in on a free port.
public abstract class SceneTest : IDisposable
{
	protected GameServer server;
	protected string Host;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected SceneTest()
	{
		int port = FreePort();
		Host = "http://localhost:" + port + "/";
		server = new GameServer(port);
		server.Start();
		PlayerPrefs.DeleteAll();
		FB.IsInitialized = false;
		FB.LogOut();
		// These private static fields are reset so one test's Facebook init and server time don't
		// carry into the next.
		typeof(FBCaller).GetField("FbInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(GetTimeStamp).GetField("lastServerTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		Application.installerName = "com.android.vending";
		Application.openedURL = Application.loadedLevel = null;
		Console.SetOut(TextWriter.Synchronized(log));
		MainScene.Build(Host);
	}

	protected static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	protected string Log { get { return log.ToString(); } }

	/// <summary>
	/// Matches whole lines after trailing whitespace is trimmed.
	/// </summary>
	protected int Count(string line) { return Log.Split('\n').Count(l => l.TrimEnd() == line); }

	protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	public void Dispose()
	{
		server.Stop();
		Console.SetOut(console);
	}
}
