// Stands in for UnityEngine 2D physics: bodies, colliders, joints and materials as data (no simulation; contacts come from the host).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum CollisionDetectionMode2D { Continuous = 1 }

	public sealed class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D(string name) { this.name = name; }
		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}

	public sealed class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType { get; set; }
		public float mass { get; set; } = 1;
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1;
		public bool simulated { get; set; } = true;
		public bool useAutoMass { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		/// <summary>
		/// Sets the position at once, unlike Unity, where MovePosition takes effect during the next
		/// physics update.
		/// </summary>
		public void MovePosition(Vector2 position) => this.position = position;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
	}

	public sealed class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
	public sealed class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

	public sealed class EdgeCollider2D : Collider2D
	{
		Vector2[] pts = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
		public Vector2[] points { get => (Vector2[])pts.Clone(); set => pts = (Vector2[])value.Clone(); }
		public int pointCount => pts.Length;
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
		internal override void OnAdded()
		{
			var sr = GetComponent<SpriteRenderer>();
			if (sr != null && sr.sprite != null && sr.sprite.shapes.Count > 0) { paths = new List<Vector2[]>(); foreach (var s in sr.sprite.shapes) paths.Add((Vector2[])s.Clone()); }
		}
		public int pathCount => paths.Count;
		public Vector2[] GetPath(int index) => (Vector2[])paths[index].Clone();
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}
	public sealed class FixedJoint2D : Joint2D { }

	public class Collision2D
	{
		internal Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
	}
}
