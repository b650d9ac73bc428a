// Stand-in for the Unity engine (UnityEngine): box colliders, rays, overlaps and a plain Rigidbody.
// Boxes are axis-aligned around their transform's position; nothing is simulated beyond velocity and gravity.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		internal virtual bool Overlaps(Collider other) { return false; }
	}

	public class CharacterController : Collider { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		Vector3 Min { get { return transform.position - size / 2; } }
		Vector3 Max { get { return transform.position + size / 2; } }

		internal Vector3 ClosestPoint(Vector3 p)
		{
			return new Vector3(Math.Clamp(p.x, Min.x, Max.x), Math.Clamp(p.y, Min.y, Max.y), Math.Clamp(p.z, Min.z, Max.z));
		}

		internal override bool Overlaps(Collider other)
		{
			BoxCollider b = other as BoxCollider;
			return b != null && Min.x <= b.Max.x && b.Min.x <= Max.x && Min.y <= b.Max.y && b.Min.y <= Max.y && Min.z <= b.Max.z && b.Min.z <= Max.z;
		}

		/// <summary>Distance along the ray to where it enters the box, or -1; a ray starting inside is no hit.</summary>
		internal float Enter(Ray ray)
		{
			if (ClosestPoint(ray.origin) == ray.origin) return -1;
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { Min.x, Min.y, Min.z }, hi = { Max.x, Max.y, Max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; direction.Normalize(); this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		static BoxCollider[] Boxes()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled).ToArray();
		}

		/// <summary>The nearest box the ray enters within its reach.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			Ray ray = new Ray(origin, direction);
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (BoxCollider box in Boxes())
			{
				float t = box.Enter(ray);
				if (t >= 0 && t <= best)
				{
					best = t;
					hitInfo.collider = box;
					hitInfo.point = origin + ray.direction * t;
				}
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Boxes().Where(b => Vector3.Distance(b.ClosestPoint(position), position) <= radius).ToArray();
		}
	}

	public enum RigidbodyConstraints { None, FreezeRotation }

	/// <summary>AddForce works as a force over one physics step; each step moves the body by its velocity, with gravity if used.</summary>
	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1;
		public Vector3 velocity;

		public void AddForce(Vector3 force) { velocity += force * (Engine.frameTime / mass); }

		internal override void Step(float deltaTime)
		{
			if (isKinematic) return;
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * deltaTime;
			transform.position += velocity * deltaTime;
		}
	}
}
