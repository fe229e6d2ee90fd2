/*
 * Holds global artifact tuning in a Unity asset as named sheets of Param rows. Unlike the keyed
 * tables beside it, these rows have no id field, and nearly every field is a number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGlobalArtifactData : ScriptableObject
	{
		public List<MstGlobalArtifactData.Sheet> m_sheets = new List<MstGlobalArtifactData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGlobalArtifactData.Param> m_list = new List<MstGlobalArtifactData.Param>();
		}

		[Serializable]
		public class Param
		{
			/// <summary>
			/// Distances are floats and recovery amounts are ints, so each distance and value pair
			/// mixes the two types.
			/// </summary>
			public float m_moveRecoveryHpDistance;

			public int m_moveRecoveryHpValue;

			public float m_moveRecoveryMpDistance;

			public int m_moveRecoveryMpValue;

			/// <summary>
			/// An int, while the other ratios in this row are floats.
			/// </summary>
			public int m_machineryEnergySubRatio;

			public float m_machineryBoostAddTime;

			public float m_shiningPointRecoveryHpRatio;

			public float m_shiningPointRecoveryMpRatio;

			public float m_shiningPointRecoveryEnergyRatio;

			public float m_shiningPointMemoryRatio;

			public float m_finishKillMoneyUpRatio;

			public float m_finishKillExpUpRatio;

			public float m_finishKillRecoveryHpRatio;

			public float m_finishKillRecoveryMpRatio;

			public float m_finishKillRecoveryEnergyRatio;

			public string m_preemptAttackCollisionId;

			public int m_preemptAttackBetweenTurn;

			public float m_criticalDisableCostMpDownRatio;

			public float m_ignoreCoolTurnCostMpUpRatio;

			public float m_foodUpRatio;
		}
	}
}
