// Stand-in for the Unity engine's RenderTexture: a render target that keeps its size and format;
// nothing is rendered into it.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		// A blank placeholder, as an asset of missing art is loaded.
		RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public static RenderTexture active { get; set; }

		public int depth { get; }
		public RenderTextureFormat format { get; }
		public int antiAliasing { get; set; } = 1;
		public bool enableRandomWrite { get; set; }
		public RenderBuffer colorBuffer { get { return new RenderBuffer(); } }
		public RenderBuffer depthBuffer { get { return new RenderBuffer(); } }

		bool m_created;

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temporary)
		{
			temporary.Release();
		}

		public bool Create()
		{
			m_created = true;
			return true;
		}

		public bool IsCreated()
		{
			return m_created;
		}

		public void Release()
		{
			m_created = false;
		}

		public void MarkRestoreExpected()
		{
		}
	}

	// A handle on a render target's colour or depth buffer.
	public struct RenderBuffer
	{
	}
}
