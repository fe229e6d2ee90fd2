// Stand-in for the Unity engine's navigation mesh queries. No mesh is baked, so the world is open
// ground of the first area ("Walkable") everywhere: rays are never blocked, they meet the ground at
// height 0, and every point lies on the mesh. Area names are the project's navigation settings (NavMeshAreaName.names).
using System;

namespace UnityEngine.AI
{
	public static class NavMesh
	{
		public const int AllAreas = -1;
		const int GroundMask = 1;
		static readonly float[] s_areaCosts = Array.ConvertAll(new float[32], cost => 1f);

		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			// A ray that stays above or below the ground meets none, and its hit lies at infinity.
			float low = Mathf.Min(sourcePosition.y, targetPosition.y);
			float high = Mathf.Max(sourcePosition.y, targetPosition.y);
			if (low > 0f || high < 0f)
			{
				float infinity = float.PositiveInfinity;
				hit = new NavMeshHit { position = new Vector3(infinity, infinity, infinity) };
				return false;
			}
			float t = high > low ? sourcePosition.y / (sourcePosition.y - targetPosition.y) : 0f;
			hit = Ground(Vector3.Lerp(sourcePosition, targetPosition, t));
			return false;
		}

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = Ground(sourcePosition);
			return true;
		}

		// On open ground the path is the straight line between the two points.
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		internal static NavMeshHit Ground(Vector3 position)
		{
			return new NavMeshHit { position = position, mask = GroundMask };
		}

		public static int GetAreaFromName(string areaName)
		{
			return string.IsNullOrEmpty(areaName) ? -1 : Array.IndexOf(NavMeshAreaName.names, areaName);
		}

		public static float GetAreaCost(int areaIndex)
		{
			return s_areaCosts[areaIndex];
		}

		public static void SetAreaCost(int areaIndex, float cost)
		{
			s_areaCosts[areaIndex] = cost;
		}

		public static NavMeshTriangulation CalculateTriangulation()
		{
			return new NavMeshTriangulation { vertices = new Vector3[0], indices = new int[0] };
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public int mask { get; set; }
	}

	public struct NavMeshTriangulation
	{
		public Vector3[] vertices;
		public int[] indices;
	}

	public class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
		public NavMeshPathStatus status { get; internal set; }
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
}
