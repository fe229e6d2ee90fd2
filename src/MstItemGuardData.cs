/*
 * Holds guard item rows in a Unity asset as named sheets; each row gives prices and a sort order,
 * physical and magical defence as Min and Max ints, and one int resist value per element and
 * status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstItemGuardData : ScriptableObject
	{
		public List<MstItemGuardData.Sheet> m_sheets = new List<MstItemGuardData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstItemGuardData.Param> m_list = new List<MstItemGuardData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_priceBuy;

			public int m_priceSell;

			public int m_sortId;

			/// <summary>
			/// An int here, while the weapon table stores its m_characterId as a string.
			/// </summary>
			public int m_characterId;

			public int m_physicalDefenceMin;

			public int m_magicalDefenceMin;

			public int m_physicalDefenceMax;

			public int m_magicalDefenceMax;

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

			public bool m_excludeRecordRate;
		}
	}
}
