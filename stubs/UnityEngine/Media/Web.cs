// Stand-in for UnityEngine's web classes (WWW, WWWForm, UnityWebRequest): real HTTP through HttpClient, each request a task in Engine.Pending.
// WebSettings.Proxy (from GAME_WEB_PROXY) sends every request through that HTTP proxy, and then https:// URLs go as http://
// (the local stand-in server speaks plain HTTP). Without it, requests go straight to the URL. file:// URLs are read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class WebSettings
	{
		public static string Proxy = Environment.GetEnvironmentVariable("GAME_WEB_PROXY");
	}

	internal class WebTransfer
	{
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
		public string url, method = "GET", error, reason;
		public byte[] body, data = new byte[0];
		public long code;
		public bool networkError;
		public Dictionary<string, string> headers = new Dictionary<string, string>();
		public Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public Task task;

		public bool done => task != null && task.IsCompleted;

		public void Start()
		{
			string target = (url ?? "").Trim(), proxy = WebSettings.Proxy;
			if (!target.Contains("://"))
				target = "http://" + target;
			if (!string.IsNullOrEmpty(proxy) && target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				target = "http://" + target.Substring(8);
			HttpClient client = Client(proxy ?? "");
			task = Task.Run(() => Run(client, target));
			lock (Engine.Pending)
				Engine.Pending.Add(task);
		}

		static HttpClient Client(string proxy)
		{
			if (!clients.TryGetValue(proxy, out HttpClient c))
			{
				var handler = new HttpClientHandler { UseProxy = proxy != "", AutomaticDecompression = DecompressionMethods.All };
				if (proxy != "")
					handler.Proxy = new WebProxy(proxy);
				clients[proxy] = c = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(25) };
			}
			return c;
		}

		async Task Run(HttpClient client, string target)
		{
			try
			{
				var uri = new Uri(target);
				if (uri.IsFile)
				{
					data = await File.ReadAllBytesAsync(uri.LocalPath);
					return;
				}
				using var req = new HttpRequestMessage(new HttpMethod(method), uri);
				if (body != null)
					req.Content = new ByteArrayContent(body);
				foreach (var h in headers)
				{
					if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
					{
						req.Content.Headers.Remove(h.Key);
						req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				using var resp = await client.SendAsync(req);
				data = await resp.Content.ReadAsByteArrayAsync();
				foreach (var h in resp.Headers)
					responseHeaders[h.Key] = string.Join(", ", h.Value);
				foreach (var h in resp.Content.Headers)
					responseHeaders[h.Key] = string.Join(", ", h.Value);
				code = (long)resp.StatusCode;
				reason = resp.ReasonPhrase;
				responseHeaders["STATUS"] = "HTTP/" + resp.Version + " " + code + " " + reason;
				if (code >= 400)
					error = code + " " + reason;
			}
			catch (Exception e)
			{
				networkError = true;
				error = (e.InnerException ?? e).Message;
			}
		}

		public static string Text(byte[] b)
		{
			if (b == null)
				return "";
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly WebTransfer t;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			t = new WebTransfer { url = url };
			if (postData != null)
			{
				t.method = "POST";
				t.body = postData;
				t.headers = headers ?? t.headers;
			}
			t.Start();
		}

		public string url => t.url;
		public bool isDone => t.done;
		/// <summary>
		/// Progress jumps from 0 to 1 when the transfer ends, unlike Unity, which reports how much
		/// has been downloaded.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
		public override bool keepWaiting => !isDone;
		public byte[] bytes => isDone ? t.data : new byte[0];
		public string text => isDone ? WebTransfer.Text(t.data) : "";
		public string error => isDone ? t.error : null;
		public Dictionary<string, string> responseHeaders => isDone ? t.responseHeaders : new Dictionary<string, string>();

		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				LoadImageIntoTexture(tex);
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			tex.LoadImage(bytes);
		}

		public AudioClip GetAudioClip()
		{
			return AudioClip.FromBytes(bytes);
		}

		public void Dispose()
		{
		}
	}

	public class WWWForm
	{
		readonly List<(string name, byte[] value, string file, string mime)> fields = new List<(string, byte[], string, string)>();
		readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N");
		bool multipart;

		public void AddField(string fieldName, string value)
		{
			fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			multipart = true;
			fields.Add((fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		public Dictionary<string, string> headers => new Dictionary<string, string>
		{
			["Content-Type"] = multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded"
		};

		public byte[] data
		{
			get
			{
				var s = new MemoryStream();
				void W(string x) { byte[] b = Encoding.UTF8.GetBytes(x); s.Write(b, 0, b.Length); }
				for (int i = 0; i < fields.Count; i++)
				{
					var f = fields[i];
					if (!multipart)
					{
						W((i > 0 ? "&" : "") + WebUtility.UrlEncode(f.name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(f.value)));
						continue;
					}
					W("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
					W(f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime : "\r\nContent-Type: text/plain; charset=utf-8");
					W("\r\n\r\n");
					s.Write(f.value, 0, f.value.Length);
					W("\r\n");
				}
				if (multipart)
					W("--" + boundary + "--\r\n");
				return s.ToArray();
			}
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal WebTransfer t;
		public bool isDone => t != null && t.done;
		public byte[] data => isDone ? t.data : null;
		public string text => isDone ? WebTransfer.Text(t.data) : null;

		public void Dispose()
		{
		}
	}

	public class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
		public override bool isDone { get => webRequest.isDone; set { } }
		public override float progress { get => webRequest.downloadProgress; set { } }
	}

	public class UnityWebRequest : IDisposable
	{
		public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

		readonly WebTransfer t = new WebTransfer();
		DownloadHandler handler;

		public UnityWebRequest(string url, string method = "GET")
		{
			t.url = url;
			t.method = method;
		}

		public string url { get => t.url; set => t.url = value; }
		public string method { get => t.method; set => t.method = value; }
		/// <summary>
		/// Setting timeout has no effect in this stub: every request uses the shared client's fixed
		/// 25-second limit, where Unity aborts after the given number of seconds.
		/// </summary>
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get => handler; set { handler = value; if (value != null) value.t = t; } }
		public bool isDone => t.done;
		public float downloadProgress => isDone ? 1f : 0f;
		public long responseCode => isDone ? t.code : 0;
		public Result result => !isDone ? Result.InProgress : t.networkError ? Result.ConnectionError : t.code >= 400 ? Result.ProtocolError : Result.Success;
		public bool isNetworkError => result == Result.ConnectionError;
		public bool isHttpError => result == Result.ProtocolError;
		public string error => result == Result.ConnectionError ? t.error : result == Result.ProtocolError ? "HTTP/1.1 " + t.code + " " + t.reason : null;

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
		}

		public static UnityWebRequest Post(string uri, WWWForm form)
		{
			var r = new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer() };
			r.t.body = form.data;
			foreach (var h in form.headers)
				r.t.headers[h.Key] = h.Value;
			return r;
		}

		public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
		{
			var form = new WWWForm();
			foreach (var f in formFields)
				form.AddField(f.Key, f.Value);
			return Post(uri, form);
		}

		public static UnityWebRequest Post(string uri, string postData)
		{
			var r = new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer() };
			r.t.body = Encoding.UTF8.GetBytes(WebUtility.UrlEncode(postData ?? ""));
			r.t.headers["Content-Type"] = "application/x-www-form-urlencoded";
			return r;
		}

		public void SetRequestHeader(string name, string value)
		{
			t.headers[name] = value;
		}

		public string GetResponseHeader(string name)
		{
			return isDone && t.responseHeaders.TryGetValue(name, out string v) ? v : null;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// A second call returns a new operation for the same transfer and does not send again,
			// unlike Unity, which throws when a request is sent twice.
			if (t.task == null)
				t.Start();
			return new UnityWebRequestAsyncOperation { webRequest = this };
		}

		public void Dispose()
		{
		}
	}
}
