/// <summary>
/// Holds a fixed catalogue of scene-name strings as compile-time constants, plus one array that
/// lists them for code needing to walk the whole set. Each constant's value is exactly its own
/// identifier text, so nameof(MapSceneName.ma_0011_01_D) and the value are the same string, and
/// because identifiers must differ, so do all values. Names fall into groups sharing their first
/// three underscore-separated segments; each group holds either one bare, _D/_N or _A entry form
/// and ends with an _A_Debug entry. The array mirrors the declaration order, and adding a constant
/// does not add it to the array automatically.
/// </summary>
public static class MapSceneName
{
    /// <summary>
    /// As a const, this value is copied into every compiled caller at build time, so changing the
    /// text here only takes effect in assemblies that are rebuilt against this class. Reading a
    /// const also does not run the class's static initialisation, so names is not built until
    /// something touches the array itself. This and mw_0002_01 are the only entries with no letter
    /// segment: "mw_0001_01".Split('_') yields three parts, while "ma_0011_01_D" yields four and
    /// any _A_Debug name five.
    /// </summary>
    public const string mw_0001_01 = "mw_0001_01";
    /// <summary>
    /// Removing the "_A_Debug" suffix gives mw_0001_01, which is itself a constant, so for the two
    /// mw groups a debug name maps back to a real entry. For the ma groups the same stripping gives
    /// a prefix such as "ma_0011_01" that matches no constant, so code converting between forms has
    /// to append a suffix rather than rely on the bare prefix.
    /// </summary>
    public const string mw_0001_01_A_Debug = "mw_0001_01_A_Debug";
    /// <summary>
    /// Because these are const strings, they can be used as case labels in a switch over a scene
    /// name and as attribute arguments, which readonly fields could not; renaming a constant
    /// without changing its value keeps callers compiling only if they refer to it by its new
    /// identifier.
    /// </summary>
    public const string mw_0002_01 = "mw_0002_01";
    public const string mw_0002_01_A_Debug = "mw_0002_01_A_Debug";
    /// <summary>
    /// First group with a _D and _N pair. Appending "_A" to its prefix gives "ma_0011_01_A", which
    /// is not declared, so a lookup built that way finds nothing; groups use either the _D/_N pair
    /// or a single _A entry, never both.
    /// </summary>
    public const string ma_0011_01_D = "ma_0011_01_D";
    public const string ma_0011_01_N = "ma_0011_01_N";
    /// <summary>
    /// Even after a _D/_N pair the debug entry uses the _A_Debug suffix; there is no _D_Debug or
    /// _N_Debug form, so one debug name serves both variants of this group.
    /// </summary>
    public const string ma_0011_01_A_Debug = "ma_0011_01_A_Debug";
    /// <summary>
    /// Single _A group inside the same 0011 block as _D/_N groups, so the form is chosen per group,
    /// not per block: 0011_11 and 0011_12 are _A, 0011_13 through 0011_20 are _D/_N, and 0011_21
    /// and 0011_22 return to _A.
    /// </summary>
    public const string ma_0011_11_A = "ma_0011_11_A";
    public const string ma_0011_11_A_Debug = "ma_0011_11_A_Debug";
    public const string ma_0011_12_A = "ma_0011_12_A";
    public const string ma_0011_12_A_Debug = "ma_0011_12_A_Debug";
    public const string ma_0011_13_D = "ma_0011_13_D";
    public const string ma_0011_13_N = "ma_0011_13_N";
    public const string ma_0011_13_A_Debug = "ma_0011_13_A_Debug";
    public const string ma_0011_14_D = "ma_0011_14_D";
    public const string ma_0011_14_N = "ma_0011_14_N";
    public const string ma_0011_14_A_Debug = "ma_0011_14_A_Debug";
    public const string ma_0011_15_D = "ma_0011_15_D";
    public const string ma_0011_15_N = "ma_0011_15_N";
    public const string ma_0011_15_A_Debug = "ma_0011_15_A_Debug";
    public const string ma_0011_16_D = "ma_0011_16_D";
    public const string ma_0011_16_N = "ma_0011_16_N";
    public const string ma_0011_16_A_Debug = "ma_0011_16_A_Debug";
    public const string ma_0011_17_D = "ma_0011_17_D";
    public const string ma_0011_17_N = "ma_0011_17_N";
    public const string ma_0011_17_A_Debug = "ma_0011_17_A_Debug";
    public const string ma_0011_18_D = "ma_0011_18_D";
    public const string ma_0011_18_N = "ma_0011_18_N";
    public const string ma_0011_18_A_Debug = "ma_0011_18_A_Debug";
    public const string ma_0011_19_D = "ma_0011_19_D";
    public const string ma_0011_19_N = "ma_0011_19_N";
    public const string ma_0011_19_A_Debug = "ma_0011_19_A_Debug";
    public const string ma_0011_20_D = "ma_0011_20_D";
    public const string ma_0011_20_N = "ma_0011_20_N";
    public const string ma_0011_20_A_Debug = "ma_0011_20_A_Debug";
    /// <summary>
    /// Second segment jumps from 20 to 21 here and earlier from 01 to 11, so within a block the
    /// numbers are not contiguous; code must not step through groups by incrementing this number
    /// and expect each result to exist.
    /// </summary>
    public const string ma_0011_21_A = "ma_0011_21_A";
    public const string ma_0011_21_A_Debug = "ma_0011_21_A_Debug";
    public const string ma_0011_22_A = "ma_0011_22_A";
    public const string ma_0011_22_A_Debug = "ma_0011_22_A_Debug";
    /// <summary>
    /// In names this entry sits at index 39, since the array mirrors declaration order starting
    /// from mw_0001_01 at index 0; moving a declaration without moving its array entry would break
    /// that correspondence.
    /// </summary>
    public const string ma_0012_01_D = "ma_0012_01_D";
    public const string ma_0012_01_N = "ma_0012_01_N";
    public const string ma_0012_01_A_Debug = "ma_0012_01_A_Debug";
    public const string ma_0012_11_A = "ma_0012_11_A";
    public const string ma_0012_11_A_Debug = "ma_0012_11_A_Debug";
    public const string ma_0012_21_A = "ma_0012_21_A";
    public const string ma_0012_21_A_Debug = "ma_0012_21_A_Debug";
    public const string ma_0012_22_A = "ma_0012_22_A";
    public const string ma_0012_22_A_Debug = "ma_0012_22_A_Debug";
    public const string ma_0012_23_D = "ma_0012_23_D";
    public const string ma_0012_23_N = "ma_0012_23_N";
    public const string ma_0012_23_A_Debug = "ma_0012_23_A_Debug";
    public const string ma_0012_24_D = "ma_0012_24_D";
    public const string ma_0012_24_N = "ma_0012_24_N";
    public const string ma_0012_24_A_Debug = "ma_0012_24_A_Debug";
    public const string ma_0012_25_D = "ma_0012_25_D";
    public const string ma_0012_25_N = "ma_0012_25_N";
    public const string ma_0012_25_A_Debug = "ma_0012_25_A_Debug";
    public const string ma_0013_01_D = "ma_0013_01_D";
    public const string ma_0013_01_N = "ma_0013_01_N";
    public const string ma_0013_01_A_Debug = "ma_0013_01_A_Debug";
    public const string ma_0013_11_A = "ma_0013_11_A";
    public const string ma_0013_11_A_Debug = "ma_0013_11_A_Debug";
    public const string ma_0013_21_A = "ma_0013_21_A";
    public const string ma_0013_21_A_Debug = "ma_0013_21_A_Debug";
    public const string ma_0013_22_A = "ma_0013_22_A";
    public const string ma_0013_22_A_Debug = "ma_0013_22_A_Debug";
    public const string ma_0013_24_A = "ma_0013_24_A";
    public const string ma_0013_24_A_Debug = "ma_0013_24_A_Debug";
    /// <summary>
    /// First entry of the 0101 block, at index 68 in names. Blocks appear in ascending order of the
    /// first numeric segment, but the array is not in ordinal string order: within a group "_D"
    /// precedes "_A_Debug" even though 'A' sorts before 'D', so a binary search over names would
    /// give wrong results.
    /// </summary>
    public const string ma_0101_01_D = "ma_0101_01_D";
    public const string ma_0101_01_N = "ma_0101_01_N";
    public const string ma_0101_01_A_Debug = "ma_0101_01_A_Debug";
    public const string ma_0101_11_A = "ma_0101_11_A";
    public const string ma_0101_11_A_Debug = "ma_0101_11_A_Debug";
    public const string ma_0101_12_D = "ma_0101_12_D";
    public const string ma_0101_12_N = "ma_0101_12_N";
    public const string ma_0101_12_A_Debug = "ma_0101_12_A_Debug";
    public const string ma_0101_13_D = "ma_0101_13_D";
    public const string ma_0101_13_N = "ma_0101_13_N";
    public const string ma_0101_13_A_Debug = "ma_0101_13_A_Debug";
    public const string ma_0101_14_D = "ma_0101_14_D";
    public const string ma_0101_14_N = "ma_0101_14_N";
    public const string ma_0101_14_A_Debug = "ma_0101_14_A_Debug";
    public const string ma_0101_15_D = "ma_0101_15_D";
    public const string ma_0101_15_N = "ma_0101_15_N";
    public const string ma_0101_15_A_Debug = "ma_0101_15_A_Debug";
    public const string ma_0101_16_D = "ma_0101_16_D";
    public const string ma_0101_16_N = "ma_0101_16_N";
    public const string ma_0101_16_A_Debug = "ma_0101_16_A_Debug";
    public const string ma_0101_17_A = "ma_0101_17_A";
    public const string ma_0101_17_A_Debug = "ma_0101_17_A_Debug";
    public const string ma_0102_01_D = "ma_0102_01_D";
    public const string ma_0102_01_N = "ma_0102_01_N";
    public const string ma_0102_01_A_Debug = "ma_0102_01_A_Debug";
    /// <summary>
    /// Same block as the _D/_N group above yet uses a single _A entry, another case where
    /// neighbouring groups differ in form.
    /// </summary>
    public const string ma_0102_02_A = "ma_0102_02_A";
    public const string ma_0102_02_A_Debug = "ma_0102_02_A_Debug";
    public const string ma_0103_01_D = "ma_0103_01_D";
    public const string ma_0103_01_N = "ma_0103_01_N";
    public const string ma_0103_01_A_Debug = "ma_0103_01_A_Debug";
    public const string ma_0104_01_D = "ma_0104_01_D";
    public const string ma_0104_01_N = "ma_0104_01_N";
    public const string ma_0104_01_A_Debug = "ma_0104_01_A_Debug";
    public const string ma_0105_01_D = "ma_0105_01_D";
    public const string ma_0105_01_N = "ma_0105_01_N";
    public const string ma_0105_01_A_Debug = "ma_0105_01_A_Debug";
    public const string ma_0105_11_A = "ma_0105_11_A";
    public const string ma_0105_11_A_Debug = "ma_0105_11_A_Debug";
    public const string ma_0105_12_A = "ma_0105_12_A";
    public const string ma_0105_12_A_Debug = "ma_0105_12_A_Debug";
    public const string ma_0105_13_A = "ma_0105_13_A";
    public const string ma_0105_13_A_Debug = "ma_0105_13_A_Debug";
    /// <summary>
    /// Every group of the 0106 block uses the single _A form, and the second segment runs 01 to 04
    /// without gaps here.
    /// </summary>
    public const string ma_0106_01_A = "ma_0106_01_A";
    public const string ma_0106_01_A_Debug = "ma_0106_01_A_Debug";
    public const string ma_0106_02_A = "ma_0106_02_A";
    public const string ma_0106_02_A_Debug = "ma_0106_02_A_Debug";
    public const string ma_0106_03_A = "ma_0106_03_A";
    public const string ma_0106_03_A_Debug = "ma_0106_03_A_Debug";
    public const string ma_0106_04_A = "ma_0106_04_A";
    public const string ma_0106_04_A_Debug = "ma_0106_04_A_Debug";
    public const string ma_0107_01_D = "ma_0107_01_D";
    public const string ma_0107_01_N = "ma_0107_01_N";
    public const string ma_0107_01_A_Debug = "ma_0107_01_A_Debug";
    public const string ma_0107_02_D = "ma_0107_02_D";
    public const string ma_0107_02_N = "ma_0107_02_N";
    public const string ma_0107_02_A_Debug = "ma_0107_02_A_Debug";
    public const string ma_0107_03_A = "ma_0107_03_A";
    public const string ma_0107_03_A_Debug = "ma_0107_03_A_Debug";
    public const string ma_0108_01_A = "ma_0108_01_A";
    public const string ma_0108_01_A_Debug = "ma_0108_01_A_Debug";
    public const string ma_0108_02_A = "ma_0108_02_A";
    public const string ma_0108_02_A_Debug = "ma_0108_02_A_Debug";
    public const string ma_0108_03_A = "ma_0108_03_A";
    public const string ma_0108_03_A_Debug = "ma_0108_03_A_Debug";
    public const string ma_0108_04_D = "ma_0108_04_D";
    public const string ma_0108_04_N = "ma_0108_04_N";
    public const string ma_0108_04_A_Debug = "ma_0108_04_A_Debug";
    public const string ma_0108_05_D = "ma_0108_05_D";
    public const string ma_0108_05_N = "ma_0108_05_N";
    public const string ma_0108_05_A_Debug = "ma_0108_05_A_Debug";
    public const string ma_0109_01_D = "ma_0109_01_D";
    public const string ma_0109_01_N = "ma_0109_01_N";
    public const string ma_0109_01_A_Debug = "ma_0109_01_A_Debug";
    public const string ma_0109_11_A = "ma_0109_11_A";
    public const string ma_0109_11_A_Debug = "ma_0109_11_A_Debug";
    /// <summary>
    /// First entry of the 0201 block, at index 143 in names; all six groups of this block have the
    /// _D/_N pair.
    /// </summary>
    public const string ma_0201_01_D = "ma_0201_01_D";
    public const string ma_0201_01_N = "ma_0201_01_N";
    public const string ma_0201_01_A_Debug = "ma_0201_01_A_Debug";
    public const string ma_0201_11_D = "ma_0201_11_D";
    public const string ma_0201_11_N = "ma_0201_11_N";
    public const string ma_0201_11_A_Debug = "ma_0201_11_A_Debug";
    public const string ma_0201_12_D = "ma_0201_12_D";
    public const string ma_0201_12_N = "ma_0201_12_N";
    public const string ma_0201_12_A_Debug = "ma_0201_12_A_Debug";
    public const string ma_0201_13_D = "ma_0201_13_D";
    public const string ma_0201_13_N = "ma_0201_13_N";
    public const string ma_0201_13_A_Debug = "ma_0201_13_A_Debug";
    public const string ma_0201_14_D = "ma_0201_14_D";
    public const string ma_0201_14_N = "ma_0201_14_N";
    public const string ma_0201_14_A_Debug = "ma_0201_14_A_Debug";
    public const string ma_0201_15_D = "ma_0201_15_D";
    public const string ma_0201_15_N = "ma_0201_15_N";
    public const string ma_0201_15_A_Debug = "ma_0201_15_A_Debug";
    public const string ma_0202_01_D = "ma_0202_01_D";
    public const string ma_0202_01_N = "ma_0202_01_N";
    public const string ma_0202_01_A_Debug = "ma_0202_01_A_Debug";
    public const string ma_0202_02_D = "ma_0202_02_D";
    public const string ma_0202_02_N = "ma_0202_02_N";
    public const string ma_0202_02_A_Debug = "ma_0202_02_A_Debug";
    public const string ma_0202_03_D = "ma_0202_03_D";
    public const string ma_0202_03_N = "ma_0202_03_N";
    public const string ma_0202_03_A_Debug = "ma_0202_03_A_Debug";
    public const string ma_0202_04_D = "ma_0202_04_D";
    public const string ma_0202_04_N = "ma_0202_04_N";
    public const string ma_0202_04_A_Debug = "ma_0202_04_A_Debug";
    public const string ma_0202_05_D = "ma_0202_05_D";
    public const string ma_0202_05_N = "ma_0202_05_N";
    public const string ma_0202_05_A_Debug = "ma_0202_05_A_Debug";
    public const string ma_0203_01_D = "ma_0203_01_D";
    public const string ma_0203_01_N = "ma_0203_01_N";
    public const string ma_0203_01_A_Debug = "ma_0203_01_A_Debug";
    public const string ma_0203_02_D = "ma_0203_02_D";
    public const string ma_0203_02_N = "ma_0203_02_N";
    public const string ma_0203_02_A_Debug = "ma_0203_02_A_Debug";
    public const string ma_0204_01_D = "ma_0204_01_D";
    public const string ma_0204_01_N = "ma_0204_01_N";
    public const string ma_0204_01_A_Debug = "ma_0204_01_A_Debug";
    /// <summary>
    /// The block number goes from 0204 to 0206, so a name built for 0205 matches no constant. This
    /// entry is at index 185 in names.
    /// </summary>
    public const string ma_0206_01_D = "ma_0206_01_D";
    public const string ma_0206_01_N = "ma_0206_01_N";
    public const string ma_0206_01_A_Debug = "ma_0206_01_A_Debug";
    public const string ma_0206_02_D = "ma_0206_02_D";
    public const string ma_0206_02_N = "ma_0206_02_N";
    public const string ma_0206_02_A_Debug = "ma_0206_02_A_Debug";
    public const string ma_0206_03_D = "ma_0206_03_D";
    public const string ma_0206_03_N = "ma_0206_03_N";
    public const string ma_0206_03_A_Debug = "ma_0206_03_A_Debug";
    public const string ma_0206_04_D = "ma_0206_04_D";
    public const string ma_0206_04_N = "ma_0206_04_N";
    public const string ma_0206_04_A_Debug = "ma_0206_04_A_Debug";
    public const string ma_0207_01_D = "ma_0207_01_D";
    public const string ma_0207_01_N = "ma_0207_01_N";
    public const string ma_0207_01_A_Debug = "ma_0207_01_A_Debug";
    public const string ma_0207_02_D = "ma_0207_02_D";
    public const string ma_0207_02_N = "ma_0207_02_N";
    public const string ma_0207_02_A_Debug = "ma_0207_02_A_Debug";
    public const string ma_0207_11_A = "ma_0207_11_A";
    public const string ma_0207_11_A_Debug = "ma_0207_11_A_Debug";
    public const string ma_0207_12_D = "ma_0207_12_D";
    public const string ma_0207_12_N = "ma_0207_12_N";
    public const string ma_0207_12_A_Debug = "ma_0207_12_A_Debug";
    public const string ma_0207_13_D = "ma_0207_13_D";
    public const string ma_0207_13_N = "ma_0207_13_N";
    public const string ma_0207_13_A_Debug = "ma_0207_13_A_Debug";
    public const string ma_0207_14_D = "ma_0207_14_D";
    public const string ma_0207_14_N = "ma_0207_14_N";
    public const string ma_0207_14_A_Debug = "ma_0207_14_A_Debug";
    public const string ma_0207_15_D = "ma_0207_15_D";
    public const string ma_0207_15_N = "ma_0207_15_N";
    public const string ma_0207_15_A_Debug = "ma_0207_15_A_Debug";
    public const string ma_0208_01_D = "ma_0208_01_D";
    public const string ma_0208_01_N = "ma_0208_01_N";
    public const string ma_0208_01_A_Debug = "ma_0208_01_A_Debug";
    public const string ma_0208_02_D = "ma_0208_02_D";
    public const string ma_0208_02_N = "ma_0208_02_N";
    public const string ma_0208_02_A_Debug = "ma_0208_02_A_Debug";
    public const string ma_0209_01_D = "ma_0209_01_D";
    public const string ma_0209_01_N = "ma_0209_01_N";
    public const string ma_0209_01_A_Debug = "ma_0209_01_A_Debug";
    public const string ma_0210_01_D = "ma_0210_01_D";
    public const string ma_0210_01_N = "ma_0210_01_N";
    public const string ma_0210_01_A_Debug = "ma_0210_01_A_Debug";
    /// <summary>
    /// A single _A group placed among _D/_N groups of the 0210 block; callers that expect a _D/_N
    /// pair for every group in a block would find none here.
    /// </summary>
    public const string ma_0210_11_A = "ma_0210_11_A";
    public const string ma_0210_11_A_Debug = "ma_0210_11_A_Debug";
    public const string ma_0210_12_D = "ma_0210_12_D";
    public const string ma_0210_12_N = "ma_0210_12_N";
    public const string ma_0210_12_A_Debug = "ma_0210_12_A_Debug";
    public const string ma_0210_13_D = "ma_0210_13_D";
    public const string ma_0210_13_N = "ma_0210_13_N";
    public const string ma_0210_13_A_Debug = "ma_0210_13_A_Debug";
    public const string ma_0210_14_D = "ma_0210_14_D";
    public const string ma_0210_14_N = "ma_0210_14_N";
    public const string ma_0210_14_A_Debug = "ma_0210_14_A_Debug";
    public const string ma_0210_15_D = "ma_0210_15_D";
    public const string ma_0210_15_N = "ma_0210_15_N";
    public const string ma_0210_15_A_Debug = "ma_0210_15_A_Debug";
    public const string ma_0210_16_A = "ma_0210_16_A";
    public const string ma_0210_16_A_Debug = "ma_0210_16_A_Debug";
    public const string ma_0211_01_D = "ma_0211_01_D";
    public const string ma_0211_01_N = "ma_0211_01_N";
    public const string ma_0211_01_A_Debug = "ma_0211_01_A_Debug";
    public const string ma_0212_01_D = "ma_0212_01_D";
    public const string ma_0212_01_N = "ma_0212_01_N";
    public const string ma_0212_01_A_Debug = "ma_0212_01_A_Debug";
    public const string ma_0212_11_D = "ma_0212_11_D";
    public const string ma_0212_11_N = "ma_0212_11_N";
    public const string ma_0212_11_A_Debug = "ma_0212_11_A_Debug";
    public const string ma_0212_12_D = "ma_0212_12_D";
    public const string ma_0212_12_N = "ma_0212_12_N";
    public const string ma_0212_12_A_Debug = "ma_0212_12_A_Debug";
    public const string ma_0212_13_A = "ma_0212_13_A";
    public const string ma_0212_13_A_Debug = "ma_0212_13_A_Debug";
    public const string ma_0212_14_D = "ma_0212_14_D";
    public const string ma_0212_14_N = "ma_0212_14_N";
    public const string ma_0212_14_A_Debug = "ma_0212_14_A_Debug";
    public const string ma_0212_21_A = "ma_0212_21_A";
    public const string ma_0212_21_A_Debug = "ma_0212_21_A_Debug";
    public const string ma_0212_22_D = "ma_0212_22_D";
    public const string ma_0212_22_N = "ma_0212_22_N";
    public const string ma_0212_22_A_Debug = "ma_0212_22_A_Debug";
    public const string ma_0212_23_D = "ma_0212_23_D";
    public const string ma_0212_23_N = "ma_0212_23_N";
    public const string ma_0212_23_A_Debug = "ma_0212_23_A_Debug";
    public const string ma_0212_24_D = "ma_0212_24_D";
    public const string ma_0212_24_N = "ma_0212_24_N";
    public const string ma_0212_24_A_Debug = "ma_0212_24_A_Debug";
    public const string ma_0212_25_D = "ma_0212_25_D";
    public const string ma_0212_25_N = "ma_0212_25_N";
    public const string ma_0212_25_A_Debug = "ma_0212_25_A_Debug";
    public const string ma_0213_01_D = "ma_0213_01_D";
    public const string ma_0213_01_N = "ma_0213_01_N";
    public const string ma_0213_01_A_Debug = "ma_0213_01_A_Debug";
    public const string ma_0213_11_D = "ma_0213_11_D";
    public const string ma_0213_11_N = "ma_0213_11_N";
    public const string ma_0213_11_A_Debug = "ma_0213_11_A_Debug";
    public const string ma_0213_12_D = "ma_0213_12_D";
    public const string ma_0213_12_N = "ma_0213_12_N";
    public const string ma_0213_12_A_Debug = "ma_0213_12_A_Debug";
    public const string ma_0213_13_D = "ma_0213_13_D";
    public const string ma_0213_13_N = "ma_0213_13_N";
    public const string ma_0213_13_A_Debug = "ma_0213_13_A_Debug";
    public const string ma_0213_14_D = "ma_0213_14_D";
    public const string ma_0213_14_N = "ma_0213_14_N";
    public const string ma_0213_14_A_Debug = "ma_0213_14_A_Debug";
    /// <summary>
    /// The 0301 block starts at second segment 02 and continues with 04 and 05, so neither
    /// "ma_0301_01_A" nor "ma_0301_03_A" exists. This entry is at index 291 in names.
    /// </summary>
    public const string ma_0301_02_A = "ma_0301_02_A";
    public const string ma_0301_02_A_Debug = "ma_0301_02_A_Debug";
    public const string ma_0301_04_A = "ma_0301_04_A";
    public const string ma_0301_04_A_Debug = "ma_0301_04_A_Debug";
    public const string ma_0301_05_A = "ma_0301_05_A";
    public const string ma_0301_05_A_Debug = "ma_0301_05_A_Debug";
    public const string ma_0302_01_A = "ma_0302_01_A";
    public const string ma_0302_01_A_Debug = "ma_0302_01_A_Debug";
    public const string ma_0302_11_A = "ma_0302_11_A";
    public const string ma_0302_11_A_Debug = "ma_0302_11_A_Debug";
    public const string ma_0302_12_A = "ma_0302_12_A";
    public const string ma_0302_12_A_Debug = "ma_0302_12_A_Debug";
    public const string ma_0302_21_A = "ma_0302_21_A";
    public const string ma_0302_21_A_Debug = "ma_0302_21_A_Debug";
    public const string ma_0302_31_A = "ma_0302_31_A";
    public const string ma_0302_31_A_Debug = "ma_0302_31_A_Debug";
    public const string ma_0302_32_A = "ma_0302_32_A";
    public const string ma_0302_32_A_Debug = "ma_0302_32_A_Debug";
    /// <summary>
    /// The only _D/_N group of the 0303 block; the following five groups, 02 through 06, use _A.
    /// </summary>
    public const string ma_0303_01_D = "ma_0303_01_D";
    public const string ma_0303_01_N = "ma_0303_01_N";
    public const string ma_0303_01_A_Debug = "ma_0303_01_A_Debug";
    public const string ma_0303_02_A = "ma_0303_02_A";
    public const string ma_0303_02_A_Debug = "ma_0303_02_A_Debug";
    public const string ma_0303_03_A = "ma_0303_03_A";
    public const string ma_0303_03_A_Debug = "ma_0303_03_A_Debug";
    public const string ma_0303_04_A = "ma_0303_04_A";
    public const string ma_0303_04_A_Debug = "ma_0303_04_A_Debug";
    public const string ma_0303_05_A = "ma_0303_05_A";
    public const string ma_0303_05_A_Debug = "ma_0303_05_A_Debug";
    public const string ma_0303_06_A = "ma_0303_06_A";
    public const string ma_0303_06_A_Debug = "ma_0303_06_A_Debug";
    public const string ma_0304_01_A = "ma_0304_01_A";
    public const string ma_0304_01_A_Debug = "ma_0304_01_A_Debug";
    public const string ma_0304_02_A = "ma_0304_02_A";
    public const string ma_0304_02_A_Debug = "ma_0304_02_A_Debug";
    public const string ma_0305_01_A = "ma_0305_01_A";
    public const string ma_0305_01_A_Debug = "ma_0305_01_A_Debug";
    public const string ma_0305_02_A = "ma_0305_02_A";
    public const string ma_0305_02_A_Debug = "ma_0305_02_A_Debug";
    public const string ma_0305_03_A = "ma_0305_03_A";
    public const string ma_0305_03_A_Debug = "ma_0305_03_A_Debug";
    /// <summary>
    /// First entry of the 0401 block, at index 332 in names; from here through the 0412 block every
    /// group uses the single _A form.
    /// </summary>
    public const string ma_0401_01_A = "ma_0401_01_A";
    public const string ma_0401_01_A_Debug = "ma_0401_01_A_Debug";
    public const string ma_0402_01_A = "ma_0402_01_A";
    public const string ma_0402_01_A_Debug = "ma_0402_01_A_Debug";
    public const string ma_0402_11_A = "ma_0402_11_A";
    public const string ma_0402_11_A_Debug = "ma_0402_11_A_Debug";
    public const string ma_0402_12_A = "ma_0402_12_A";
    public const string ma_0402_12_A_Debug = "ma_0402_12_A_Debug";
    public const string ma_0402_13_A = "ma_0402_13_A";
    public const string ma_0402_13_A_Debug = "ma_0402_13_A_Debug";
    public const string ma_0402_14_A = "ma_0402_14_A";
    public const string ma_0402_14_A_Debug = "ma_0402_14_A_Debug";
    public const string ma_0402_15_A = "ma_0402_15_A";
    public const string ma_0402_15_A_Debug = "ma_0402_15_A_Debug";
    public const string ma_0403_01_A = "ma_0403_01_A";
    public const string ma_0403_01_A_Debug = "ma_0403_01_A_Debug";
    public const string ma_0404_01_A = "ma_0404_01_A";
    public const string ma_0404_01_A_Debug = "ma_0404_01_A_Debug";
    public const string ma_0404_02_A = "ma_0404_02_A";
    public const string ma_0404_02_A_Debug = "ma_0404_02_A_Debug";
    public const string ma_0405_01_A = "ma_0405_01_A";
    public const string ma_0405_01_A_Debug = "ma_0405_01_A_Debug";
    public const string ma_0406_01_A = "ma_0406_01_A";
    public const string ma_0406_01_A_Debug = "ma_0406_01_A_Debug";
    public const string ma_0406_02_A = "ma_0406_02_A";
    public const string ma_0406_02_A_Debug = "ma_0406_02_A_Debug";
    public const string ma_0406_03_A = "ma_0406_03_A";
    public const string ma_0406_03_A_Debug = "ma_0406_03_A_Debug";
    public const string ma_0406_04_A = "ma_0406_04_A";
    public const string ma_0406_04_A_Debug = "ma_0406_04_A_Debug";
    /// <summary>
    /// The block number jumps from 0406 to 0411, another gap that rules out deriving names by
    /// counting up.
    /// </summary>
    public const string ma_0411_01_A = "ma_0411_01_A";
    public const string ma_0411_01_A_Debug = "ma_0411_01_A_Debug";
    public const string ma_0411_02_A = "ma_0411_02_A";
    public const string ma_0411_02_A_Debug = "ma_0411_02_A_Debug";
    public const string ma_0411_03_A = "ma_0411_03_A";
    public const string ma_0411_03_A_Debug = "ma_0411_03_A_Debug";
    public const string ma_0411_04_A = "ma_0411_04_A";
    public const string ma_0411_04_A_Debug = "ma_0411_04_A_Debug";
    public const string ma_0411_05_A = "ma_0411_05_A";
    public const string ma_0411_05_A_Debug = "ma_0411_05_A_Debug";
    public const string ma_0412_01_A = "ma_0412_01_A";
    public const string ma_0412_01_A_Debug = "ma_0412_01_A_Debug";
    public const string ma_0412_02_A = "ma_0412_02_A";
    public const string ma_0412_02_A_Debug = "ma_0412_02_A_Debug";
    /// <summary>
    /// First entry of the 0501 block, at index 376 in names; like 0301, this block starts at second
    /// segment 02.
    /// </summary>
    public const string ma_0501_02_D = "ma_0501_02_D";
    public const string ma_0501_02_N = "ma_0501_02_N";
    public const string ma_0501_02_A_Debug = "ma_0501_02_A_Debug";
    public const string ma_0502_01_D = "ma_0502_01_D";
    public const string ma_0502_01_N = "ma_0502_01_N";
    public const string ma_0502_01_A_Debug = "ma_0502_01_A_Debug";
    public const string ma_0502_11_D = "ma_0502_11_D";
    public const string ma_0502_11_N = "ma_0502_11_N";
    public const string ma_0502_11_A_Debug = "ma_0502_11_A_Debug";
    public const string ma_0503_01_A = "ma_0503_01_A";
    public const string ma_0503_01_A_Debug = "ma_0503_01_A_Debug";
    /// <summary>
    /// Last non-debug entry, at index 387 in names; the block number goes from 0503 to 0703.
    /// </summary>
    public const string ma_0703_01_A = "ma_0703_01_A";
    /// <summary>
    /// Last constant, at index 388, making names.Length 389 as long as the array keeps one entry
    /// per constant. A constant added after this line must also be added to the array by hand, or
    /// anything that walks names will never see it.
    /// </summary>
    public const string ma_0703_01_A_Debug = "ma_0703_01_A_Debug";

