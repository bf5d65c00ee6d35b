// Small helpers the scene builders share: named UI objects as a Unity scene or prefab would hold them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Ui
{
	// A plain UI object (RectTransform) under parent; parent null makes a root.
	public static GameObject Node(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static GameObject Node(string name, GameObject parent) { return Node(name, parent != null ? parent.transform : null); }

	public static Text Text(string name, GameObject parent, string text = "")
	{
		Text t = Node(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, GameObject parent)
	{
		return Node(name, parent).AddComponent<Image>();
	}

	// A button with its Image, a "Text" child for the label, and onClick pointing at the handler.
	public static Button Button(string name, GameObject parent, UnityAction onClick, string label = "")
	{
		GameObject go = Node(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		Text("Text", go, label);
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	public static InputField Input(string name, GameObject parent)
	{
		GameObject go = Node(name, parent);
		go.AddComponent<Image>();
		InputField f = go.AddComponent<InputField>();
		Text("Text", go);
		return f;
	}

	// Unity's default Slider hierarchy ("Fill Area/Fill") plus a "Text" child for the value.
	public static Slider Slider(string name, GameObject parent, float min, float max)
	{
		GameObject go = Node(name, parent);
		Slider s = go.AddComponent<Slider>();
		s.minValue = min;
		s.maxValue = max;
		Image("Fill", Node("Fill Area", go));
		Text("Text", go);
		return s;
	}

	// An object holding an Animator (menu parts whose triggers the code sets).
	public static GameObject Animated(string name, GameObject parent)
	{
		GameObject go = Node(name, parent);
		go.AddComponent<Animator>();
		return go;
	}

	public static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	// A prefab asset: a root named name, filled by build, registered at path when given.
	public static GameObject Prefab(string name, System.Action<GameObject> build, string resourcesPath = null)
	{
		GameObject prefab = EngineHost.Prefab(() => {
			GameObject root = Node(name, (Transform)null);
			build?.Invoke(root);
			return root;
		});
		if (resourcesPath != null) EngineHost.RegisterPrefab(resourcesPath, prefab);
		return prefab;
	}

	public static Sprite Sprite(string path) { return Resources.Load<Sprite>(path); }

	// The first active object of that name with a Button, clicked as a player would.
	public static bool Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Button b = go != null ? go.GetComponent<Button>() : null;
		if (b == null || !b.enabled || !b.interactable) return false;
		b.onClick.Invoke();
		return true;
	}

	public static string TextOf(string path)
	{
		GameObject go = GameObject.Find(path);
		Text t = go != null ? go.GetComponent<Text>() : null;
		return t != null ? t.text : null;
	}
}
