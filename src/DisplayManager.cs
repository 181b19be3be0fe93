using UnityEngine;

/// <summary>
/// Keeps the area the heroes move in and tests or crops points against an area on the XZ plane.
/// Reached through Managers.Display.
/// </summary>
public class DisplayManager : MonoBehaviour
{
	/// <summary>
	/// The area the heroes move in, set in the scene.
	/// </summary>
	public Area heroArea;

	/// <summary>
	/// The point with x and z clamped into the area's rectangle in the world; y is kept.
	/// </summary>
	public Vector3 CropPointToAreaXZ(Vector3 point, Area area)
	{
		Vector3 min;
		Vector3 max;
		GetBoundsXZ(area, out min, out max);
		return new Vector3(Mathf.Clamp(point.x, min.x, max.x), point.y, Mathf.Clamp(point.z, min.z, max.z));
	}

	/// <summary>
	/// Whether x and z lie in the area's rectangle in the world, edges included.
	/// </summary>
	public bool IsPointInAreaXZ(Vector3 point, Area area)
	{
		Vector3 min;
		Vector3 max;
		GetBoundsXZ(area, out min, out max);
		return point.x >= min.x && point.x <= max.x && point.z >= min.z && point.z <= max.z;
	}

	/// <summary>
	/// The smallest and largest x and z of the area's four corners in the world, which follow from
	/// the middles of its edges that Area gives: a corner is one edge's middle moved as far as the
	/// other edge's middle lies from the centre.
	/// </summary>
	private void GetBoundsXZ(Area area, out Vector3 min, out Vector3 max)
	{
		Vector3 left = area.GetLeftPoint();
		Vector3 right = area.GetRightPoint();
		Vector3 top = area.GetTopPoint();
		Vector3 bottom = area.GetBottomPoint();
		Vector3 middle = (left + right) / 2;
		Vector3[] corners = new Vector3[]
		{
			left + bottom - middle,
			right + bottom - middle,
			left + top - middle,
			right + top - middle
		};

		min = corners[0];
		max = corners[0];
		foreach (Vector3 corner in corners)
		{
			min.x = Mathf.Min(min.x, corner.x);
			min.z = Mathf.Min(min.z, corner.z);
			max.x = Mathf.Max(max.x, corner.x);
			max.z = Mathf.Max(max.z, corner.z);
		}
	}
}
