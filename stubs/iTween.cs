// Stand-in for the iTween tweening library (and its iTweenExtensions helpers): a tween is a component on the
// tweened object that moves, scales, fades or interpolates a value over game time, then sends its oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum EaseType { easeInOutSine }

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine, easeInOutSine, easeInCubic, easeInOutCubic, easeOutBounce }
	public enum LoopType { none, pingPong }

	enum Kind { Move, Scale, Fade, Value, PunchScale }

	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Dictionary<string, object> args;
	float time = 1f, delay, elapsed;
	/// <summary>
	/// Tweens without an easetype run linear in this stub, unlike iTween, whose default ease type
	/// is easeOutExpo.
	/// </summary>
	EaseType ease = EaseType.linear;
	LoopType loop = LoopType.none;
	bool begun, done;
	Vector3 from, to;
	Vector3[] path;
	object valueFrom, valueTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd trailing argument is silently dropped here, unlike iTween, which logs an error
		// and returns null when the count is odd.
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, Hash("scale", scale, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }
	internal static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.PunchScale, args); }

	public static void Stop()
	{
		running.RemoveAll(t => t == null);
		foreach (iTween tween in running.ToArray())
			tween.Dispose();
	}

	public static void Stop(GameObject target)
	{
		running.RemoveAll(t => t == null);
		foreach (iTween tween in running.ToArray())
			if (tween.gameObject == target)
				tween.Dispose();
	}

	static void Launch(GameObject target, Kind kind, Hashtable hash)
	{
		running.RemoveAll(t => t == null);
		// A newer tween of the same kind on the same object replaces the one still running.
		foreach (iTween old in running.ToArray())
			if (old.gameObject == target && old.kind == kind)
				old.Dispose();
		Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in hash)
			args[e.Key.ToString()] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("easetype")) tween.ease = ToEase(args["easetype"]);
		if (args.ContainsKey("looptype")) tween.loop = (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString(), true);
		running.Add(tween);
	}

	static EaseType ToEase(object value)
	{
		return (EaseType)Enum.Parse(typeof(EaseType), value.ToString(), true);
	}

	void Dispose()
	{
		done = true;
		running.Remove(this);
		Destroy(this);
	}

	void OnDestroy()
	{
		running.Remove(this);
	}

	void Update()
	{
		if (done)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!begun)
			Begin();
		float t = time > 0f ? (elapsed - delay) / time : 1f;
		if (t >= 1f && loop != LoopType.none)
		{
			float cycles = Mathf.Floor(t);
			t -= cycles;
			if (loop == LoopType.pingPong && ((int)cycles) % 2 == 1)
				t = 1f - t;
		}
		bool finished = t >= 1f && loop == LoopType.none;
		Apply(finished ? 1f : Ease(ease, t));
		if (finished)
			Complete();
	}

	void Begin()
	{
		begun = true;
		Transform tr = transform;
		switch (kind)
		{
		case Kind.Move:
			from = tr.position;
			if (args.ContainsKey("path"))
			{
				path = (Vector3[])args["path"];
				to = path[path.Length - 1];
			}
			else
				to = Target(from, "position");
			break;
		case Kind.Scale:
			from = tr.localScale;
			to = Target(from, "scale");
			break;
		case Kind.PunchScale:
			from = tr.localScale;
			to = (Vector3)args["amount"];
			break;
		case Kind.Fade:
			from = new Vector3(Alpha(), 0f, 0f);
			to = new Vector3(Convert.ToSingle(args["alpha"]), 0f, 0f);
			break;
		case Kind.Value:
			valueFrom = args["from"];
			valueTo = args["to"];
			break;
		}
	}

	Vector3 Target(Vector3 current, string key)
	{
		return args.ContainsKey(key) ? (Vector3)args[key] : current;
	}

	void Apply(float t)
	{
		switch (kind)
		{
		case Kind.Move:
			// A path is followed along straight segments between its points here, unlike iTween,
			// which moves along a curved spline through them.
			transform.position = path != null ? PathPoint(t) : Lerp(from, to, t);
			break;
		case Kind.Scale:
			transform.localScale = Lerp(from, to, t);
			break;
		case Kind.PunchScale:
			transform.localScale = from + to * (Mathf.Sin(t * Mathf.PI * 3f) * (1f - t));
			break;
		case Kind.Fade:
			SetAlpha(from.x + (to.x - from.x) * t);
			break;
		case Kind.Value:
			object value = Interpolate(valueFrom, valueTo, t);
			if (args.ContainsKey("onupdate"))
				SendMessage((string)args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
			break;
		}
	}

	void Complete()
	{
		Dispose();
		if (!args.ContainsKey("oncomplete"))
			return;
		GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		if (receiver == null)
			return;
		object param = args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null;
		if (param != null)
			receiver.SendMessage((string)args["oncomplete"], param, SendMessageOptions.DontRequireReceiver);
		else
			receiver.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
	}

	// Walks the path points at even speed by length.
	Vector3 PathPoint(float t)
	{
		float total = 0f;
		for (int i = 1; i < path.Length; i++)
			total += (path[i] - path[i - 1]).magnitude;
		float left = total * t;
		for (int i = 1; i < path.Length; i++)
		{
			float len = (path[i] - path[i - 1]).magnitude;
			if (left <= len && len > 0f)
				return Lerp(path[i - 1], path[i], left / len);
			left -= len;
		}
		return path[path.Length - 1];
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return a + (b - a) * t;
	}

	static object Interpolate(object a, object b, float t)
	{
		// Both ends are always cast to Color here, so any other value type throws
		// InvalidCastException, unlike iTween, whose ValueTo also tweens floats, vectors and
		// rects.
		Color ca = (Color)a, cb = (Color)b;
		return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
	}

	float Alpha()
	{
		Renderer r = GetComponent<Renderer>();
		return r != null ? r.material.color.a : 1f;
	}

	// Fades the material colour of this object and its children.
	void SetAlpha(float alpha)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
		case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 3f) / 2f;
		case EaseType.easeOutBounce: return Bounce(t);
		default: return t;
		}
	}

	static float Bounce(float t)
	{
		const float k = 7.5625f, d = 2.75f;
		if (t < 1f / d) return k * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}
}

public static class iTweenExtensions
{
	// Nothing to warm up: a tween needs no setup on its object before it starts.
	public static void Init(GameObject go)
	{
	}

	public static void PunchScale(GameObject go, Vector3 amount, float time, float delay)
	{
		iTween.PunchScale(go, iTween.Hash("amount", amount, "time", time, "delay", delay));
	}

	public static void MoveTo(GameObject go, Vector3 position, float time, float delay, EaseType easeType)
	{
		iTween.MoveTo(go, iTween.Hash("position", position, "time", time, "delay", delay, "easetype", easeType.ToString()));
	}
}
