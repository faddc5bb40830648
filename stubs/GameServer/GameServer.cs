// Stand-in for the game's API server, its media bucket and the other web hosts src names: a small HTTP/1.1 server on 127.0.0.1 that the web stand-in reaches through WebSettings.Proxy, answering from the world in stubs/GameServer/World and Hosts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	public const string ApiHost = "api.gameserver.example";

	// "host/path" -> handler; filled from every [Endpoint] method of this class, and open to tests.
	public static readonly Dictionary<string, Func<Request, JToken>> Handlers = FindHandlers();

	public static string DataDir = FindDataDir();

	static TcpListener listener;
	static readonly Dictionary<string, JToken> world = new Dictionary<string, JToken>();

	[AttributeUsage(AttributeTargets.Method)]
	public class EndpointAttribute : Attribute
	{
		public string Path, Host = ApiHost;

		// A path ending in '*' takes every path that starts with the part before it.
		public EndpointAttribute(string path)
		{
			Path = path;
		}
	}

	public class Request
	{
		public string Method, Host, Path, Key;
		public JObject Args = new JObject();

		public string Arg(string name)
		{
			JToken v = Args[name];
			return v == null || v.Type == JTokenType.Null ? null : v.ToString();
		}

		// The game's answer shape: success, the request's own params echoed back, and data.
		public JObject Ok(JObject data)
		{
			return new JObject { ["success"] = true, ["params"] = Args, ["data"] = data ?? new JObject() };
		}

		public JObject Fail(string message)
		{
			return new JObject { ["success"] = false, ["params"] = Args, ["data"] = new JObject { ["message"] = message } };
		}
	}

	// Starts on a free port and returns the proxy URL to put in UnityEngine.WebSettings.Proxy.
	public static string Start()
	{
		Stop();
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		listener = l;
		Task.Run(() => Accept(l));
		return "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
	}

	public static void Stop()
	{
		listener?.Stop();
		listener = null;
	}

	// A data file of the world, e.g. World("vhosts") reads World/vhosts.json (cached).
	public static JToken World(string name)
	{
		lock (world)
		{
			if (!world.TryGetValue(name, out JToken t))
				world[name] = t = JToken.Parse(File.ReadAllText(Path.Combine(DataDir, "World", name + ".json")));
			return t;
		}
	}

	static async Task Accept(TcpListener l)
	{
		while (true)
		{
			TcpClient c;
			try
			{
				c = await l.AcceptTcpClientAsync();
			}
			catch (Exception)
			{
				return;
			}
			_ = Task.Run(() => Serve(c));
		}
	}

	static void Serve(TcpClient c)
	{
		using (c)
		using (NetworkStream s = c.GetStream())
		{
			try
			{
				int status = 200;
				string type = "application/json";
				byte[] body;
				Request r = Read(s);
				if (Route(r, out Func<Request, JToken> handler))
					body = Encoding.UTF8.GetBytes(handler(r).ToString(Newtonsoft.Json.Formatting.None));
				else if (File.Exists(StaticFile(r)))
				{
					body = File.ReadAllBytes(StaticFile(r));
					type = Mime(r.Path);
				}
				else
				{
					status = 404;
					type = "text/plain";
					body = Encoding.UTF8.GetBytes("Not Found: " + r.Host + r.Path);
				}
				string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type
					+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
				s.Write(Encoding.ASCII.GetBytes(head));
				s.Write(body);
			}
			catch (Exception e)
			{
				byte[] b = Encoding.UTF8.GetBytes(e.Message);
				s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 500 Internal Server Error\r\nContent-Type: text/plain\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n"));
				s.Write(b);
			}
		}
	}

	static Request Read(Stream s)
	{
		var head = new List<byte>();
		while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
		{
			int b = s.ReadByte();
			if (b < 0)
				throw new IOException("connection closed");
			head.Add((byte)b);
		}
		string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
		string[] first = lines[0].Split(' ');
		var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		foreach (string h in lines.Skip(1).Where(h => h.Contains(':')))
			headers[h.Substring(0, h.IndexOf(':')).Trim()] = h.Substring(h.IndexOf(':') + 1).Trim();
		// Through a proxy the request line holds the absolute URL; otherwise the Host header names the host.
		var uri = first[1].StartsWith("/") ? new Uri("http://" + (headers.TryGetValue("Host", out string host) ? host : "localhost") + first[1]) : new Uri(first[1]);
		var r = new Request { Method = first[0], Host = uri.Host.ToLowerInvariant(), Path = Uri.UnescapeDataString(uri.AbsolutePath) };
		AddArgs(r.Args, uri.Query.TrimStart('?'));
		if (headers.TryGetValue("Content-Length", out string len) && int.Parse(len) > 0)
		{
			byte[] data = new byte[int.Parse(len)];
			int read = 0;
			while (read < data.Length)
			{
				int n = s.Read(data, read, data.Length - read);
				if (n <= 0)
					break;
				read += n;
			}
			if (!headers.TryGetValue("Content-Type", out string ct) || ct.StartsWith("application/x-www-form-urlencoded"))
				AddArgs(r.Args, Encoding.UTF8.GetString(data, 0, read));
		}
		return r;
	}

	// Form fields as the game's server reads them: "-s[0]=a&-s[1]=b" gives the array "-s", "a[k]=v" an object "a".
	static void AddArgs(JObject args, string form)
	{
		foreach (string pair in form.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq)), value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			Match m = Regex.Match(name, @"^([^\[]+)\[([^\]]*)\]$");
			if (!m.Success)
				args[name] = value;
			else if (m.Groups[2].Value == "" || m.Groups[2].Value.All(char.IsDigit))
				((args[m.Groups[1].Value] as JArray) ?? (JArray)(args[m.Groups[1].Value] = new JArray())).Add(value);
			else
				((args[m.Groups[1].Value] as JObject) ?? (JObject)(args[m.Groups[1].Value] = new JObject()))[m.Groups[2].Value] = value;
		}
	}

	static bool Route(Request r, out Func<Request, JToken> handler)
	{
		if (Handlers.TryGetValue(r.Host + r.Path, out handler))
			return true;
		foreach (var h in Handlers.Where(h => h.Key.EndsWith("*")).OrderByDescending(h => h.Key.Length))
		{
			string prefix = h.Key.TrimEnd('*');
			if ((r.Host + r.Path).StartsWith(prefix) && (r.Host + r.Path).Length > prefix.Length)
			{
				r.Key = (r.Host + r.Path).Substring(prefix.Length);
				handler = h.Value;
				return true;
			}
		}
		return false;
	}

	// Any other host or path is a file of the world: Hosts/<host>/<path> (the media bucket and the like).
	static string StaticFile(Request r)
	{
		string root = Path.GetFullPath(Path.Combine(DataDir, "Hosts", r.Host));
		string file = Path.GetFullPath(Path.Combine(root, r.Path.TrimStart('/')));
		return file.StartsWith(root + Path.DirectorySeparatorChar) ? file : "";
	}

	static string Mime(string path)
	{
		switch (Path.GetExtension(path).ToLowerInvariant())
		{
			case ".json": return "application/json";
			case ".png": return "image/png";
			case ".jpg": return "image/jpeg";
			case ".mp4": return "video/mp4";
			case ".txt": case ".csv": return "text/plain";
			default: return "application/octet-stream";
		}
	}

	static Dictionary<string, Func<Request, JToken>> FindHandlers()
	{
		var d = new Dictionary<string, Func<Request, JToken>>();
		foreach (MethodInfo m in typeof(GameServer).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			foreach (EndpointAttribute e in m.GetCustomAttributes<EndpointAttribute>())
				d[e.Host + e.Path] = (Func<Request, JToken>)Delegate.CreateDelegate(typeof(Func<Request, JToken>), m);
		return d;
	}

	// The repository's stubs/GameServer above the running program, else this source file's folder.
	static string FindDataDir([CallerFilePath] string self = "")
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir))
				if (Directory.Exists(Path.Combine(dir, "stubs", "GameServer", "World")))
					return Path.Combine(dir, "stubs", "GameServer");
		return Path.GetDirectoryName(self);
	}
}
