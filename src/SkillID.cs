/*
 * Holds skill ids as compile-time string constants nested in the partial class ExcelDefine, so
 * battle code can name a skill through a checked identifier instead of a loose literal.
 */
namespace Garveto
{
	public partial class ExcelDefine
	{
		/// <summary>
		/// Skill ids that BattleCommon's tables name; each constant holds its own name.
		/// </summary>
		public static class SkillID
		{
			/// <summary>
			/// The tables are matched against the string value, not the constant's name, so
			/// renaming a constant is harmless but editing its text makes it name another skill.
			/// Being const, the value is compiled into every caller, which sees a changed value
			/// only once it is rebuilt.
			/// </summary>
			public const string ATTACK_01 = "ATTACK_01";
			/// <summary>
			/// ATTACK_01 to ATTACK_04 each have an _SKT partner directly after them, and ATTACK_05
			/// has none.
			/// </summary>
			public const string ATTACK_01_SKT = "ATTACK_01_SKT";
			public const string ATTACK_02 = "ATTACK_02";
			public const string ATTACK_02_SKT = "ATTACK_02_SKT";
			public const string ATTACK_03 = "ATTACK_03";
			public const string ATTACK_03_SKT = "ATTACK_03_SKT";
			public const string ATTACK_04 = "ATTACK_04";
			public const string ATTACK_04_SKT = "ATTACK_04_SKT";
			public const string ATTACK_05 = "ATTACK_05";
			/// <summary>
			/// The ATTACK_CHANGE ids carry the same suffixes as the ORIGINAL_CHANGE_ATTACK ids
			/// further down (01_1 to 05_1, then 11_2 and 11_3), with the words in the other order.
			/// Neither series has 06 to 10 or 11_1.
			/// </summary>
			public const string ATTACK_CHANGE_01_1 = "ATTACK_CHANGE_01_1";
			public const string ATTACK_CHANGE_02_1 = "ATTACK_CHANGE_02_1";
			public const string ATTACK_CHANGE_03_1 = "ATTACK_CHANGE_03_1";
			public const string ATTACK_CHANGE_04_1 = "ATTACK_CHANGE_04_1";
			public const string ATTACK_CHANGE_05_1 = "ATTACK_CHANGE_05_1";
			public const string ATTACK_CHANGE_11_2 = "ATTACK_CHANGE_11_2";
			public const string ATTACK_CHANGE_11_3 = "ATTACK_CHANGE_11_3";
			public const string ATTACK_SKILL = "ATTACK_SKILL";
			/// <summary>
			/// Each ORIGINAL_ATTACK_nn_m has a _CRITICAL twin. For 01 to 04, m is 1 and 2, while 05
			/// has only _1 and its twin.
			/// </summary>
			public const string ORIGINAL_ATTACK_01_1 = "ORIGINAL_ATTACK_01_1";
			public const string ORIGINAL_ATTACK_01_1_CRITICAL = "ORIGINAL_ATTACK_01_1_CRITICAL";
			public const string ORIGINAL_ATTACK_01_2 = "ORIGINAL_ATTACK_01_2";
			public const string ORIGINAL_ATTACK_01_2_CRITICAL = "ORIGINAL_ATTACK_01_2_CRITICAL";
			public const string ORIGINAL_ATTACK_02_1 = "ORIGINAL_ATTACK_02_1";
			public const string ORIGINAL_ATTACK_02_1_CRITICAL = "ORIGINAL_ATTACK_02_1_CRITICAL";
			public const string ORIGINAL_ATTACK_02_2 = "ORIGINAL_ATTACK_02_2";
			public const string ORIGINAL_ATTACK_02_2_CRITICAL = "ORIGINAL_ATTACK_02_2_CRITICAL";
			public const string ORIGINAL_ATTACK_03_1 = "ORIGINAL_ATTACK_03_1";
			public const string ORIGINAL_ATTACK_03_1_CRITICAL = "ORIGINAL_ATTACK_03_1_CRITICAL";
			public const string ORIGINAL_ATTACK_03_2 = "ORIGINAL_ATTACK_03_2";
			public const string ORIGINAL_ATTACK_03_2_CRITICAL = "ORIGINAL_ATTACK_03_2_CRITICAL";
			public const string ORIGINAL_ATTACK_04_1 = "ORIGINAL_ATTACK_04_1";
			public const string ORIGINAL_ATTACK_04_1_CRITICAL = "ORIGINAL_ATTACK_04_1_CRITICAL";
			public const string ORIGINAL_ATTACK_04_2 = "ORIGINAL_ATTACK_04_2";
			public const string ORIGINAL_ATTACK_04_2_CRITICAL = "ORIGINAL_ATTACK_04_2_CRITICAL";
			public const string ORIGINAL_ATTACK_05_1 = "ORIGINAL_ATTACK_05_1";
			public const string ORIGINAL_ATTACK_05_1_CRITICAL = "ORIGINAL_ATTACK_05_1_CRITICAL";
			/// <summary>
			/// The ALL series runs 1 to 5 and has no _CRITICAL forms.
			/// </summary>
			public const string ORIGINAL_ATTACK_ALL_1 = "ORIGINAL_ATTACK_ALL_1";
			public const string ORIGINAL_ATTACK_ALL_2 = "ORIGINAL_ATTACK_ALL_2";
			public const string ORIGINAL_ATTACK_ALL_3 = "ORIGINAL_ATTACK_ALL_3";
			public const string ORIGINAL_ATTACK_ALL_4 = "ORIGINAL_ATTACK_ALL_4";
			public const string ORIGINAL_ATTACK_ALL_5 = "ORIGINAL_ATTACK_ALL_5";
			public const string ORIGINAL_ATTACK_SKILL = "ORIGINAL_ATTACK_SKILL";
			/// <summary>
			/// The numbered ORIGINAL_ATTACK_SKILL ids run 15 to 24 and then jump to 44. The bare
			/// ORIGINAL_ATTACK_SKILL above is a separate id, not number zero.
			/// </summary>
			public const string ORIGINAL_ATTACK_SKILL_15 = "ORIGINAL_ATTACK_SKILL_15";
			public const string ORIGINAL_ATTACK_SKILL_16 = "ORIGINAL_ATTACK_SKILL_16";
			public const string ORIGINAL_ATTACK_SKILL_17 = "ORIGINAL_ATTACK_SKILL_17";
			public const string ORIGINAL_ATTACK_SKILL_18 = "ORIGINAL_ATTACK_SKILL_18";
			public const string ORIGINAL_ATTACK_SKILL_19 = "ORIGINAL_ATTACK_SKILL_19";
			public const string ORIGINAL_ATTACK_SKILL_20 = "ORIGINAL_ATTACK_SKILL_20";
			public const string ORIGINAL_ATTACK_SKILL_21 = "ORIGINAL_ATTACK_SKILL_21";
			public const string ORIGINAL_ATTACK_SKILL_22 = "ORIGINAL_ATTACK_SKILL_22";
			public const string ORIGINAL_ATTACK_SKILL_23 = "ORIGINAL_ATTACK_SKILL_23";
			public const string ORIGINAL_ATTACK_SKILL_24 = "ORIGINAL_ATTACK_SKILL_24";
			public const string ORIGINAL_ATTACK_SKILL_44 = "ORIGINAL_ATTACK_SKILL_44";
			public const string ORIGINAL_CHANGE_ATTACK_01_1 = "ORIGINAL_CHANGE_ATTACK_01_1";
			public const string ORIGINAL_CHANGE_ATTACK_02_1 = "ORIGINAL_CHANGE_ATTACK_02_1";
			public const string ORIGINAL_CHANGE_ATTACK_03_1 = "ORIGINAL_CHANGE_ATTACK_03_1";
			public const string ORIGINAL_CHANGE_ATTACK_04_1 = "ORIGINAL_CHANGE_ATTACK_04_1";
			public const string ORIGINAL_CHANGE_ATTACK_05_1 = "ORIGINAL_CHANGE_ATTACK_05_1";
			public const string ORIGINAL_CHANGE_ATTACK_11_2 = "ORIGINAL_CHANGE_ATTACK_11_2";
			public const string ORIGINAL_CHANGE_ATTACK_11_3 = "ORIGINAL_CHANGE_ATTACK_11_3";
			/// <summary>
			/// The parameter numbers run 1, 2 and 4, with no constant for 3.
			/// </summary>
			public const string PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM_1 = "PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM_1";
			public const string PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM_2 = "PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM_2";
			public const string PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM_4 = "PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM_4";
		}
	}
}
