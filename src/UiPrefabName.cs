/// <summary>
/// Holds UI prefab name strings as constants and repeats them in a names array for iteration.
/// </summary>
public static class UiPrefabName {
	public const string Endroll = "Endroll";
	public const string UiEffectManager = "UiEffectManager";
	public const string UiEventSystem = "UiEventSystem";
	public const string UiFadeMask = "UiFadeMask";
	public const string UiResident = "UiResident";
	public const string UiRoot = "UiRoot";

	/// <summary>
	/// Maintained by hand alongside the constants; a new constant must also be added here.
	/// </summary>
	public static readonly string[] names = {
		Endroll,
		UiEffectManager,
		UiEventSystem,
		UiFadeMask,
		UiResident,
		UiRoot,
	};
}
