// Stand-in for the iTween tweening library: each tween sets its end value after delay + time of game time (iTween is not available here).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutCubic, easeOutBounce, easeInBounce, easeInBack, easeOutBack, linear }

	// "move", "scale" or "rotate".
	public string type;
	public float time = 1f;
	public float delay;

	Hashtable args;
	float elapsed;
	bool running;
	bool stopped;
	Vector3 target;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		var hash = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) hash.Add(args[i], args[i + 1]);
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }

	static void Launch(GameObject target, Hashtable args, string type)
	{
		// The caller may change and reuse its table, so the tween keeps its own copy, with the
		// keys in lower case as iTween reads them.
		var copy = new Hashtable();
		foreach (DictionaryEntry entry in args) copy[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = copy;
		if (copy.Contains("time")) tween.time = Number(copy["time"]);
		if (copy.Contains("delay")) tween.delay = Number(copy["delay"]);
	}

	static float Number(object value) { return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture); }

	void Update()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		if (!running && elapsed >= delay) Begin();
		if (!stopped && running && elapsed >= delay + time)
		{
			Apply(target);
			Dispose();
			Send("oncomplete", "oncompletetarget");
		}
	}

	void Begin()
	{
		running = true;
		// As in iTween, a tween that starts takes over from a running one of the same kind on this
		// object; an exact repeat of that running one gives way to it instead.
		foreach (iTween other in gameObject.GetComponents<iTween>())
		{
			if (other == this || !other.running || other.stopped || other.type != type) continue;
			if (SameArgs(other.args, args))
			{
				Dispose();
				return;
			}
			other.Dispose();
		}
		target = Target(Current());
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry entry in a)
			if (!b.Contains(entry.Key) || !Equals(b[entry.Key], entry.Value)) return false;
		return true;
	}

	bool IsLocal { get { return args.Contains("islocal") && (bool)args["islocal"]; } }

	Vector3 Current()
	{
		switch (type)
		{
			case "move": return IsLocal ? transform.localPosition : transform.position;
			case "scale": return transform.localScale;
			default: return IsLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
	}

	// A whole-vector argument ("position", "scale", "rotation") wins;
	// otherwise "x", "y", "z" replace those axes of the current value.
	Vector3 Target(Vector3 from)
	{
		string whole = type == "move" ? "position" : type == "scale" ? "scale" : "rotation";
		if (args[whole] is Vector3 v) return v;
		Vector3 to = from;
		if (args.Contains("x")) to.x = Number(args["x"]);
		if (args.Contains("y")) to.y = Number(args["y"]);
		if (args.Contains("z")) to.z = Number(args["z"]);
		return to;
	}

	void Apply(Vector3 value)
	{
		switch (type)
		{
			case "move":
				if (IsLocal) transform.localPosition = value;
				else transform.position = value;
				break;
			case "scale":
				transform.localScale = value;
				break;
			default:
				if (IsLocal) transform.localEulerAngles = value;
				else transform.eulerAngles = value;
				break;
		}
	}

	void Send(string method, string targetKey)
	{
		if (!(args[method] is string name)) return;
		GameObject receiver = args[targetKey] as GameObject;
		if (!args.Contains(targetKey)) receiver = gameObject;
		if (receiver == null) return;
		receiver.SendMessage(name, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		stopped = true;
		running = false;
		Destroy(this);
	}
}
