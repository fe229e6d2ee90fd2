/*
 * Holds integer ids for system and gameplay sounds, grouped by use: menu actions, field and battle
 * events, boss deaths, a table keyed by character, and gimmicks. Values are not unique across
 * names and do not follow declaration order. The ints are const, so compiled callers keep old
 * values until they are rebuilt. The dictionary is static readonly, which fixes its reference but
 * not its contents.
 */
using System.Collections.Generic;
namespace Garveto
{
	public class se_sys
	{
		/// <summary>
		/// DECIDE through CAMP_RECOVERY_SKILL_DEBUFF run from 0 to 18 with no gaps; the only break
		/// is the string CONFIG_VOICE_NAME.
		/// </summary>
		public const int DECIDE = 0;

		public const int CANCEL = 1;

		public const int CURSOR_MOVE = 2;

		public const int SELECT_NG = 3;

		public const int FEED_PAGE = 4;

		public const int PARTY_IN = 5;

		public const int GET_ITEM = 6;

		public const int USE_MEMORY = 7;

		public const int SHOP_CONFIRM = 8;

		public const int SHOP_STRENGTHENING = 9;

		public const int CAMP_EQUIP_SPRITNITE = 10;

		public const int CAMP_EQUIP = 11;

		public const int CAMP_RECOVERY_ITEM = 12;

		public const int CAMP_USE_FOOD = 13;

		public const int SCAN = 14;

		public const int CONFIG_VOICE = 15;

		/// <summary>
		/// String form of CONFIG_VOICE: its number 15, padded to three digits, after the SE_sys_
		/// prefix.
		/// </summary>
		public const string CONFIG_VOICE_NAME = "SE_sys_015";

		public const int CAMP_OPEN = 16;

		public const int CAMP_RECOVERY_SKILL_HP = 17;

		public const int CAMP_RECOVERY_SKILL_DEBUFF = 18;

		/// <summary>
		/// INN, LV_UP, GAME_OVER, ARTIFACT_RELEASE and ARTIFACT_RESULT fill 854 to 858, even though
		/// they are declared apart.
		/// </summary>
		public const int INN = 857;

		public const int MEMORY_EXTRACTION_01 = 662;

		public const int MEMORY_EXTRACTION_02 = 663;

		public const int MEMORY_EXTRACTION_03 = 664;

		public const int MEMORY_EXTRACTION_04 = 665;

		public const int LOST_01 = 677;

		public const int LOST_02 = 688;

		public const int LOST_RELEASE = 686;

		public const int ARTIFACT_RESULT = 858;

		public const int ARTIFACT_RELEASE = 854;

		/// <summary>
		/// Same value, 526, as GIMMICK_27, so either name picks the same sound.
		/// </summary>
		public const int MACHINERY_BOOST = 526;

		public const int AIRSHIP_TAKEOFF = 573;

		public const int AIRSHIP_HOVERING = 574;

		public const int AIRSHIP_MOVE = 575;

		public const int SHIP_MOVE = 576;

		public const int ENCOUNT = 300;

		public const int ENCOUNT_UI = 301;

		public const int ATBP_CHARGE = 303;

		public const int SP_CHARGE = 304;

		public const int SETSUNA_AVAILABLE = 305;

		public const int SETSUNA_SUCCESS = 306;

		public const int SUBLIMATION_SUCCESS = 345;

		public const int FIELD_PASSIVE = 307;

		public const int MEMBER_CHANGE = 312;

		public const int MACHINE_ON = 314;

		public const int MACHINE_OFF = 315;

		public const int ATTACK_MISS = 324;

		public const int ESCAPE_GAUGE = 341;

		public const int ESCAPE_SUCCESS = 342;

		public const int GET_EXP = 343;

		public const int RESURRECTION = 360;

		public const int LV_UP = 856;

		public const int GAME_OVER = 855;

		public const int SLOT = 975;

		public const int ENEMY_DEAD_COMMON = 318;

		public const int ENEMY_DEAD_BOSS_ANIMAL = 1242;

		public const int ENEMY_DEAD_BOSS_MECHA = 1244;

