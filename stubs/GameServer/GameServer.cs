// Stand-in of the game's server: answers the gateway's actions with JSON signed as the game checks it,
// validates store receipts, and keeps what it was sent. Run: dotnet run --project stubs/GameServer -- [port]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	public class Request
	{
		public string Path, Action;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public bool ChecksumOk;
	}

	public string CryptoKey = "YOUR_CRYPTO_KEY";
	public string MinVersion = "1.0";
	public string VersionUrl = "https://store.example/app";
	public bool RefuseReceipts = false;
	public int Energie = 120, EnergieBonus = 5;
	public Dictionary<string, string> AbSettings = new Dictionary<string, string> {
		{ "freebuy", "0" }, { "max_nrj", "150" }, { "palier0", "10" }, { "palier1", "25" }, { "palier2", "50" }, { "palier3", "120" },
		{ "palier4", "300" }, { "palier5", "800" }, { "palier_early", "100" }, { "bv", "v1" }, { "cohorte", "1" } };
	// Keys a test hands on, added to the next gateway answer.
	public List<KeyValuePair<string, string>> Next = new List<KeyValuePair<string, string>>();
	public List<Request> Received = new List<Request>();

	HttpListener listener = new HttpListener();
	HashSet<string> freeBuyTaken = new HashSet<string>();

	public GameServer(int port)
	{
		listener.Prefixes.Add("http://localhost:" + port + "/");
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 12080;
		new GameServer(port).Start();
		Console.WriteLine("Game server stand-in on http://localhost:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start()
	{
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
				byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request));
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	static string Md5(string text) { return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text))); }

	public List<Request> Sent(string action)
	{
		lock (Received) return Received.Where(r => r.Action == action || r.Path.EndsWith(action)).ToList();
	}

	string Answer(HttpListenerRequest http)
	{
		Request r = new Request { Path = http.Url.AbsolutePath, Action = http.QueryString["action"] };
		// The signed fields are those the game posts before "apps", in the order sent.
		string signed = "";
		bool beforeApps = true;
		foreach (string pair in new StreamReader(http.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=');
			string k = WebUtility.UrlDecode(kv[0]), v = WebUtility.UrlDecode(kv.Length > 1 ? kv[1] : "");
			beforeApps = beforeApps && k != "apps";
			if (beforeApps) signed += k + "=" + v + "&";
			r.Form.TryAdd(k, v);
		}
		r.ChecksumOk = r.Form.GetValueOrDefault("checksum") == Md5(signed + CryptoKey);
		lock (Received) Received.Add(r);
		Console.WriteLine("server: " + r.Path + " " + r.Action);

		if (r.Path.StartsWith("/Banque/callback_"))
		{
			Dictionary<string, string> receipt = null;
			try { receipt = JsonSerializer.Deserialize<Dictionary<string, string>>(r.Form.GetValueOrDefault("receipt", "")); } catch (JsonException) { }
			bool valid = !RefuseReceipts && receipt != null && !string.IsNullOrEmpty(receipt.GetValueOrDefault("productId")) && !string.IsNullOrEmpty(receipt.GetValueOrDefault("orderId"));
			return valid ? "1" : "0";
		}

		List<KeyValuePair<string, string>> answer = new List<KeyValuePair<string, string>>();
		switch (r.Action)
		{
			case "version":
				bool ok = Version.Parse(r.Form["version"]) >= Version.Parse(MinVersion);
				answer.Add(new KeyValuePair<string, string>("version_ok", ok ? "1" : "0"));
				if (!ok) answer.Add(new KeyValuePair<string, string>("version_url", VersionUrl));
				break;
			case "ab_get":
				answer.AddRange(AbSettings);
				break;
			case "ts_nrj":
				answer.Add(new KeyValuePair<string, string>("time", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()));
				answer.Add(new KeyValuePair<string, string>("energie", Energie.ToString()));
				answer.Add(new KeyValuePair<string, string>("energie_bonus", EnergieBonus.ToString()));
				break;
			case "free_buy":
				answer.Add(new KeyValuePair<string, string>("ok", freeBuyTaken.Add(r.Form.GetValueOrDefault("longId", "")) ? "1" : "0"));
				break;
			default:
				answer.Add(new KeyValuePair<string, string>("ok", "1"));
				break;
		}
		answer.AddRange(Next);
		Next.Clear();
		string text = string.Concat(answer.Select(p => p.Key + "=" + p.Value + "&"));
		answer.Add(new KeyValuePair<string, string>("checksum", Md5(text + CryptoKey)));
		return JsonSerializer.Serialize(answer.ToDictionary(p => p.Key, p => p.Value));
	}
}
