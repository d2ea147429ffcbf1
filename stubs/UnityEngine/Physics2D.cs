// Stand-in for the Unity engine: plain 2D physics. Colliders are axis-aligned boxes (from
// transform.position + offset, scaled by the lossy scale; rotation ignored); bodies move by their
// velocity at each fixed step (kinematic ones too, which ignore forces and drag); OnTriggerEnter2D and
// OnTriggerStay2D go out when two colliders, one a trigger and at least one with a body, begin and keep
// overlapping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public struct LayerMask
	{
		// Unity's built-in layers, then the game's own from 8 on.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Attack", "Hazard", "Player", "Enemy" };

		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		protected virtual Vector2 LocalExtents(Vector3 scale) { return Vector2.zero; }

		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale, p = transform.position;
				Vector2 e = LocalExtents(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z), new Vector3(e.x * 2f, e.y * 2f, 0f));
			}
		}

		// The body on this object or the nearest parent, as in Unity.
		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D b = t.GetComponent<Rigidbody2D>();
					if (b != null) return b;
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		protected override Vector2 LocalExtents(Vector3 s) { return new Vector2(size.x * s.x, size.y * s.y) * 0.5f; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		protected override Vector2 LocalExtents(Vector3 s) { float r = radius * Math.Max(s.x, s.y); return new Vector2(r, r); }
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float mass = 1f;
		public float drag;
		Vector2? moveTo;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		// Takes effect at the next fixed step, as in Unity.
		public void MovePosition(Vector2 target) { moveTo = target; }

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (isKinematic) return;
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}

		internal void Step(float dt)
		{
			if (moveTo.HasValue) { position = moveTo.Value; moveTo = null; return; }
			if (!isKinematic) velocity *= 1f / (1f + dt * drag);
			position += velocity * dt;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static Collider2D[] Live()
		{
			return Array.FindAll(Object.FindObjectsOfType<Collider2D>(), c => c.enabled);
		}

		// The first collider along the ray (a collider holding the origin is hit at once); triggers count.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~(1 << 2))
		{
			RaycastHit2D best = new RaycastHit2D();
			Vector2 d = direction.normalized;
			float bestT = distance;
			foreach (Collider2D c in Live()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float t0 = 0f, t1 = bestT;
				if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref t0, ref t1)) continue;
				if (best.collider != null && t0 >= bestT) continue;
				bestT = t0;
				best = new RaycastHit2D { collider = c, point = origin + d * t0, distance = t0 };
			}
			return best;
		}

		static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
		{
			if (d == 0f) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			if (a > b) { float x = a; a = b; b = x; }
			t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
			return t0 <= t1;
		}

		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		// The project's layer collision matrix: pairs of layers whose colliders never touch.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
			else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
		}

		// Called by the engine loop after FixedUpdate at each fixed step.
		internal static void FixedStep(float dt)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(dt);

			Collider2D[] all = Live();
			Bounds[] bounds = Array.ConvertAll(all, c => c.bounds);
			Rigidbody2D[] bodies = Array.ConvertAll(all, c => c.attachedRigidbody);
			var now = new HashSet<(Collider2D, Collider2D)>();
			var pairs = new List<(Collider2D, Collider2D, bool)>();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					// Unity reports contacts only where a trigger is involved here and at least one side has a body.
					if (!all[i].isTrigger && !all[j].isTrigger) continue;
					if (bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j]) continue;
					if (ignored.Contains((all[i].gameObject.layer, all[j].gameObject.layer))) continue;
					Bounds a = bounds[i], b = bounds[j];
					if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y) continue;
					var key = (all[i], all[j]);
					now.Add(key);
					pairs.Add((all[i], all[j], !touching.Contains(key) && !touching.Contains((all[j], all[i]))));
				}
			}
			touching = now;
			foreach (var p in pairs) {
				string message = p.Item3 ? "OnTriggerEnter2D" : "OnTriggerStay2D";
				Send(p.Item1, p.Item2, message);
				Send(p.Item2, p.Item1, message);
			}
		}

		// To the collider's object, and to its body's object when that is another one.
		static void Send(Collider2D self, Collider2D other, string message)
		{
			if (self == null || other == null) return;
			Rigidbody2D body = self.attachedRigidbody;
			GameObject go = self.gameObject;
			go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		internal static void ResetAll() { touching.Clear(); ignored.Clear(); }
	}
}
