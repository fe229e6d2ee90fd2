/*
 * Names background music tracks as string constants that callers pass instead of literals. Each
 * value equals its constant's name, except BGM_RARE_ENEMY. Because they are const, the values are
 * copied into calling code at compile time, so changing one means rebuilding whatever uses it.
 */
namespace Garveto
{
	public class bgm
	{
		public const string BGM_001 = "BGM_001";

		public const string BGM_002 = "BGM_002";

		public const string BGM_003 = "BGM_003";

		public const string BGM_004 = "BGM_004";

		public const string BGM_005 = "BGM_005";

		public const string BGM_006 = "BGM_006";

		public const string BGM_007 = "BGM_007";

		public const string BGM_008 = "BGM_008";

		public const string BGM_009 = "BGM_009";

		public const string BGM_010 = "BGM_010";

		public const string BGM_011 = "BGM_011";

		public const string BGM_012 = "BGM_012";

		public const string BGM_013 = "BGM_013";

		public const string BGM_014 = "BGM_014";

		public const string BGM_015 = "BGM_015";

		public const string BGM_016 = "BGM_016";

		public const string BGM_017 = "BGM_017";

		public const string BGM_018 = "BGM_018";

		public const string BGM_019 = "BGM_019";

		public const string BGM_020 = "BGM_020";

		public const string BGM_021 = "BGM_021";

		public const string BGM_022 = "BGM_022";

		public const string BGM_023 = "BGM_023";

		public const string BGM_024 = "BGM_024";

		public const string BGM_025 = "BGM_025";

		public const string BGM_026 = "BGM_026";

		public const string BGM_027 = "BGM_027";

		public const string BGM_028 = "BGM_028";

		public const string BGM_029 = "BGM_029";

		public const string BGM_030 = "BGM_030";

		public const string BGM_031 = "BGM_031";

		public const string BGM_032 = "BGM_032";

		public const string BGM_033 = "BGM_033";

		public const string BGM_034 = "BGM_034";

		public const string BGM_035 = "BGM_035";

		public const string BGM_036 = "BGM_036";

		public const string BGM_037 = "BGM_037";

		public const string BGM_038 = "BGM_038";

		public const string BGM_039 = "BGM_039";

		public const string BGM_040 = "BGM_040";

		public const string BGM_041 = "BGM_041";

		public const string BGM_042 = "BGM_042";

		public const string BGM_043 = "BGM_043";

		public const string BGM_044 = "BGM_044";

		public const string BGM_045 = "BGM_045";

		public const string BGM_046 = "BGM_046";

		public const string BGM_047 = "BGM_047";

		public const string BGM_048 = "BGM_048";

		public const string BGM_049 = "BGM_049";

		/// <summary>
		/// Has the same value as BGM_047, so both names select the same track. Changing one of them
		/// does not change the other.
		/// </summary>
		public const string BGM_RARE_ENEMY = "BGM_047";

		/// <summary>
		/// The numbering jumps from 049 to 100; there are no constants for 050 to 099.
		/// </summary>
		public const string BGM_100 = "BGM_100";
	}
}
