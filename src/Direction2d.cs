namespace Garveto
{
	/// <summary>
	/// 画面上の上下左右
	/// </summary>
	public enum Direction2d
	{
		None,
		Up,
		Down,
		Left,
		Right,
	}
}
