// Stand-in for Unity's UnityEngine.Object: names, the fake null of destroyed objects, Instantiate, Destroy (engine not available here)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal string m_Name = "";
		internal bool m_Destroyed;
		int m_InstanceID = ++s_NextId;

		// A component's name is its GameObject's.
		public string name {
			get { return this is Component c && c.m_GameObject is not null ? c.m_GameObject.m_Name : m_Name; }
			set { if (this is Component c && c.m_GameObject is not null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- Unity's fake null: a destroyed object compares equal to null ----
		static bool Alive(Object o) { return o is not null && !o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (a is null && b is null) return true;
			if (b is null) return !Alive(a);
			if (a is null) return !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return m_InstanceID; }

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj is not null) EngineHost.s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, EngineHost.s_Time + t)); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.m_GameObject;
			if (g is null || g.m_SceneId == EngineHost.AssetScene) return;
			if (g.m_Transform.m_Parent is not null) {
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			EngineHost.SetScene(g, EngineHost.DontDestroyScene);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in EngineHost.ActiveObjects()) {
				if (type == typeof(GameObject)) return g;
				foreach (Component c in g.m_Components) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return Clone(original, null, false); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays); }

		// Clones the whole hierarchy; references into it are pointed at the clones. The clone is
		// built as an asset (no lifecycle), then put into its scene and woken up.
		static Object Clone(Object original, Transform parent, bool worldStays)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
			if (src is null) {
				// Any other object gets a shallow member copy here, so its reference-type fields
				// stay shared with the original, whereas Unity copies serialized values into the
				// clone by value.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Destroyed = false;
				copy.m_InstanceID = ++s_NextId;
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, null, map);
			foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
				if (p.Key is Component c && !(c is Transform)) CopyFields(c, (Component)p.Value, map);
			root.m_Name = src.m_Name + "(Clone)";
			int scene = parent is not null ? parent.m_GameObject.m_SceneId : EngineHost.NewObjectScene();
			EngineHost.SetScene(root, scene);
			if (parent is not null) EngineHost.SetParent(root.m_Transform, parent, worldStays);
			EngineHost.Activate(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.m_Name, EngineHost.AssetScene);
			go.tag = src.tag;
			go.m_ActiveSelf = src.m_ActiveSelf;
			if (src.m_Transform is RectTransform) go.UpgradeToRect();
			go.m_Transform.CopyValues(src.m_Transform);
			map[src] = go;
			map[src.m_Transform] = go.m_Transform;
			for (int i = 1; i < src.m_Components.Count; i++) {
				Component c = (Component)Activator.CreateInstance(src.m_Components[i].GetType(), true);
				go.Attach(c);
				map[src.m_Components[i]] = c;
			}
			if (parent is not null) EngineHost.SetParent(go.m_Transform, parent, false);
			foreach (Transform child in src.m_Transform.m_Children.ToArray()) CopyTree(child.m_GameObject, go.m_Transform, map);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

		// Every instance field declared below the engine's own base classes.
		static List<FieldInfo> FieldsOf(Type type)
		{
			if (s_Fields.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			s_Fields[type] = list;
			return list;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
			// Every instance field is copied, private and non-serialized ones included, while
			// Unity's Instantiate copies only serialized fields and leaves the rest as the clone's
			// constructor set them.
			foreach (FieldInfo f in FieldsOf(src.GetType())) {
				object v = f.GetValue(src);
				if (v is ArrayList || v is Hashtable) continue;	// Unity serializes neither: the clone keeps its own
				f.SetValue(dst, Remap(v, map));
			}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v is null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is UnityEventBase e) return e.CloneWith(d => RemapDelegate(d, map));
			if (v is Array a) {
				Array copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) copy.Add(x is Object ? Remap(x, map) : x);
				return copy;
			}
			// Any other value, such as a Dictionary or an instance of a plain class, is assigned
			// by reference, so original and clone share it; Unity gives the clone its own copy of
			// serializable classes and does not copy unserialized fields.
			return v;
		}

		// A listener bound to an object in the hierarchy is bound to its clone; a lambda's closure that
		// holds such objects is copied with those fields pointed at the clones.
		static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
		{
			Delegate[] parts = d.GetInvocationList();
			if (parts.Length > 1) return Delegate.Combine(Array.ConvertAll(parts, p => RemapDelegate(p, map)));
			object target = d.Target;
			if (target is null) return d;
			object mapped = RemapTarget(target, map);
			return ReferenceEquals(mapped, target) ? d : Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
		}

		static object RemapTarget(object target, Dictionary<object, object> map)
		{
			if (map.TryGetValue(target, out object known)) return known;
			if (target is Object || !target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) return target;
			map[target] = target;	// guards against cycles while this closure is looked at
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
			bool changed = false;
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				object v = f.GetValue(target);
				if (v is null) continue;
				object nv = v is Object ? Remap(v, map) : v is Delegate dv ? RemapDelegate(dv, map) : RemapTarget(v, map);
				if (!ReferenceEquals(nv, v)) { f.SetValue(copy, nv); changed = true; }
			}
			map[target] = changed ? copy : target;
			return map[target];
		}
	}
}
