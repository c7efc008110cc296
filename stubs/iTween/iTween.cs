// Stands in for the iTween animation library (global iTween): MoveTo along a path (piecewise linear),
// ValueTo of a Vector2 or float with onupdate, oncomplete, StopByName; eases linear, easeOutQuad, easeInOutQuart.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInOutQuart }

	static readonly List<iTween> running = new List<iTween>();

	Hashtable args;
	string tweenName;
	Vector3[] path;
	Vector2 from, to;
	bool isFloat, done;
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
		var tween = Launch(target, args);
		if (args.Contains("path"))
			tween.path = (Vector3[])args["path"];
		else
			tween.path = new[] { target.transform.position, (Vector3)args["position"] };
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		var tween = Launch(target, args);
		tween.isFloat = !(args["from"] is Vector2);
		tween.from = tween.isFloat ? new Vector2(Convert.ToSingle(args["from"]), 0) : (Vector2)args["from"];
		tween.to = tween.isFloat ? new Vector2(Convert.ToSingle(args["to"]), 0) : (Vector2)args["to"];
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
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutQuad;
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
			Vector2 v = from + (to - from) * e;
			Send("onupdate", isFloat ? (object)v.x : v);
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
		switch (ease) {
		case EaseType.easeOutQuad:
			return t * (2 - t);
		case EaseType.easeInOutQuart:
			return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (t - 1) * (t - 1) * (t - 1) * (t - 1);
		default:
			return t;
		}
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