		public const int PATROL_ATTACK = 328;

		public const int PATROL_OFF = 222;

		/// <summary>
		/// CP_0001 to CP_0008 step by 14 from 363 to 461, for example 363 + 14 = 377 for CP_0002.
		/// CP_0009 reuses CP_0007's 447. Reading a key that is not listed through the indexer
		/// throws KeyNotFoundException.
		/// </summary>
		public static readonly Dictionary<string, int> PLAYER_B_IDLE_START_DIC = new Dictionary<string, int>
		{
			{
				"CP_0001",
				363
			},
			{
				"CP_0002",
				377
			},
			{
				"CP_0003",
				391
			},
			{
				"CP_0004",
				405
			},
			{
				"CP_0005",
				419
			},
			{
				"CP_0006",
				433
			},
			{
				"CP_0007",
				447
			},
			{
				"CP_0008",
				461
			},
			{
				"CP_0009",
				447
			}
		};

		/// <summary>
		/// GIMMICK_01 to GIMMICK_47 have no gaps, so GIMMICK_n equals 499 + n; for example
		/// GIMMICK_10 is 509. The rule stops at GIMMICK_48.
		/// </summary>
		public const int GIMMICK_01 = 500;

		public const int GIMMICK_02 = 501;

		public const int GIMMICK_03 = 502;

		public const int GIMMICK_04 = 503;

		public const int GIMMICK_05 = 504;

		public const int GIMMICK_06 = 505;

		public const int GIMMICK_07 = 506;

		public const int GIMMICK_08 = 507;

		public const int GIMMICK_09 = 508;

		public const int GIMMICK_10 = 509;

		public const int GIMMICK_11 = 510;

		public const int GIMMICK_12 = 511;

		public const int GIMMICK_13 = 512;

		public const int GIMMICK_14 = 513;

		public const int GIMMICK_15 = 514;

		public const int GIMMICK_16 = 515;

		public const int GIMMICK_17 = 516;

		public const int GIMMICK_18 = 517;

		public const int GIMMICK_19 = 518;

		public const int GIMMICK_20 = 519;

		public const int GIMMICK_21 = 520;

		public const int GIMMICK_22 = 521;

		public const int GIMMICK_23 = 522;

		public const int GIMMICK_24 = 523;

		public const int GIMMICK_25 = 524;

		public const int GIMMICK_26 = 525;

		public const int GIMMICK_27 = 526;

		public const int GIMMICK_28 = 527;

		public const int GIMMICK_29 = 528;

		public const int GIMMICK_30 = 529;

		public const int GIMMICK_31 = 530;

		public const int GIMMICK_32 = 531;

		public const int GIMMICK_33 = 532;

		public const int GIMMICK_34 = 533;

		public const int GIMMICK_35 = 534;

		public const int GIMMICK_36 = 535;

		public const int GIMMICK_37 = 536;

		public const int GIMMICK_38 = 537;

		public const int GIMMICK_39 = 538;

		public const int GIMMICK_40 = 539;

		public const int GIMMICK_41 = 540;

		public const int GIMMICK_42 = 541;

		public const int GIMMICK_43 = 542;

		public const int GIMMICK_44 = 543;

		public const int GIMMICK_45 = 544;

		public const int GIMMICK_46 = 545;

		public const int GIMMICK_47 = 546;

		/// <summary>
		/// From here the values are irregular: 554, 567, 579, then 680 to 682, then 357, then a run
		/// from 584 to 590.
		/// </summary>
		public const int GIMMICK_48 = 554;

		public const int GIMMICK_49 = 567;

		public const int GIMMICK_50 = 579;

		public const int GIMMICK_51 = 680;

		public const int GIMMICK_52 = 681;

		public const int GIMMICK_53 = 682;

		public const int GIMMICK_54 = 357;

		public const int GIMMICK_55 = 584;

		public const int GIMMICK_56 = 585;

		public const int GIMMICK_57 = 586;

		public const int GIMMICK_58 = 587;

		public const int GIMMICK_59 = 588;

		public const int GIMMICK_60 = 589;

		public const int GIMMICK_61 = 590;
	}
}
