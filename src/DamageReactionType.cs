namespace Garveto
{
	/// <summary>
	/// How hard a hit lands against the target's maximum (BattleCommon.GetDamageReactionType).
	/// </summary>
	public enum DamageReactionType
	{
		None,
		Normal,
		Over,
	}
}
