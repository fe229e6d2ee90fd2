namespace Garveto
{
	/// <summary>
	/// パーティー
	/// </summary>
	public static class Party
	{
		// パーティーの最大人数
		public const int MAX_MEMBER = 4;
	}
}
