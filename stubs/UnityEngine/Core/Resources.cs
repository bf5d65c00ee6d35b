// Stand-in for Unity's Resources, ScriptableObject and JsonUtility (engine not available here): data assets are
// Resources/<path>.json beside the build output, art is a blank placeholder, prefabs are the host's
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public class ScriptableObject : Object {}

	public static class Resources
	{
		internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();	// one asset per type and path, as Unity

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			if (type == typeof(Object) || type == typeof(GameObject))
				return EngineHost.s_Prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
			string key = type.FullName + ":" + path;
			if (s_Cache.TryGetValue(key, out Object cached)) return cached;
			Object asset = null;
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				if (File.Exists(file)) asset = (Object)JsonUtility.FromJson(File.ReadAllText(file), type);
			} else if (typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type)) {
				asset = (Object)Activator.CreateInstance(type);	// the art is missing: a blank stand-in
			}
			if (asset is null) return null;
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			return s_Cache[key] = asset;
		}
	}

	// Fields only (public ones), as Unity's JsonUtility.
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_Options = MakeOptions();

		static JsonSerializerOptions MakeOptions()
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(info => {
				if (info.Kind != JsonTypeInfoKind.Object) return;
				for (int i = info.Properties.Count - 1; i >= 0; i--)
					if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
			});
			return new JsonSerializerOptions {
				IncludeFields = true, TypeInfoResolver = resolver,
				ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true
			};
		}

		public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
		public static object FromJson(string json, Type type) { return JsonSerializer.Deserialize(json, type, s_Options); }
	}
}
