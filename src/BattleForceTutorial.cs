namespace Garveto
{
	/// <summary>
	/// The tutorial a battle is forced into, chosen by its encounter group (BattleCommon.FORCE_TUTORIAL_DIC).
	/// </summary>
	public enum BattleForceTutorial
	{
		None,
		Tutorial1,
		Tutorial2,
		animation_speed,
		operation_help,
		setsuna_help,
		longpress_help,
	}
}
