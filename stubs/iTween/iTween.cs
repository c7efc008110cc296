// Stands in for the iTween animation library (global iTween): MoveTo along a path (piecewise linear),
// ValueTo of a Vector2 with onupdate, oncomplete, StopByName; eases linear and easeInOutQuart.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuart }

	static readonly List<iTween> running = new List<iTween>();

	Hashtable args;
	string tweenName;
	Vector3[] path;
	Vector2 from, to;
	bool done;
	float time, elapsed;
	EaseType ease;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args).path = (Vector3[])args["path"];
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		var tween = Launch(target, args);
		tween.from = (Vector2)args["from"];
		tween.to = (Vector2)args["to"];
	}

	public static void StopByName(string name)
	{
		foreach (var tween in running.ToArray())
			if (tween.tweenName == name)
				tween.Finish(false);
	}

	// The caller may clear its table afterwards, so the tween keeps a copy.
	static iTween Launch(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = new Hashtable(args);
		tween.tweenName = args["name"] as string;
		// A missing time gives 0 here, so the tween ends on its first update, while iTween
		// defaults to one second.
		tween.time = Convert.ToSingle(args["time"]);
		// A missing easetype throws here, where iTween falls back to its default ease.
		tween.ease = (EaseType)args["easetype"];
		running.Add(tween);
		return tween;
	}

	void Update()
	{
		if (done)
			return;
		elapsed += Time.deltaTime;
		float t = time <= 0 ? 1 : Math.Min(1f, elapsed / time);
		float e = Ease(t);
		if (path != null) {
			transform.position = PointOnPath(e);
		} else {
			Send("onupdate", from + (to - from) * e);
		}
		if (t >= 1)
			Finish(true);
	}

	void OnDestroy() { running.Remove(this); }

	void Finish(bool complete)
	{
		done = true;
		running.Remove(this);
		Destroy(this);
		if (complete)
			Send("oncomplete", args["oncompleteparams"]);
	}

	void Send(string key, object value)
	{
		var method = args[key] as string;
		if (method == null)
			return;
		var target = (args[key + "target"] as GameObject) ?? gameObject;
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float t)
	{
		if (ease == EaseType.linear)
			return t;
		return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (t - 1) * (t - 1) * (t - 1) * (t - 1);
	}

	Vector3 PointOnPath(float e)
	{
		float total = 0;
		for (int i = 1; i < path.Length; i++)
			total += Dist(path[i - 1], path[i]);
		float d = e * total;
		for (int i = 1; i < path.Length; i++) {
			float seg = Dist(path[i - 1], path[i]);
			if (d <= seg && seg > 0)
				return path[i - 1] + (path[i] - path[i - 1]) * (d / seg);
			d -= seg;
		}
		return path[path.Length - 1];
	}

	static float Dist(Vector3 a, Vector3 b)
	{
		float x = a.x - b.x, y = a.y - b.y, z = a.z - b.z;
		return (float)Math.Sqrt(x * x + y * y + z * z);
	}
}
