/*
 * Holds rows as a Unity asset in named Sheet lists. Each Param has no id, only three floats: a lot
 * speed in seconds and the min and max of a slide value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0703Data : ScriptableObject
	{
		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<Param> m_list = new List<Param>();
		}

		[Serializable]
		public class Param
		{
			public float m_lotSpeedSec;

			public float m_slideValueMin;

			public float m_slideValueMax;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
