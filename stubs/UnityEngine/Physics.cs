// Stand-in for Unity's physics: axis-aligned box colliders whose overlaps send the trigger and collision
// messages (Engine.Step); no rigidbodies and no forces.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		internal Vector3 worldCenter
		{
			get
			{
				var scale = transform.lossyScale;
				return transform.position + new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
			}
		}

		internal Vector3 worldExtents
		{
			get
			{
				var scale = transform.lossyScale;
				return new Vector3(Mathf.Abs(size.x * scale.x) * 0.5f, Mathf.Abs(size.y * scale.y) * 0.5f, Mathf.Abs(size.z * scale.z) * 0.5f);
			}
		}

		// x and y only, for a point on the screen.
		internal bool Contains(Vector3 point)
		{
			Vector3 middle = worldCenter, extents = worldExtents;
			return Mathf.Abs(point.x - middle.x) <= extents.x && Mathf.Abs(point.y - middle.y) <= extents.y;
		}

		internal bool Overlaps(BoxCollider other)
		{
			Vector3 distance = worldCenter - other.worldCenter, reach = worldExtents + other.worldExtents;
			return Mathf.Abs(distance.x) < reach.x && Mathf.Abs(distance.y) < reach.y && Mathf.Abs(distance.z) < reach.z;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}
}
