// Stands in for UnityEngine 2D physics: bodies, colliders, joints and materials as data (no simulation; contacts come from the host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }
	[Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
	}

	public sealed class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }
		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}

	public sealed class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType { get; set; }
		public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		public float mass { get; set; } = 1;
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1;
		public bool useAutoMass { get; set; }
		public bool simulated { get; set; } = true;
		public bool freezeRotation { get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
		public RigidbodyConstraints2D constraints { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
		public void MovePosition(Vector2 position) => this.position = position;
		public void MoveRotation(float angle) => rotation = angle;
		public void AddForce(Vector2 force) { }
		public void AddForce(Vector2 force, ForceMode2D mode) { if (mode == ForceMode2D.Impulse && mass > 0) velocity += force / mass; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
	}

	public sealed class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
	public sealed class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

	public sealed class EdgeCollider2D : Collider2D
	{
		Vector2[] pts = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
		public Vector2[] points { get => (Vector2[])pts.Clone(); set => pts = (Vector2[])value.Clone(); }
		public int pointCount => pts.Length;
		public float edgeRadius { get; set; }
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
		internal override void OnAdded()
		{
			var sr = GetComponent<SpriteRenderer>();
			if (sr != null && sr.sprite != null && sr.sprite.shapes.Count > 0) { paths = new List<Vector2[]>(); foreach (var s in sr.sprite.shapes) paths.Add((Vector2[])s.Clone()); }
		}
		public int pathCount { get => paths.Count; set { while (paths.Count < value) paths.Add(new Vector2[0]); if (paths.Count > value) paths.RemoveRange(value, paths.Count - value); } }
		public Vector2[] GetPath(int index) => (Vector2[])paths[index].Clone();
		public void SetPath(int index, Vector2[] points) { if (index >= paths.Count) pathCount = index + 1; paths[index] = (Vector2[])points.Clone(); }
		public Vector2[] points { get => GetPath(0); set => SetPath(0, value); }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
		public bool enableCollision { get; set; }
	}
	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get; set; }
		public Vector2 connectedAnchor { get; set; }
	}
	public sealed class FixedJoint2D : AnchoredJoint2D { }

	public class Collision2D
	{
		public Collision2D() { }
		internal Collision2D(GameObject other, GameObject self)
		{
			gameObject = other; collider = other.GetComponent<Collider2D>(); rigidbody = other.GetComponent<Rigidbody2D>();
			otherCollider = self.GetComponent<Collider2D>(); otherRigidbody = self.GetComponent<Rigidbody2D>();
		}
		public GameObject gameObject { get; }
		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }
		public Rigidbody2D rigidbody { get; }
		public Rigidbody2D otherRigidbody { get; }
		public Transform transform => gameObject?.transform;
		public Vector2 relativeVelocity { get; }
		public bool enabled => true;
	}
}
