// Stand-in for the Unity engine's Sprite: a rectangle of a texture (a blank one for missing art);
// nothing is drawn.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Rect rect { get; set; }
		public Texture2D texture { get; set; } = Texture2D.blackTexture;
	}
}
