// Stand-in for the Unity engine's RectTransformUtility: screen and rectangle conversions, with the
// real maths. With no camera, screen space is world space, as for an overlay canvas.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null)
			{
				return new Vector2(worldPoint.x, worldPoint.y);
			}
			return cam.WorldToScreenPoint(worldPoint);
		}

		// Casts the screen point into the rectangle's plane and returns the hit in its local space;
		// false when the ray runs beside the plane.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 near = new Vector3(screenPoint.x, screenPoint.y, 0f);
			Vector3 far = near + Vector3.forward;
			if (cam != null)
			{
				near = cam.ScreenToWorldPoint(near);
				far = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f));
			}
			Vector3 direction = far - near;
			Vector3 normal = rect.rotation * Vector3.back;
			float facing = Vector3.Dot(direction, normal);
			if (Mathf.Approximately(facing, 0f))
			{
				return false;
			}
			float distance = Vector3.Dot(rect.position - near, normal) / facing;
			localPoint = rect.InverseTransformPoint(near + direction * distance);
			return true;
		}
	}
}
