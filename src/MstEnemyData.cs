/*
 * Stores enemy rows in named sheets of a Unity ScriptableObject. Each Param holds graphic and
 * sound ids, two sets of model scales, a base level, and record display settings. It also holds
 * movement, range and timing values, drop and link data, start buff and debuff ids, a long run of
 * resist ints, and weapon and floor ids. The type has no behaviour, and every value is read
 * straight from its public fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstEnemyData : ScriptableObject
	{
		public List<MstEnemyData.Sheet> m_sheets = new List<MstEnemyData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstEnemyData.Param> m_list = new List<MstEnemyData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_graphicId;

			public string m_cueSheetName;

			/// <summary>
			/// Two scale sets follow, the XF/YF/ZF floats and the XW/YW/ZW floats, each with its
			/// own three axes.
			/// </summary>
			public float m_modelScaleXF;

			public float m_modelScaleYF;

			public float m_modelScaleZF;

			public float m_modelScaleXW;

			public float m_modelScaleYW;

			public float m_modelScaleZW;

			public float m_effectScale;

			public int m_baseLevel;

			public string m_battleDataId;

			public string m_recordId;

			public bool m_disableRecord;

			public bool m_secretRecordDetail;

			public bool m_excludeRecordRate;

			public bool m_recordRotateDisable;

			/// <summary>
			/// The m_record* fields hold a separate position, scale and angle for the record
			/// display, apart from the model scales above.
			/// </summary>
			public float m_recordPositionY;

			public float m_recordScaleX;

			public float m_recordScaleY;

			public float m_recordScaleZ;

			public float m_recordAngle;

			public string m_recordNameId;

			public bool m_recordAlbedo;

			public float m_moveSpeedFloor;

			public int m_wanderingType;

			public int m_moveFrequencyFloor;

			public float m_collisionHeight;

			public float m_collisionRange;

			public float m_reactionRange;

			public float m_reactionOffsetZ;

			public float m_encountRange;

			public float m_soundRange;

			public float m_threatenRange;

			public float m_threatenAngle;

			public float m_pincerAngle;

			/// <summary>
			/// Min and max ints for an initial value, with m_atbSpeed as a float rate beside them.
			/// </summary>
			public int m_atbInitValueMin;

			public int m_atbInitValueMax;

			public float m_atbSpeed;

			public int m_critical;

			public int m_avoid;

			public int m_weight;

			public float m_moveSpeedBattle;

			public int m_moveFrequencyBattle;

			public string m_presentId;

			public int m_linkNo;

			public int m_category;

			public int m_deathType;

			public bool m_meshEffectStopAtDeath;

			public bool m_encountMotion;

			public bool m_battleLookAtEnable;

			public bool m_battleWanderingLookAtEnable;

			public string m_startAddBuffId;

			public string m_startAddDebuffId;

			/// <summary>
			/// From here to m_chickenResist, each resist is its own int field. Adding a resist type
			/// means adding a field, not an entry in a list.
			/// </summary>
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

			public string m_weaponGraphicId;

			public int m_weaponType;

			public string m_floorId;
		}
	}
}
