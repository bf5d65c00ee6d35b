// Stand-in for the Unity player loop (engine not available here): EngineHost is the host's side, not a Unity type.
// It steps frames at a fixed DeltaTime and runs the lifecycle, coroutines, Invoke, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		// ---- settings and records for the host and tests ----
		public static float DeltaTime = 1f / 30f;
		public static bool Echo;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled;
		public static List<LogEntry> Logs = new List<LogEntry>();

		public static IEnumerable<string> Errors {
			get { return Logs.Where(l => l.type == LogType.Error || l.type == LogType.Exception || l.type == LogType.Assert).Select(l => l.message); }
		}

		// ---- engine state ----
		internal const int AssetScene = 0, DontDestroyScene = -1;
		internal static List<GameObject> s_Roots = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<InvokeCall> s_Invokes = new List<InvokeCall>();
		internal static List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
		internal static Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		internal static int s_Frame, s_AssetMode, s_DeferDepth;
		internal static double s_Time;
		internal static string s_PendingScene;
		static List<GameObject> s_Deferred = new List<GameObject>();
		const double Eps = 1e-5;

		internal class InvokeCall { public MonoBehaviour owner; public string name; public MethodInfo method; public double due; public int frame; }

		internal static string DataDir {
			get {
				string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(d) ? Path.Combine(Path.GetTempPath(), "game-data") : d;
			}
		}

		// ---- the host's API ----

		// One frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame (Destroy, scene load).
		public static void Step()
		{
			// Unlike Unity's player loop, a step calls no FixedUpdate, OnGUI or rendering
			// callbacks; only Start, Update, Invoke, coroutines, LateUpdate, Destroy and scene
			// loads are run here.
			s_Frame++;
			s_Time += DeltaTime;
			Input.BeginFrame();
			RunStarts();
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Started && b.m_EnabledState) CallMessage(b, "Update");
			RunInvokes();
			RunCoroutines();
			RunStarts();
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Started && b.m_EnabledState) CallMessage(b, "LateUpdate");
			s_Coroutines.RemoveAll(c => c.m_Done);
			ProcessDestroyQueue();
			ProcessSceneLoad();
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		public static void RunSeconds(float seconds)
		{
			for (int i = FramesFor(seconds); i > 0; i--) Step();
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			for (int i = FramesFor(maxSeconds); i > 0; i--) {
				if (done()) return true;
				Step();
			}
			return done();
		}

		static int FramesFor(float seconds) { return Math.Max(1, (int)Math.Ceiling(seconds / DeltaTime - 1e-3)); }

		public static void PressKey(KeyCode key) { Input.s_Pressed.Add(key); }

		// Objects made inside build are assets: in no scene, no lifecycle, not found by Find.
		public static GameObject Prefab(Func<GameObject> build)
		{
			s_AssetMode++;
			try { return build(); }
			finally { s_AssetMode--; }
		}

		public static void RegisterPrefab(string resourcesPath, GameObject prefab) { s_Prefabs[resourcesPath] = prefab; }

		// Objects made inside build get Awake/OnEnable when build returns (fields wired first, as a
		// scene load does for the sceneLoaded handlers).
		public static void Build(Action build)
		{
			s_DeferDepth++;
			try { build(); }
			finally { s_DeferDepth--; }
			if (s_DeferDepth == 0) FlushDeferred();
		}

		// Everything goes, without callbacks: objects, prefabs, logs, coroutines, time, scenes, cached prefs and assets.
		public static void Reset()
		{
			foreach (GameObject g in s_Roots.ToArray()) MarkDestroyed(g);
			s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
			s_DestroyQueue.Clear(); s_Prefabs.Clear(); s_Deferred.Clear();
			Logs.Clear(); OpenedUrls.Clear();
			QuitCalled = false;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			DeltaTime = 1f / 30f;
			s_Frame = 0; s_Time = 0;
			s_AssetMode = 0; s_DeferDepth = 0; s_PendingScene = null;
			Input.s_Pressed.Clear(); Input.s_Down.Clear();
			SceneManager.Reset();
			PlayerPrefs.s_Store = null;
			Resources.s_Cache.Clear();
		}

		// ---- log ----
		internal static void AddLog(LogType type, string message)
		{
			Logs.Add(new LogEntry { type = type, message = message });
			if (Echo) Console.Out.WriteLine("[" + type + "] " + message);
		}

		// ---- scenes and the tree ----
		internal static int NewObjectScene() { return s_AssetMode > 0 ? AssetScene : SceneManager.s_Active; }

		internal static void SetScene(GameObject g, int scene)
		{
			g.m_SceneId = scene;
			foreach (Transform t in g.m_Transform.m_Children) SetScene(t.m_GameObject, scene);
		}

		// Active objects of every loaded scene, depth first.
		internal static IEnumerable<GameObject> ActiveObjects()
		{
			for (int i = 0; i < s_Roots.Count; i++) {
				GameObject r = s_Roots[i];
				if (r.m_SceneId != AssetScene && !r.m_Destroyed && r.m_ActiveSelf) foreach (GameObject g in Walk(r)) yield return g;
			}
		}

		static IEnumerable<GameObject> Walk(GameObject g)
		{
			yield return g;
			List<Transform> children = g.m_Transform.m_Children;
			for (int i = 0; i < children.Count; i++) {
				GameObject c = children[i].m_GameObject;
				if (c.m_ActiveSelf && !c.m_Destroyed) foreach (GameObject x in Walk(c)) yield return x;
			}
		}

		internal static void SetParent(Transform t, Transform parent, bool worldStays)
		{
			if (t.m_Parent == (object)parent) return;
			for (Transform p = parent; p is not null; p = p.m_Parent) if (p == (object)t) return;
			GameObject g = t.m_GameObject;
			bool before = g.activeInHierarchy;
			Vector3 pos = t.position, scale = t.lossyScale;
			Quaternion rot = t.rotation;
			if (t.m_Parent is not null) t.m_Parent.m_Children.Remove(t); else s_Roots.Remove(g);
			t.m_Parent = parent;
			if (parent is not null) {
				parent.m_Children.Add(t);
				SetScene(g, parent.m_GameObject.m_SceneId);
			} else s_Roots.Add(g);
			if (worldStays) {
				t.position = pos;
				t.rotation = rot;
				Vector3 ps = parent is not null ? parent.lossyScale : Vector3.one;
				t.m_LocalScale = new Vector3(Transform.Div(scale.x, ps.x), Transform.Div(scale.y, ps.y), Transform.Div(scale.z, ps.z));
			}
			bool after = g.activeInHierarchy;
			if (before && !after) Deactivate(g);
			else if (!before && after) Activate(g);
		}

		// ---- lifecycle ----
		internal static void SetActive(GameObject g, bool value)
		{
			if (g.m_ActiveSelf == value) return;
			bool before = g.activeInHierarchy;
			g.m_ActiveSelf = value;
			if (before == g.activeInHierarchy) return;
			if (value) Activate(g); else Deactivate(g);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_Enabled == value) return;
			b.m_Enabled = value;
			if (!(b is MonoBehaviour mb)) return;
			if (value && mb.m_Awoken && !mb.m_EnabledState && mb.m_GameObject.activeInHierarchy) {
				mb.m_EnabledState = true;
				CallMessage(mb, "OnEnable");
			} else if (!value && mb.m_EnabledState) {
				mb.m_EnabledState = false;
				CallMessage(mb, "OnDisable");
			}
		}

		// A hierarchy just became active: Awake (first time) and OnEnable, object by object.
		internal static void Activate(GameObject g)
		{
			if (s_DeferDepth > 0) s_Deferred.Add(g);
			else ActivateWalk(g);
		}

		// A component was added: awake it now if its object is active.
		internal static void Awaken(MonoBehaviour b)
		{
			if (!b.m_GameObject.activeInHierarchy) return;
			if (s_DeferDepth > 0) s_Deferred.Add(b.m_GameObject);
			else AwakeAndEnable(b);
		}

		static void ActivateWalk(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.m_Components.ToArray()) if (c is MonoBehaviour b && !b.m_Destroyed) AwakeAndEnable(b);
			foreach (Transform t in g.m_Transform.m_Children.ToArray()) ActivateWalk(t.m_GameObject);
		}

		static void AwakeAndEnable(MonoBehaviour b)
		{
			if (!b.m_GameObject.activeInHierarchy) return;
			if (!b.m_Awoken) {
				b.m_Awoken = true;
				CallMessage(b, "Awake");
			}
			if (!b.m_Destroyed && b.m_Enabled && !b.m_EnabledState && b.m_GameObject.activeInHierarchy) {
				b.m_EnabledState = true;
				CallMessage(b, "OnEnable");
			}
		}

		static void FlushDeferred()
		{
			while (s_Deferred.Count > 0) {
				GameObject[] list = s_Deferred.ToArray();
				s_Deferred.Clear();
				foreach (GameObject g in list) if (!g.m_Destroyed) ActivateWalk(g);
			}
		}

		// A hierarchy just became inactive: OnDisable, and its coroutines stop.
		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.m_Components.ToArray()) {
				if (!(c is MonoBehaviour b)) continue;
				if (b.m_EnabledState) {
					b.m_EnabledState = false;
					CallMessage(b, "OnDisable");
				}
				b.StopAllCoroutines();
			}
			foreach (Transform t in g.m_Transform.m_Children.ToArray()) Deactivate(t.m_GameObject);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) {
				if (b.m_Destroyed || b.m_Started || !b.m_EnabledState) continue;
				b.m_Started = true;
				if (CallMessage(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
			}
		}

		// ---- destroy ----
		static void ProcessDestroyQueue()
		{
			for (int i = s_DestroyQueue.FindIndex(p => p.Value <= s_Time + Eps); i >= 0; i = s_DestroyQueue.FindIndex(p => p.Value <= s_Time + Eps)) {
				Object o = s_DestroyQueue[i].Key;
				s_DestroyQueue.RemoveAt(i);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			if (o is GameObject g) {
				Deactivate(g);
				foreach (MonoBehaviour b in Behaviours(g).ToArray()) if (b.m_Awoken && !b.m_Destroyed) CallMessage(b, "OnDestroy");
				if (g.m_Transform.m_Parent is not null) g.m_Transform.m_Parent.m_Children.Remove(g.m_Transform);
				else s_Roots.Remove(g);
				MarkDestroyed(g);
			} else if (o is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
			} else if (o is Component c) {
				if (c is MonoBehaviour b) {
					SetEnabled(b, false);
					b.StopAllCoroutines();
					if (b.m_Awoken) CallMessage(b, "OnDestroy");
				}
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
				s_Invokes.RemoveAll(i => i.owner == (object)c);
			} else o.m_Destroyed = true;
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject g)
		{
			foreach (Component c in g.m_Components) if (c is MonoBehaviour b) yield return b;
			foreach (Transform t in g.m_Transform.m_Children) foreach (MonoBehaviour b in Behaviours(t.m_GameObject)) yield return b;
		}

		static void MarkDestroyed(GameObject g)
		{
			g.m_Destroyed = true;
			foreach (Component c in g.m_Components) {
				c.m_Destroyed = true;
				if (c is MonoBehaviour b) {
					b.StopAllCoroutines();
					s_Invokes.RemoveAll(i => i.owner == (object)b);
				}
			}
			foreach (Transform t in g.m_Transform.m_Children) MarkDestroyed(t.m_GameObject);
		}

		// ---- scene load at the end of the frame ----
		static void ProcessSceneLoad()
		{
			if (s_PendingScene == null) return;
			string name = s_PendingScene;
			s_PendingScene = null;
			foreach (GameObject g in s_Roots.ToArray()) if (g.m_SceneId == SceneManager.s_Active && !g.m_Destroyed) DestroyNow(g);
			s_DeferDepth++;
			try { SceneManager.SwitchTo(name); }
			finally { s_DeferDepth--; }
			if (s_DeferDepth == 0) FlushDeferred();
		}

		// ---- reflection calls ----
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// A method of the script by name, private or inherited; with an argument a one-parameter
		// overload is preferred, else a parameterless one.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (s_Methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
			MethodInfo best = null, other = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == (withArg ? 1 : 0)) best = best ?? m;
					else if (n <= 1) other = other ?? m;
				}
			}
			return s_Methods[(type, name, withArg)] = best ?? other;
		}

		// A script callback; whatever it throws is logged and the frame goes on.
		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		static object CallMessage(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, false);
			return m == null || m.GetParameters().Length != 0 ? null : Call(m, b, null);
		}

		// Every script on the object gets the call; an IEnumerator result starts as a coroutine.
		// Inactive objects receive no messages.
		internal static void SendMessage(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (g.activeInHierarchy) {
				foreach (Component c in g.m_Components.ToArray()) {
					if (!(c is MonoBehaviour b) || b.m_Destroyed) continue;
					MethodInfo m = FindMethod(b.GetType(), name, hasValue);
					if (m == null) continue;
					received = true;
					object result = Call(m, b, m.GetParameters().Length == 1 ? new object[] { value } : null);
					if (result is IEnumerator routine) b.StartCoroutine(routine);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines and Invoke ----
		internal static void StepCoroutine(Coroutine c)
		{
			c.m_LastFrame = s_Frame;
			c.m_Wait = null;
			while (!c.m_Done) {
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) {
					Debug.LogException(e);
					c.m_Done = true;
					return;
				}
				if (c.m_Done) return;
				if (!moved) {
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0) c.m_Done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				c.m_Wait = y;
				if (y is WaitForSeconds w) c.m_ResumeAt = s_Time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.m_Done || c.m_LastFrame >= s_Frame) return false;
			switch (c.m_Wait) {
				case WaitForSeconds _: return s_Time + Eps >= c.m_ResumeAt;
				case WWW www: return www.isDone;
				case Coroutine other: return other.m_Done;
				default: return true;
			}
		}

		// Each coroutine resumes at most once a frame; one that waited on a coroutine that just ended resumes in the same frame.
		static void RunCoroutines()
		{
			for (bool progress = true; progress; ) {
				progress = false;
				foreach (Coroutine c in s_Coroutines.ToArray()) {
					if (!Ready(c)) continue;
					StepCoroutine(c);
					progress = true;
				}
			}
		}

		static void RunInvokes()
		{
			foreach (InvokeCall call in s_Invokes.OrderBy(i => i.due).ToArray()) {
				if (call.frame >= s_Frame || call.due > s_Time + Eps || !s_Invokes.Remove(call)) continue;
				if (!call.owner.m_Destroyed) Call(call.method, call.owner, null);
			}
		}
	}
}
