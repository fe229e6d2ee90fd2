namespace Garveto
{
	/// <summary>
	/// Voice group ids that BattleCommon's tables name; each constant holds its own name.
	/// </summary>
	public static class JobSystemVoice
	{
		public const string CP0089_WIN_01 = "CP0089_WIN_01";
	}
}
