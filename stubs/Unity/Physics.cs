// Stand-in for the game engine: colliders with ray casts, terrain data, Physics.Raycast, Rigidbody.
using System;
using System.Linq;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public float staticFriction = 0.6f;
		public float dynamicFriction = 0.6f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	/// <summary>What a collision event hands the scripts; hosts build it and send it with SendMessage.</summary>
	public class Collision
	{
		public Collider collider;

		public Collision(Collider collider = null) { this.collider = collider; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public PhysicMaterial material { get; set; } = new PhysicMaterial();

		/// <summary>The nearest point where the ray enters this collider within maxDistance; a ray
		/// starting inside finds nothing.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			if (!Hit(ray, maxDistance, out float t) || t > maxDistance) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = this };
			return true;
		}

		internal virtual bool Hit(Ray ray, float maxDistance, out float t) { t = 0; return false; }

		internal static bool HitSphere(Ray ray, Vector3 center, float radius, out float t)
		{
			var oc = ray.origin - center;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - radius * radius, disc = b * b - c;
			t = disc < 0 ? -1 : -b - Mathf.Sqrt(disc);
			return t >= 0;
		}

		internal float ScaleMax => Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y), Mathf.Abs(transform.lossyScale.z));
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Hit(Ray ray, float maxDistance, out float t) =>
			HitSphere(ray, transform.TransformPoint(center), radius * ScaleMax, out t);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		/// <summary>The axis the capsule runs along: 0 X, 1 Y, 2 Z.</summary>
		public int direction = 1;

		internal override bool Hit(Ray ray, float maxDistance, out float t)
		{
			var local = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			var axis = transform.TransformDirection(local).normalized;
			float r = radius * ScaleMax, half = Mathf.Max(0, height * ScaleMax / 2 - r);
			var mid = transform.TransformPoint(center);
			var a = mid - axis * half;
			t = float.MaxValue;
			foreach (var end in new[] { a, mid + axis * half })
				if (HitSphere(ray, end, r, out float te) && te < t) t = te;
			// the side: the ray against the infinite cylinder, kept where it falls between the ends
			var oc = ray.origin - a;
			var dp = ray.direction - axis * Vector3.Dot(ray.direction, axis);
			var op = oc - axis * Vector3.Dot(oc, axis);
			float qa = dp.sqrMagnitude, qb = Vector3.Dot(op, dp), qc = op.sqrMagnitude - r * r, disc = qb * qb - qa * qc;
			if (qa > 1e-9f && disc >= 0)
			{
				float ts = (-qb - Mathf.Sqrt(disc)) / qa;
				float along = Vector3.Dot(ray.GetPoint(ts) - a, axis);
				if (ts >= 0 && along >= 0 && along <= 2 * half && ts < t) t = ts;
			}
			return t < float.MaxValue;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Hit(Ray ray, float maxDistance, out float t)
		{
			// in the box's own space, where the same ray parameter gives the same world point
			var o = transform.InverseTransformPoint(ray.origin);
			var d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = center - size / 2, max = center + size / 2;
			float tmin = float.MinValue, tmax = float.MaxValue;
			bool crossed = false;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) { t = 0; return false; } continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); crossed = true; }
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			t = tmin;
			return crossed && tmin >= 0 && tmin <= tmax;
		}
	}

	/// <summary>Heights on a square grid of heightmapResolution points over size.x by size.z,
	/// each 0..1 of size.y, from the terrain's corner at its transform position.</summary>
	public class TerrainData : Object
	{
		float[,] heights = new float[33, 33];

		public Vector3 size = new Vector3(1000, 600, 1000);

		public int heightmapResolution
		{
			get => heights.GetLength(0);
			set => heights = new float[value, value];
		}

		/// <summary>Sets heights[y, x] from the grid point (xBase, yBase) on.</summary>
		public void SetHeights(int xBase, int yBase, float[,] values)
		{
			for (int y = 0; y < values.GetLength(0); y++)
				for (int x = 0; x < values.GetLength(1); x++)
					heights[yBase + y, xBase + x] = values[y, x];
		}

		/// <summary>The height above the corner at (x, y), both 0..1 across the terrain.</summary>
		public float GetInterpolatedHeight(float x, float y)
		{
			int n = heightmapResolution - 1;
			float gx = Mathf.Clamp01(x) * n, gy = Mathf.Clamp01(y) * n;
			int ix = Math.Min((int)gx, n - 1), iy = Math.Min((int)gy, n - 1);
			float fx = gx - ix, fy = gy - iy;
			float h = heights[iy, ix] * (1 - fx) * (1 - fy) + heights[iy, ix + 1] * fx * (1 - fy)
				+ heights[iy + 1, ix] * (1 - fx) * fy + heights[iy + 1, ix + 1] * fx * fy;
			return h * size.y;
		}

		public Vector3 GetInterpolatedNormal(float x, float y)
		{
			float e = 0.5f / (heightmapResolution - 1);
			float dx = (GetInterpolatedHeight(x + e, y) - GetInterpolatedHeight(x - e, y)) / (2 * e * size.x);
			float dz = (GetInterpolatedHeight(x, y + e) - GetInterpolatedHeight(x, y - e)) / (2 * e * size.z);
			return new Vector3(-dx, 1, -dz).normalized;
		}
	}

	public class TerrainCollider : Collider
	{
		public TerrainData terrainData;

		/// <summary>Where the ray crosses the height surface, from above or from below.</summary>
		internal override bool Hit(Ray ray, float maxDistance, out float t)
		{
			t = 0;
			if (terrainData == null) return false;
			var corner = transform.position;
			var s = terrainData.size;
			// the part of the ray over the terrain's box
			float t0 = 0, t1 = maxDistance;
			var lo = corner - new Vector3(0, 0.001f, 0);
			var hi = corner + s + new Vector3(0, 0.001f, 0);
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z, d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(d) < 1e-9f) { if (o < l || o > h) return false; continue; }
				float a = (l - o) / d, b = (h - o) / d;
				t0 = Math.Max(t0, Math.Min(a, b));
				t1 = Math.Min(t1, Math.Max(a, b));
			}
			if (t0 > t1) return false;
			Func<float, float> above = u => { var p = ray.GetPoint(u); return p.y - corner.y - terrainData.GetInterpolatedHeight((p.x - corner.x) / s.x, (p.z - corner.z) / s.z); };
			float step = Math.Min(s.x, s.z) / (terrainData.heightmapResolution - 1) / 4;
			float prev = t0, fPrev = above(t0);
			for (float u = t0; ; u = Math.Min(u + step, t1))
			{
				float f = above(u);
				if (f == 0 || Math.Sign(f) != Math.Sign(fPrev))
				{
					float a = prev, b = u;
					for (int k = 0; k < 30; k++) { float m = (a + b) / 2; if (Math.Sign(above(m)) == Math.Sign(fPrev)) a = m; else b = m; }
					t = f == 0 && u == prev ? u : b;
					return true;
				}
				if (u >= t1) return false;
				prev = u; fPrev = f;
			}
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		/// <summary>The nearest hit among the scene's enabled colliders on the layers in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			bool found = false;
			foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				if (c.Raycast(ray, out var h, maxDistance) && (!found || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}
}
