// Stand-in for Unity's physics (Rigidbody, colliders, Collision, Physics queries): no simulation runs; bodies keep what is set on them, a host delivers collisions by calling the message with a Collision it builds; OverlapSphere and Raycast test colliders by their bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public enum RigidbodyInterpolation
	{
		None,
		Interpolate,
		Extrapolate
	}

	/// <summary>Moves take effect at once; forces change the velocity as one physics step would, and nothing integrates it.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool detectCollisions { get; set; } = true;
		public bool freezeRotation { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		public RigidbodyInterpolation interpolation { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
			{
				velocity += VelocityChange(force, mode);
			}
		}

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (!isKinematic)
			{
				// Divides by mass where Unity uses the body's inertia tensor.
				angularVelocity += VelocityChange(torque, mode);
			}
		}

		private Vector3 VelocityChange(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Impulse: return f / mass;
				case ForceMode.VelocityChange: return f;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				default: return f / mass * Time.fixedDeltaTime;
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>World-space box around the collider.</summary>
		public virtual Bounds bounds
		{
			// Capsules and any collider that does not override this get a zero-size box at the
			// transform's position, so Raycast and OverlapSphere treat them as a point, unlike
			// Unity, which uses their full shape.
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
					Vector3 w = transform.TransformPoint(corner);
					min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
					max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// <summary>Axis of the capsule: 0 x, 1 y, 2 z.</summary>
		public int direction { get; set; } = 1;
	}

	public class Joint : Component
	{
	}

	public class CharacterJoint : Joint
	{
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
		public Collider thisCollider { get; }
		public Collider otherCollider { get; }
	}

	/// <summary>What OnCollisionEnter receives; the host fills it in as the physics engine would.</summary>
	public class Collision
	{
		/// <summary>The other collider that was hit.</summary>
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Vector3 impulse { get; set; }

		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>Raycast and OverlapSphere test the enabled colliders of active objects by their axis-aligned bounds.</summary>
	public static class Physics
	{
		/// <summary>The nearest box entered within maxDistance; a ray starting inside a box does not hit it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			bool found = false;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Bounds b = c.bounds;
				float[] min = { b.min.x, b.min.y, b.min.z };
				float[] max = { b.max.x, b.max.y, b.max.z };
				float enter = float.MinValue, exit = float.MaxValue;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3; i++)
				{
					if (d[i] == 0f)
					{
						miss |= o[i] < min[i] || o[i] > max[i];
						continue;
					}
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					if (Mathf.Min(t1, t2) > enter)
					{
						enter = Mathf.Min(t1, t2);
						axis = i;
					}
					exit = Mathf.Min(exit, Mathf.Max(t1, t2));
				}
				if (miss || axis < 0 || enter < 0f || enter > exit || enter > nearest)
				{
					continue;
				}
				float side = d[axis] > 0f ? -1f : 1f;
				nearest = enter;
				found = true;
				hitInfo.point = ray.GetPoint(enter);
				hitInfo.normal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Bounds b = c.bounds;
				Vector3 min = b.min;
				Vector3 max = b.max;
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if ((nearest - position).sqrMagnitude <= radius * radius)
				{
					hits.Add(c);
				}
			}
			return hits.ToArray();
		}
	}
}