    /// <summary>
    /// Lists every constant above in declaration order, so names[0] is "mw_0001_01" and names[4] is
    /// "ma_0011_01_D". The initialiser reads only constants, so it does not depend on any other
    /// static field's initialisation order. readonly stops the field being reassigned, but the
    /// array's elements can still be written, and all readers share this one instance. There is no
    /// lookup helper: testing whether a string is a known scene name means a linear scan, for
    /// example Array.IndexOf(names, s), which returns -1 for an unknown or null string.
    /// </summary>
    public static readonly string[] names = new[]
    {
        mw_0001_01,
        mw_0001_01_A_Debug,
        mw_0002_01,
        mw_0002_01_A_Debug,
        ma_0011_01_D,
        ma_0011_01_N,
        ma_0011_01_A_Debug,
        ma_0011_11_A,
        ma_0011_11_A_Debug,
        ma_0011_12_A,
        ma_0011_12_A_Debug,
        ma_0011_13_D,
        ma_0011_13_N,
        ma_0011_13_A_Debug,
        ma_0011_14_D,
        ma_0011_14_N,
        ma_0011_14_A_Debug,
        ma_0011_15_D,
        ma_0011_15_N,
        ma_0011_15_A_Debug,
        ma_0011_16_D,
        ma_0011_16_N,
        ma_0011_16_A_Debug,
        ma_0011_17_D,
        ma_0011_17_N,
        ma_0011_17_A_Debug,
        ma_0011_18_D,
        ma_0011_18_N,
        ma_0011_18_A_Debug,
        ma_0011_19_D,
        ma_0011_19_N,
        ma_0011_19_A_Debug,
        ma_0011_20_D,
        ma_0011_20_N,
        ma_0011_20_A_Debug,
        ma_0011_21_A,
        ma_0011_21_A_Debug,
        ma_0011_22_A,
        ma_0011_22_A_Debug,
        ma_0012_01_D,
        ma_0012_01_N,
        ma_0012_01_A_Debug,
        ma_0012_11_A,
        ma_0012_11_A_Debug,
        ma_0012_21_A,
        ma_0012_21_A_Debug,
        ma_0012_22_A,
        ma_0012_22_A_Debug,
        ma_0012_23_D,
        ma_0012_23_N,
        ma_0012_23_A_Debug,
        ma_0012_24_D,
        ma_0012_24_N,
        ma_0012_24_A_Debug,
        ma_0012_25_D,
        ma_0012_25_N,
        ma_0012_25_A_Debug,
        ma_0013_01_D,
        ma_0013_01_N,
        ma_0013_01_A_Debug,
        ma_0013_11_A,
        ma_0013_11_A_Debug,
        ma_0013_21_A,
        ma_0013_21_A_Debug,
        ma_0013_22_A,
        ma_0013_22_A_Debug,
        ma_0013_24_A,
        ma_0013_24_A_Debug,
        ma_0101_01_D,
        ma_0101_01_N,
        ma_0101_01_A_Debug,
        ma_0101_11_A,
        ma_0101_11_A_Debug,
        ma_0101_12_D,
        ma_0101_12_N,
        ma_0101_12_A_Debug,
        ma_0101_13_D,
        ma_0101_13_N,
        ma_0101_13_A_Debug,
        ma_0101_14_D,
        ma_0101_14_N,
        ma_0101_14_A_Debug,
        ma_0101_15_D,
        ma_0101_15_N,
        ma_0101_15_A_Debug,
        ma_0101_16_D,
        ma_0101_16_N,
        ma_0101_16_A_Debug,
        ma_0101_17_A,
        ma_0101_17_A_Debug,
        ma_0102_01_D,
        ma_0102_01_N,
        ma_0102_01_A_Debug,
        ma_0102_02_A,
        ma_0102_02_A_Debug,
        ma_0103_01_D,
        ma_0103_01_N,
        ma_0103_01_A_Debug,
        ma_0104_01_D,
        ma_0104_01_N,
        ma_0104_01_A_Debug,
        ma_0105_01_D,
        ma_0105_01_N,
        ma_0105_01_A_Debug,
        ma_0105_11_A,
        ma_0105_11_A_Debug,
        ma_0105_12_A,
        ma_0105_12_A_Debug,
        ma_0105_13_A,
        ma_0105_13_A_Debug,
        ma_0106_01_A,
        ma_0106_01_A_Debug,
        ma_0106_02_A,
        ma_0106_02_A_Debug,
        ma_0106_03_A,
        ma_0106_03_A_Debug,
        ma_0106_04_A,
        ma_0106_04_A_Debug,
        ma_0107_01_D,
        ma_0107_01_N,
        ma_0107_01_A_Debug,
        ma_0107_02_D,
        ma_0107_02_N,
        ma_0107_02_A_Debug,
        ma_0107_03_A,
        ma_0107_03_A_Debug,
        ma_0108_01_A,
        ma_0108_01_A_Debug,
        ma_0108_02_A,
        ma_0108_02_A_Debug,
        ma_0108_03_A,
        ma_0108_03_A_Debug,
        ma_0108_04_D,
        ma_0108_04_N,
        ma_0108_04_A_Debug,
        ma_0108_05_D,
        ma_0108_05_N,
        ma_0108_05_A_Debug,
        ma_0109_01_D,
        ma_0109_01_N,
        ma_0109_01_A_Debug,
        ma_0109_11_A,
        ma_0109_11_A_Debug,
        ma_0201_01_D,
        ma_0201_01_N,
        ma_0201_01_A_Debug,
        ma_0201_11_D,
        ma_0201_11_N,
        ma_0201_11_A_Debug,
        ma_0201_12_D,
        ma_0201_12_N,
        ma_0201_12_A_Debug,
        ma_0201_13_D,
        ma_0201_13_N,
        ma_0201_13_A_Debug,
        ma_0201_14_D,
        ma_0201_14_N,
        ma_0201_14_A_Debug,
        ma_0201_15_D,
        ma_0201_15_N,
        ma_0201_15_A_Debug,
        ma_0202_01_D,
        ma_0202_01_N,
        ma_0202_01_A_Debug,
        ma_0202_02_D,
        ma_0202_02_N,
        ma_0202_02_A_Debug,
        ma_0202_03_D,
        ma_0202_03_N,
        ma_0202_03_A_Debug,
        ma_0202_04_D,
        ma_0202_04_N,
        ma_0202_04_A_Debug,
        ma_0202_05_D,
        ma_0202_05_N,
        ma_0202_05_A_Debug,
        ma_0203_01_D,
        ma_0203_01_N,
        ma_0203_01_A_Debug,
        ma_0203_02_D,
        ma_0203_02_N,
        ma_0203_02_A_Debug,
        ma_0204_01_D,
        ma_0204_01_N,
        ma_0204_01_A_Debug,
        ma_0206_01_D,
        ma_0206_01_N,
        ma_0206_01_A_Debug,
        ma_0206_02_D,
        ma_0206_02_N,
        ma_0206_02_A_Debug,
        ma_0206_03_D,
        ma_0206_03_N,
        ma_0206_03_A_Debug,
        ma_0206_04_D,
        ma_0206_04_N,
        ma_0206_04_A_Debug,
        ma_0207_01_D,
        ma_0207_01_N,
        ma_0207_01_A_Debug,
        ma_0207_02_D,
        ma_0207_02_N,
        ma_0207_02_A_Debug,
        ma_0207_11_A,
        ma_0207_11_A_Debug,
        ma_0207_12_D,
        ma_0207_12_N,
        ma_0207_12_A_Debug,
        ma_0207_13_D,
        ma_0207_13_N,
        ma_0207_13_A_Debug,
        ma_0207_14_D,
        ma_0207_14_N,
        ma_0207_14_A_Debug,
        ma_0207_15_D,
        ma_0207_15_N,
        ma_0207_15_A_Debug,
        ma_0208_01_D,
        ma_0208_01_N,
        ma_0208_01_A_Debug,
        ma_0208_02_D,
        ma_0208_02_N,
        ma_0208_02_A_Debug,
        ma_0209_01_D,
        ma_0209_01_N,
        ma_0209_01_A_Debug,
        ma_0210_01_D,
        ma_0210_01_N,
        ma_0210_01_A_Debug,
        ma_0210_11_A,
        ma_0210_11_A_Debug,
        ma_0210_12_D,
        ma_0210_12_N,
        ma_0210_12_A_Debug,
        ma_0210_13_D,
        ma_0210_13_N,
        ma_0210_13_A_Debug,
        ma_0210_14_D,
        ma_0210_14_N,
        ma_0210_14_A_Debug,
        ma_0210_15_D,
        ma_0210_15_N,
        ma_0210_15_A_Debug,
        ma_0210_16_A,
        ma_0210_16_A_Debug,
        ma_0211_01_D,
        ma_0211_01_N,
        ma_0211_01_A_Debug,
        ma_0212_01_D,
        ma_0212_01_N,
        ma_0212_01_A_Debug,
        ma_0212_11_D,
        ma_0212_11_N,
        ma_0212_11_A_Debug,
        ma_0212_12_D,
        ma_0212_12_N,
        ma_0212_12_A_Debug,
        ma_0212_13_A,
        ma_0212_13_A_Debug,
        ma_0212_14_D,
        ma_0212_14_N,
        ma_0212_14_A_Debug,
        ma_0212_21_A,
        ma_0212_21_A_Debug,
        ma_0212_22_D,
        ma_0212_22_N,
        ma_0212_22_A_Debug,
        ma_0212_23_D,
        ma_0212_23_N,
        ma_0212_23_A_Debug,
        ma_0212_24_D,
        ma_0212_24_N,
        ma_0212_24_A_Debug,
        ma_0212_25_D,
        ma_0212_25_N,
        ma_0212_25_A_Debug,
        ma_0213_01_D,
        ma_0213_01_N,
        ma_0213_01_A_Debug,
        ma_0213_11_D,
        ma_0213_11_N,
        ma_0213_11_A_Debug,
        ma_0213_12_D,
        ma_0213_12_N,
        ma_0213_12_A_Debug,
        ma_0213_13_D,
        ma_0213_13_N,
        ma_0213_13_A_Debug,
        ma_0213_14_D,
        ma_0213_14_N,
        ma_0213_14_A_Debug,
        ma_0301_02_A,
        ma_0301_02_A_Debug,
        ma_0301_04_A,
        ma_0301_04_A_Debug,
        ma_0301_05_A,
        ma_0301_05_A_Debug,
        ma_0302_01_A,
        ma_0302_01_A_Debug,
        ma_0302_11_A,
        ma_0302_11_A_Debug,
        ma_0302_12_A,
        ma_0302_12_A_Debug,
        ma_0302_21_A,
        ma_0302_21_A_Debug,
        ma_0302_31_A,
        ma_0302_31_A_Debug,
        ma_0302_32_A,
        ma_0302_32_A_Debug,
        ma_0303_01_D,
        ma_0303_01_N,
        ma_0303_01_A_Debug,
        ma_0303_02_A,
        ma_0303_02_A_Debug,
        ma_0303_03_A,
        ma_0303_03_A_Debug,
        ma_0303_04_A,
        ma_0303_04_A_Debug,
        ma_0303_05_A,
        ma_0303_05_A_Debug,
        ma_0303_06_A,
        ma_0303_06_A_Debug,
        ma_0304_01_A,
        ma_0304_01_A_Debug,
        ma_0304_02_A,
        ma_0304_02_A_Debug,
        ma_0305_01_A,
        ma_0305_01_A_Debug,
        ma_0305_02_A,
        ma_0305_02_A_Debug,
        ma_0305_03_A,
        ma_0305_03_A_Debug,
        ma_0401_01_A,
        ma_0401_01_A_Debug,
        ma_0402_01_A,
        ma_0402_01_A_Debug,
        ma_0402_11_A,
        ma_0402_11_A_Debug,
        ma_0402_12_A,
        ma_0402_12_A_Debug,
        ma_0402_13_A,
        ma_0402_13_A_Debug,
        ma_0402_14_A,
        ma_0402_14_A_Debug,
        ma_0402_15_A,
        ma_0402_15_A_Debug,
        ma_0403_01_A,
        ma_0403_01_A_Debug,
        ma_0404_01_A,
        ma_0404_01_A_Debug,
        ma_0404_02_A,
        ma_0404_02_A_Debug,
        ma_0405_01_A,
        ma_0405_01_A_Debug,
        ma_0406_01_A,
        ma_0406_01_A_Debug,
        ma_0406_02_A,
        ma_0406_02_A_Debug,
        ma_0406_03_A,
        ma_0406_03_A_Debug,
        ma_0406_04_A,
        ma_0406_04_A_Debug,
        ma_0411_01_A,
        ma_0411_01_A_Debug,
        ma_0411_02_A,
        ma_0411_02_A_Debug,
        ma_0411_03_A,
        ma_0411_03_A_Debug,
        ma_0411_04_A,
        ma_0411_04_A_Debug,
        ma_0411_05_A,
        ma_0411_05_A_Debug,
        ma_0412_01_A,
        ma_0412_01_A_Debug,
        ma_0412_02_A,
        ma_0412_02_A_Debug,
        ma_0501_02_D,
        ma_0501_02_N,
        ma_0501_02_A_Debug,
        ma_0502_01_D,
        ma_0502_01_N,
        ma_0502_01_A_Debug,
        ma_0502_11_D,
        ma_0502_11_N,
        ma_0502_11_A_Debug,
        ma_0503_01_A,
        ma_0503_01_A_Debug,
        ma_0703_01_A,
        ma_0703_01_A_Debug,
    };
}
