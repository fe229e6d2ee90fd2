/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row ties a character id and AI id
 * to a skill id, and holds conditions as min/max pairs for distance, HP and MP ratios, live counts
 * and turn range. It also carries flag, buff and node conditions, an action rate and a next AI id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstEnemyAiData : ScriptableObject
	{
		public List<MstEnemyAiData.Sheet> m_sheets = new List<MstEnemyAiData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstEnemyAiData.Param> m_list = new List<MstEnemyAiData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_characterId;

			public string m_aiId;

			public string m_skillId;

			/// <summary>
			/// Distance bounds are floats. The ratio and count bounds below are ints, so a ratio
			/// such as 50 is stored as a whole number.
			/// </summary>
			public float m_minDistance;

			public float m_maxDistance;

			public int m_minSelfHpRatio;

			public int m_maxSelfHpRatio;

			public int m_minPartyHpRatio;

			public int m_maxPartyHpRatio;

			public int m_minRivalHpRatio;

			public int m_maxRivalHpRatio;

			public int m_minRivalMpRatio;

			public int m_maxRivalMpRatio;

			public int m_minPartyLiveNum;

			public int m_maxPartyLiveNum;

			public int m_minRivalLiveNum;

			public int m_maxRivalLiveNum;

			public int m_minSameLiveNum;

			public int m_maxSameLiveNum;

			public int m_startTurn;

			public int m_endTurn;

			/// <summary>
			/// Two interval values sit next to each other, one named for the AI id and one for the
			/// skill id.
			/// </summary>
			public int m_intervalTurnAiId;

			public int m_intervalTurnSkillId;

			public string m_enableScenarioFlag;

			public string m_disableScenarioFlag;

			/// <summary>
			/// Buff and debuff conditions are single int codes, one to enable and one to disable,
			/// not arrays.
			/// </summary>
			public int m_enableBuffType;

			public int m_disableBuffType;

			public int m_enableDebuffType;

			public int m_disableDebuffType;

			public string m_enableNodeName;

			public int m_actionRate;

			public bool m_isFirstAttack;

			public bool m_isFinalAttack;

			/// <summary>
			/// Holds a string id for another row, so one row can point onward to a next AI.
			/// </summary>
			public string m_nextAiId;

			public bool m_isDebuffRandomTargetAttack;
		}
	}
}
