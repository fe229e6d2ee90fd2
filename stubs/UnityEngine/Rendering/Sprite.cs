// Stand-in for the Unity engine's Sprite: a rectangle of a texture; nothing is drawn. A blank
// sprite (missing art) has a blank texture, as every sprite of the engine has one.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Rect rect { get; set; }
		public Texture2D texture { get; set; } = new Texture2D(1, 1, TextureFormat.RGBA32, false);
	}
}
