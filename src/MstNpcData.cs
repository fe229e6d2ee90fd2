/*
 * Holds NPC rows as a Unity asset, grouped in named Sheet lists under m_sheets. Each Param carries
 * a graphic id and a cue sheet name, model scales, movement and reaction ranges, and collision
 * size. It also holds record settings gated by progress and flag values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstNpcData : ScriptableObject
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

			/// <summary>
			/// Scales come as two sets of X, Y and Z values, one set with the F suffix and one with
			/// the W suffix. Neither set is derived from the other.
			/// </summary>
			public float m_modelScaleXF;

			public float m_modelScaleYF;

			public float m_modelScaleZF;

			public float m_modelScaleXW;

			public float m_modelScaleYW;

			public float m_modelScaleZW;

			public float m_effectScale;

			public string m_recordId;

			public float m_moveSpeedFloor;

			public int m_wanderingType;

			public int m_moveFrequencyFloor;

			public float m_collisionHeight;

			public float m_collisionRange;

			public float m_reactionRange;

			public float m_reactionOffsetZ;

			public int m_recordReleaseProgress;

			public string m_recordReleaseFlag;

			public int m_recordSwitchProgress;

			public string m_recordSwitchFlag;

			/// <summary>
			/// This is an array, so one row can hold more than one record text id.
			/// </summary>
			public string[] m_recordTextId;

			public float m_recordPositionY;

			public float m_recordScaleX;

			public float m_recordScaleY;

			public float m_recordScaleZ;

			public float m_recordAngle;

			public int m_recordSortId;

			public float m_lookAtOffsetY;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
