// Stands in for UnityEngine: GameObject, Component, Behaviour (component lookup, activation, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> comps = new List<Component>();
		[NonSerialized] internal Transform tr;
		[NonSerialized] internal bool self = true, template, keep, registered;
		[NonSerialized] string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { Engine.RegisterTree(this); }
		internal GameObject(string name, bool rect)
		{
			SetName(name);
			template = Engine.templateDepth > 0;
			tr = rect ? new RectTransform() : new Transform();
			tr.go = this; comps.Add(tr);
		}

		public Transform transform => tr;
		/// <summary>
		/// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
		/// defined.
		/// </summary>
		public string tag { get => tagName; set => tagName = value; }
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (tr.parent == null || tr.parent.go.activeInHierarchy);
		[Obsolete] public bool active => activeInHierarchy;
		public void SetActive(bool value)
		{
			if (self == value || destroyed) return;
			self = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			if (t == typeof(RectTransform) || (!(tr is RectTransform) && Engine.IsUI(t))) SwapToRect();
			if (t == typeof(RectTransform) || t == typeof(Transform)) return tr;
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this; comps.Add(c);
			if (c is ParticleSystem && GetComponent<ParticleSystemRenderer>() == null) AddComponent<ParticleSystemRenderer>();
			c.OnAdded();
			if (c is MonoBehaviour m) { if (registered) Engine.behaviours.Add(m); m.Refresh(); }
			return c;
		}

		void SwapToRect()
		{
			if (tr is RectTransform) return;
			Transform old = tr;
			var rt = new RectTransform { go = this, lpos = old.lpos, lrot = old.lrot, lscale = old.lscale, parent_ = old.parent };
			rt.children.AddRange(old.children);
			foreach (var ch in rt.children) ch.parent_ = rt;
			if (old.parent != null) old.parent.children[old.parent.children.IndexOf(old)] = rt;
			comps[0] = tr = rt;
			old.destroyed = true;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, includeInactive, l); return l.ToArray(); }
		static void Collect<T>(GameObject g, bool inactive, List<T> l)
		{
			if (!inactive && !g.activeInHierarchy) return;
			foreach (var c in g.comps) if (c is T t) l.Add(t);
			foreach (var ch in g.tr.children) Collect(ch.go, inactive, l);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver) Engine.NoReceiver(methodName);
		}
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform p = tr; p != null; p = p.parent) any |= p.go.Deliver(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Engine.NoReceiver(methodName);
		}
		internal bool Deliver(string name, object value)
		{
			if (destroyed || !activeInHierarchy) return false;
			bool any = false;
			foreach (var c in comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed) any |= Engine.Call(m, name, value, true);
			return any;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (var g in Engine.all)
				{
					if (g.destroyed || g.tr.parent != null || g.name != parts[0] || !g.self) continue;
					Transform t = g.tr;
					for (int i = 1; i < parts.Length && t != null; i++) { t = t.Find(parts[i]); if (t != null && !t.go.self) t = null; }
					if (t != null) return t.go;
				}
				return null;
			}
			foreach (var g in Engine.all) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.all.FindAll(g => !g.destroyed && g.tagName == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		internal override string GetName() => go?.name;
		internal override void SetName(string n) { go.name = n; }
		internal virtual void OnAdded() { }
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, null, options);
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set { if (on == value) return; on = value; if (this is MonoBehaviour m) m.Refresh(); }
		}
		public bool isActiveAndEnabled => on && go != null && go.activeInHierarchy;
	}
}
