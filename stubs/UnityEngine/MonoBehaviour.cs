// Stands in for UnityEngine: MonoBehaviour, coroutines and the engine core (registry, messages by name, destruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, onEnabled, started;

		internal void Refresh()
		{
			bool goOn = !destroyed && go.registered && go.activeInHierarchy && Engine.Runs(GetType());
			if (goOn && !awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake", null, false);
				goOn = !destroyed && go.activeInHierarchy;
			}
			bool on = goOn && enabled;
			// Deactivating the object stops coroutines, also those of a disabled script.
			if (!goOn) StopAllCoroutines();
			if (on && !onEnabled) { onEnabled = true; Engine.Call(this, "OnEnable", null, false); }
			else if (!on && onEnabled) { onEnabled = false; Engine.Call(this, "OnDisable", null, false); }
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.Find(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (destroyed || !go.registered || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Engine.coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}
		public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == (object)this) c.done = true; }
	}

	public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int frame;
		internal double until;
		internal Coroutine waitFor;
	}

	static class Engine
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static int templateDepth;
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<Type, bool> editModeTypes = new Dictionary<Type, bool>();

		internal static bool Runs(Type t)
		{
			if (Application.isPlaying) return true;
			if (!editModeTypes.TryGetValue(t, out bool b)) editModeTypes[t] = b = t.IsDefined(typeof(ExecuteInEditMode), false);
			return b;
		}
		internal static bool IsUI(Type t) => typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) || t == typeof(Canvas);

		// Scene registration: the new object and its subtree join the scene (unless templates), then get Awake/OnEnable.
		internal static void RegisterTree(GameObject root)
		{
			if (root.template) return;
			Add(root);
			RefreshTree(root);
		}
		// A manager made by a static constructor that ran inside a template build still belongs to the scene.
		internal static void Adopt(GameObject g) { Untemplate(g); RegisterTree(g); }
		static void Untemplate(GameObject g) { g.template = false; foreach (var ch in g.tr.children) Untemplate(ch.go); }
		static void Add(GameObject g)
		{
			g.registered = true; all.Add(g);
			foreach (var c in g.comps) if (c is MonoBehaviour m) behaviours.Add(m);
			foreach (var ch in g.tr.children) Add(ch.go);
		}
		internal static void RefreshTree(GameObject g)
		{
			if (g.destroyed || !g.registered) return;
			// An Animator starts again from its default state when its object is next active.
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) m.Refresh(); else if (c is Animator a && !g.activeInHierarchy) a.Rebind();
			foreach (var ch in g.tr.children.ToArray()) RefreshTree(ch.go);
		}
		internal static int RootIndex(GameObject g) => all.FindAll(x => !x.destroyed && x.tr.parent_ == null).IndexOf(g);

		// Messages by name: the most derived declaration wins, private or inherited.
		internal static MethodInfo[] Lookup(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var r)) return r;
			r = Array.Empty<MethodInfo>();
			for (Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
			{
				var l = new List<MethodInfo>();
				foreach (var m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
				if (l.Count > 0) { r = l.ToArray(); break; }
			}
			return methods[(t, name)] = r;
		}
		internal static MethodInfo Find(Type t, string name, bool withArg)
		{
			MethodInfo zero = null, one = null;
			foreach (var m in Lookup(t, name)) if (m.GetParameters().Length == 0) zero = m; else one = m;
			return withArg ? one ?? zero : zero ?? one;
		}
		internal static bool Call(MonoBehaviour target, string name, object arg, bool withArg)
		{
			var m = Find(target.GetType(), name, withArg && arg != null);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new[] { arg != null && pt.IsInstanceOfType(arg) ? arg : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			try
			{
				if (m.Invoke(target, args) is IEnumerator e) target.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			return true;
		}
		internal static void NoReceiver(string name) => Console.WriteLine("Error: SendMessage " + name + " has no receiver!");

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			MethodBase site = e.TargetSite;
			foreach (var f in new System.Diagnostics.StackTrace(e, false).GetFrames())
			{
				var a = f.GetMethod()?.DeclaringType?.Assembly;
				if (a != null && a != typeof(Engine).Assembly && a != typeof(object).Assembly && !a.GetName().Name.StartsWith("System")) { site = f.GetMethod(); break; }
			}
			string where = "?";
			if (site != null)
			{
				Type dt = site.DeclaringType; string mn = site.Name;
				if (mn.StartsWith("<")) mn = mn.Substring(1, Math.Max(0, mn.IndexOf('>') - 1));
				while (dt != null && dt.Name.StartsWith("<"))
				{
					string inner = dt.Name.Substring(1, Math.Max(0, dt.Name.IndexOf('>') - 1));
					if (inner.Length > 0) mn = inner;
					dt = dt.DeclaringType;
				}
				where = (dt?.Name ?? "") + "." + mn;
			}
			// Prints only the exception type, the message and the first frame outside the engine
			// and runtime assemblies, while Unity logs the full stack trace.
			Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message + " at " + where);
		}

		// Coroutines: runs the routine until its next wait.
		internal static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (Object.IsNull(co.owner)) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
				object y = top.Current;
				co.frame = Time.frameCount; co.until = 0; co.waitFor = null;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is Coroutine c) co.waitFor = c;
				else if (y is WaitForSeconds w) co.until = Time.timeD + w.seconds;
				return;
			}
		}
		internal static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.waitFor != null) { if (!co.waitFor.done) continue; }
				else if (co.frame >= Time.frameCount || Time.timeD < co.until - 1e-5) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Destruction.
		internal static void DestroyLater(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }
		internal static void DestroyDue()
		{
			var due = toDestroy.ToArray();
			toDestroy.Clear();
			foreach (var d in due) DestroyNow(d);
			behaviours.RemoveAll(b => b.destroyed);
			all.RemoveAll(g => g.destroyed);
		}
		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject g) { g.tr.Attach(null, -1); DestroyTree(g); }
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c) { DestroyComponent(c); c.go.comps.Remove(c); }
			else o.destroyed = true;
		}
		static void DestroyTree(GameObject g)
		{
			foreach (var ch in g.tr.children.ToArray()) DestroyTree(ch.go);
			foreach (var c in g.comps.ToArray()) DestroyComponent(c);
			g.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour m)
			{
				m.StopAllCoroutines();
				if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable", null, false); }
				if (m.awoken) Call(m, "OnDestroy", null, false);
			}
			c.destroyed = true;
		}
	}
}
