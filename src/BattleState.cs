namespace Garveto
{
	/// <summary>
	/// BattleManager's state: Active runs the time gauges, Wait holds them while a player chooses
	/// a command, Result shows the rewards, Finish hands control back to the field.
	/// </summary>
	public enum BattleState
	{
		None,
		Start,
		BattleActive,
		BattleWait,
		Result,
		Finish,
	}
}
