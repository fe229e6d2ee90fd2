/*
 * Holds player character rows as a Unity asset, grouped in named Sheet lists under m_sheets. Each
 * Param holds a graphic id and a cue sheet name, weapon type and gender, scales, and collision
 * size and timing speeds. It also has the same resist block as MstMachineryData, an m_machineryId
 * string, and record settings gated by both release and switch values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstPlayerData : ScriptableObject
	{
		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<Param> m_list = new List<Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_graphicId;

			public string m_cueSheetName;

			public int m_weaponType;

			public int m_gender;

			public float m_modelScaleF;

			public float m_modelScaleW;

			public float m_effectScale;

			/// <summary>
			/// This is an int array, so a row can list more than one release level, and its length
			/// is not fixed here.
			/// </summary>
			public int[] m_spritniteReleaseLevel;

			public string m_machineryId;

			public string m_battleDataId;

			public float m_collisionHeight;

			public float m_collisionRange;

			public int m_atbInitValueMin;

			public int m_atbInitValueMax;

			public float m_atbSpeed;

			public float m_spSpeed;

			public int m_spAddAction;

			public int m_spAddDamage;

			public int m_critical;

			public int m_avoid;

			public int m_weight;

			public int m_physicalResist;

			public int m_magicalResist;

			public int m_ratioResist;

			public int m_fireResist;

			public int m_waterResist;

			public int m_windResist;

			public int m_earthResist;

			public int m_thunderResist;

			public int m_holyResist;

			public int m_darkResist;

			public int m_chronoResist;

			public int m_slipResist;

			public int m_confuResist;

			public int m_timeCtrlResist;

			public int m_palsyResist;

			public int m_stoneResist;

			public int m_fearResist;

			public int m_sealedResist;

			public int m_chickenResist;

			public int m_recordReleaseProgress;

			public string m_recordReleaseFlag;

			public int m_recordSwitchProgress;

			public string m_recordSwitchFlag;

			/// <summary>
			/// Like the one in MstNpcData, this array lets a row hold more than one record text id.
			/// </summary>
			public string[] m_recordTextId;

			public float m_recordPositionY;

			/// <summary>
			/// This is one uniform record scale, where MstNpcData keeps separate X, Y and Z record
			/// scales.
			/// </summary>
			public float m_recordScale;

			public float m_recordAngle;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
