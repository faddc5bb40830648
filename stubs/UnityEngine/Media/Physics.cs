// Stand-in for UnityEngine's physics (Physics, Ray, RaycastHit, colliders, Collision2D): no physics world, so casts hit nothing.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 o, d;

		public Ray(Vector3 origin, Vector3 direction)
		{
			o = origin;
			d = direction.normalized;
		}

		public Vector3 origin { get => o; set => o = value; }
		public Vector3 direction { get => d; set => d = value.normalized; }

		public Vector3 GetPoint(float distance)
		{
			return o + d * distance;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	/// <summary>
	/// Every cast in this stub reports no hit and an empty RaycastHit, unlike Unity, which tests
	/// the colliders in the scene.
	/// </summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			return new RaycastHit[0];
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class MeshCollider : Collider
	{
		public bool convex { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
	}
}
