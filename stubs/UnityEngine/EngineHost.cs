// Stands in for the Unity player loop: the host API that drives the stand-in engine (frames, input, scenes, prefabs, contacts).
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, Func<string, GameObject>> folders = new Dictionary<string, Func<string, GameObject>>();
		internal static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
		internal static string pendingScene;
		static List<Action> nextFrame = new List<Action>();
		static readonly object gate = new object();
		static readonly List<(GameObject a, GameObject b, bool trigger)> contacts = new List<(GameObject, GameObject, bool)>();
		static readonly MainThreadScheduler sched = new MainThreadScheduler();
		static double fixedAcc;

		public static string CurrentScene { get; private set; } = "";

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;
		public static void RegisterPrefabFolder(string folder, Func<string, GameObject> build) => folders[folder.TrimEnd('/')] = build;
		public static GameObject Template(Func<GameObject> build)
		{
			Engine.templateDepth++;
			try { return build(); } finally { Engine.templateDepth--; }
		}
		internal static GameObject LoadPrefab(string path)
		{
			if (built.TryGetValue(path, out var g) && !Object.IsNull(g)) return g;
			Func<GameObject> f = null;
			if (prefabs.TryGetValue(path, out var p)) f = p;
			else
			{
				string best = null;
				foreach (var k in folders.Keys) if (path.StartsWith(k + "/") && (best == null || k.Length > best.Length)) best = k;
				if (best != null) f = () => folders[best](path.Substring(best.Length + 1));
			}
			if (f == null) return null;
			return built[path] = Template(f);
		}

		public static void Boot(Action launch) => OnMain(launch);
		public static void NextFrame(Action a) { lock (gate) nextFrame.Add(a); }

		public static void Step() => OnMain(Frame);
		public static void Run(float seconds) => OnMain(() =>
		{
			double done = 0;
			while (done < seconds - 1e-5) { Frame(); done += Time.timeScale > 0 ? Time.deltaTime : Time.unscaledDeltaTime; }
		});

		static void Frame()
		{
			Time.frameCount++;
			// Each frame lasts exactly 1/60 s of unscaled time, unlike Unity, where deltaTime
			// follows real frame time. At timeScale 0.5, delta is 1/120, so Run(1) takes 120
			// frames.
			Time.unscaledDelta = 1f / 60;
			Time.delta = Time.unscaledDelta * Time.timeScale;
			Time.timeD += Time.delta; Time.unscaledD += Time.unscaledDelta;
			Input.NewFrame();
			List<Action> acts;
			lock (gate) { acts = nextFrame; nextFrame = new List<Action>(); }
			foreach (var a in acts) Safe(a);
			sched.RunQueued();
			foreach (var m in Engine.behaviours.ToArray())
				if (Live(m) && !m.started) { m.started = true; Engine.Call(m, "Start", null, false); }
			fixedAcc += Time.delta;
			float fdt = Time.fixedDeltaTime;
			while (fdt > 0 && fixedAcc >= fdt - 1e-6)
			{
				fixedAcc -= fdt;
				Time.inFixed = true;
				foreach (var m in Engine.behaviours.ToArray()) if (Live(m) && m.started) Engine.Call(m, "FixedUpdate", null, false);
				Time.inFixed = false;
			}
			// No physics runs in this stub: a contact exists only between a host Contact call and
			// its EndContact. While it lasts, both objects get a Stay message each frame, unlike
			// Unity, where touching colliders raise these messages on their own.
			contacts.RemoveAll(c => Object.IsNull(c.a) || Object.IsNull(c.b));
			foreach (var c in contacts.ToArray())
			{
				if (c.trigger) { SendTo(c.a, "OnTriggerStay2D", Col(c.b)); SendTo(c.b, "OnTriggerStay2D", Col(c.a)); }
				else { SendTo(c.a, "OnCollisionStay2D", new Collision2D(c.b)); SendTo(c.b, "OnCollisionStay2D", new Collision2D(c.a)); }
			}
			foreach (var m in Engine.behaviours.ToArray()) if (Live(m) && m.started) Engine.Call(m, "Update", null, false);
			Engine.RunCoroutines();
			Engine.DestroyDue();
			if (pendingScene != null)
			{
				string n = pendingScene; pendingScene = null;
				foreach (var g in Engine.all.ToArray()) if (!g.destroyed && !g.keep && g.tr.parent_ == null) Engine.DestroyNow(g);
				Engine.DestroyDue();
				CurrentScene = n;
				Safe(scenes[n]);
			}
		}

		static bool Live(MonoBehaviour m) => !m.destroyed && m.onEnabled && Engine.Runs(m.GetType());
		static void Safe(Action a) { try { a(); } catch (Exception e) { Engine.Report(e); } }

		public static void SetMouse(Vector3 screenPosition, bool button0Down) { Input.hostPos = screenPosition; Input.hostDown = button0Down; }
		public static void PressKey(KeyCode k) => Input.pendingKeys.Add(k);
		public static Vector3 WorldToScreen(Vector3 world) => Camera.WorldToScreen(Camera.main, world);

		/// <summary>
		/// The click goes straight to this object, with no pointer raycast as in Unity. A Button
		/// gets its onClick; otherwise every IPointerClickHandler on the object is called.
		/// </summary>
		public static void Click(GameObject go) => OnMain(() =>
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) { Console.WriteLine("Error: Click: " + (Object.IsNull(go) ? "null" : go.name) + " is not active"); return; }
			EventSystem.current.SetSelectedGameObject(go);
			var b = go.GetComponent<Button>();
			if (b != null)
			{
				if (!b.enabled) Console.WriteLine("Error: Click: " + go.name + " is not interactable");
				else b.onClick.Invoke();
				return;
			}
			var hs = go.GetComponents<IPointerClickHandler>();
			if (hs.Length == 0) Console.WriteLine("Error: Click: " + go.name + " has no Button or IPointerClickHandler");
			foreach (var h in hs) h.OnPointerClick(new PointerEventData(EventSystem.current));
		});

		public static void Contact(GameObject a, GameObject b) => OnMain(() =>
		{
			Collider2D ca = Col(a), cb = Col(b);
			bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
			contacts.Add((a, b, trigger));
			if (trigger) { SendTo(a, "OnTriggerEnter2D", cb); SendTo(b, "OnTriggerEnter2D", ca); }
			else { SendTo(a, "OnCollisionEnter2D", new Collision2D(b)); SendTo(b, "OnCollisionEnter2D", new Collision2D(a)); }
		});
		public static void EndContact(GameObject a, GameObject b) => OnMain(() =>
		{
			int i = contacts.FindIndex(c => (c.a == (object)a && c.b == (object)b) || (c.a == (object)b && c.b == (object)a));
			if (i < 0) return;
			bool trigger = contacts[i].trigger;
			contacts.RemoveAt(i);
			if (Object.IsNull(a) || Object.IsNull(b)) return;
			if (trigger) { SendTo(a, "OnTriggerExit2D", Col(b)); SendTo(b, "OnTriggerExit2D", Col(a)); }
			else { SendTo(a, "OnCollisionExit2D", new Collision2D(b)); SendTo(b, "OnCollisionExit2D", new Collision2D(a)); }
		});
		static Collider2D Col(GameObject g) => Object.IsNull(g) ? null : g.GetComponent<Collider2D>();
		static void SendTo(GameObject g, string msg, object arg)
		{
			if (Object.IsNull(g) || !g.activeInHierarchy) return;
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed && m.awoken) Engine.Call(m, msg, arg, true);
		}

		public static void Pause(bool paused) => OnMain(() =>
		{
			foreach (var m in Engine.behaviours.ToArray()) if (!m.destroyed && m.onEnabled) Engine.Call(m, "OnApplicationPause", paused, true);
		});

		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (var g in Engine.all)
			{
				if (g.destroyed || g.tr.parent_ != null || g.name != parts[0]) continue;
				Transform t = parts.Length == 1 ? g.tr : g.tr.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null) return t.go;
			}
			return null;
		}
		public static List<GameObject> Roots() => Engine.all.FindAll(g => !g.destroyed && !g.keep && g.tr.parent_ == null);

		// Host calls run inside a Task on the main scheduler, so TaskScheduler.Current is it.
		static void OnMain(Action body)
		{
			if (TaskScheduler.Current == sched) { body(); return; }
			sched.main = Thread.CurrentThread;
			var t = new Task(() => Safe(body));
			t.RunSynchronously(sched);
		}

		sealed class MainThreadScheduler : TaskScheduler
		{
			internal Thread main;
			readonly ConcurrentQueue<Task> queue = new ConcurrentQueue<Task>();
			protected override void QueueTask(Task task) { if (Thread.CurrentThread == main) TryExecuteTask(task); else queue.Enqueue(task); }
			protected override bool TryExecuteTaskInline(Task task, bool queued) => Thread.CurrentThread == main && TryExecuteTask(task);
			protected override IEnumerable<Task> GetScheduledTasks() => queue.ToArray();
			internal void RunQueued() { int n = queue.Count; while (n-- > 0 && queue.TryDequeue(out var t)) TryExecuteTask(t); }
		}
	}
}
