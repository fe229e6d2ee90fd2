// Stand-in for the Unity engine's UnityEngine.UI.RawImage: shows a texture; it keeps the texture
// and draws nothing.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		[SerializeField]
		private Texture m_texture;

		public Texture texture
		{
			get { return m_texture; }
			set { m_texture = value; }
		}
	}
}
