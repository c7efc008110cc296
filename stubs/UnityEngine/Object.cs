// Stands in for UnityEngine: Object (fake null, Instantiate with serialized-field copy, Destroy) and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] internal int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName = "";

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => objName;
		internal virtual void SetName(string n) { objName = n; }
		public override bool Equals(object o) => o is Object x ? ReferenceEquals(this, x) : o == null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
		internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object x, Object y) { bool xn = IsNull(x), yn = IsNull(y); return xn || yn ? xn && yn : ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) => !(x == y);

		public static GameObject Instantiate(GameObject original) => Cloner.Clone(original, null, null);
		public static GameObject Instantiate(GameObject original, Transform parent) => Cloner.Clone(original, parent, null);
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, (position, rotation));

		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(g)) return;
			while (g.tr.parent != null) g = g.tr.parent.go;
			g.keep = true;
			if (g.template) Engine.Adopt(g);
		}
	}

	// Instantiate: copies the tree and each component's public fields, remapping references into the tree.
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		public static GameObject Clone(GameObject src, Transform parent, (Vector3, Quaternion)? pose)
		{
			if (Object.IsNull(src)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(src, map, pairs);
			root.SetName(src.name + "(Clone)");
			foreach (var (s, d) in pairs) CopyFields(s, d, map);
			Transform t = root.tr;
			if (parent != null) t.Attach(parent, -1);
			if (pose.HasValue) { t.position = pose.Value.Item1; t.rotation = pose.Value.Item2; }
			Engine.RegisterTree(root);
			return root;
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var d = new GameObject(s.name, s.tr is RectTransform);
			d.tag = s.tag; d.self = s.self;
			map[s] = d;
			map[s.tr] = d.tr; pairs.Add((s.tr, d.tr));
			for (int i = 1; i < s.comps.Count; i++)
			{
				var c = (Component)Activator.CreateInstance(s.comps[i].GetType(), true);
				c.go = d; d.comps.Add(c);
				map[s.comps[i]] = c; pairs.Add((s.comps[i], c));
			}
			foreach (var ch in s.tr.children)
			{
				var dc = CopyTree(ch.go, map, pairs);
				dc.tr.parent_ = d.tr; d.tr.children.Add(dc.tr);
			}
			return d;
		}

		static void CopyFields(object s, object d, Dictionary<object, object> map, int depth = 0)
		{
			for (Type t = s.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool eng = t.Assembly == engine;
				foreach (var f in t.GetFields(Fields))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Fields of game types are copied only when they are public and of a
					// serializable type. Unity also copies private fields marked SerializeField.
					if (!eng && (!f.IsPublic || !Serializable(f.FieldType))) continue;
					f.SetValue(d, Copy(f.GetValue(s), map, depth));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEvent).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(object).Assembly) return false;
			return t.IsValueType || (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false));
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				var b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Copy(a.GetValue(i), map, depth), i);
				return b;
			}
			if (v is UnityEvent e) return e.Copy(map);
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var x in l) n.Add(Copy(x, map, depth));
				return n;
			}
			if (depth > 7 || t.Assembly == typeof(object).Assembly) return v;
			var c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, c, map, depth + 1);
			return c;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// Header, Space and Range discard their arguments here, while Unity's keep them in public
	/// fields for the inspector.
	/// </summary>
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
