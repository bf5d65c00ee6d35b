// Stand-in for the iTween plug-in (not available here): real tweens over frames, one iTween component
// on the target a tween, stepped by Time.deltaTime; callbacks are sent as messages like the original.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuart, easeInOutQuint, easeOutExpo, easeInOutExpo }
	public enum LoopType { none, pingPong }

	string type;	// "value", "move", "add" (MoveAdd), "scale"
	Hashtable args;
	float time, running, percent, fromF, toF;
	Vector3 from3, to3;
	bool isLocal, reverse, started, stopped;
	EaseType ease;
	LoopType loop;

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "add"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }

	// Puts the object at the given values at once and tweens it back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		bool local = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
		Vector3 here = local ? target.transform.localPosition : target.transform.position;
		Vector3 from = Override(here, args);
		if (local) target.transform.localPosition = from; else target.transform.position = from;
		args = (Hashtable)args.Clone();
		args["position"] = here;
		Launch(target, args, "move");
	}

	// Ends every tween on the object without completing it.
	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = (Hashtable)args.Clone();
	}

	static Vector3 Override(Vector3 v, Hashtable args)
	{
		// Only x and y are read, so a z value never reaches a move, add or scale; the real iTween
		// also takes z.
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		return v;
	}

	void Start()
	{
		if (stopped || args == null) return;
		foreach (iTween t in GetComponents<iTween>()) {
			// A new tween of the same kind replaces the running one; an identical one is dropped.
			if (t == this || t.stopped || !t.started || t.type != type || type == "value") continue;
			if (SameArgs(t.args)) { Dispose(); return; }
			t.Dispose();
		}
		started = true;
		// Only the keys read here take effect, so a delay is ignored and the tween starts on the
		// first Update; the real iTween waits for delay.
		time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		isLocal = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
		object e = args["easetype"];
		ease = e is EaseType ? (EaseType)e : e == null ? EaseType.easeOutExpo : Parse(e, EaseType.linear);
		object l = args["looptype"];
		loop = l is LoopType ? (LoopType)l : l == null ? LoopType.none : Parse(l, LoopType.none);
		Transform tr = transform;
		Vector3 pos = isLocal ? tr.localPosition : tr.position;
		switch (type) {
		case "value":
			fromF = Convert.ToSingle(args["from"]);
			toF = Convert.ToSingle(args["to"]);
			break;
		case "move":
			from3 = pos;
			to3 = args.Contains("position") ? (Vector3)args["position"] : Override(pos, args);
			break;
		case "add":
			from3 = pos;
			Vector3 d = Override(new Vector3(0f, 0f, 0f), args);
			to3 = new Vector3(pos.x + d.x, pos.y + d.y, pos.z + d.z);
			break;
		case "scale":
			from3 = tr.localScale;
			to3 = Override(from3, args);
			break;
		}
	}

	static T Parse<T>(object o, T fallback) where T : struct
	{
		T v;
		return Enum.TryParse(o.ToString(), out v) ? v : fallback;
	}

	bool SameArgs(Hashtable other)
	{
		if (other.Count != args.Count) return false;
		foreach (DictionaryEntry kv in args)
			if (!other.Contains(kv.Key) || !Equals(other[kv.Key], kv.Value)) return false;
		return true;
	}

	void Update()
	{
		if (stopped || !started) return;
		if (reverse ? percent > 0f : percent < 1f) {
			Apply();
			running += Time.deltaTime;
			percent = time > 0f ? running / time : 1f;
			if (reverse) percent = 1f - percent;
		} else {
			Complete();
		}
	}

	void Complete()
	{
		percent = percent > 0.5f ? 1f : 0f;
		Apply();
		if (loop == LoopType.none) {
			Dispose();
		} else {
			reverse = !reverse;
			running = 0f;
		}
		Callback("oncomplete", args["oncompleteparams"]);
	}

	void Apply()
	{
		// onupdate is sent only for value tweens here, while the real iTween also sends it for
		// move and scale tweens.
		if (type == "value") {
			Callback("onupdate", fromF + (toF - fromF) * Ease(percent));
			return;
		}
		float k = Ease(percent);
		Vector3 v = percent == 1f ? to3 : new Vector3(from3.x + (to3.x - from3.x) * k, from3.y + (to3.y - from3.y) * k, from3.z + (to3.z - from3.z) * k);
		if (type == "scale") transform.localScale = v;
		else if (isLocal) transform.localPosition = v;
		else transform.position = v;
	}

	float Ease(float v)
	{
		switch (ease) {
		case EaseType.easeInQuart:
			return v * v * v * v;
		case EaseType.easeInOutQuint:
			v *= 2f;
			if (v < 1f) return 0.5f * v * v * v * v * v;
			v -= 2f;
			return 0.5f * (v * v * v * v * v + 2f);
		case EaseType.easeOutExpo:
			return 1f - (float)Math.Pow(2, -10 * v);
		case EaseType.easeInOutExpo:
			v *= 2f;
			if (v < 1f) return 0.5f * (float)Math.Pow(2, 10 * (v - 1));
			return 0.5f * (2f - (float)Math.Pow(2, -10 * (v - 1)));
		default:
			return v;
		}
	}

	void Callback(string key, object param)
	{
		string method = args[key] as string;
		if (method == null) return;
		GameObject target = args[key + "target"] as GameObject;
		if (target == null) target = gameObject;
		target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}
}
