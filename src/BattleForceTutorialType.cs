namespace Garveto
{
	/// <summary>
	/// Names of the help tutorials, whose text forms the keys of BattleCommon.FORCE_TUTORIAL_DIC.
	/// </summary>
	public enum BattleForceTutorialType
	{
		animation_speed,
		operation_help,
		setsuna_help,
		longpress_help,
	}
}
