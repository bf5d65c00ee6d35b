// Stand-in for Unity's GameObject, Component and Behaviour (engine not available here)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal int m_SceneId;

		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws a UnityException when
		/// the tag is not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, EngineHost.NewObjectScene()) {}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, int sceneId)
		{
			m_Name = name;
			m_SceneId = sceneId;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineHost.s_Roots.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		// Prefab assets are in no scene, so never active in the hierarchy.
		public bool activeInHierarchy {
			get {
				if (m_Destroyed || !m_ActiveSelf || m_SceneId == EngineHost.AssetScene) return false;
				Transform p = m_Transform.m_Parent;
				return p is null || p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) { EngineHost.SetActive(this, value); }

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type == typeof(RectTransform)) UpgradeToRect();
				return m_Transform;
			}
			if (type.Namespace == "UnityEngine.UI") UpgradeToRect();	// UI components require a RectTransform
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour b) EngineHost.Awaken(b);
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour b) EngineHost.s_Behaviours.Add(b);
		}

		// Swaps the plain Transform for a RectTransform in place (same parent, children and pose).
		internal void UpgradeToRect()
		{
			if (m_Transform is RectTransform) return;
			Transform old = m_Transform;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = this;
			rt.CopyValues(old);
			rt.m_Parent = old.m_Parent;
			rt.m_Children = old.m_Children;
			foreach (Transform child in rt.m_Children) child.m_Parent = rt;
			if (old.m_Parent is not null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			m_Components[0] = rt;
			m_Transform = rt;
			old.m_Destroyed = true;
		}

		/// <summary>
		/// A T that is neither a Component nor an interface just gives default here, while Unity
		/// throws an ArgumentException for it.
		/// </summary>
		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.m_Components) if (c is T t) list.Add(t);
			foreach (Transform child in g.m_Transform.m_Children) CollectInChildren(child.m_GameObject, includeInactive, list);
		}

		// ---- messages ----
		public void SendMessage(string methodName) { EngineHost.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineHost.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineHost.SendMessage(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineHost.SendMessage(this, methodName, null, false, options); }

		// ---- finding (active objects only) ----
		public static GameObject Find(string name)
		{
			if (!name.Contains('/')) {
				foreach (GameObject g in EngineHost.ActiveObjects()) if (g.m_Name == name) return g;
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in EngineHost.ActiveObjects()) {
				if (g.m_Name != parts[parts.Length - 1]) continue;
				Transform p = g.m_Transform.m_Parent;
				int i = parts.Length - 2;
				for (; i >= 0 && p is not null && p.m_GameObject.m_Name == parts[i]; i--) p = p.m_Parent;
				if (i < 0 && (!fromRoot || p is null)) return g;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag gives null here, unlike Unity, which throws a UnityException for
			// it.
			foreach (GameObject g in EngineHost.ActiveObjects()) if (g.tag == tag) return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array here; Unity throws a UnityException instead.
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in EngineHost.ActiveObjects()) if (g.tag == tag) list.Add(g);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.m_Transform; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>()
		{
			// This walk also returns components on inactive objects, while Unity's
			// GetComponentInParent without includeInactive only returns components on active
			// GameObjects.
			for (Transform t = transform; t is not null; t = t.m_Parent) {
				T c = t.m_GameObject.GetComponent<T>();
				if (c is not null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { EngineHost.SetEnabled(this, value); } }
	}
}
