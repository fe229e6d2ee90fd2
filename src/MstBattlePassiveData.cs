/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each Param holds int terms target,
 * terms value, available target and value type fields, and two string arrays of parameters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstBattlePassiveData : ScriptableObject
	{
		public List<MstBattlePassiveData.Sheet> m_sheets = new List<MstBattlePassiveData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstBattlePassiveData.Param> m_list = new List<MstBattlePassiveData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_termsTarget;

			public int m_termsValue;

			/// <summary>
			/// Has no initializer, so a Param built in code holds null here until it is assigned.
			/// </summary>
			public string[] m_termsParam;

			public int m_availableTarget;

			public int m_valueType;

			/// <summary>
			/// Likewise null on a Param built in code. No length is fixed by this type.
			/// </summary>
			public string[] m_valueParam;
		}
	}
}
