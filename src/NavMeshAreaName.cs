/// <summary>
/// Holds navigation-mesh area names as string constants and lists them in a 32-slot array where
/// each name's position matters, so `names[index]` turns an area index into its name. An empty
/// string marks an index with no name. Several identifiers differ from their text: `NotWalkable` is
/// "Not Walkable" and `IronGrill` is "Iron Grill". Any comparison against stored names must use the
/// values, not the identifiers.
/// </summary>
public static class NavMeshAreaName
{
	public const string Walkable           = "Walkable";
	public const string NotWalkable        = "Not Walkable";
	public const string Jump               = "Jump";
	public const string Sea                = "Sea";
	public const string Fall               = "Fall";
	public const string WalkablePlayerOnly = "WalkablePlayerOnly";
	public const string Hard        = "Hard";
	public const string Iron        = "Iron";
	public const string Water       = "Water";
	public const string Soil        = "Soil";
	public const string Grass       = "Grass";
	public const string Sand        = "Sand";
	public const string Wood        = "Wood";
	public const string Carpet      = "Carpet";
	public const string Erosion     = "Erosion";
	public const string IronGrill   = "Iron Grill";
	public const string Grass2      = "Grass2";
	public const string Grass3      = "Grass3";
	public const string PoisonHard1 = "Poison Hard1";
	public const string PoisonHard2 = "Poison Hard2";
	public const string PoisonHard3 = "Poison Hard3";
	public const string PoisonWater = "Poison Water";
	public const string PoisonErosion = "Poison Erosion";
	/// <summary>
	/// The empty strings keep every later name at a fixed index. For example, `Hard` sits at 8
	/// because slots 5 and 7 are blank, and `PoisonHard1` sits at 24 after blanks at 20 to 23.
	/// Removing a blank would shift every later name down by one.
	/// </summary>
	public static readonly string[] names =
	{
		Walkable,
		NotWalkable,
		Jump,
		Sea,
		Fall,
		string.Empty,
		WalkablePlayerOnly,
		string.Empty,
		Hard,
		Iron,
		Water,
		Soil,
		Grass,
		Sand,
		Wood,
		Carpet,
		Erosion,
		IronGrill,
		Grass2,
		Grass3,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		PoisonHard1,
		PoisonHard2,
		PoisonHard3,
		PoisonWater,
		PoisonErosion,
		string.Empty,
		string.Empty,
		string.Empty,
	};
};
