/*
 * Holds per-id stat rows as a Unity asset, with Param rows grouped into named Sheet objects under
 * m_sheets. Each row joins a graphic id and scales, a battle data id, collision size, timing
 * speeds, a block of resist integers and record display settings. The class only holds these
 * values and computes nothing from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstMachineryData : ScriptableObject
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

			public float m_modelScaleF;

			public float m_modelScaleW;

			public float m_effectScale;

			public string m_battleDataId;

			public float m_collisionHeight;

			public float m_collisionRange;

			/// <summary>
			/// These two fields are the min and max of one initial value, and the class does not
			/// check that the min is not above the max.
			/// </summary>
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

			/// <summary>
			/// The resist integers run as one flat block of separate fields, so adding one means
			/// adding a field here.
			/// </summary>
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

			public float m_recordPositionY;

			public float m_recordScale;

			public float m_recordAngle;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
