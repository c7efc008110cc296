// Stands in for UnityEngine: Transform and RectTransform (local/world pose with a parent chain; no layout).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 lpos, lscale = Vector3.one;
		internal Quaternion lrot = Quaternion.identity;
		[NonSerialized] internal Transform parent_;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get => parent_; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => index >= 0 && index < children.Count ? children[index] : throw new UnityException("Transform child out of bounds");

		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Vector3 localScale { get => lscale; set => lscale = value; }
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
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lpos + lrot * Vector3.Scale(lscale, p);
			return parent_ == null ? q : parent_.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parent_ != null) p = parent_.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(lrot) * (p - lpos);
			return new Vector3(Div(q.x, lscale.x), Div(q.y, lscale.y), Div(q.z, lscale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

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
		public int GetSiblingIndex() => parent_ == null ? Engine.RootIndex(go) : parent_.children.IndexOf(this);
		/// <summary>
		/// Does nothing for a root object here, while Unity moves it to the end of the scene's root
		/// order.
		/// </summary>
		public void SetAsLastSibling() { if (parent_ != null) Attach(parent_, -1); }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Starts at (0, 0) and takes its size from sizeDelta alone; Unity offsets the rect by the
		/// pivot, giving (-50, -50) for a centred 100 by 100 rect, and adds the anchor span to the
		/// size.
		/// </summary>
		public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
		public void ForceUpdateRectTransforms() { }
	}
}
