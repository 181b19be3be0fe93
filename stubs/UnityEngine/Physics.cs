// Stand-in for Unity's physics: colliders and rigidbodies keep their values, Raycast hits box colliders in the scene;
// there is no solver.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;
		public bool isKinematic;
		public bool useGravity = true;

		/// <summary>An impulse on a body of unit mass (no solver moves it).</summary>
		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force;
		}

		/// <summary>Turning is not kept: no solver turns the body.</summary>
		public void AddTorque(Vector3 torque) { }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled box collider of an active object on the layers of the mask that the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Object o in Scene.FindAll(typeof(BoxCollider)))
			{
				BoxCollider box = (BoxCollider)o;
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				float d;
				if (HitsBox(ray, box, out d) && d <= distance && (!hit || d < hitInfo.distance))
				{
					hit = true;
					hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = box };
				}
			}
			return hit;
		}

		private static bool HitsBox(Ray ray, BoxCollider box, out float distance)
		{
			// In the box's own space the box is axis aligned: the slab method.
			Transform t = box.transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				near = System.Math.Max(near, t1);
				far = System.Math.Min(far, t2);
				if (near > far || far < 0f) return false;
			}
			float localT = near < 0f ? 0f : near;
			distance = Vector3.Distance(ray.origin, t.TransformPoint(o + d * localT));
			return true;
		}
	}
}
