// Stand-in for the Unity engine (UnityEngine): colliders and 2D trigger events. No forces, no gravity: each
// frame the active, enabled 2D colliders that overlap in world space (axis-aligned) get OnTriggerEnter2D,
// OnTriggerStay2D and OnTriggerExit2D on both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour { }

	public class Collider2D : Behaviour
	{
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		public Vector2 offset { get; set; }
		internal virtual Vector2 extents { get { return Vector2.zero; } }
		internal virtual float round { get { return 0; } }

		Vector3 center { get { Vector3 s = transform.lossyScale; return transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0); } }
		public Bounds bounds { get { Vector2 e = extents; return new Bounds(center, new Vector3(2 * (e.x + round), 2 * (e.y + round), 0)); } }

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector3 d = a.center - b.center;
			float hx = a.extents.x + b.extents.x, hy = a.extents.y + b.extents.y, r = a.round + b.round;
			if (r == 0) return Math.Abs(d.x) < hx && Math.Abs(d.y) < hy;
			float ex = Math.Max(0, Math.Abs(d.x) - hx), ey = Math.Max(0, Math.Abs(d.y) - hy);
			return ex * ex + ey * ey < r * r;
		}

		internal static void StepTriggers()
		{
			List<Collider2D> all = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if (all[i].gameObject != all[j].gameObject && Overlap(all[i], all[j])) now.Add((all[i], all[j]));
			HashSet<(Collider2D, Collider2D)> before = touching;
			touching = now;
			foreach (var p in now) Tell(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in before) if (!now.Contains(p)) Tell(p, "OnTriggerExit2D");
		}

		static void Tell((Collider2D a, Collider2D b) p, string message)
		{
			if (p.a.gameObject) Engine.Send(new[] { p.a.gameObject }, message, p.b, SendMessageOptions.DontRequireReceiver);
			if (p.b.gameObject) Engine.Send(new[] { p.b.gameObject }, message, p.a, SendMessageOptions.DontRequireReceiver);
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
