/// <summary>
/// Gathers tag name strings as constants, each value equal to its identifier, and lists them in
/// declaration order in a names array for iteration.
/// </summary>
public static class TagName {
	/// <summary>
	/// The first seven values match Unity's built-in tag names.
	/// </summary>
	public const string Untagged = "Untagged";
	public const string Respawn = "Respawn";
	public const string Finish = "Finish";
	public const string EditorOnly = "EditorOnly";
	public const string MainCamera = "MainCamera";
	public const string Player = "Player";
	public const string GameController = "GameController";

	/// <summary>
	/// Game-specific tags follow the built-in ones.
	/// </summary>
	public const string Enemy = "Enemy";
	public const string Npc = "Npc";

	//新マスター対応 battle にかかるのでここに隔離
	public const string BattleCollision = "BattleCollision";
	
	public const string UiScene = "UiScene";

	public const string GameTag4 = "GameTag4";
	public const string GameTag5 = "GameTag5";
	public const string GameTag6 = "GameTag6";
	public const string GameTag7 = "GameTag7";
	public const string GameTag8 = "GameTag8";
	public const string GameTag9 = "GameTag9";
	public const string GameTag10 = "GameTag10";
	public const string GameTag11 = "GameTag11";
	public const string GameTag12 = "GameTag12";
	public const string GameTag13 = "GameTag13";
	public const string GameTag14 = "GameTag14";

	public const string Editor_ScaleInLightmapZero = "Editor_ScaleInLightmapZero";
	public const string Editor_ScaleInLightmapSmall = "Editor_ScaleInLightmapSmall";
	public const string Editor_ScaleInLightmapHalf = "Editor_ScaleInLightmapHalf";
	public const string Editor_ScaleInLightmapOne = "Editor_ScaleInLightmapOne";
	public const string Editor_ScaleInLightmapAboutOne = "Editor_ScaleInLightmapAboutOne";
	public const string Editor_ScaleInLightmapAboutHalf = "Editor_ScaleInLightmapAboutHalf";
	public const string Editor_GiParam_gp_Default = "Editor_GiParam_gp_Default";

	/// <summary>
	/// This array is kept by hand. A constant added above but not added here is left out of any
	/// loop over names, and the array order follows the declarations.
	/// </summary>
	public static readonly string[] names = {
		Untagged,
		Respawn,
		Finish,
		EditorOnly,
		MainCamera,
		Player,
		GameController,
		Enemy,
		Npc,
		BattleCollision,
		UiScene,
		GameTag4,
		GameTag5,
		GameTag6,
		GameTag7,
		GameTag8,
		GameTag9,
		GameTag10,
		GameTag11,
		GameTag12,
		GameTag13,
		GameTag14,
		Editor_ScaleInLightmapZero,
		Editor_ScaleInLightmapSmall,
		Editor_ScaleInLightmapHalf,
		Editor_ScaleInLightmapOne,
		Editor_ScaleInLightmapAboutOne,
		Editor_ScaleInLightmapAboutHalf,
		Editor_GiParam_gp_Default
	};
}
