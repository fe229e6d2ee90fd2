/*
 * Keeps ground rows in a Unity asset as named sheets; each row maps a string id to effect,
 * footprint and sound ids, slip values and damage amounts, with separate machinery variants of
 * most fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGroundData : ScriptableObject
	{
		public List<MstGroundData.Sheet> m_sheets = new List<MstGroundData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGroundData.Param> m_list = new List<MstGroundData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_effectId;

			public float m_machineryEffectScale;

			public string m_footprintsEffectId;

			public string m_machineryFootprintsEffectId;

			public string m_seId;

			public string m_machinerySeId;

			public float m_slipDistance;

			public float m_slipTime;

			public int m_hpDamage;

			public int m_machineryHpDamage;

			public int m_mpDamage;

			public int m_machineryMpDamage;

			public int m_energyDamage;

			public string m_buffDebuffId;

			/// <summary>
			/// No initializer or fixed length, so a Param made with new leaves it null.
			/// </summary>
			public string[] m_param;

			public string m_damageEffectId;

			public string m_damageSeId;
		}
	}
}
