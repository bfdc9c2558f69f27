// Stand-in for the Unity engine, written from what src/ calls: box colliders, line casts and triggers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider2D : Component {
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size;

		public Bounds bounds {
			get { return new Bounds { center = transform.position + offset, size = size }; }
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit) {
			return hit.collider != null;
		}
	}

	public static class Physics2D {
		public const int DefaultRaycastLayers = ~(1 << 2);
		private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		/// <summary>
		/// The nearest box on the mask's layers that the segment touches; a start inside a box hits it.
		/// </summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) {
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = 2;
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>()) {
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Bounds b = box.bounds;
				float enter = 0, leave = 1;
				if (Clip(start.x, end.x, b.center.x, b.size.x, ref enter, ref leave) && Clip(start.y, end.y, b.center.y, b.size.y, ref enter, ref leave) && enter < nearest) {
					nearest = enter;
					hit.collider = box;
				}
			}
			return hit;
		}

		private static bool Clip(float from, float to, float center, float size, ref float enter, ref float leave) {
			float low = center - size / 2, high = center + size / 2, d = to - from;
			if (d == 0) return from >= low && from <= high;
			float t0 = (low - from) / d, t1 = (high - from) / d;
			enter = Mathf.Max(enter, Mathf.Min(t0, t1));
			leave = Mathf.Min(leave, Mathf.Max(t0, t1));
			return enter <= leave;
		}

		/// <summary>
		/// Sends OnTriggerEnter2D to both objects when a trigger box begins to overlap another box.
		/// </summary>
		internal static void Triggers() {
			BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D>();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					BoxCollider2D a = boxes[i], b = boxes[j];
					// Unlike Unity, no Rigidbody2D is needed and the layers are not checked
					// against each other; only OnTriggerEnter2D is ever sent, never the Stay or
					// Exit messages.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Send(a, b);
					Send(b, a);
				}
			}
			touching = now;
		}

		private static void Send(Collider2D to, Collider2D other) {
			foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList()) {
				if (behaviour.alive) Engine.Message(behaviour, "OnTriggerEnter2D", other);
			}
		}
	}
}
