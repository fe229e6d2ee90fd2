/*
 * Stores event-wide timing values in a Unity asset as named sheets of Param rows: three text
 * speeds as floats and one memory extraction time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGlobalEventData : ScriptableObject
	{
		public List<MstGlobalEventData.Sheet> m_sheets = new List<MstGlobalEventData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGlobalEventData.Param> m_list = new List<MstGlobalEventData.Param>();
		}

		[Serializable]
		public class Param
		{
			public float m_textSpeedFast;

			public float m_textSpeedNormal;

			public float m_textSpeedSlow;

			public float m_extractMemoryTime;
		}
	}
}
