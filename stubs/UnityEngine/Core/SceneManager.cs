// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): scenes are only names;
// the host builds a scene's objects in its sceneLoaded handler
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0 }

	public struct Scene
	{
		internal int m_Handle;

		internal Scene(int handle) { m_Handle = handle; }

		SceneManager.SceneInfo Info { get { return SceneManager.s_Scenes.TryGetValue(m_Handle, out SceneManager.SceneInfo i) ? i : null; } }

		public string name { get { return Info?.name; } }
		public int buildIndex { get { return Info != null ? Info.buildIndex : -1; } }
		public string path { get { return Info != null && Info.buildIndex >= 0 ? "Assets/Scenes/" + Info.name + ".unity" : ""; } }
		public bool IsValid() { return Info != null; }

		public GameObject[] GetRootGameObjects()
		{
			int h = m_Handle;
			return EngineHost.s_Roots.Where(g => g.m_SceneId == h && !g.m_Destroyed).ToArray();
		}
	}

	public static class SceneManager
	{
		internal class SceneInfo { public string name; public int buildIndex; }

		internal static Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
		internal static int s_Active;
		static int s_NextHandle;
		static List<string> s_BuildNames = new List<string>();	// build index = order of first load

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		static SceneManager() { Reset(); }

		internal static void Reset()
		{
			sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
			s_Scenes.Clear();
			s_BuildNames.Clear();
			s_Scenes[EngineHost.DontDestroyScene] = new SceneInfo { name = "DontDestroyOnLoad", buildIndex = -1 };
			s_NextHandle = 1;
			s_Active = s_NextHandle++;
			s_Scenes[s_Active] = new SceneInfo { name = "", buildIndex = -1 };	// the empty scene the player starts in
		}

		public static int sceneCount { get { return 1; } }
		public static Scene GetActiveScene() { return new Scene(s_Active); }

		public static Scene GetSceneAt(int index)
		{
			if (index != 0) throw new ArgumentException("Invalid scene index " + index);
			return GetActiveScene();
		}

		// Takes effect at the end of the frame (EngineHost.Step).
		public static void LoadScene(string sceneName) { EngineHost.s_PendingScene = sceneName; }

		// The old scene's objects are gone by now; the new scene becomes active and the handlers run.
		internal static void SwitchTo(string name)
		{
			Scene old = GetActiveScene();
			if (!s_BuildNames.Contains(name)) s_BuildNames.Add(name);
			s_Active = s_NextHandle++;
			s_Scenes[s_Active] = new SceneInfo { name = name, buildIndex = s_BuildNames.IndexOf(name) };
			Raise(sceneUnloaded, old);
			Raise(activeSceneChanged, old, GetActiveScene());
			Raise(sceneLoaded, GetActiveScene(), LoadSceneMode.Single);
		}

		static void Raise(Delegate handlers, params object[] args)
		{
			if (handlers == null) return;
			foreach (Delegate d in handlers.GetInvocationList()) {
				try { d.DynamicInvoke(args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
		}
	}
}
