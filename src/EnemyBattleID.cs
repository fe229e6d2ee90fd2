namespace Garveto
{
	/// <summary>
	/// Battle enemy ids that BattleCommon's tables name; each constant holds its own name.
	/// </summary>
	public static class EnemyBattleID
	{
		public const string EB_WLK_01 = "EB_WLK_01";
	}
}
