/*
 * Declares the shared enumerations and plain data structs of the Garveto namespace, plus one
 * constant holder in a namespace named global. Several enums pair their members with Min, Max or
 * Count entries so callers can loop over or bound a contiguous range. The event value enum groups
 * flag numbers into such blocks. The render structs carry per-feature settings, and those marked
 * Serializable are the ones Unity can store as inspector fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// Values resolve to Weapon 0, GuardMin 1, Body 1, GuardMax 1 and Max 2. The guard range from
	/// GuardMin to GuardMax therefore holds only Body, Max counts two slots, and Invalid at -1 lies
	/// outside every index.
	/// </summary>
	public enum EquipmentIndex
	{
		Invalid = -1,
		Weapon,
		GuardMin,
		Body = 1,
		GuardMax = 1,
		Max
	}

	public enum EventValue
	{
		FLAG_0450 = 450,
		FLOOR_PASSIVE_LIST_EXTENSION_1 = 504,
		FLOOR_PASSIVE_LIST_EXTENSION_2 = 519,
		TUTORIAL_ARTIFACT_1 = 619,
		/// <summary>
		/// ARTIFACT_MIN, ARTIFACT_FIELD_MIN and FIELD_ENCOUNT_DISABLE all share 1750, and ToString
		/// on a shared value may return any of those names, so compare numbers rather than names.
		/// </summary>
		ARTIFACT_MIN = 1750,
		ARTIFACT_FIELD_MIN = 1750,
		FIELD_ENCOUNT_DISABLE = 1750,
		FIELD_RARE_ENEMY_APPEAR_UP_1 = 1751,
		FIELD_RARE_ENEMY_APPEAR_UP_2 = 1752,
		FIELD_ENEMY_LEVEL_MAX = 1753,
		FIELD_AIRSHIP_CALL_ENABLE = 1754,
		FIELD_SHINING_POINT_ITEM_UP = 1755,
		FIELD_SHINING_POINT_RECOVERY = 1756,
		FIELD_MINIMAP_ENABLE = 1757,
		FIELD_AUTO_RECOVERY_HP = 1758,
		FIELD_AUTO_RECOVERY_MP = 1759,
		FIELD_SAVE_POINT_RECOVERY_ALL = 1760,
		FIELD_SAVE_POINT_FOOD_UP = 1761,
		FIELD_MACHINERY_COMMAND_ENERGY_SUB = 1762,
		FIELD_MACHINERY_BOOST_EXTENSION = 1763,
		FIELD_SCAN_ENABLE = 1764,
		FIELD_ENCOUNT_PREEMPT = 1765,
		FIELD_SHINING_POINT_GET_MEMORY = 1766,
		FIELD_FISHING_ITEM_UP_1 = 1767,
		FIELD_FISHING_ITEM_UP_2 = 1768,
		FIELD_INGREDIENT_SALE = 1769,
		FIELD_FOOD_LOW_PRICE_1 = 1770,
		FIELD_FOOD_LOW_PRICE_2 = 1771,
		FIELD_MOVE_SPEED_UP = 1772,
		/// <summary>
		/// This bound is one past the last field flag: 1750 to 1772 gives 23 field flags, so a loop
		/// that runs while the value is below it covers them all.
		/// </summary>
		ARTIFACT_FIELD_MAX = 1773,
		ARTIFACT_BATTLE_MIN = 1800,
		BATTLE_DROP_ITEM_UP = 1800,
		BATTLE_PREEMPT_ATTACK_ENABLE = 1801,
		BATTLE_PARTY_CHANGE_ATB_MAX = 1802,
		BATTLE_STATUS_VISUALIZATION_ENABLE = 1803,
		BATTLE_AVOID_DISABLE = 1804,
		BATTLE_CRITICAL_DISABLE = 1805,
		BATTLE_IGNORE_COOL_TIME = 1806,
		BATTLE_FINISH_KILL_MONEY_UP = 1807,
		BATTLE_FINISH_KILL_EXPERIENCE_UP = 1808,
		BATTLE_FINISH_KILL_RECOVERY = 1809,
		BATTLE_SETSUNA_ITEM_NOT_CONSUME = 1810,
		/// <summary>
		/// Battle flags span 1800 to 1810, eleven entries, with this bound one past the last.
		/// </summary>
		ARTIFACT_BATTLE_MAX = 1811,
		ARTIFACT_CAMP_MIN = 1850,
		CAMP_WEAPON_SPECIAL_EFFECT_ENABLE = 1850,
		CAMP_GUARD_SPECIAL_EFFECT_ENABLE = 1851,
		/// <summary>
		/// Two camp flags, 1850 and 1851, sit below this bound.
		/// </summary>
		ARTIFACT_CAMP_MAX = 1852,
		TUTORIAL_BATTLE_MIN = 1900,
		TUTORIAL_BATTLE_BASE = 1900,
		TUTORIAL_BATTLE_SETSUNA = 1901,
		TUTORIAL_BATTLE_ESCAPE = 1902,
		TUTORIAL_BATTLE_SUBLIMATION = 1903,
		TUTORIAL_BATTLE_ARTIFACT = 1904,
		TUTORIAL_BATTLE_LV_MAX = 1905,
		TUTORIAL_BATTLE_ORIGINAL_COMMDAD = 1906,
		/// <summary>
		/// Seven tutorial flags, 1900 through 1906, sit below this bound.
		/// </summary>
		TUTORIAL_BATTLE_MAX = 1907,
		EX_DUNGEON_MIN = 1950,
		EX_DUNGEON_ENTER = 1950,
		EX_DUNGEON_SELECT = 1951,
		EX_DUNGEON_FLOOR = 1952,
		EX_DUNGEON_LAST_FLOOR_DUNGEON_ID = 1953,
		EX_DUNGEON_FLAG = 1954,
		/// <summary>
		/// The clear flags start at 1960, leaving 1955 to 1959 unassigned inside the dungeon range.
		/// </summary>
		EX_DUNGEON_CLEAR_MIN = 1960,
		EX_DUNGEON_CLEAR_1 = 1960,
		EX_DUNGEON_CLEAR_2 = 1961,
		EX_DUNGEON_CLEAR_3 = 1962,
		EX_DUNGEON_CLEAR_4 = 1963,
		/// <summary>
		/// Unlike the artifact and tutorial maxima, this bound equals EX_DUNGEON_CLEAR_4 itself, so
		/// the dungeon range is inclusive: 1950 through 1963.
		/// </summary>
		EX_DUNGEON_MAX = 1963,
		/// <summary>
		/// This block has a minimum but no maximum member; its three notify values run from 1990 to
		/// 1992.
		/// </summary>
		PATCH_NOTIFY_MIN = 1990,
		PATCH_NOTIFY_EX_DUNGEON = 1990,
		PATCH_NOTIFY_PARALLEL_SHIFT = 1991,
		PATCH_NOTIFY_COLOSSEUM = 1992,
		NOON_FIXED = 2000,
		SHIP = 2001,
		AIRSHIP = 2002,
		AIRSHIP2 = 2003,
		MOON_ENABLE = 2004,
		MOON_BATTLE = 2005,
		HELMET_OFF = 2006,
		SAVEPOINT_OFF = 2007,
		MACHINERY_DEPLANE_DISABLE = 2008,
		CAMP_PARTY_DISABLE = 2009,
		ENVIRONMENT_BGM_AUTO_STOP_DISABLE = 2010,
		CAMP_MEMORY_DISABLE = 2011,
		CAMP_MEMORY_RELEASE = 2012,
		CAMP_INN_RELEASE = 2013,
		MACHINERY_BOOST_RELEASE = 2014,
		QUICKSAVE_DISABLE = 2015,
		FOOD_01 = 2016,
		FOOD_02 = 2017,
		FOOD_03 = 2018,
		CHANGE_CHICKEN = 2019,
		SHOP_STRENGTHENING_RELEASE = 2020,
		IS_SHOW_MACHINERY = 2021,
		/// <summary>
		/// Values jump from 2021 to 2045 here, and no member fills 2022 to 2044.
		/// </summary>
		TRIAL_VERSION_CLEAR = 2045,
		DEMO = 2046,
		GAME_CLEAR = 2047
	}

	public enum FTimeZone
	{
		Noon = 0,
		Night = 1
	}

	/// <summary>
	/// Members count up from Spritnite 0 to Valuable 7, then Max 8. Money gets 9, which places it
	/// beyond Max and outside any loop bounded by it.
	/// </summary>
	public enum ItemCategory
	{
		Invalid = -1,
		Spritnite,
		Memory,
		Weapon,
		Guard,
		Consumption,
		Material,
		Ingredient,
		Valuable,
		Max,
		Money
	}

	public enum ItemSort
	{
		Invalid = -1,
		Id = 0,
		Name = 1,
		Obtain = 2,
		Max = 3
	}

	/// <summary>
	/// Pad buttons take 0 to 8 and keyboard keys 9 to 24, with Max 25 as the total count.
	/// </summary>
	public enum KeyConfig
	{
		Circle = 0,
		Cross = 1,
		Square = 2,
		Triangle = 3,
		L1 = 4,
		R1 = 5,
		L2 = 6,
		R2 = 7,
		Start = 8,
		KeyW = 9,
		KeyD = 10,
		KeyA = 11,
		KeyS = 12,
		KeySpace = 13,
		KeyK = 14,
		KeyJ = 15,
		KeyH = 16,
		KeyI = 17,
		KeyU = 18,
		KeyO = 19,
		KeyY = 20,
		Key1 = 21,
		KeyM = 22,
		KeyN = 23,
		KeyP = 24,
		Max = 25
	}

	public enum Language
	{
		/// <summary>
		/// Arabia resolves to 6, and Invalid at -1 marks no language.
		/// </summary>
		Invalid = -1,
		Japanese,
		English,
		French,
		German,
		Italian,
		Spanish,
		Arabia
	}

	public enum MachineryState
	{
		Default = 0,
		Deplaning = 1,
		Boarding = 2
	}

    /// <summary>
    /// Start and End notifications come in pairs, each End one above its Start, while FadeIn and
    /// MapJump stand alone.
    /// </summary>
    public enum Notification : int
	{
		FadeIn = 0,
		FieldStart = 1,
		FieldEnd = 2,
		AirshipStart = 3,
		AirshipEnd = 4,
		CampStart = 5,
		CampEnd = 6,
		ShopStart = 7,
		ShopEnd = 8,
		EventStart = 9,
		EventEnd = 10,
		MachineryMenuStart = 11,
		MachineryMenuEnd = 12,
		BattleStart = 13,
		BattleEnd = 14,
		MapJump = 15
	}

    public enum OriginalCommand : int
	{
		None = 0,
		Original01 = 1,
		Original02 = 2,
		Original03 = 3,
		Original04 = 4,
		Original05 = 5,
		Original06 = 6,
		Original07 = 7,
		Original08 = 8,
		/// <summary>
		/// Implicit values continue after Original08, so type_1 is 9 and the sequence runs through
		/// type_0_5 at 14.
		/// </summary>
		type_1,
		type_2,
		type_3,
		type_4,
		type_5,
		type_0_5
	}

    public enum PassiveTiming : int
	{
		None = 0,
		TurnEnd = 1,
		Actioning = 2
	}

    public enum PassiveType : int
	{
		None = 0,
		Equip = 1,
		Floor = 2,
		Original03 = 3
	}

	[Flags]
	public enum PauseFlag
	{
		None = 0,
		Event = 1,
		Battle = 2,
		Menu = 4,
		GameOver = 8,
		SteamExit = 0x10,
		SteamOverlay = 0x20,
		DebugMenu = 0x40,
		/// <summary>
		/// All is 0x7f, the OR of the seven flags above (1+2+4+8+16+32+64 = 127), so a test against
		/// All matches any pause reason.
		/// </summary>
		All = 0x7f,
	}

	/// <summary>
	/// No member is zero, so an empty mask has no name. Masks combine, so Player|Enemy is 3.
	/// </summary>
	[Flags]
	public enum RenderPostColorMaskLayer
	{
		Player = 1,
		Enemy = 2,
		Npc = 4,
		Gimmick = 8,
	}

    public enum RenderFogMode : int
    {
        Linear = 0,
        Height = 1
    }

    public struct RenderInitializeParameter
    {
        public Camera m_mainCamera;
    }

	// ワールドマップの時間割
	public enum RenderWorldMapTime : int
	{
		// 夜からの早朝
		EARLY_MORNING_OF_NIGHT = 0,
		// 朝からの早朝
		EARLY_MORNING_OF_MORNING,
		// 昼間
		DAYTIME,
		// 昼からの夕方
		EVENING_OF_NOON,
		// 夜からの夕方
		EVENING_OF_NIGHT,
		// 夜
		NIGHT,

		/// <summary>
		/// COUNT resolves to 6, the number of time slots, and NONE at -1 sits outside 0 to COUNT-1.
		/// </summary>
		COUNT,
		NONE		= -1,
	}

	/// <summary>
	/// Serializable lets Unity store these fields in inspector data, and a second fog setting is
	/// kept alongside the first under an airship name.
	/// </summary>
	[Serializable]
	public struct RenderWorldMapTimeParameter
	{
		public RenderColorGradingParameter m_colorGradingParam;
		public RenderFogParameter m_fogParam;
		public RenderFogParameter m_fogParamAirShip;
		public Texture2D m_celestialTexture;
	}

	[Serializable]
	public struct RenderRainParameter
	{
		public int m_pointNum;
		public float m_range;
		public float m_dropSpeed;
		public float m_density;
		public float m_defaultDensityRate;
		public Vector3 m_defaultEuler;
		public Color m_rainColor;
	}

	[Serializable]
	public struct RenderScreenPlaneParameter
	{
		public Mesh m_mesh;
		public Material m_material;
		public Vector3 m_positionOffset;
		public Vector3 m_rotateOffset;
		public RenderBillboard.Mode m_billboardMode;
	}
	/// <summary>
	/// This struct lacks Serializable, unlike the neighbouring parameter structs, so Unity does not
	/// save it as a field.
	/// </summary>
	public struct RenderRipplePoint
	{
		public Vector2 m_position;
		public Vector4 m_color;
	}

	public struct RenderRippleFootPrint
	{
		public float m_u;
		public float m_v;
		public float m_footPrintTime;
		public float m_footPrintTimeMax;
		public float m_channelB;
	}

	public struct RenderRippleMesh
	{
		public MeshCollider m_meshCollider;
		public GameObject m_gameObject;
		public Material[] m_materials;
	}

	[Serializable]
	public struct RenderShadowCasterControlParameter
	{
		public Bounds[] m_middleLayerBounds;
		public Bounds[] m_lowLayerBounds;
	}

	[Serializable]
	public struct RenderShadowReceiverControlParameter
	{
		public string[] m_middleLayerTargets;
		public string[] m_lowLayerTargets;
	}

	[Serializable]
	public struct RenderShadowGimmickControlParameter
	{
		public string[] m_gimmickTargets;
	}

	[Serializable]
	public struct RenderShadowHideControlParameter
	{
		public Bounds[] m_hideBounds;
		public string[] m_hideTargets;
	}

	/// <summary>
	/// The renderer list is a reference, so copying this struct shares one list between the copies,
	/// while m_updateCount and m_isInMainCamera are copied by value.
	/// </summary>
	public struct RenderEnvironmentMapData
	{
		public SceneObject m_object;
		public RenderCubemap m_cubemap;
		public List<Renderer> m_renderers;
		public bool m_isInMainCamera;
		public int m_updateCount;
	}

	public struct RenderCameraUpdateInfo
	{
		public int m_cutNumber;
		public bool m_isShake;
	}

	[Serializable]
	public struct RenderDistortion3DParameter
	{
		public float m_rate;
	}

	public struct RenderRefrainParticle
	{
		public ParticleSystem m_paticle;
		public int m_maxParticleNum;
	}

	[Flags]
	public enum ResourcesLoadCategory
	{
        Unknown = 0,
        Static = 1,
        Dynamic = 2,
        Title = 4,
        Main = 8,
        Field = 16,
        Event = 32,
        Battle = 64,
        Menu = 128,
        /// <summary>
        /// Flags combine, so Static|Field is 17, and Unknown at 0 means no category.
        /// </summary>
        Debug = 256
    }

    /// <summary>
    /// Base 0 and Setsuna 1 give Max 2 slots.
    /// </summary>
    public enum SpritniteIndex
	{
		Invalid = -1,
		Base,
		Setsuna,
		Max
	}

	/// <summary>
	/// Values 0 to 3 are HP damage variants and 8 to 13 are heals. Every damage kind after HP has a
	/// matching heal, and HealCt has no damage counterpart while CtClear stands as its own entry.
	/// </summary>
	public enum UiBattlePopupTextType
	{
		DamageHpNormal = 0,
		DamageHpCritical = 1,
		DamageHpWeak = 2,
		DamageHpResist = 3,
		DamageMp = 4,
		DamageSp = 5,
		DamageEn = 6,
		DamageAtbp = 7,
		HealHp = 8,
		HealMp = 9,
		HealSp = 10,
		HealCt = 11,
		HealEn = 12,
		HealAtbp = 13,
		AddBuff = 14,
		AddDebuff = 15,
		InvalidDebuff = 16,
		SealedSkill = 17,
		CtClear = 18,
		Miss = 19
	}

	public enum UiEffect
	{
		None = 0,
		Decide = 1,
		Heal = 2
	}

	public enum UiRootType
	{
		Back = 0,
		Front = 1
	}

	/// <summary>
	/// After Linear, values run 1 to 27 in groups of three, In, Out and InOut, for each curve
	/// family.
	/// </summary>
	public enum Ease
	{
		Linear = 0,
        InQuad = 1,
        OutQuad = 2,
        InOutQuad = 3,
        InCubic = 4,
        OutCubic = 5,
        InOutCubic = 6,
        InQuart = 7,
        OutQuart = 8,
        InOutQuart = 9,
        InQuint = 10,
        OutQuint = 11,
        InOutQuint = 12,
        InSine = 13,
        OutSine = 14,
        InOutSine = 15,
        InExp = 16,
        OutExp = 17,
        InOutExp = 18,
        InCirc = 19,
        OutCirc = 20,
        InOutCirc = 21,
        InBack = 22,
        OutBack = 23,
        InOutBack = 24,
        InBounce = 25,
        OutBounce = 26,
        InOutBounce = 27
	}

	/// <summary>
	/// Numbering differs from RenderWorldMapTime, where 0 is the early morning from night, so
	/// casting one enum to the other does not keep the time of day.
	/// </summary>
	public enum WTimeZone
	{
		Noon = 0,
		Evening_Noon = 1,
		Evening_Night = 2,
		Night = 3,
		Early_Morning_Night = 4,
		Early_Morning_Noon = 5
	}

}

namespace @global
{
	public static class GPGSlds
	{
		public const string achievement_ = "ACHIEVEMENT_ID_PLACEHOLDER";
	}
}
