// A plain stand-in for the Unity engine (not the engine): WWW over real HTTP (HttpClient, honours http_proxy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static HttpClient client;
		static string clientProxy;
		readonly Task task;
		string err;
		byte[] data = new byte[0];
		public string url { get; private set; }

		static HttpClient http() {
			string p = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			if(client == null || p != clientProxy) {
				HttpClientHandler h = new HttpClientHandler();
				if(!string.IsNullOrEmpty(p)) h.Proxy = new WebProxy(p);
				// Requests give up after 10 seconds with "Request timeout"; Unity's WWW has no
				// such limit.
				client = new HttpClient(h) { Timeout = TimeSpan.FromSeconds(10) };
				clientProxy = p;
			}
			return client;
		}

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Hashtable headers) {
			this.url = url;
			HttpRequestMessage req;
			try {
				req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if(postData != null) req.Content = new ByteArrayContent(postData);
				if(headers != null) foreach(DictionaryEntry e in headers) {
					string k = e.Key.ToString(), v = e.Value == null ? "" : e.Value.ToString();
					if(req.Content != null && k.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(v);
					else if(!req.Headers.TryAddWithoutValidation(k, v) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(k, v);
				}
			} catch(Exception e) { err = e.Message; task = Task.CompletedTask; return; }
			HttpClient c = http();
			task = Task.Run(async () => {
				try {
					using(HttpResponseMessage r = await c.SendAsync(req)) {
						data = await r.Content.ReadAsByteArrayAsync();
						if(!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				} catch(Exception e) {
					while(e.InnerException != null && !(e is TaskCanceledException)) e = e.InnerException;
					err = e is TaskCanceledException ? "Request timeout" : e.Message;
				}
			});
		}

		internal void wait() { task.Wait(); }
		public string error { get { wait(); return err; } }
		public string text { get { wait(); return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class WWWForm {
		readonly List<string> fields = new List<string>();
		// As the engine's: a fresh table on every read.
		public Hashtable headers { get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public void AddField(string fieldName, string value) { fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value ?? "")); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}
}
