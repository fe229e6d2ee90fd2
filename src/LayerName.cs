/// <summary>
/// Holds string constants naming rendering, collision and UI layers, with a names array repeating
/// all 26 values in declaration order for iteration or index lookup. An index is only a position in
/// this list; nothing here ties it to any other numbering.
/// </summary>
public static class LayerName
{
	public const string Default = "Default";

	public const string TransparentFX = "TransparentFX";

	/// <summary>
	/// The value contains a space, "Ignore Raycast", so it differs from the identifier.
	/// </summary>
	public const string IgnoreRaycast = "Ignore Raycast";

	public const string Water = "Water";

	public const string UI = "UI";

	public const string UI_Back = "UI_Back";

	public const string UI_Front = "UI_Front";

	public const string UI_Debug = "UI_Debug";

	public const string Player = "Player";

	public const string Enemy = "Enemy";

	public const string Npc = "Npc";

	public const string BattleCollision = "BattleCollision";

	public const string BackGround = "BackGround";

	public const string EventCollision = "EventCollision";

	public const string RenderDistortion2D = "RenderDistortion2D";

	public const string RenderBlendBuffer = "RenderBlendBuffer";

	public const string RenderDistortion = "RenderDistortion";

	public const string RenderMapTexture = "RenderMapTexture";

	public const string RenderNear = "RenderNear";

	public const string RenderLocalParameter = "RenderLocalParameter";

	public const string SelectCollision = "SelectCollision";

	public const string DistantView = "DistantView";

	public const string ShadowObject = "ShadowObject";

	public const string Gimmick = "Gimmick";

	public const string GeneGround = "GeneGround";

	public const string ReflectionOnly = "ReflectionOnly";

	/// <summary>
	/// Must stay aligned with the constants: names[8] is Player and names[25] is ReflectionOnly,
	/// and the explicit size 26 must change with any addition.
	/// </summary>
	public static readonly string[] names = new string[26]
	{
		"Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "UI_Back", "UI_Front", "UI_Debug", "Player", "Enemy",
		"Npc", "BattleCollision", "BackGround", "EventCollision", "RenderDistortion2D", "RenderBlendBuffer", "RenderDistortion", "RenderMapTexture", "RenderNear", "RenderLocalParameter",
		"SelectCollision", "DistantView", "ShadowObject", "Gimmick", "GeneGround", "ReflectionOnly"
	};
}
