// Stand-in for Unity's WWW (engine not available here): a real HTTP GET through a shared HttpClient. Every
// http:// URL goes to GAME_SERVER (host:port, default 127.0.0.1:10080); file:// URLs read the file.
// isDone waits for the answer, so a download always ends within the frame that asks, whatever the step speed.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		public readonly string url;
		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url)
		{
			this.url = url;
			m_Task = Task.Run(() => Fetch(url));
		}

		async Task Fetch(string address)
		{
			try {
				if (address.StartsWith("file://")) {
					string path = address.Substring("file://".Length);
					if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
					else m_Error = "Couldn't open file " + path;
					return;
				}
				UriBuilder uri = new UriBuilder(address);
				if (uri.Scheme == "http") {
					string server = Environment.GetEnvironmentVariable("GAME_SERVER");
					string[] hp = (string.IsNullOrEmpty(server) ? "127.0.0.1:10080" : server).Split(':');
					uri.Host = hp[0];
					uri.Port = hp.Length > 1 ? int.Parse(hp[1]) : 80;
				}
				using (HttpResponseMessage res = await s_Client.GetAsync(uri.Uri).ConfigureAwait(false)) {
					m_Bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			} catch (Exception e) {
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		void Wait() { m_Task.Wait(); }

		public bool isDone { get { Wait(); return true; } }
		public float progress { get { return m_Task.IsCompleted ? 1f : 0f; } }
		public string error { get { Wait(); return m_Error; } }
		public byte[] bytes { get { Wait(); return m_Bytes ?? new byte[0]; } }
		public string text { get { Wait(); return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes); } }

		public AudioClip GetAudioClip(bool threeD) { Wait(); return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
		public Texture2D textureNonReadable { get { Wait(); return new Texture2D { name = Path.GetFileNameWithoutExtension(url) }; } }
	}
}
