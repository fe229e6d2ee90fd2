/*
 * Holds game flow rows in a Unity asset, grouped into named sheets of Param entries. Each row is
 * keyed by a string id and groups start conditions, progress and flag settings, present and BGM
 * ids, time-limit values and early-clear values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGameFlowData : ScriptableObject
	{
		public List<MstGameFlowData.Sheet> m_sheets = new List<MstGameFlowData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGameFlowData.Param> m_list = new List<MstGameFlowData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_startProgress;

			public string m_battleId;

			public int m_startCriteria;

			public string m_criteriaArgument;

			public string m_startFlag;

			public string m_startInvalidFlag;

			public int m_startMachinery;

			public string m_referenceCounter;

			public int m_startCounter;

			public int m_battleEncount;

			public int m_startAddCameraDistance;

			public string m_lostObject;

			public string m_keyLostPresentId;

			public string m_keyfoodItemId;

			public int m_endProgress;

			public string m_validFlag;

			public string m_invalidFlag;

			public string m_addPresentId;

			public string m_subPresentId;

			public string m_changeBgmFloor;

			public string m_changeBgm;

			public int m_terminateProgress;

			public int m_getExp;

			public int m_timeLimitType;

			public int m_setLimit;

			public int m_addLimit;

			public string m_goalCriteria;

			public string m_goalTextId;

			public bool m_isRestart;

			public int m_earlyClearTime;

			public string m_earlyAddPresentId;

			public int m_earlyGetExp;

			public int m_addCounter;

			public int m_machineryStrengthType;

			public string m_strengthArgument;

			/// <summary>
			/// m_cpInfo and m_cmInfo have no initializer and no fixed length in this class, so a
			/// Param built with new leaves both null.
			/// </summary>
			public int[] m_cpInfo;

			public int[] m_cmInfo;
		}
	}
}
