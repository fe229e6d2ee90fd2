using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows, each with three graphic id and position
	/// pairs: default, power up and dark castle.
	/// </summary>
	public class MstTitleAirshipData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_defaultGraphicId;

			/// <summary>
			/// Positions are strings rather than vectors, so any conversion is left to the code
			/// that reads them.
			/// </summary>
			public string m_defaultPosition;

			public string m_powerUpGraphicId;

			public string m_powerUpPosition;

			public string m_darkCastleGraphicId;

			public string m_darkCastlePosition;
		}

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<Param> m_list = new List<Param>();
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
