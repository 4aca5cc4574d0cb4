// Stands in for the game's leaderboard server, which is not rebuilt: a plain in-memory HTTP server on
// 127.0.0.1 answering the three commands the game sends (save, top100, bp).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Stubs
{
	public class GameServer : IDisposable
	{
		private readonly HttpListener _listener = new HttpListener();

		// One row per vid: the query parameters of its latest save.
		private readonly Dictionary<string, Dictionary<string, string>> _rows = new Dictionary<string, Dictionary<string, string>>();

		public string Url { get; private set; }

		public static GameServer Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			var server = new GameServer { Url = "http://127.0.0.1:" + port + "/" };
			server._listener.Prefixes.Add(server.Url);
			server._listener.Start();
			Task.Run(server.Serve);
			return server;
		}

		public void Dispose()
		{
			_listener.Close();
		}

		private async Task Serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = await _listener.GetContextAsync();
				}
				catch (Exception)
				{
					return; // the listener was closed
				}
				Answer(ctx);
			}
		}

		private void Answer(HttpListenerContext ctx)
		{
			var query = ctx.Request.QueryString;
			object body = null;
			lock (_rows)
			{
				switch (ctx.Request.Url.AbsolutePath)
				{
					case "/save":
						_rows[query["vid"] ?? ""] = query.AllKeys.Where(k => k != null).ToDictionary(k => k, k => query[k]);
						body = new Dictionary<string, object>();
						break;
					case "/top100":
						body = new { top100 = _rows.Values.OrderByDescending(Score).Take(100).ToList() };
						break;
					case "/bp":
						body = new { games = new object[0] };
						break;
				}
			}

			if (body == null)
			{
				ctx.Response.StatusCode = 404;
			}
			else
			{
				byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(body));
				ctx.Response.ContentType = "application/json";
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			ctx.Response.Close();
		}

		private static long Score(Dictionary<string, string> row)
		{
			return row.TryGetValue("s", out var s) && long.TryParse(s, out var n) ? n : 0;
		}
	}
}
