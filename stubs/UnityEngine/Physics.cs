// A stand-in for the Unity engine: 2D bodies, box colliders, one plain physics step and the queries the scripts make.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public float mass = 1;
		internal Vector2 force;

		/// <summary>A force over the next step.</summary>
		public void AddForce(Vector2 f) { force += f; }
	}

	/// <summary>A box of the given size centred on its object.</summary>
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2(1, 1);
		internal float Min(int axis) { return ((Vector2)transform.position)[axis] - size[axis] / 2; }
		internal float Max(int axis) { return ((Vector2)transform.position)[axis] + size[axis] / 2; }
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground" };
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Engine.All<Collider2D>().Where(c =>
				(new Vector2(Mathf.Clamp(point.x, c.Min(0), c.Max(0)), Mathf.Clamp(point.y, c.Min(1), c.Max(1))) - point).magnitude <= radius).ToArray();
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			foreach (Collider2D c in Engine.All<Collider2D>())
				if ((layerMask & 1 << c.gameObject.layer) != 0 && Crosses(c, start, end)) return new RaycastHit2D { collider = c };
			return new RaycastHit2D();
		}

		// The part of the segment inside each slab of the box; it crosses the box when the two parts meet.
		static bool Crosses(Collider2D c, Vector2 a, Vector2 b)
		{
			float enter = 0, leave = 1;
			for (int axis = 0; axis < 2; axis++)
			{
				float d = b[axis] - a[axis];
				if (d == 0)
				{
					if (a[axis] < c.Min(axis) || a[axis] > c.Max(axis)) return false;
					continue;
				}
				float u = (c.Min(axis) - a[axis]) / d, v = (c.Max(axis) - a[axis]) / d;
				enter = Math.Max(enter, Math.Min(u, v));
				leave = Math.Min(leave, Math.Max(u, v));
			}
			return enter <= leave;
		}

		static Vector2 Depth(Collider2D a, Collider2D b)
		{
			Vector2 d = (Vector2)a.transform.position - (Vector2)b.transform.position;
			return (a.size + b.size) / 2 - new Vector2(Math.Abs(d.x), Math.Abs(d.y));
		}

		/// <summary>
		/// Moves each body, stops it against colliders that have no body, and sends OnCollisionEnter2D to
		/// both objects of each pair that starts to touch.
		/// </summary>
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider2D> colliders = Engine.All<Collider2D>();
			List<Collider2D> walls = colliders.Where(c => c.GetComponent<Rigidbody2D>() == null).ToList();
			foreach (Rigidbody2D body in Engine.All<Rigidbody2D>())
			{
				body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
				body.force = Vector2.zero;
				body.transform.position += (Vector3)(body.velocity * dt);
				Collider2D own = body.GetComponent<Collider2D>();
				if (own == null) continue;
				// Bodies stop only against colliders without a body, so two bodies pass through
				// each other here, where Unity would push them apart.
				foreach (Collider2D wall in walls)
				{
					Vector2 depth = Depth(own, wall);
					if (depth.x <= 0 || depth.y <= 0) continue;
					int axis = depth.x < depth.y ? 0 : 1;
					float side = Mathf.Sign(((Vector2)own.transform.position)[axis] - ((Vector2)wall.transform.position)[axis]);
					if (axis == 0)
					{
						body.transform.position += new Vector3(side * depth.x, 0);
						if (body.velocity.x * side < 0) body.velocity.x = 0;
					}
					else
					{
						body.transform.position += new Vector3(0, side * depth.y);
						if (body.velocity.y * side < 0) body.velocity.y = 0;
					}
				}
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D a in colliders)
				foreach (Collider2D b in colliders)
				{
					if (a.transform.root == b.transform.root || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
					Vector2 depth = Depth(a, b);
					if (depth.x > -0.01f && depth.y > -0.01f) now.Add((a, b));
				}
			foreach ((Collider2D a, Collider2D b) in now)
				if (!touching.Contains((a, b)) && a && b) Engine.Message(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
			touching = now;
		}
	}
}
