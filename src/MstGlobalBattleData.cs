/*
 * Holds global battle tuning in a Unity asset as named sheets of Param rows. Rows have no id; each
 * carries experience, encounter camera and movement, pincer, escape, damage reaction, sublimation,
 * critical, heal and random range values, and per-element turn counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGlobalBattleData : ScriptableObject
	{
		public List<MstGlobalBattleData.Sheet> m_sheets = new List<MstGlobalBattleData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGlobalBattleData.Param> m_list = new List<MstGlobalBattleData.Param>();
		}

		[Serializable]
		public class Param
		{
			/// <summary>
			/// Every field here named Ratio is an int, and every field named Rate is a float, so
			/// the two kinds are not interchangeable.
			/// </summary>
			public int m_subMemberExpRatio;

			public int m_actionExpBaseValue;

			public int m_actionExpLimitDivNum;

			public float m_encountCameraMoveSpeed;

			public float m_encountCameraSpinSpeed;

			public float m_cameraOffsetY;

			public float m_cameraOffsetZ;

			public float m_enemyIdleDiffTimeMax;

			public float m_encountMoveSpeed;

			public float m_encountMoveTimeLimit;

			public float m_encountCharaDistance;

			public int m_pincerAtbAdd;

			public int m_pincerSpAdd;

			public int m_memberChangeAfterAtbp;

			public int m_machineryChangeAfterAtbp;

			public float m_machineryKillItemDropRateUp;

			public float m_freeRunMoveSpeed;

			public float m_freeRunMotionSpeed;

			public float m_escapeMinTime;

			public float m_escapeLvDiffRate;

			public float m_escapeRunMoveSpeed;

			public float m_escapeChaseMoveSpeed;

			public float m_escapeChaseOffsetDistance;

			public float m_escapeChaseStartDistance;

			public int m_escapeModeEnemyAtbpRatio;

			public int m_escapeModeEnemyAttackRatio;

			public int m_damageSpRatio;

			public int m_noReactionDamageRatio;

			public int m_overReactionDamageRatio;

			public float m_popupTextShowTime;

			public float m_popupTextDelayTime;

			public float m_setsunaInputTime;

			public float m_setsunaKillItemDropRateUp;

			public int m_sublimationLimitAtBattle;

			/// <summary>
			/// The three sublimation ratios are ints, kept apart from the two float rates below
			/// them; nothing here checks that the minimum is at most the maximum.
			/// </summary>
			public int m_sublimationMinRatio;

			public int m_sublimationMaxRatio;

			public int m_sublimationBaseRatio;

			public float m_sublimationEnemyLvRate;

			public float m_sublimationSuccessRate;

			public int m_criticalDamageRatioPhysical;

			public int m_criticalDamageRatioMagical;

			public int m_criticalDamageRatioSpecial;

			/// <summary>
			/// Critical heal ratios come one per healed stat, in the same order as the heal ranges
			/// below: Hp, Mp, Sp, Atbp, Ct, En.
			/// </summary>
			public int m_criticalHealRatioHp;

			public int m_criticalHealRatioMp;

			public int m_criticalHealRatioSp;

			public int m_criticalHealRatioAtbp;

			public int m_criticalHealRatioCt;

			public int m_criticalHealRatioEn;

			public int m_elementOverlapRatio;

			public int m_normalHealBaseValue;

			/// <summary>
			/// Twelve Min and Max float pairs follow, six for damage and six for healing; the class
			/// stores them as given and does not order or clamp them.
			/// </summary>
			public float m_physicalHpDamageRandomRangeMin;

			public float m_physicalHpDamageRandomRangeMax;

			public float m_physicalMpDamageRandomRangeMin;

			public float m_physicalMpDamageRandomRangeMax;

			public float m_magicalHpDamageRandomRangeMin;

			public float m_magicalHpDamageRandomRangeMax;

			public float m_magicalMpDamageRandomRangeMin;

			public float m_magicalMpDamageRandomRangeMax;

			public float m_specialHpDamageRandomRangeMin;

			public float m_specialHpDamageRandomRangeMax;

			public float m_specialMpDamageRandomRangeMin;

			public float m_specialMpDamageRandomRangeMax;

			public float m_hpHealRandomRangeMin;

			public float m_hpHealRandomRangeMax;

			public float m_mpHealRandomRangeMin;

			public float m_mpHealRandomRangeMax;

			public float m_spHealRandomRangeMin;

			public float m_spHealRandomRangeMax;

			public float m_atbpHealRandomRangeMin;

			public float m_atbpHealRandomRangeMax;

			public float m_ctHealRandomRangeMin;

			public float m_ctHealRandomRangeMax;

			public float m_enHealRandomRangeMin;

			public float m_enHealRandomRangeMax;

			/// <summary>
			/// Three int turn counts, one each for fire, water and thunder.
			/// </summary>
			public int m_frogHornHealTurnFire;

			public int m_frogHornHealTurnWater;

			public int m_frogHornHealTurnThunder;
		}
	}
}
