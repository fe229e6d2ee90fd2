// Stand-in for the Unity engine's NavMeshObstacle and OffMeshLink: their settings, kept; the
// stand-in NavMesh carves nothing.
namespace UnityEngine.AI
{
	public class NavMeshObstacle : Behaviour
	{
		public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 1f;
		public bool carving { get; set; }
		public bool carveOnlyStationary { get; set; } = true;
	}

	public enum NavMeshObstacleShape { Capsule, Box }

	public class OffMeshLink : Behaviour
	{
		public Transform startTransform { get; set; }
		public Transform endTransform { get; set; }
		public bool biDirectional { get; set; } = true;
		public int area { get; set; }
	}
}
