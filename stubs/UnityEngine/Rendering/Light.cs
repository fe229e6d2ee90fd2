// Stand-in for the Unity engine's Light, light probes and lightmap settings: state only, nothing lit.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	// Baked probes; the stand-in scenes have none.
	public class LightProbes : Object
	{
		public int count { get { return 0; } }

		public static void GetInterpolatedProbe(Vector3 position, Renderer renderer, out SphericalHarmonicsL2 probe)
		{
			probe = new SphericalHarmonicsL2();
		}
	}

	public static class LightmapSettings
	{
		public static LightProbes lightProbes { get; set; }
	}
}
