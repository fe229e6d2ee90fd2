using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// Stores rows in named sheets of a Unity ScriptableObject. Each row has progress bounds, an
	/// enable flag, an appear rate and rare flag, arrays of enemy ids and levels, a parameter
	/// array, startup flag, battle bools and a bool array.
	/// </summary>
	public class MstEnemySetData : ScriptableObject
	{
		public List<MstEnemySetData.Sheet> m_sheets = new List<MstEnemySetData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstEnemySetData.Param> m_list = new List<MstEnemySetData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public int m_appearRate;

			public bool m_rareFlag;

			public bool m_noScanAnnihilate;

			/// <summary>
			/// Neither this array nor m_enemyLevel has an initializer, and this type sets no length
			/// for either.
			/// </summary>
			public string[] m_enemyId;

			public int[] m_enemyLevel;

			public string m_startupFlag;

			public string[] m_param;

			public bool m_isMandatoryBattle;

			public bool m_isSkipResult;

			public bool[] m_exDungeonLottery;
		}
	}
}
