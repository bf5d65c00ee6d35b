// Stand-in for Unity's Application and its enums (engine not available here); what a test may set is on EngineHost
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage { Japanese = 22 }

	public static class Application
	{
		// GAME_DATA_DIR, the same folder PlayerPrefs keeps its file in.
		public static string persistentDataPath {
			get {
				string dir = EngineHost.DataDir;
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static string version { get { return "1.0.0"; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			EngineHost.OpenedUrls.Add(url);
		}

		public static void Quit() { EngineHost.QuitCalled = true; }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}
}
