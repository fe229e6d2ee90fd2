namespace Garveto
{
	/// <summary>
	/// The kind of action a battle character takes: the command chosen, or Reserve for an enemy
	/// whose action is decided when its turn comes, and Skip for a turn passed without acting.
	/// </summary>
	public enum BattleActionType
	{
		None,
		Attack,
		Skill,
		Item,
		Original,
		Member,
		Machinery,
		Reserve,
		Skip,
	}
}
