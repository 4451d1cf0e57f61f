// Stand-in for the engine (UnityEngine): colliders as axis-aligned boxes from the transform
// (rotation ignored), rays and sphere casts against them, and trigger/collision messages when
// two boxes start to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		public Bounds bounds { get { return WorldBox(LocalBox()); } }

		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }

		Bounds WorldBox(Bounds local)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 size = Vector3.Scale(local.size, scale);
			return new Bounds(transform.position + Vector3.Scale(local.center, scale), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		/// <summary>
		/// Only the mesh's bounding box is tested here, unlike Unity, which collides against the
		/// mesh's actual triangles, or its convex hull when the collider is marked convex.
		/// </summary>
		internal override Bounds LocalBox() { return sharedMesh != null ? sharedMesh.bounds : base.LocalBox(); }
	}

	public class Collision
	{
		internal Collider other;

		public Collider collider { get { return other; } }
		public Transform transform { get { return other.transform; } }
		public GameObject gameObject { get { return other.gameObject; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider c in Engine.Components<Collider>()) {
				if (c.enabled && c.gameObject.activeInHierarchy && ((1 << c.gameObject.layer) & layerMask) != 0) {
					yield return c;
				}
			}
		}

		/// <summary>Every box the ray, widened by radius, enters within maxDistance, nearest first; a ray starting inside a box does not hit it.</summary>
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) {
				return hits;
			}
			foreach (Collider c in Colliders(layerMask)) {
				Bounds box = c.bounds;
				// Growing the box by radius on every axis gives a sweep volume with square
				// corners. Near a box's edges, a sphere cast here can report a hit where Unity's
				// true sphere sweep would pass by.
				box.extents += new Vector3(radius, radius, radius);
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int axis = -1;
				bool missed = false;
				for (int i = 0; i < 3 && !missed; i++) {
					float o = origin[i], d = dir[i], low = box.min[i], high = box.max[i];
					if (Math.Abs(d) < 1e-8f) {
						missed = o < low || o > high;
						continue;
					}
					float t1 = (low - o) / d, t2 = (high - o) / d;
					if (t1 > t2) {
						float swap = t1; t1 = t2; t2 = swap;
					}
					if (t1 > enter) {
						enter = t1;
						axis = i;
					}
					exit = Math.Min(exit, t2);
					missed = enter > exit;
				}
				if (missed || axis < 0 || enter < 0 || enter > maxDistance) {
					continue;
				}
				Vector3 normal = Vector3.zero;
				normal[axis] = dir[axis] > 0 ? -1 : 1;
				hits.Add(new RaycastHit { point = origin + dir * enter - normal * radius, normal = normal, distance = enter, collider = c });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(origin, direction, 0, maxDistance, layerMask), out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(ray.origin, ray.direction, 0, maxDistance, layerMask), out hitInfo);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, 0, maxDistance, layerMask).ToArray();
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(ray.origin, ray.direction, radius, maxDistance, layerMask), out hitInfo);
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, radius, maxDistance, layerMask).ToArray();
		}

		static bool Receives(Collider c)
		{
			foreach (Component b in c.gameObject.components) {
				if (b is MonoBehaviour && (Engine.FindMethod(b.GetType(), "OnTriggerEnter") != null || Engine.FindMethod(b.GetType(), "OnCollisionEnter") != null)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>Colliders of different roots whose boxes start to overlap get OnTriggerEnter when either is a trigger, else OnCollisionEnter.</summary>
		internal static void Step()
		{
			// Unlike Unity, neither collider needs a Rigidbody here, and only the Enter messages
			// are sent, with no Stay or Exit messages afterwards.
			List<Collider> all = new List<Collider>(Colliders(~0));
			List<Collider> receiving = all.FindAll(Receives);
			HashSet<Collider> receivers = new HashSet<Collider>(receiving);
			HashSet<long> now = new HashSet<long>();
			List<Collider[]> started = new List<Collider[]>();
			foreach (Collider a in receiving) {
				Bounds boxA = a.bounds;
				foreach (Collider b in all) {
					if (a == b || a.transform.root == b.transform.root || (receivers.Contains(b) && a.GetInstanceID() > b.GetInstanceID())) {
						continue;
					}
					Bounds boxB = b.bounds;
					bool overlap = boxA.min.x < boxB.max.x && boxA.max.x > boxB.min.x && boxA.min.y < boxB.max.y && boxA.max.y > boxB.min.y && boxA.min.z < boxB.max.z && boxA.max.z > boxB.min.z;
					if (!overlap) {
						continue;
					}
					long key = Math.Min(a.GetInstanceID(), b.GetInstanceID()) * 100000000L + Math.Max(a.GetInstanceID(), b.GetInstanceID());
					now.Add(key);
					if (!Engine.touching.Contains(key)) {
						started.Add(new Collider[] { a, b });
					}
				}
			}
			Engine.touching.Clear();
			Engine.touching.UnionWith(now);
			foreach (Collider[] pair in started) {
				for (int i = 0; i < 2; i++) {
					Collider self = pair[i], other = pair[1 - i];
					if (self.destroyed || other.destroyed) {
						continue;
					}
					if (self.isTrigger || other.isTrigger) {
						self.gameObject.SendMessage("OnTriggerEnter", other);
					} else {
						self.gameObject.SendMessage("OnCollisionEnter", new Collision { other = other });
					}
				}
			}
		}
	}
}
