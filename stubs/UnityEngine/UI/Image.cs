// Stand-in for the Unity engine's UnityEngine.UI.Image: shows a sprite; it keeps the sprite and
// draws nothing.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField]
		private Sprite m_sprite;

		public Sprite sprite
		{
			get { return m_sprite; }
			set { m_sprite = value; }
		}
	}
}
