// Stand-in for the club's web server that WebIntegrationManager calls (GetMobileData, NextFixtureDetails,
// Decrypt): a small HTTP server on this machine's loopback. It keeps in persistentDataPath/club-server.json
// the match fitness posted to it (added up), the fitness that unlocks the match, the weather key and the
// next fixture, and answers from what it keeps. A post is unpackaged as the game packages it (AES, the
// game's key, the IV and length in front) and its checksum is checked against the weather key.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;

public sealed class ClubServer : IDisposable
{
	const string Key = "YOUR_32_CHARACTER_ENCRYPTION_KEY"; // the key the game's RIJNDAEL_encryption uses
	readonly HttpListener m_listener = new HttpListener();
	readonly string m_file;
	readonly object m_lock = new object();

	public ClubServer(int port, string dataFolder)
	{
		m_file = Path.Combine(dataFolder, "club-server.json");
		m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		m_listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		Debug.Log("[ClubServer] listening on 127.0.0.1:" + port);
	}

	JObject Load()
	{
		JObject d = File.Exists(m_file) ? JObject.Parse(File.ReadAllText(m_file)) : new JObject();
		foreach (var v in new[] { ("MatchFitness", (JToken)0), ("MatchFitnessThreshold", 100), ("WeatherKey", 3), ("Week", 0),
			("HomeClub", "River Park FC"), ("AwayClub", "Hartlepool") })
			if (d[v.Item1] == null) d[v.Item1] = v.Item2;
		return d;
	}

	void Serve()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = m_listener.GetContext(); }
			catch (Exception) { return; }
			string body;
			int status = 200;
			lock (m_lock)
			{
				try { body = Answer(ctx.Request); }
				catch (Exception e) { status = 400; body = new JObject { ["Error"] = e.Message }.ToString(); }
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	string Answer(HttpListenerRequest request)
	{
		string command = request.Url.AbsolutePath.Split('/').Last();
		string form = request.HasEntityBody ? new StreamReader(request.InputStream).ReadToEnd() : "";
		string token = request.QueryString["AccessToken"] ?? Field(form, "AccessToken");
		if (string.IsNullOrEmpty(token)) throw new Exception("Not logged in");
		JObject d = Load();
		switch (command)
		{
			case "GetMobileData":
				return new JObject { ["Result"] = new JObject { ["MatchFitness"] = d["MatchFitness"], ["_MatchFitnessThreshold"] = d["MatchFitnessThreshold"],
					["_MobileWeather"] = d["WeatherKey"], ["_MobileMatchFitnessDisabled"] = 1, ["_Week"] = d["Week"] } }.ToString();
			case "NextFixtureDetails":
				return new JObject { ["Result"] = new JObject {
					["HomeClub"] = new JObject { ["ClubName"] = new JObject { ["UntranslatedText"] = d["HomeClub"] } },
					["AwayClub"] = new JObject { ["ClubName"] = new JObject { ["UntranslatedText"] = d["AwayClub"] } } } }.ToString();
			case "Decrypt":
				string plain = Unpackage(Field(form, "data"));
				Debug.Log("[ClubServer] decrypted " + Field(form, "Type") + ": " + plain);
				JObject post = JObject.Parse(plain);
				int earned = (int)post["MatchFitness"];
				if (!ChecksumHolds((string)post["checksum"], earned, (int)d["WeatherKey"])) throw new Exception("Invalid checksum");
				d["MatchFitness"] = (int)d["MatchFitness"] + earned;
				File.WriteAllText(m_file, d.ToString());
				Debug.Log("[ClubServer] match fitness now " + d["MatchFitness"]);
				return new JObject { ["Result"] = "OK" }.ToString();
			default:
				throw new Exception("Unknown command " + command);
		}
	}

	static string Field(string form, string name)
	{
		foreach (string pair in form.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == name) return WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return null;
	}

	// IV (16 bytes), the text's length (10 digits), then the AES-CBC cipher text.
	public static string Unpackage(string base64)
	{
		byte[] data = Convert.FromBase64String(base64);
		int length = int.Parse(Encoding.ASCII.GetString(data, 16, 10));
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(Key);
			aes.IV = data.Take(16).ToArray();
			aes.Padding = PaddingMode.ISO10126;
			byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, 26, data.Length - 26);
			return new string(plain.Select(b => (char)b).ToArray()).Substring(0, length);
		}
	}

	// The checksum hides the store mask and both secret integers' factors and values: the fitness must be
	// the one posted, and the weather key less the fitness must be the key this server gave.
	static bool ChecksumHolds(string hex, int earned, int weatherKey)
	{
		int[] v = new int[hex.Length / 8];
		int mask = 998527;
		for (int i = 0; i < v.Length; i++)
		{
			int[] shifts = { 16, 8, 0, 24 };
			for (int j = 0; j < 4; j++, mask += 254731)
				v[i] |= ((Convert.ToInt32(hex.Substring(i * 8 + j * 2, 2), 16) ^ mask) & 0xFF) << shifts[j];
		}
		if (v.Length != 4) return false;
		int storeMask = v[0], fitnessFactor = v[1] >> 10, keyFactor = v[1] & 1023;
		return fitnessFactor > 0 && keyFactor > 0 && (v[2] ^ storeMask) == earned * fitnessFactor
			&& (v[3] ^ storeMask) == (weatherKey - earned) * keyFactor;
	}

	public void Dispose() { m_listener.Close(); }
}
