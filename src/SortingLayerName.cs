/// <summary>
/// Holds the one sorting layer name as a constant and in an array.
/// </summary>
public static class SortingLayerName {
	public const string Default = "Default";

	public static readonly string[] names = {
		Default
	};
}
