namespace Garveto
{
	/// <summary>
	/// Sound effect ids that BattleCommon's tables name; each constant holds its own name.
	/// </summary>
	public static class SoundSePath
	{
		public const string BATTLE_LOOP_01_SE_PATH = "BATTLE_LOOP_01_SE_PATH";
		public const string BATTLE_LOOP_02_SE_PATH = "BATTLE_LOOP_02_SE_PATH";
		public const string BATTLE_LOOP_03_SE_PATH = "BATTLE_LOOP_03_SE_PATH";
		public const string BATTLE_LOOP_04_SE_PATH = "BATTLE_LOOP_04_SE_PATH";
		public const string BATTLE_LOOP_05_SE_PATH = "BATTLE_LOOP_05_SE_PATH";
	}
}
