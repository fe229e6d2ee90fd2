// Stand-in for the Unity engine's UnityEngine.Rendering namespace: command buffers record nothing
// to draw; the enums carry the values the game stores.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }

	public enum LightProbeUsage { Off, BlendProbes }

	public enum ReflectionProbeUsage { Off, BlendProbes }

	public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }

	public enum StencilOp { Keep, Zero, Replace }

	public enum BuiltinRenderTextureType { CameraTarget = 2 }

	public enum CameraEvent { BeforeForwardOpaque = 2, AfterForwardOpaque = 3 }

	// A render target: a built-in one or a texture.
	public struct RenderTargetIdentifier
	{
		public static implicit operator RenderTargetIdentifier(BuiltinRenderTextureType type)
		{
			return new RenderTargetIdentifier();
		}

		public static implicit operator RenderTargetIdentifier(Texture texture)
		{
			return new RenderTargetIdentifier();
		}
	}

	public class CommandBuffer
	{
		public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat, int pass = -1)
		{
		}

		public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int submeshIndex, int shaderPass)
		{
		}

		public void Clear()
		{
		}

		public void Release()
		{
		}
	}

	// Light probe lighting as spherical-harmonic coefficients, nine for each colour channel.
	public struct SphericalHarmonicsL2
	{
		public float this[int rgb, int coefficient]
		{
			get { return 0f; }
		}
	}
}
