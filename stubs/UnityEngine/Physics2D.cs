// Stand-in for the game engine (Unity): plain 2D physics (bodies integrated, trigger enter/exit between layers that meet, Linecast against boxes; no collision response).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1;
		public float gravityScale { get; set; } = 1;

		public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		/// <summary>
		/// The box ignores the transform's rotation, while Unity's bounds enclose the rotated
		/// shape.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position + (Vector3)Vector2.Scale(offset, transform.lossyScale), Vector3.Scale(LocalSize(), Abs(transform.lossyScale)));
		internal virtual Vector3 LocalSize() => Vector3.zero;
		static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		internal override Vector3 LocalSize() => size;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size / 2;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		internal bool Overlaps(Bounds o) => min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D hit) => (object)hit.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		/// <summary>
		/// Fixed and read-only here, while Unity's Physics2D.gravity can be set from code and from
		/// the project settings.
		/// </summary>
		public static Vector2 gravity => new Vector2(0, -9.81f);
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Colliders() =>
			World.objects.Where(go => go.IsLive).SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (var body in World.objects.Where(go => go.IsLive).SelectMany(go => go.components.OfType<Rigidbody2D>()).ToList())
			{
				// Only linear motion is integrated: angularVelocity is never applied, while Unity
				// turns the body by it.
				body.velocity += gravity * body.gravityScale * dt;
				body.transform.position += (Vector3)(body.velocity * dt);
			}
			var all = Colliders();
			var boxes = all.Select(c => c.bounds).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					// Any two colliders can trigger here, even with no Rigidbody2D on either,
					// while Unity sends trigger messages only when at least one of the two has a
					// body.
					if ((a.isTrigger || b.isTrigger) && boxes[i].Overlaps(boxes[j]) && !ReferenceEquals(a.gameObject, b.gameObject) && Body(a) != Body(b) && Meet(a, b))
						now.Add((a, b));
				}
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
				Send(pair, "OnTriggerExit2D");
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
				Send(pair, "OnTriggerEnter2D");
			touching.Clear();
			touching.UnionWith(now);
		}

		// The project's layer collision matrix: ProjectSettings/LayerCollisionMatrix.txt beside the program,
		// "layer,layer" a line for each pair of layers whose colliders do not meet.
		static HashSet<(int, int)> apart;
		static bool Meet(Collider2D a, Collider2D b)
		{
			if (apart == null)
			{
				apart = new HashSet<(int, int)>();
				foreach (var pair in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "LayerCollisionMatrix.txt")).Where(l => l.Contains(',')))
				{
					int x = LayerMask.NameToLayer(pair.Split(',')[0].Trim()), y = LayerMask.NameToLayer(pair.Split(',')[1].Trim());
					apart.Add((x, y));
					apart.Add((y, x));
				}
			}
			return !apart.Contains((a.gameObject.layer, b.gameObject.layer));
		}

		// Colliders of one body (the Rigidbody2D on the object or above it) don't meet each other.
		static object Body(Collider2D c) => (object)c.GetComponentInParent<Rigidbody2D>() ?? c;

		static void Send((Collider2D a, Collider2D b) pair, string message)
		{
			Notify(pair.a, pair.b, message);
			Notify(pair.b, pair.a, message);
		}

		// As in Unity: to the collider's object and, if elsewhere, to the object of the body it belongs to.
		static void Notify(Collider2D to, Collider2D other, string message)
		{
			if (to.destroyed || to.dying || !to.gameObject.IsLive) return;
			var receivers = to.gameObject.components.OfType<MonoBehaviour>();
			var body = to.GetComponentInParent<Rigidbody2D>();
			if (body != null && body.gameObject != to.gameObject) receivers = receivers.Concat(body.gameObject.components.OfType<MonoBehaviour>());
			foreach (var m in receivers.ToArray()) m.Message(message, other);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			var best = new RaycastHit2D();
			Vector2 d = end - start;
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float enter = 0, exit = 1;
				if (!Slab(start.x, d.x, b.min.x, b.max.x, ref enter, ref exit) || !Slab(start.y, d.y, b.min.y, b.max.y, ref enter, ref exit)) continue;
				float dist = enter * d.magnitude;
				if (!best || dist < best.distance) best = new RaycastHit2D { collider = c, point = start + d * enter, distance = dist };
			}
			return best;
		}

		static bool Slab(float s, float d, float min, float max, ref float enter, ref float exit)
		{
			if (Math.Abs(d) < 1e-9f) return s >= min && s <= max;
			float t1 = (min - s) / d, t2 = (max - s) / d;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}

		internal static void Reset() => touching.Clear();
	}
}
