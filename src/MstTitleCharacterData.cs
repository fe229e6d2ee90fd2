using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows. Each row has an int id, a ratio, a
	/// progress range, an enable flag and a condition, then eight numbered slots. Each slot gives a
	/// character id, min and max position strings, a Y rotation and a scale.
	/// </summary>
	public class MstTitleCharacterData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public int m_id;

			public int m_ratio;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public int m_condition;

			/// <summary>
			/// Slots 1 to 8 are separate fields rather than an array, so readers must name each
			/// slot. No slot field has an initializer, so a Param built in code starts with null
			/// strings and with 0 rotation and 0 scale.
			/// </summary>
			public string m_characterId1;

			public string m_positionMin1;

			public string m_positionMax1;

			public float m_rotY1;

			public float m_scale1;

			public string m_characterId2;

			public string m_positionMin2;

			public string m_positionMax2;

			public float m_rotY2;

			public float m_scale2;

			public string m_characterId3;

			public string m_positionMin3;

			public string m_positionMax3;

			public float m_rotY3;

			public float m_scale3;

			public string m_characterId4;

			public string m_positionMin4;

			public string m_positionMax4;

			public float m_rotY4;

			public float m_scale4;

			public string m_characterId5;

			public string m_positionMin5;

			public string m_positionMax5;

			public float m_rotY5;

			public float m_scale5;

			public string m_characterId6;

			public string m_positionMin6;

			public string m_positionMax6;

			public float m_rotY6;

			public float m_scale6;

			public string m_characterId7;

			public string m_positionMin7;

			public string m_positionMax7;

			public float m_rotY7;

			public float m_scale7;

			public string m_characterId8;

			public string m_positionMin8;

			public string m_positionMax8;

			public float m_rotY8;

			public float m_scale8;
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
