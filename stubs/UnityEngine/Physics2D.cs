// Stand-in for Unity's 2D physics: Rigidbody2D under gravity, box and circle colliders, landing with OnCollisionEnter2D, OverlapPoint.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public sealed class Rigidbody2D : Component
	{
		public float mass = 1f;
		public float gravityScale = 1f;
		public Vector2 velocity;
		[NonSerialized] internal Vector2 pendingForce;

		public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

		/// <summary>A force acts over one physics step (Time.fixedDeltaTime); an impulse changes the velocity at once.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) velocity += force / mass;
			else pendingForce += force;
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		internal Rigidbody2D Body => GetComponent<Rigidbody2D>();

		internal Vector2 Center
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			}
		}

		internal virtual Vector2 Size => Vector2.zero;

		public Bounds bounds => new Bounds(new Vector3(Center.x, Center.y, transform.position.z), new Vector3(Size.x, Size.y, 0));

		/// <summary>
		/// Box bounds here are axis-aligned and ignore the transform's rotation; Unity tests a
		/// rotated box collider in its rotated shape.
		/// </summary>
		internal virtual bool Contains(Vector2 p)
		{
			Bounds b = bounds;
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 Size
		{
			get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)); }
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }

		internal override Vector2 Size => new Vector2(WorldRadius * 2, WorldRadius * 2);

		internal override bool Contains(Vector2 p) => (p - Center).sqrMagnitude <= WorldRadius * WorldRadius;
	}

	public class Collision2D
	{
		/// <summary>The other collider of the contact.</summary>
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}

	public static class Physics2D
	{
		const float Gravity = -9.81f;

		// Pairs (moving collider, ground collider) in touch since the last step.
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		static bool Live(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

		/// <summary>The collider containing the point: the one nearest the camera (lowest z), then the latest made.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			foreach (Object o in Engine.Live(typeof(Collider2D), false))
			{
				var c = (Collider2D)o;
				if (!c.enabled || !c.Contains(point)) continue;
				if (best == null || c.transform.position.z <= best.transform.position.z) best = c;
			}
			return best;
		}

		/// <summary>Moves each body by gravity and its velocity; a falling body that meets a collider without a body stops on top of it.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			var ground = new List<Collider2D>();
			foreach (Object o in Engine.Live(typeof(Collider2D), false))
			{
				var c = (Collider2D)o;
				if (c.enabled && c.Body == null) ground.Add(c);
			}
			var touching = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();

			foreach (Object o in Engine.Live(typeof(Rigidbody2D), false))
			{
				var rb = (Rigidbody2D)o;
				rb.velocity += rb.pendingForce / rb.mass * Time.fixedDeltaTime;
				rb.velocity += new Vector2(0, Gravity * rb.gravityScale * dt);
				rb.pendingForce = Vector2.zero;
				Vector2 move = rb.velocity * dt;
				rb.transform.position += new Vector3(move.x, move.y, 0);

				foreach (Collider2D own in rb.GetComponents<Collider2D>())
				{
					if (!own.enabled || own.Body != rb) continue;
					foreach (Collider2D g in ground)
					{
						Bounds a = own.bounds, b = g.bounds;
						if (a.min.x > b.max.x || a.max.x < b.min.x || a.min.y > b.max.y || a.max.y < b.min.y) continue;
						if (rb.velocity.y > 0) continue;
						// This stub resolves a contact only by lifting a body that is not rising
						// onto the top of a collider that has no body, and it zeroes both velocity
						// components. Unity's solver resolves overlaps in any direction, also
						// between two bodies, and friction governs any sliding.
						rb.transform.position += new Vector3(0, b.max.y - a.min.y, 0);
						rb.velocity = Vector2.zero;
						touching.Add((own, g));
						if (!contacts.Contains((own, g))) entered.Add((own, g));
					}
				}
			}
			contacts = touching;
			foreach (var (own, g) in entered)
			{
				if (!Live(own) || !Live(g)) continue;
				own.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = g }, SendMessageOptions.DontRequireReceiver);
				if (!Live(own) || !Live(g)) continue;
				g.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = own }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
