/// <summary>
/// Holds string constants naming controller buttons, sticks, D-pad directions, mouse axes and
/// iOS-suffixed variants, plus a names array listing all 41 values in declaration order for
/// iteration or index lookup. Compare against the string values, which sometimes differ from the
/// identifiers.
/// </summary>
public static class InputName
{
	public const string Circle = "Circle";

	public const string Cross = "Cross";

	public const string Square = "Square";

	public const string Triangle = "Triangle";

	public const string L1 = "L1";

	public const string R1 = "R1";

	public const string Select = "Select";

	public const string Start = "Start";

	/// <summary>
	/// The value is hyphenated, "D-PadUp", unlike the identifier, and every D-Pad constant follows
	/// that pattern.
	/// </summary>
	public const string DPadUp = "D-PadUp";

	public const string DPadRight = "D-PadRight";

	public const string DPadDown = "D-PadDown";

	public const string DPadLeft = "D-PadLeft";

	public const string LeftHorizontal = "LeftHorizontal";

	public const string LeftVertical = "LeftVertical";

	/// <summary>
	/// An ordinary entry in names, at index 14, not a null or empty string.
	/// </summary>
	public const string Nothing = "Nothing";

	public const string L2 = "L2";

	public const string R2 = "R2";

	public const string RightHorizontal = "RightHorizontal";

	public const string RightVertical = "RightVertical";

	public const string DPadHorizontal = "D-PadHorizontal";

	public const string DPadVertical = "D-PadVertical";

	public const string L3 = "L3";

	public const string R3 = "R3";

	/// <summary>
	/// Mouse values contain a space, as in "Mouse X".
	/// </summary>
	public const string MouseScrollWheel = "Mouse ScrollWheel";

	public const string MouseX = "Mouse X";

	public const string MouseY = "Mouse Y";

	/// <summary>
	/// Only 15 controls have an _iOS variant; Select, L3, R3, the left stick and the combined D-Pad
	/// axes have none.
	/// </summary>
	public const string Circle_iOS = "Circle_iOS";

	public const string Cross_iOS = "Cross_iOS";

	public const string Square_iOS = "Square_iOS";

	public const string Triangle_iOS = "Triangle_iOS";

	public const string L1_iOS = "L1_iOS";

	public const string R1_iOS = "R1_iOS";

	public const string L2_iOS = "L2_iOS";

	public const string R2_iOS = "R2_iOS";

	public const string Start_iOS = "Start_iOS";

	public const string RightHorizontal_iOS = "RightHorizontal_iOS";

	public const string RightVertical_iOS = "RightVertical_iOS";

	public const string DPadUp_iOS = "D-PadUp_iOS";

	public const string DPadRight_iOS = "D-PadRight_iOS";

	public const string DPadDown_iOS = "D-PadDown_iOS";

	public const string DPadLeft_iOS = "D-PadLeft_iOS";

	/// <summary>
	/// Mirrors the 41 constants one to one in declaration order, so names[0] is Circle and
	/// names[26] is Circle_iOS; adding or reordering a constant means updating this array and its
	/// explicit size.
	/// </summary>
	public static readonly string[] names = new string[41]
	{
		"Circle", "Cross", "Square", "Triangle", "L1", "R1", "Select", "Start", "D-PadUp", "D-PadRight",
		"D-PadDown", "D-PadLeft", "LeftHorizontal", "LeftVertical", "Nothing", "L2", "R2", "RightHorizontal", "RightVertical", "D-PadHorizontal",
		"D-PadVertical", "L3", "R3", "Mouse ScrollWheel", "Mouse X", "Mouse Y", "Circle_iOS", "Cross_iOS", "Square_iOS", "Triangle_iOS",
		"L1_iOS", "R1_iOS", "L2_iOS", "R2_iOS", "Start_iOS", "RightHorizontal_iOS", "RightVertical_iOS", "D-PadUp_iOS", "D-PadRight_iOS", "D-PadDown_iOS",
		"D-PadLeft_iOS"
	};
}
