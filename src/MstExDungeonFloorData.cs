/*
 * Stores rows of a table as a Unity ScriptableObject asset, grouped into named sheets whose Param
 * entries pair a string id with a bool array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstExDungeonFloorData : ScriptableObject
	{
		/// <summary>
		/// Starts as an empty list, so a newly created asset has no sheets rather than a null list.
		/// </summary>
		public List<MstExDungeonFloorData.Sheet> m_sheets = new List<MstExDungeonFloorData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstExDungeonFloorData.Param> m_list = new List<MstExDungeonFloorData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			/// <summary>
			/// No initializer, so a Param made with new holds null here until set.
			/// </summary>
			public bool[] m_lottery;
		}
	}
}
