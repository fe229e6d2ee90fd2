/*
 * Holds weapon item rows in a Unity asset as named sheets; each row gives prices, sort order,
 * graphic and character ids, physical and magical attack as Min and Max ints, an elements int, a
 * passive id and record position, angle and scale floats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstItemWeaponData : ScriptableObject
	{
		public List<MstItemWeaponData.Sheet> m_sheets = new List<MstItemWeaponData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstItemWeaponData.Param> m_list = new List<MstItemWeaponData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_priceBuy;

			public int m_priceSell;

			public int m_sortId;

			public string m_graphicId;

			public string m_characterId;

			public int m_physicalAttackMin;

			public int m_magicalAttackMin;

			public int m_physicalAttackMax;

			public int m_magicalAttackMax;

			public int m_elements;

			public string m_passiveId;

			/// <summary>
			/// Record position has only X and Y, while record angle has X, Y and Z.
			/// </summary>
			public float m_recordPositionX;

			public float m_recordPositionY;

			public float m_recordAngleX;

			public float m_recordAngleY;

			public float m_recordAngleZ;

			public float m_recordScale;

			public bool m_excludeRecordRate;
		}
	}
}
