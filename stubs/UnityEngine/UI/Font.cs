// Stand-in for the Unity engine's Font: a font asset with no glyph table; it is taken to hold every
// printable character.
namespace UnityEngine
{
	public class Font : Object
	{
		public bool HasCharacter(char c)
		{
			return !char.IsControl(c);
		}
	}
}
