// Stand-in for the iTween tweening library, not the real library: a small working replacement written from the
// game's calls. Each tween is an iTween component on its object that works in Update with Time.deltaTime
// (Time.unscaledDeltaTime with "ignoretimescale"); a finished non-looping tween destroys its component.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	enum Kind { Move, Rotate, RotateAdd, Value, Audio }

	static List<iTween> running = new List<iTween>();

	Kind kind;
	Hashtable args;
	float time = 1f, delay, waited, elapsed, fromF, toF;
	bool started, stopped, local, unscaled;
	LoopType loop;
	string ease = "";
	Vector3 fromV, toV, added;
	Quaternion fromQ, toQ;
	Vector3[] path;
	float[] dist;
	AudioSource source;

	/// <summary>Pairs of key, value; keys are kept lower-case so they match case-insensitively.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Audio); }

	/// <summary>Removes every tween of the object.</summary>
	public static void Stop(GameObject target)
	{
		foreach (var t in running.ToArray())
		{
			if (t == null) { running.Remove(t); continue; }
			if (t.gameObject == target) t.Finish();
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null) { Debug.LogError("iTween: target is null"); return; }
		var a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		t.time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
		t.delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
		t.ease = a.ContainsKey("easetype") ? a["easetype"].ToString().ToLowerInvariant() : "";
		object lt = a["looptype"];
		t.loop = lt is LoopType l ? l : LoopType.none;
		if (lt is string s) Enum.TryParse(s, true, out t.loop);
		t.local = a["islocal"] is bool b && b;
		t.unscaled = a["ignoretimescale"] is bool u && u;
		running.Add(t);
	}

	float F(string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	// Start values are taken when the tween begins, after its delay.
	void Begin()
	{
		switch (kind)
		{
			case Kind.Move:
				fromV = local ? transform.localPosition : transform.position;
				path = args["path"] as Vector3[];
				if (path != null && path.Length > 0)
				{
					dist = new float[path.Length];
					for (int i = 1; i < path.Length; i++) dist[i] = dist[i - 1] + Vector3.Distance(path[i - 1], path[i]);
					break;
				}
				path = null;
				toV = args["position"] is Vector3 v ? v : fromV;
				toV = new Vector3(F("x", toV.x), F("y", toV.y), F("z", toV.z));
				break;
			case Kind.Rotate:
				fromQ = local ? transform.localRotation : transform.rotation;
				object r = args["rotation"];
				toQ = r is Quaternion q ? q : r is Vector3 e ? Quaternion.Euler(e.x, e.y, e.z) : fromQ;
				break;
			case Kind.RotateAdd:
				Vector3 am = args["amount"] is Vector3 av ? av : Vector3.zero;
				toV = new Vector3(F("x", am.x), F("y", am.y), F("z", am.z));
				break;
			case Kind.Value:
				// Only numbers are tweened here; iTween's ValueTo also tweens Vector2, Vector3,
				// Color and Rect values.
				fromF = F("from", 0f);
				toF = F("to", 0f);
				break;
			case Kind.Audio:
				source = GetComponent<AudioSource>();
				if (source == null) { Debug.LogWarning("iTween.AudioTo: no AudioSource on " + name); Finish(); return; }
				fromF = source.volume;
				toF = F("volume", fromF);
				break;
		}
	}

	void Update()
	{
		if (stopped) return;
		float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			waited += dt;
			if (waited < delay) return;
			started = true;
			Begin();
			if (stopped) return;
			dt = waited - delay;
		}
		elapsed += dt;
		float t = time > 0f ? elapsed / time : 1f;
		if (time <= 0f || loop == LoopType.none)
		{
			Apply(Ease(Mathf.Clamp01(t)));
			if (t >= 1f) Finish();
			return;
		}
		if (loop == LoopType.loop)
		{
			float n = Mathf.Floor(t);
			elapsed -= n * time;
			t -= n;
			if (kind == Kind.RotateAdd) added -= toV * n;
		}
		else
		{
			elapsed %= 2f * time;
			t = elapsed / time;
			if (t > 1f) t = 2f - t;
		}
		Apply(Ease(t));
	}

	void Apply(float p)
	{
		switch (kind)
		{
			case Kind.Move:
				// A path is followed as straight segments here, whereas iTween runs it through a
				// curved spline.
				Vector3 pos = path != null ? PathAt(Mathf.Clamp01(p)) : fromV + (toV - fromV) * p;
				if (local) transform.localPosition = pos; else transform.position = pos;
				break;
			case Kind.Rotate:
				Quaternion q = Quaternion.Slerp(fromQ, toQ, p);
				if (local) transform.localRotation = q; else transform.rotation = q;
				break;
			case Kind.RotateAdd:
				Vector3 amount = toV * p;
				transform.Rotate(amount - added);
				added = amount;
				break;
			case Kind.Value:
				var target = args["onupdatetarget"] as GameObject ?? gameObject;
				if (args["onupdate"] is string method && target != null) target.SendMessage(method, fromF + (toF - fromF) * p);
				break;
			case Kind.Audio:
				source.volume = fromF + (toF - fromF) * p;
				break;
		}
	}

	// The point at fraction p of the polyline's length.
	Vector3 PathAt(float p)
	{
		float d = p * dist[dist.Length - 1];
		for (int i = 1; i < path.Length; i++)
		{
			if (d > dist[i] && i < path.Length - 1) continue;
			float seg = dist[i] - dist[i - 1];
			float f = seg > 0f ? Mathf.Clamp01((d - dist[i - 1]) / seg) : 1f;
			return path[i - 1] + (path[i] - path[i - 1]) * f;
		}
		return path[0];
	}

	float Ease(float t)
	{
		const float s = 1.70158f;
		// Only linear, easeOutBack, easeInBack and easeOutSine are told apart here. Every other
		// name, including iTween's many other curves, gets easeOutExpo.
		switch (ease)
		{
			case "linear": return t;
			case "easeoutback": t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			case "easeinback": return t * t * ((s + 1f) * t - s);
			case "easeoutsine": return Mathf.Sin(t * Mathf.PI / 2f);
			default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t); // easeOutExpo, the default
		}
	}

	/// <summary>
	/// No oncomplete message is sent on finishing, unlike iTween, which calls the named oncomplete
	/// method when a tween ends.
	/// </summary>
	void Finish()
	{
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	void OnDestroy()
	{
		running.Remove(this);
	}
}
