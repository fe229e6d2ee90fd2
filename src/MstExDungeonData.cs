/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row is keyed by an int id, and
 * holds a last-floor id, two enemy-placement ids, an enemy-set id, and string range and ratio
 * fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstExDungeonData : ScriptableObject
	{
		public List<MstExDungeonData.Sheet> m_sheets = new List<MstExDungeonData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstExDungeonData.Param> m_list = new List<MstExDungeonData.Param>();
		}

		[Serializable]
		public class Param
		{
			/// <summary>
			/// An int, while every other table here uses a string m_id.
			/// </summary>
			public int m_id;

			public string m_lastFloorId;

			public string m_enemyPlacementDataId1;

			public string m_enemyPlacementDataId2;

			public string m_enemySetDataId;

			/// <summary>
			/// The range and ratio fields below are strings, so any numbers in them must be parsed
			/// by the reader.
			/// </summary>
			public string m_levelRange;

			public string m_dropPresentId;

			public string m_dropPresentRatio;

			public string m_specialEffectRatio;
		}
	}
}
