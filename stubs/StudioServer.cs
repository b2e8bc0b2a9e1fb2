// Stand-in for the studio's servers (balance config, connectivity check, data collection, receipts): a loopback HTTP proxy target.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class StudioServer {
	public class Request {
		public string method, url, body;
		public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	}

	const string BALANCE_HOST = "config.example", CONNECTIVITY_URL = "http://www.studio.example/";
	public int port;
	public List<Request> posts = new List<Request>();
	string balanceXmlPath;
	TcpListener listener;

	public StudioServer(int port, string balanceXmlPath) {
		this.port = port;
		this.balanceXmlPath = balanceXmlPath;
	}

	// server PORT BALANCE.xml: serves until the process is killed.
	public static void run(string[] args) {
		int port = int.Parse(args[args.Length - 2]);
		new StudioServer(port, args[args.Length - 1]).Start();
		Console.WriteLine("studio server on 127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start() {
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(() => {
			try {
				while(true) {
					TcpClient c = listener.AcceptTcpClient();
					Task.Run(() => serve(c));
				}
			} catch(SocketException) { } catch(ObjectDisposedException) { }
		}) { IsBackground = true }.Start();
	}

	public void Stop() {
		listener.Stop();
	}

	void serve(TcpClient client) {
		using(client) {
			try {
				NetworkStream s = client.GetStream();
				Request r = read(s);
				int status = 200;
				Uri uri = new Uri(r.url);
				string text = "OK", url = uri.AbsoluteUri;
				if(r.method == "GET" && uri.Host == BALANCE_HOST) text = File.ReadAllText(balanceXmlPath);
				else if(r.method == "GET" && url == CONNECTIVITY_URL) { }
				else if(r.method == "POST" && (url == Configuration.DATA_SERVICE_URL || url == Configuration.PURCHASE_DATA_COLLECTION_URL_GOOGLE)) {
					lock(posts) posts.Add(r);
				} else { status = 404; text = "Not Found"; }
				Console.WriteLine("[server] " + r.method + " " + r.url + " " + Encoding.UTF8.GetByteCount(r.body) + " bytes -> " + status);
				byte[] body = Encoding.UTF8.GetBytes(text);
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				s.Write(head, 0, head.Length);
				s.Write(body, 0, body.Length);
			} catch(Exception e) {
				Console.WriteLine("[server] bad request: " + e.Message);
			}
		}
	}

	// Request line (absolute URL, as sent to a proxy), headers, then Content-Length bytes of body.
	static Request read(Stream s) {
		MemoryStream buf = new MemoryStream();
		int end = -1, n;
		byte[] chunk = new byte[4096];
		while(end < 0 && (n = s.Read(chunk, 0, chunk.Length)) > 0) {
			buf.Write(chunk, 0, n);
			end = Encoding.ASCII.GetString(buf.GetBuffer(), 0, (int)buf.Length).IndexOf("\r\n\r\n");
		}
		string[] lines = Encoding.ASCII.GetString(buf.GetBuffer(), 0, end).Split("\r\n");
		string[] first = lines[0].Split(' ');
		Request r = new Request { method = first[0], url = first[1] };
		for(int i = 1; i < lines.Length; i++) {
			int colon = lines[i].IndexOf(':');
			r.headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
		}
		if(r.url.StartsWith("/")) r.url = "http://" + r.headers["Host"] + r.url;
		string cl;
		int length = r.headers.TryGetValue("Content-Length", out cl) ? int.Parse(cl) : 0;
		while(buf.Length < end + 4 + length && (n = s.Read(chunk, 0, chunk.Length)) > 0) buf.Write(chunk, 0, n);
		r.body = Encoding.UTF8.GetString(buf.GetBuffer(), end + 4, length);
		return r;
	}
}
