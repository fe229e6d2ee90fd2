namespace Garveto
{
	/// <summary>
	/// NPC character ids that BattleCommon's tables name; each constant holds its own name.
	/// </summary>
	public static class NpcCharaID
	{
		public const string NPC_JOULLER_MACHINE_L = "NPC_JOULLER_MACHINE_L";
		public const string NPC_JOULLER_MACHINE_R = "NPC_JOULLER_MACHINE_R";
	}
}
