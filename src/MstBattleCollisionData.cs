/*
 * Holds collision rows as a Unity ScriptableObject, where m_sheets groups Param rows into named
 * Sheet entries. Each Param combines one BaseParam with optional lists of MoveParam and ValueParam
 * entries. The only behaviour is Param.Clone, which builds a new Param and copies every field of
 * these nested objects into fresh instances. A caller can then change the copy's lists, arrays and
 * per-entry fields without altering the rows held by the asset. Unity serializes the public fields
 * of the [Serializable] nested classes, so renaming or retyping a field changes what existing
 * assets load into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garveto
{
	public class MstBattleCollisionData : ScriptableObject
	{
		public List<MstBattleCollisionData.Sheet> m_sheets = new List<MstBattleCollisionData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstBattleCollisionData.Param> m_list = new List<MstBattleCollisionData.Param>();
		}

		[Serializable]
		public class Param
		{
			/// <summary>
			/// Builds a copy whose BaseParam, every MoveParam and ValueParam, and each m_valueParam
			/// array are new objects. m_baseParam must be non-null, because its fields are read
			/// with no check. When IsNullOrEmpty is true for a source list, the copy's list is
			/// never assigned and stays null. Code reading a clone must therefore accept a null
			/// list where the source had none.
			/// </summary>
			public MstBattleCollisionData.Param Clone()
			{
				MstBattleCollisionData.Param param = new MstBattleCollisionData.Param();
				// A new BaseParam is created first, so the copy and this row never share one and
				// editing the copy's base values leaves this row unchanged.
				param.m_baseParam = new MstBattleCollisionData.BaseParam();
				param.m_baseParam.m_id = this.m_baseParam.m_id;
				param.m_baseParam.m_startPosition = this.m_baseParam.m_startPosition;
				param.m_baseParam.m_startAngle = this.m_baseParam.m_startAngle;
				param.m_baseParam.m_posX = this.m_baseParam.m_posX;
				param.m_baseParam.m_posY = this.m_baseParam.m_posY;
				param.m_baseParam.m_posZ = this.m_baseParam.m_posZ;
				param.m_baseParam.m_angleY = this.m_baseParam.m_angleY;
				param.m_baseParam.m_startScale = this.m_baseParam.m_startScale;
				param.m_baseParam.m_form = this.m_baseParam.m_form;
				param.m_baseParam.m_formParam1 = this.m_baseParam.m_formParam1;
				param.m_baseParam.m_formParam2 = this.m_baseParam.m_formParam2;
				param.m_baseParam.m_formParam3 = this.m_baseParam.m_formParam3;
				param.m_baseParam.m_lifeTime = this.m_baseParam.m_lifeTime;
				param.m_baseParam.m_lifeHitCount = this.m_baseParam.m_lifeHitCount;
				param.m_baseParam.m_effectId = this.m_baseParam.m_effectId;
				// When this is skipped, param.m_moveParamList keeps its default of null.
				if (!this.m_moveParamList.IsNullOrEmpty<MstBattleCollisionData.MoveParam>())
				{
					// Capacity is preset to the source count. Entries are rebuilt in source order,
					// so index i of the copy matches index i of the source; a source of 3 entries
					// gives 3 new MoveParam objects at indexes 0 to 2.
					param.m_moveParamList = new List<MstBattleCollisionData.MoveParam>(this.m_moveParamList.Count);
					for (int i = 0; i < this.m_moveParamList.Count; i++)
					{
						MstBattleCollisionData.MoveParam moveParam = new MstBattleCollisionData.MoveParam();
						moveParam.m_startTime = this.m_moveParamList[i].m_startTime;
						moveParam.m_endTime = this.m_moveParamList[i].m_endTime;
						moveParam.m_changeScale = this.m_moveParamList[i].m_changeScale;
						moveParam.m_autoSpinToFront = this.m_moveParamList[i].m_autoSpinToFront;
						moveParam.m_moveType = this.m_moveParamList[i].m_moveType;
						moveParam.m_moveParam1 = this.m_moveParamList[i].m_moveParam1;
						moveParam.m_moveParam2 = this.m_moveParamList[i].m_moveParam2;
						moveParam.m_moveParam3 = this.m_moveParamList[i].m_moveParam3;
						moveParam.m_moveParam4 = this.m_moveParamList[i].m_moveParam4;
						moveParam.m_moveParam5 = this.m_moveParamList[i].m_moveParam5;
						moveParam.m_moveParam6 = this.m_moveParamList[i].m_moveParam6;
						param.m_moveParamList.Add(moveParam);
					}
				}
				// Same pattern as the move list: a null-or-empty source leaves the copy's list
				// null, otherwise each ValueParam is rebuilt in order.
				if (!this.m_valueParamList.IsNullOrEmpty<MstBattleCollisionData.ValueParam>())
				{
					param.m_valueParamList = new List<MstBattleCollisionData.ValueParam>(this.m_valueParamList.Count);
					for (int j = 0; j < this.m_valueParamList.Count; j++)
					{
						MstBattleCollisionData.ValueParam valueParam = new MstBattleCollisionData.ValueParam();
						valueParam.m_startTime = this.m_valueParamList[j].m_startTime;
						valueParam.m_endTime = this.m_valueParamList[j].m_endTime;
						valueParam.m_hitIntervalTime = this.m_valueParamList[j].m_hitIntervalTime;
						valueParam.m_maxHitNum = this.m_valueParamList[j].m_maxHitNum;
						valueParam.m_hitTarget = this.m_valueParamList[j].m_hitTarget;
						valueParam.m_hitEffectId = this.m_valueParamList[j].m_hitEffectId;
						valueParam.m_hitSePack = this.m_valueParamList[j].m_hitSePack;
						valueParam.m_hitSeId = this.m_valueParamList[j].m_hitSeId;
						valueParam.m_valueType = this.m_valueParamList[j].m_valueType;
						// The copy's array takes the source's length, replacing the 8-element
						// array from the field initializer; a source of 5 strings gives a
						// 5-element copy. The source array must be non-null here.
						valueParam.m_valueParam = new string[this.m_valueParamList[j].m_valueParam.Length];
						// Strings are copied one at a time into the new array, so setting an
						// element in the copy leaves the source array as it was.
						for (int k = 0; k < this.m_valueParamList[j].m_valueParam.Length; k++)
						{
							valueParam.m_valueParam[k] = this.m_valueParamList[j].m_valueParam[k];
						}
						valueParam.m_originalCommandBuffRemoveTurn = this.m_valueParamList[j].m_originalCommandBuffRemoveTurn;
						// These two fields are assigned as they are, while the lists and arrays
						// around them are rebuilt.
						valueParam.m_mstOriginalCommand0201Data = this.m_valueParamList[j].m_mstOriginalCommand0201Data;
						valueParam.m_mstOriginalCommand0401Data = this.m_valueParamList[j].m_mstOriginalCommand0401Data;
						valueParam.m_isSublimationPowerManage = this.m_valueParamList[j].m_isSublimationPowerManage;
						valueParam.m_sublimationPowerManageRate = this.m_valueParamList[j].m_sublimationPowerManageRate;
						valueParam.m_sublimationDamageCollisionCount = this.m_valueParamList[j].m_sublimationDamageCollisionCount;
						param.m_valueParamList.Add(valueParam);
					}
				}
				return param;
			}

			/// <summary>
			/// Read without a null check by Clone, so any row that is cloned needs one.
			/// </summary>
			public MstBattleCollisionData.BaseParam m_baseParam;

			/// <summary>
			/// May be null. Clone also yields null here when the source list is empty.
			/// </summary>
			public List<MstBattleCollisionData.MoveParam> m_moveParamList;

			/// <summary>
			/// May be null, with the same null-or-empty handling in Clone as m_moveParamList.
			/// </summary>
			public List<MstBattleCollisionData.ValueParam> m_valueParamList;
		}

		[Serializable]
		public class BaseParam
		{
			public string m_id;

			public int m_startPosition;

			public int m_startAngle;

			public float m_posX;

			public float m_posY;

			public float m_posZ;

			public float m_angleY;

			public float m_startScale;

			public int m_form;

			public float m_formParam1;

			public float m_formParam2;

			public float m_formParam3;

			public float m_lifeTime;

			public int m_lifeHitCount;

			public string m_effectId;
		}

		[Serializable]
		public class MoveParam
		{
			public float m_startTime;

			public float m_endTime;

			public float m_changeScale;

			public bool m_autoSpinToFront;

			public int m_moveType;

			public int m_moveParam1;

			public float m_moveParam2;

			public float m_moveParam3;

			public float m_moveParam4;

			public float m_moveParam5;

			public float m_moveParam6;
		}

		[Serializable]
		public class ValueParam
		{
			public float m_startTime;

			public float m_endTime;

			public float m_hitIntervalTime;

			/// <summary>
			/// Held as a string, unlike the numeric timing fields around it; Clone copies it
			/// unchanged.
			/// </summary>
			public string m_maxHitNum;

			public int m_hitTarget;

			public string m_hitEffectId;

			public string m_hitSePack;

			public string m_hitSeId;

			public int m_valueType;

			/// <summary>
			/// Each new ValueParam starts with eight null strings. Clone replaces this array with
			/// one sized to the source.
			/// </summary>
			public string[] m_valueParam = new string[8];

			public int m_originalCommandBuffRemoveTurn;

			public MstOriginalCommand0201Data.Param m_mstOriginalCommand0201Data;

			public MstOriginalCommand0401Data.Param m_mstOriginalCommand0401Data;

			public bool m_isSublimationPowerManage;

			public float m_sublimationPowerManageRate;

			public int m_sublimationDamageCollisionCount;
		}
	}
}
