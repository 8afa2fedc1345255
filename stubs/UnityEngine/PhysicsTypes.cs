// Stand-in for Unity's physics components and records: colliders (world-space boxes), Rigidbody, hits, collisions.
using System.Collections;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		internal virtual Bounds Local() { return new Bounds(); }
		public Bounds bounds { get { return Physics.World(transform, Local()); } }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds Local() { return new Bounds(center, size); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		/// <summary>
		/// The mesh's bounding box collides here, where Unity tests against the mesh itself.
		/// </summary>
		internal override Bounds Local() { return sharedMesh != null ? sharedMesh.bounds : new Bounds(); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f, drag;
		public bool isKinematic, useGravity = true;
		[System.NonSerialized] internal Vector3 acc, dv;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// The transform moves at once here; in Unity the body is moved during the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force) acc += f / mass;
			else if (mode == ForceMode.Acceleration) acc += f;
			else if (mode == ForceMode.Impulse) dv += f / mass;
			else dv += f;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision : IEnumerable
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public IEnumerator GetEnumerator() { return contacts.GetEnumerator(); }
	}
}
