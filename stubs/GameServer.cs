// Stand-in for the game's server (not rebuilt here): an HTTP listener on 127.0.0.1 that keeps each
// player's best score for the ranking and checks signed order queries. Every order is unpaid until
// a test's own call to MarkPaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public sealed class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, KeyValuePair<string, int>> players = new Dictionary<string, KeyValuePair<string, int>>();
	readonly HashSet<string> paidOrders = new HashSet<string>();

	public string Url { get; }

	public GameServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(Serve);
	}

	/// <summary>Test only: the order is paid from now on.</summary>
	public void MarkPaid(string orderId)
	{
		lock (paidOrders)
			paidOrders.Add(orderId);
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			Dictionary<string, string> form = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=', 2)).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p.Length > 1 ? p[1] : string.Empty));
			byte[] answer = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(form.ContainsKey("order_id") ? CheckOrder(form) : Rank(form)));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	// Keeps the poster's best score; answers the poster's rank and the top rows.
	object Rank(Dictionary<string, string> form)
	{
		lock (players)
		{
			string uid = form["uid"];
			int score = int.Parse(form["score"]);
			if (!players.ContainsKey(uid) || players[uid].Value < score)
				players[uid] = new KeyValuePair<string, int>(form["nickname"], score);
			var ordered = players.OrderByDescending(p => p.Value.Value).ToList();
			return new
			{
				rank = ordered.FindIndex(p => p.Key == uid) + 1,
				ranklist = ordered.Take(int.Parse(form["rows"])).Select((p, i) => new { rank = i + 1, nickname = p.Value.Key, score = p.Value.Value })
			};
		}
	}

	// The sign is the MD5 of app_key + order_id + time.
	object CheckOrder(Dictionary<string, string> form)
	{
		string sign = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(form["app_key"] + form["order_id"] + form["time"]))).ToLowerInvariant();
		if (sign != form["sign"])
			return new { errno = "1", msg = "bad sign" };
		lock (paidOrders)
			return new { errno = "0", data = new { pay_status = paidOrders.Contains(form["order_id"]) ? "1" : "0" } };
	}

	public void Dispose()
	{
		listener.Close();
	}
}
