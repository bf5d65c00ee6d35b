// Stand-in for the game's file server: serves stubs/server/ on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace StandIn
{
	// Serves the files under rootDir by URL path (/a/b.txt -> rootDir/a/b.txt), 404 otherwise.
	// Start(rootDir, 0) picks a free port; Port tells which.
	public class StaticFileServer
	{
		private readonly HttpListener listener;
		private readonly string root;
		public int Port { get; private set; }

		private StaticFileServer(HttpListener listener, string rootDir, int port)
		{
			this.listener = listener;
			root = Path.GetFullPath(rootDir).TrimEnd(Path.DirectorySeparatorChar);
			Port = port;
		}

		public static StaticFileServer Start(string rootDir, int port)
		{
			for (int attempt = 0; ; attempt++) {
				int p = port;
				if (p == 0) {
					TcpListener t = new TcpListener(IPAddress.Loopback, 0);
					t.Start();
					p = ((IPEndPoint)t.LocalEndpoint).Port;
					t.Stop();
				}
				HttpListener l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try {
					l.Start();
				} catch (HttpListenerException) when (port == 0 && attempt < 5) {
					continue;
				}
				StaticFileServer server = new StaticFileServer(l, rootDir, p);
				Task.Run(server.Loop);
				return server;
			}
		}

		public void Stop()
		{
			listener.Close();
		}

		private async Task Loop()
		{
			while (listener.IsListening) {
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
				HttpListenerResponse res = ctx.Response;
				byte[] body = null;
				try {
					string rel = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
					string path = Path.GetFullPath(Path.Combine(root, rel));
					if (path.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) && File.Exists(path)) {
						body = File.ReadAllBytes(path);
					}
				} catch (Exception) { }
				try {
					if (body == null) res.StatusCode = 404;
					else {
						res.ContentType = "application/octet-stream";
						res.ContentLength64 = body.Length;
						res.OutputStream.Write(body, 0, body.Length);
					}
					res.Close();
				} catch (Exception) { }
			}
		}
	}
}
