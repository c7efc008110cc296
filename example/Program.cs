// The engine's part of a run: starts the stand-in engine, runs the game's start, then plays the
// commands of a file (or standard input), one a line, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Reads commands from the file named by the first argument, or else from standard input. The
	/// game's start runs before the push token is delivered. Each line that is not blank and does
	/// not start with # is echoed as "&gt; " plus its trimmed text, then run. An exception from any
	/// one command is printed as "Error: " plus its message, and the next line still runs. The exit
	/// code is 0 either way.
	/// </summary>
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		EngineHost.Boot(GameStart.Launch);
		Firebase.Messaging.FirebaseMessaging.DeliverToken("host-device-token");
		string line;
		while ((line = input.ReadLine()) != null)
		{
			// Runs of spaces collapse, so "click   Ball" gives ["click", "Ball"]. Only a first
			// word that begins with # marks a comment line.
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			try
			{
				Run(w);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
			}
		}
		return 0;
	}

	/// <summary>
	/// Arguments are read straight from w[1] and w[2], so a missing one throws and Main prints it.
	/// Most input commands end with one EngineHost.Step, so the game handles the input before the
	/// next line is read.
	/// </summary>
	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "wait": EngineHost.Run(F(w[1])); break;
			case "click": EngineHost.Click(Get(w[1])); EngineHost.Step(); break;
			// A tap is a one-point drag: pressed for one frame, then released at the same point.
			case "tap": Drag(new[] { new Vector3(F(w[1]), F(w[2])) }); break;
			case "drag":
				var points = new List<Vector3>();
				// Reads x y pairs starting at w[1], and a lone trailing number is dropped. For
				// example, "drag 0 0 1 2 3" yields (0,0) and (1,2).
				for (int i = 1; i + 1 < w.Length; i += 2)
				{
					points.Add(new Vector3(F(w[i]), F(w[i + 1])));
				}
				Drag(points.ToArray());
				break;
			// The key name is matched case-insensitively, so "space" finds KeyCode.Space. An
			// unknown name throws.
			case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(w[1], true)); EngineHost.Step(); break;
			case "contact":
				// A touch: the two meet for a frame, then part.
				GameObject a = Get(w[1]), b = Get(w[2]);
				EngineHost.Contact(a, b);
				EngineHost.Step();
				EngineHost.EndContact(a, b);
				break;
			case "pause": EngineHost.Pause(true); EngineHost.Step(); break;
			case "resume": EngineHost.Pause(false); EngineHost.Step(); break;
			case "ads": GoogleMobileAds.Api.AdsHost.Mode = w[1]; break;
			// The first word after push is passed first, or null when there is none. The remaining
			// words are joined with single spaces, so "push t hi   there" sends "hi there".
			case "push": Firebase.Messaging.FirebaseMessaging.DeliverMessage(w.Length > 1 ? w[1] : null, string.Join(" ", w.Skip(2))); break;
			case "edit": Edit(w[1]); break;
			case "show": Show(Get(w[1]).transform, w[1], 0); break;
			case "prefs":
				// Keys are printed in sorted order. Each value is read as a string first, then as
				// an int (int.MinValue meaning none was found), and otherwise as a float.
				foreach (string key in PlayerPrefs.AllKeys().OrderBy(k => k))
				{
					string value = PlayerPrefs.GetString(key, null);
					if (value == null)
					{
						int i = PlayerPrefs.GetInt(key, int.MinValue);
						value = i != int.MinValue ? i.ToString() : PlayerPrefs.GetFloat(key).ToString();
					}
					Console.WriteLine(key + " = " + value);
				}
				break;
			default: Console.WriteLine("Error: unknown command " + w[0]); break;
		}
	}

	static float F(string s)
	{
		// With the invariant culture, "1.5" parses the same whatever the machine's locale.
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A hierarchy path, else the first object of that name (an instance's name may end in "(Clone)").
	/// </summary>
	static GameObject Get(string path)
	{
		// An exact hierarchy path wins first. Otherwise every object under every root is searched
		// in tree order. The stable OrderBy moves active objects ahead without reordering within
		// each group. A name matches either exactly or with "(Clone)" appended.
		GameObject go = EngineHost.Find(path);
		if (go == null)
		{
			go = EngineHost.Roots().SelectMany(r => All(r.transform)).Select(t => t.gameObject)
				.OrderBy(g => g.activeInHierarchy ? 0 : 1)
				.FirstOrDefault(g => g.name == path || g.name == path + "(Clone)");
		}
		if (go == null)
		{
			throw new ArgumentException("no object " + path);
		}
		return go;
	}

	static IEnumerable<Transform> All(Transform t)
	{
		// Pre-order: a transform comes before its children, and each child's whole subtree comes
		// before the next child.
		yield return t;
		for (int i = 0; i < t.childCount; i++)
		{
			foreach (Transform c in All(t.GetChild(i)))
			{
				yield return c;
			}
		}
	}

	/// <summary>
	/// Press at the first world point, move through the others a frame each, release.
	/// </summary>
	static void Drag(Vector3[] points)
	{
		foreach (Vector3 p in points)
		{
			// Each point is held pressed for one frame. The release comes on one more frame at the
			// last point, so a tap takes two steps.
			EngineHost.SetMouse(EngineHost.WorldToScreen(p), true);
			EngineHost.Step();
		}
		EngineHost.SetMouse(EngineHost.WorldToScreen(points[points.Length - 1]), false);
		EngineHost.Step();
	}

	/// <summary>
	/// Opens a level prefab in the editor host: nothing plays, only edit-mode scripts run.
	/// </summary>
	static void Edit(string level)
	{
		// A scene load still pending (the launch's) would clear the editor's level.
		EngineHost.Step();
		// All roots are destroyed at once, so no game-scene object survives into the editing
		// session.
		foreach (GameObject root in EngineHost.Roots())
		{
			UnityEngine.Object.DestroyImmediate(root);
		}
		// The editor flags are set before the prefab is instantiated, so its scripts see edit mode
		// from the start.
		Application.isEditor = true;
		Application.isPlaying = false;
		// The instance is renamed to the bare level name, so "show <level>" finds it without
		// "(Clone)".
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("line_physics/levels/" + level)).name = level;
		EngineHost.Step();
	}

	/// <summary>
	/// Rounds to three decimals in the invariant culture, so 0.1f, read as 0.100000001…, prints as
	/// "0.1".
	/// </summary>
	static string R(float f) => Math.Round(f, 3).ToString(System.Globalization.CultureInfo.InvariantCulture);

	/// <summary>
	/// Only x and y are printed; z is left out.
	/// </summary>
	static string V(Vector3 v) => "(" + R(v.x) + ", " + R(v.y) + ")";

	/// <summary>
	/// Prints one line per object, indented two spaces per level of depth. Transform values are
	/// skipped for UI objects, which have RectTransforms. Each component adds at most one entry,
	/// from the first case it matches.
	/// </summary>
	static void Show(Transform t, string path, int depth)
	{
		GameObject go = t.gameObject;
		var values = new List<string> { go.activeInHierarchy ? "active" : "inactive" };
		if (!(t is RectTransform))
		{
			values.Add("pos=" + V(t.position) + " rot=" + R(t.eulerAngles.z) + " scale=" + V(t.localScale));
		}
		foreach (Component c in go.GetComponents<Component>())
		{
			switch (c)
			{
				case Text x: values.Add("text=\"" + x.text + "\""); break;
				case Image x: values.Add("fill=" + x.fillAmount + (x.sprite != null ? " sprite=" + x.sprite.name : "")); break;
				case Slider x: values.Add("value=" + x.value); break;
				case Animator x when x.currentState != null: values.Add("anim=" + x.currentState); break;
				case SpriteRenderer x:
					values.Add((x.enabled ? "" : "hidden ") + "sprite=" + (x.sprite != null ? x.sprite.name : "none") + " color=(" + R(x.color.r) + ", " + R(x.color.g) + ", " + R(x.color.b) + ") size=" + V(x.size) + " layer=" + x.sortingLayerName + "/" + x.sortingOrder);
					break;
				case Rigidbody2D x: values.Add("body=" + x.bodyType + " mass=" + R(x.mass) + " velocity=" + V(x.velocity)); break;
				// Prints the concrete collider type, for example "EdgeCollider2D off trigger".
				case Collider2D x: values.Add(c.GetType().Name + (x.enabled ? "" : " off") + (x.isTrigger ? " trigger" : "")); break;
			}
		}
		Console.WriteLine(new string(' ', depth * 2) + path + " [" + string.Join(", ", values) + "]");
		// Subtrees under inactive objects are not expanded. The object asked for (depth 0) is
		// always expanded, even when inactive.
		if (!go.activeInHierarchy && depth > 0)
		{
			return;
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Show(t.GetChild(i), path + "/" + t.GetChild(i).name, depth + 1);
		}
	}
}
