namespace Garveto
{
	/// <summary>
	/// 難易度。Normal is 0, so a new config and a cancelled choice are Normal.
	/// </summary>
	public enum Difficulty
	{
		Normal,
		Easy,
		Hard,
	}
}
