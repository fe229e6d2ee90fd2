/*
 * Holds item limits in a Unity asset as named sheets of Param rows: possession caps for four item
 * kinds, stack caps for three, and two strengthening increments, all of them ints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGlobalItemData : ScriptableObject
	{
		public List<MstGlobalItemData.Sheet> m_sheets = new List<MstGlobalItemData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGlobalItemData.Param> m_list = new List<MstGlobalItemData.Param>();
		}

		[Serializable]
		public class Param
		{
			public int m_spritnitePossessionMax;

			public int m_weaponPossessionMax;

			public int m_guardPossessionMax;

			public int m_valuablePossessionMax;

			public int m_memoryStackMax;

			public int m_consumptionStackMax;

			public int m_materialStackMax;

			public int m_strengtheningAttackUpValue;

			public int m_strengtheningDefenceUpValue;
		}
	}
}
