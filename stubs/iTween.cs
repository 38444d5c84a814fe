// Stand-in for the iTween tweening plug-in (outside code, not on NuGet): the tweens the game's
// scripts start, run frame by frame as a component on the tweened object. There is no renderer, so
// ColorTo and FadeTo only take their time.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each call adds an iTween component that, after its delay, eases the transform along a path of
/// points, then removes itself and sends the oncomplete message. Only three ease types and
/// ping-pong looping exist here, out of the many the plug-in offers.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutCubic,
		easeInOutQuart
	}

	public enum LoopType
	{
		pingPong
	}

	string kind;
	Hashtable args;
	Vector3[] path;
	Vector3 last;
	float length;
	float duration;
	float elapsed;
	bool began;
	bool paused;
	bool stopped;
	bool backwards;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	public static void MoveAdd(GameObject target, Hashtable args)
	{
		Launch(target, "moveadd", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args);
	}

	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, "rotate", args);
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, "color", args);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Launch(target, "color", new Hashtable { { "alpha", alpha }, { "time", time } });
	}

	public static void Stop(GameObject target, bool includechildren)
	{
		foreach (iTween t in Tweens(target, includechildren))
			t.Stop();
	}

	public static void Pause(GameObject target, bool includechildren)
	{
		foreach (iTween t in Tweens(target, includechildren))
			t.paused = true;
	}

	static IEnumerable Tweens(GameObject target, bool includechildren)
	{
		foreach (iTween t in target.components.OfType<iTween>().ToList())
			yield return t;
		if (includechildren)
			foreach (Transform child in target.transform)
				foreach (iTween t in Tweens(child.gameObject, true))
					yield return t;
	}

	// A new tween replaces a running one of the same kind on the same object.
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween other in target.components.OfType<iTween>().Where(t => t.kind == kind).ToList())
			other.Stop();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	void Stop()
	{
		stopped = true;
		Destroy(this);
	}

	float Number(string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Begin()
	{
		began = true;
		if (kind == "move")
			path = args.ContainsKey("path") ? (Vector3[])args["path"] : new[] { transform.position, (Vector3)args["position"] };
		else if (kind == "moveadd")
			path = new[] { Vector3.zero, (Vector3)args["amount"] };
		else if (kind == "scale")
			path = new[] { transform.localScale, (Vector3)args["scale"] };
		else if (kind == "rotate")
			path = new[] { Vector3.zero, new Vector3(Number("x", 0f), Number("y", 0f), Number("z", 0f)) * 360f };
		else
			path = new[] { Vector3.zero };
		last = path[0];
		for (int i = 1; i < path.Length; i++)
			length += (path[i] - path[i - 1]).magnitude;
		duration = args.ContainsKey("time") || !args.ContainsKey("speed") ? Number("time", 1f) : length / Number("speed", 1f);
	}

	void Update()
	{
		if (paused || stopped)
			return;
		elapsed += Time.deltaTime;
		float delay = Number("delay", 0f);
		if (elapsed < delay)
			return;
		if (!began)
			Begin();
		float t = duration > 0f ? Math.Min(1f, (elapsed - delay) / duration) : 1f;
		Apply(Along(backwards ? 1f - Ease(t) : Ease(t)));
		if (t < 1f)
			return;
		if (args.ContainsKey("looptype") && (LoopType)args["looptype"] == LoopType.pingPong)
		{
			backwards = !backwards;
			elapsed = delay;
			return;
		}
		Stop();
		if (args.ContainsKey("oncomplete"))
		{
			GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		}
	}

	float Ease(float t)
	{
		// With no easetype this stub moves linearly, unlike iTween, whose default ease is
		// easeOutExpo.
		EaseType ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		if (ease == EaseType.easeOutCubic)
			return 1f - (1f - t) * (1f - t) * (1f - t);
		if (ease == EaseType.easeInOutQuart)
			return t < 0.5f ? 8f * t * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 4) / 2f;
		return t;
	}

	// The point at the given share of the path's length.
	Vector3 Along(float share)
	{
		float left = share * length;
		for (int i = 1; i < path.Length; i++)
		{
			float segment = (path[i] - path[i - 1]).magnitude;
			if (left <= segment && segment > 0f)
				return Vector3.Lerp(path[i - 1], path[i], left / segment);
			left -= segment;
		}
		return path[path.Length - 1];
	}

	void Apply(Vector3 point)
	{
		if (kind == "move")
			transform.position = point;
		else if (kind == "moveadd")
			transform.position += point - last;
		else if (kind == "scale")
			transform.localScale = point;
		else if (kind == "rotate")
			transform.localEulerAngles += point - last;
		last = point;
	}
}
