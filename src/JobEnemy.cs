/*
 * Gathers enemy ids as string constants, so code that tests or looks up an enemy refers to a named
 * member instead of repeating a literal. The class has no state and no methods. Any matching
 * against table data happens where the constants are used, so a constant whose value stops
 * matching a table id simply finds nothing there.
 */
namespace Garveto
{
	/// <summary>
	/// Enemy ids that BattleCommon's tables name; each constant holds its own name, the form of the enemy ids in the master data.
	/// </summary>
	public static class JobEnemy
	{
		/// <summary>
		/// Being const, each value can serve as a switch case label or an attribute argument as
		/// well as an ordinary string.
		/// </summary>
		public const string EB_ARI_001_B = "EB_ARI_001_B";
		public const string EB_ARONNAX_A = "EB_ARONNAX_A";
		public const string EB_ARONNAX_A_B = "EB_ARONNAX_A_B";
		public const string EB_COL_ALI4 = "EB_COL_ALI4";
		public const string EB_COL_ALI5 = "EB_COL_ALI5";
		public const string EB_COL_MIK2 = "EB_COL_MIK2";
		public const string EB_COL_RIN2 = "EB_COL_RIN2";
		public const string EB_EX_BAJI_KYL_B = "EB_EX_BAJI_KYL_B";
		public const string EB_FIESTA_A = "EB_FIESTA_A";
		public const string EB_FIESTA_A_B = "EB_FIESTA_A_B";
		public const string EB_FLORAN_A_B = "EB_FLORAN_A_B";
		public const string EB_SEEKER_A_B = "EB_SEEKER_A_B";
		public const string EB_SIENNA_PV = "EB_SIENNA_PV";
		public const string EB_SULEIS_A = "EB_SULEIS_A";
		public const string EB_SULEIS_A_B = "EB_SULEIS_A_B";
		public const string EB_SUSTAINA_A = "EB_SUSTAINA_A";
		public const string EB_TBA01_B = "EB_TBA01_B";
		public const string EB_TBA03_B = "EB_TBA03_B";
		public const string EB_TBA05_B = "EB_TBA05_B";
		public const string EB_TBA06_B = "EB_TBA06_B";
		public const string EB_TBA07_B = "EB_TBA07_B";
		public const string EB_TBA08_B = "EB_TBA08_B";
		public const string EB_TBA09_B = "EB_TBA09_B";
		public const string EB_TBA10_B = "EB_TBA10_B";
		public const string EB_TBA11_B = "EB_TBA11_B";
		public const string EB_TBA12_B = "EB_TBA12_B";
		public const string EB_TBA13_B = "EB_TBA13_B";
		public const string EB_TBA14_B = "EB_TBA14_B";
		public const string EB_TBA15_B = "EB_TBA15_B";
		public const string EB_TBA16_B = "EB_TBA16_B";
		public const string EB_TBA17_B = "EB_TBA17_B";
		public const string EB_TBA18_B = "EB_TBA18_B";
		/// <summary>
		/// Constants run in alphabetical order of their names, and the numbered runs skip numbers
		/// (EB_TBA18_B is followed by EB_TBA21_B). A skipped number means there is no constant for
		/// it.
		/// </summary>
		public const string EB_TBA21_B = "EB_TBA21_B";
		public const string EB_TBA22_B = "EB_TBA22_B";
		public const string EB_TBA23_B = "EB_TBA23_B";
		public const string EB_TBA24_B = "EB_TBA24_B";
		public const string EB_TBA25_B = "EB_TBA25_B";
		public const string EB_TBA26_B = "EB_TBA26_B";
		public const string EB_TBA27_B = "EB_TBA27_B";
		public const string EB_TBA28_B = "EB_TBA28_B";
		public const string EB_TBA29_B = "EB_TBA29_B";
		public const string EB_TBD02_L_B = "EB_TBD02_L_B";
		public const string EB_TBD03_L_B = "EB_TBD03_L_B";
		public const string EB_TBD07_L_B = "EB_TBD07_L_B";
		public const string EB_TBM01_B = "EB_TBM01_B";
		public const string EB_TBM03_B = "EB_TBM03_B";
		public const string EB_TBM05_B = "EB_TBM05_B";
		public const string EB_TBM06_B = "EB_TBM06_B";
		public const string EB_TBM07_B = "EB_TBM07_B";
		public const string EB_TBM08_B = "EB_TBM08_B";
		public const string EB_TBM11_B = "EB_TBM11_B";
		public const string EB_TBM13_B = "EB_TBM13_B";
		public const string EB_TBM14_B = "EB_TBM14_B";
		public const string EB_TBM15_B = "EB_TBM15_B";
		public const string EB_TBM17_B = "EB_TBM17_B";
		public const string EB_TBM18_B = "EB_TBM18_B";
		public const string EB_TBM19_B = "EB_TBM19_B";
		public const string EB_TBM20_B = "EB_TBM20_B";
		public const string EB_TBM22_B = "EB_TBM22_B";
		public const string EB_TBM24_B = "EB_TBM24_B";
		public const string EB_TBM27_B = "EB_TBM27_B";
		public const string EB_TBM28_B = "EB_TBM28_B";
		public const string EB_TBR03_B = "EB_TBR03_B";
		public const string EB_TBR04_B = "EB_TBR04_B";
		/// <summary>
		/// The only constant with a part after _B. Like the others, its value is the full
		/// identifier.
		/// </summary>
		public const string EB_TBR04_B_J4 = "EB_TBR04_B_J4";
		public const string EB_TBR05_B = "EB_TBR05_B";
		public const string EB_TBR06_B = "EB_TBR06_B";
		public const string EB_TBR09_B = "EB_TBR09_B";
		public const string EB_TBR11_B = "EB_TBR11_B";
		public const string EB_TBR12_B = "EB_TBR12_B";
		public const string EB_TBR13_B = "EB_TBR13_B";
		public const string EB_TBR15_B = "EB_TBR15_B";
		public const string EB_TBR19_B = "EB_TBR19_B";
		public const string EB_TBR22_B = "EB_TBR22_B";
	}
}
