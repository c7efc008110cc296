// Stands in for UnityEngine: renderers, sprites, camera, animator, particles and audio (values held, nothing drawn or played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object { }

	public sealed class Sprite : Object
	{
		internal List<Vector2[]> shapes = new List<Vector2[]>();
		public void OverridePhysicsShape(IList<Vector2[]> physicsShapes)
		{
			shapes = new List<Vector2[]>();
			foreach (var s in physicsShapes) shapes.Add((Vector2[])s.Clone());
		}
	}

	public struct SortingLayer
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string> { [0] = "Default" };
		public static int NameToID(string name)
		{
			if (name == "Default") return 0;
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			int id = (int)(h & 0x7fffffff) | 1;
			names[id] = name;
			return id;
		}
		public static string IDToName(int id) => names.TryGetValue(id, out var n) ? n : "<unknown layer>";
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public string sortingLayerName => SortingLayer.IDToName(sortingLayerID);
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 size { get; set; } = Vector2.one;
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
		[Obsolete] public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public void SetPositions(Vector3[] positions) { if (positions.Length > points.Length) positionCount = positions.Length; Array.Copy(positions, points, positions.Length); }
		public float startWidth { get; set; } = 1;
		public float endWidth { get; set; } = 1;
		public bool useWorldSpace { get; set; } = true;
	}

	public class MeshRenderer : Renderer { }
	public sealed class ParticleSystemRenderer : Renderer { }

	public sealed class ParticleSystem : Component { }

	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;
		public Color backgroundColor { get; set; }
		public static Camera main
		{
			get
			{
				foreach (var g in Engine.all)
					if (!g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
						foreach (var c in g.comps) if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}
		/// <summary>
		/// Treats the camera as orthographic and facing down the z axis even when orthographic is
		/// false, and ignores the camera's rotation, unlike Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float half = Screen.height / 2f, u = orthographicSize / half;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * u, p.y + (position.y - half) * u, p.z + position.z);
		}
		internal static Vector3 WorldToScreen(Camera cam, Vector3 w)
		{
			float size = cam == null ? 5 : cam.orthographicSize, half = Screen.height / 2f;
			Vector3 p = cam == null ? new Vector3(0, 0, -10) : cam.transform.position;
			return new Vector3((w.x - p.x) / size * half + Screen.width / 2f, (w.y - p.y) / size * half + half, w.z - p.z);
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public string currentState { get; private set; }
		public void Play(string stateName) => currentState = stateName;
		public void Rebind() => currentState = null;
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool loop { get; set; }
		/// <summary>
		/// Stays true once Play is called, since nothing clears it, while in Unity it turns false
		/// when the clip ends.
		/// </summary>
		public bool isPlaying => playing;
		public void Play() { playing = true; Say(clip); }
		/// <summary>
		/// Ignores volumeScale, which Unity applies to the clip's loudness.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) => Say(clip);
		void Say(AudioClip c) { if (!mute && c != null) Console.WriteLine("Audio: play " + c.name); }
	}
}
