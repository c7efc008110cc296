// Stands in for UnityEngine: Transform and RectTransform (local/world pose with a parent chain; no layout).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lpos, lscale = Vector3.one;
		internal Quaternion lrot = Quaternion.identity;
		[NonSerialized] internal Transform parent_;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get => parent_; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parent_ != null) t = t.parent_; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => index >= 0 && index < children.Count ? children[index] : throw new UnityException("Transform child out of bounds");
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Quaternion localRotation { get => lrot; set => lrot = value; }
		public Vector3 localScale { get => lscale; set => lscale = value; }
		public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => parent_ == null ? lpos : parent_.TransformPoint(lpos);
			set => lpos = parent_ == null ? value : parent_.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parent_ == null ? lrot : parent_.rotation * lrot;
			set => lrot = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parent_ == null ? lscale : Vector3.Scale(parent_.lossyScale, lscale);
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg); }
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lpos + lrot * Vector3.Scale(lscale, p);
			return parent_ == null ? q : parent_.TransformPoint(q);
		}
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parent_ != null) p = parent_.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(lrot) * (p - lpos);
			return new Vector3(Div(q.x, lscale.x), Div(q.y, lscale.y), Div(q.z, lscale.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void Translate(Vector3 d) => position += rotation * d;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 euler) => lrot = lrot * Quaternion.Euler(euler);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parent_) return;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			Attach(p, -1);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (was != go.activeInHierarchy) Engine.RefreshTree(go);
		}
		internal void Attach(Transform p, int index)
		{
			parent_?.children.Remove(this);
			parent_ = p;
			if (p != null) p.children.Insert(index < 0 ? p.children.Count : index, this);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				Transform hit = null;
				foreach (var c in t.children) if (c.go.name == part) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parent_) if (t == p) return true; return false; }
		public int GetSiblingIndex() => parent_ == null ? Engine.RootIndex(go) : parent_.children.IndexOf(this);
		public void SetSiblingIndex(int i) { if (parent_ != null) { var p = parent_; p.children.Remove(this); p.children.Insert(Mathf.Clamp(i, 0, p.children.Count), this); } }
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }
		internal Vector2 size = new Vector2(100, 100), amin = new Vector2(0.5f, 0.5f), amax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 sizeDelta { get => size; set => size = value; }
		public Vector2 anchorMin { get => amin; set => amin = value; }
		public Vector2 anchorMax { get => amax; set => amax = value; }
		public Vector2 pivot { get => piv; set => piv = value; }
		public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
		public void ForceUpdateRectTransforms() { }
		public void SetSizeWithCurrentAnchors(Axis axis, float size) { if (axis == Axis.Horizontal) this.size.x = size; else this.size.y = size; }
	}
}
