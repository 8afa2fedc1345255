// Stand-in for UnityEngine.Physics: a plain box physics (raycasts, overlaps, gravity, push-out, contact and trigger messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
		static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity = defaultGravity;
		class Pair { public Collider a, b; public ContactPoint cp; public Vector3 rv; }
		static Dictionary<long, Pair> touching = new Dictionary<long, Pair>(), triggers = new Dictionary<long, Pair>();
		const float Skin = 0.001f;

		static Physics()
		{
			StandIn.OnReset += () => { gravity = defaultGravity; touching.Clear(); triggers.Clear(); };
		}

		// World axis-aligned box of a local box under t.
		internal static Bounds World(Transform t, Bounds b)
		{
			Vector3 c = t.TransformPoint(b.center), mn = c, mx = c, e = b.extents;
			if (e == Vector3.zero) return new Bounds(c, Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(b.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
				mn = Vector3.Min(mn, p);
				mx = Vector3.Max(mx, p);
			}
			Bounds r = new Bounds();
			r.SetMinMax(mn, mx);
			return r;
		}

		static List<Collider> Live()
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) l.Add(c);
			return l;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h;
			return Raycast(origin, direction, out h, distance, layerMask);
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h;
			return Raycast(ray.origin, ray.direction, out h, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}
		// Nearest box entered by the ray; boxes holding the origin are not hit, layer 2 never.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			bool got = false;
			foreach (Collider c in Live())
			{
				int layer = c.gameObject.layer;
				// Unity's default mask leaves out layer 2 too, but a mask that includes it there
				// does hit it; here layer 2 is skipped for every mask.
				if (layer == 2 || (layerMask & (1 << layer)) == 0) continue;
				Bounds b = c.bounds;
				float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
				int axis = -1;
				for (int i = 0; i < 3 && t0 <= t1; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f)
					{
						if (origin[i] < b.min[i] || origin[i] > b.max[i]) t0 = float.PositiveInfinity;
						continue;
					}
					float n = (b.min[i] - origin[i]) / d[i], f = (b.max[i] - origin[i]) / d[i];
					if (n > f) { float s = n; n = f; f = s; }
					if (n > t0) { t0 = n; axis = i; }
					t1 = Math.Min(t1, f);
				}
				if (t0 > t1 || t0 < 0 || axis < 0 || t0 > distance || (got && t0 >= hitInfo.distance)) continue;
				Vector3 nrm = Vector3.zero;
				nrm[axis] = d[axis] > 0 ? -1f : 1f;
				hitInfo = new RaycastHit { point = origin + d * t0, normal = nrm, distance = t0, collider = c };
				got = true;
			}
			return got;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				// The sphere is tested against each collider's world axis-aligned box, not against
				// its real shape as in Unity.
				if ((Vector3.Max(b.min, Vector3.Min(b.max, position)) - position).sqrMagnitude <= radius * radius) l.Add(c);
			}
			return l.ToArray();
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		// One fixed step: integrate free bodies, push them out of solid boxes, then send contact and trigger messages.
		internal static void Simulate(float dt)
		{
			List<Collider> all = Live();
			Bounds[] bs = new Bounds[all.Count];
			Rigidbody[] rbs = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++) rbs[i] = all[i].attachedRigidbody;
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				Vector3 acc = rb.acc, dv = rb.dv;
				rb.acc = rb.dv = Vector3.zero;
				if (rb.isKinematic) continue;
				Vector3 v = rb.velocity + dv + (acc + (rb.useGravity ? gravity : Vector3.zero)) * dt;
				rb.velocity = v * Mathf.Clamp01(1f - rb.drag * dt);
				// Only position is integrated: unlike Unity, rotation never changes, and mass
				// plays no part in the push-out below.
				rb.transform.position += rb.velocity * dt;
			}
			for (int i = 0; i < all.Count; i++) bs[i] = all[i].bounds;

			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			for (int i = 0; i < all.Count; i++)
			{
				Rigidbody rb = rbs[i];
				if (rb == null || rb.isKinematic || all[i].isTrigger) continue;
				for (int j = 0; j < all.Count; j++)
				{
					if (all[j].isTrigger || rbs[j] == rb) continue;
					Bounds a = bs[i], b = bs[j];
					int axis = -1;
					float depth = float.PositiveInfinity;
					for (int k = 0; k < 3; k++)
					{
						float o = Math.Min(a.max[k], b.max[k]) - Math.Max(a.min[k], b.min[k]);
						if (o < depth) { depth = o; axis = k; }
					}
					long key = Key(all[i], all[j]);
					if (depth < -Skin || now.ContainsKey(key)) continue;
					Vector3 n = Vector3.zero;
					n[axis] = a.center[axis] >= b.center[axis] ? 1f : -1f;
					Vector3 rv = rb.velocity - (rbs[j] != null ? rbs[j].velocity : Vector3.zero);
					if (depth > 0)
					{
						rb.transform.position += n * depth;
						for (int m = 0; m < all.Count; m++) if (rbs[m] == rb) bs[m] = all[m].bounds;
					}
					float into = Vector3.Dot(rb.velocity, n);
					if (into < 0) rb.velocity -= n * into;
					Vector3 p = Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max);
					p *= 0.5f;
					p[axis] = n[axis] > 0 ? b.max[axis] : b.min[axis];
					now[key] = new Pair { a = all[i], b = all[j], rv = rv, cp = new ContactPoint { point = p, normal = n, thisCollider = all[i], otherCollider = all[j] } };
				}
			}

			Dictionary<long, Pair> trig = new Dictionary<long, Pair>();
			for (int i = 0; i < all.Count; i++)
			{
				if (rbs[i] == null) continue;
				for (int j = 0; j < all.Count; j++)
				{
					if (i == j || (!all[i].isTrigger && !all[j].isTrigger) || rbs[i] == rbs[j]) continue;
					long key = Key(all[i], all[j]);
					if (!trig.ContainsKey(key) && bs[i].Intersects(bs[j])) trig[key] = new Pair { a = all[i], b = all[j] };
				}
			}

			HashSet<Collider> alive = new HashSet<Collider>(all);
			Dispatch(touching, now, alive, "OnCollision", true);
			touching = now;
			Dispatch(triggers, trig, alive, "OnTrigger", false);
			triggers = trig;
		}

		static void Dispatch(Dictionary<long, Pair> prev, Dictionary<long, Pair> now, HashSet<Collider> alive, string msg, bool collision)
		{
			foreach (KeyValuePair<long, Pair> e in now) Send(e.Value, msg + (prev.ContainsKey(e.Key) ? "Stay" : "Enter"), collision, true);
			foreach (KeyValuePair<long, Pair> e in prev)
				if (!now.ContainsKey(e.Key) && alive.Contains(e.Value.a) && alive.Contains(e.Value.b)) Send(e.Value, msg + "Exit", collision, false);
		}

		static void Send(Pair p, string msg, bool collision, bool contact)
		{
			for (int side = 0; side < 2; side++)
			{
				Collider self = side == 0 ? p.a : p.b, other = side == 0 ? p.b : p.a;
				object arg = other;
				if (collision)
				{
					Collision c = new Collision { collider = other, rigidbody = other.attachedRigidbody, relativeVelocity = side == 0 ? p.rv : -p.rv };
					if (contact) c.contacts = new[] { new ContactPoint { point = p.cp.point, normal = side == 0 ? p.cp.normal : -p.cp.normal, thisCollider = self, otherCollider = other } };
					arg = c;
				}
				GameObject g = self.gameObject;
				g.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
				Rigidbody rb = self.attachedRigidbody;
				if (rb != null && rb.gameObject != g) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
