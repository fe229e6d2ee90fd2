/*
 * Holds global field tuning in a Unity asset as named sheets of Param rows without ids. They cover
 * idle play timing, movement and fall speeds, party spacing, chase distances, loitering ranges,
 * energy costs, scan levels, icon offsets and encounter timing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGlobalFieldData : ScriptableObject
	{
		public List<MstGlobalFieldData.Sheet> m_sheets = new List<MstGlobalFieldData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGlobalFieldData.Param> m_list = new List<MstGlobalFieldData.Param>();
		}

		[Serializable]
		public class Param
		{
			public float m_waitingPlayFrequency;

			public float m_waitingPlayProbability;

			public float m_waitingPlayInvalidTime;

			/// <summary>
			/// Walk and run speeds come in four groups, world, field, world on machinery and field
			/// on machinery, each as a walk and run float pair.
			/// </summary>
			public float m_worldWalkSpeed;

			public float m_worldRunSpeed;

			public float m_fieldWalkSpeed;

			public float m_fieldRunSpeed;

			public float m_worldMachineryWalkSpeed;

			public float m_worldMachineryRunSpeed;

			public float m_fieldMachineryWalkSpeed;

			public float m_fieldMachineryRunSpeed;

			public float m_fallSpeed;

			public float m_fallMachinerySpeed;

			public float m_climbSpeed;

			public float m_partyBackDistance;

			public float m_partySideDistance;

			public float m_partyBackDistanceOnMachinery;

			public float m_partySideDistanceOnMachinery;

			public float m_chaseStartDistance;

			public float m_chaseWalkDistance;

			public float m_chaseRunDistance;

			public float m_chaseStoppingDistance;

			public float m_debuffDamageDistance;

			/// <summary>
			/// Loitering frequency and distance are each a Min and Max float pair, stored without
			/// any ordering check.
			/// </summary>
			public float m_loiteringFrequencyMin;

			public float m_loiteringFrequencyMax;

			public float m_loiteringDistanceMin;

			public float m_loiteringDistanceMax;

			/// <summary>
			/// Energy amounts are ints, while the boost and scan durations are floats held in
			/// separate fields.
			/// </summary>
			public int m_initEnergy;

			public int m_boostEnergy;

			public int m_scanEnergy;

			public float m_boostTime;

			public float m_scanTime;

			public float m_boostSpeed;

			public int m_scanRedLevel;

			public int m_scanBlueLevel;

			public float m_fishingInputTime;

			public float m_autoMoveWalkDistance;

			public float m_autoMoveRunDistance;

			public float m_worldIconOffsetY;

			public float m_fieldIconOffsetY;

			public float m_dropIconOffsetY;

			public float m_encountHeightThreshold;

			public float m_disableEncountTime;

			public float m_shiningPointPopTime;

			public float m_shiningPointMemoryPopTime;
		}
	}
}
