/*
 * Holds default option values in a Unity asset as named sheets of Param rows; each row gives
 * battle mode, cursor and move defaults, text speed, vibration and three volume levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGlobalConfigData : ScriptableObject
	{
		public List<MstGlobalConfigData.Sheet> m_sheets = new List<MstGlobalConfigData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGlobalConfigData.Param> m_list = new List<MstGlobalConfigData.Param>();
		}

		[Serializable]
		public class Param
		{
			public int m_defaultBattleMode;

			public int m_defaultBattleCursor;

			public bool m_defaultBattleMove;

			public int m_defaultTextSpeed;

			public bool m_defaultVibration;

			public float m_defaultBgmVolume;

			public float m_defaultSeVolume;

			public float m_defaultVoiceVolume;
		}
	}
}
