// Stand-in for the Unity engine (UnityEngine): colliders and 2D trigger events. No forces, no gravity: each
// frame the active, enabled 2D colliders that overlap in world space (axis-aligned) get OnTriggerEnter2D,
// OnTriggerStay2D and OnTriggerExit2D on both objects. As in Unity, a collider that is turned off leaves its
// contacts (exit), so when it is turned on again it enters anew, even within the same frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour { }

	public class Collider2D : Behaviour
	{
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static HashSet<Collider2D> turnedOff = new HashSet<Collider2D>();
		public Vector2 offset { get; set; }
		internal virtual Vector2 extents { get { return Vector2.zero; } }
		internal virtual float round { get { return 0; } }

		Vector3 center { get { Vector3 s = transform.lossyScale; return transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0); } }
		public Bounds bounds { get { Vector2 e = extents; return new Bounds(center, new Vector3(2 * (e.x + round), 2 * (e.y + round), 0)); } }

		// d: the distance between the centres; h: the sum of the half sizes; r: the sum of the radii.
		static bool Overlap(Vector3 d, Vector2 h, float r)
		{
			if (r == 0) return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y;
			float ex = Math.Max(0, Math.Abs(d.x) - h.x), ey = Math.Max(0, Math.Abs(d.y) - h.y);
			return ex * ex + ey * ey < r * r;
		}

		// Each collider's place is taken once a step; sorted by their left edges, only colliders that meet
		// along x are compared.
		internal static void StepTriggers()
		{
			var all = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled)
				.Select((c, i) => (c, i, at: c.center, e: c.extents, r: c.round)).OrderBy(s => s.at.x - s.e.x - s.r).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count && all[j].at.x - all[j].e.x - all[j].r < all[i].at.x + all[i].e.x + all[i].r; j++)
				{
					var (a, b) = all[i].i < all[j].i ? (all[i], all[j]) : (all[j], all[i]);
					if (a.c.gameObject != b.c.gameObject && Overlap(a.at - b.at, new Vector2(a.e.x + b.e.x, a.e.y + b.e.y), a.r + b.r)) now.Add((a.c, b.c));
				}
			HashSet<(Collider2D, Collider2D)> before = touching;
			touching = now;
			foreach (var p in before.Where(p => turnedOff.Contains(p.Item1) || turnedOff.Contains(p.Item2)).ToList())
			{
				before.Remove(p);
				Tell(p, "OnTriggerExit2D");
			}
			turnedOff.Clear();
			foreach (var p in now) Tell(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in before) if (!now.Contains(p)) Tell(p, "OnTriggerExit2D");
		}

		static void Tell((Collider2D a, Collider2D b) p, string message)
		{
			if (p.a.gameObject) p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
			if (p.b.gameObject) p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		internal override Vector2 extents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override float round { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
	}
}
