using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows, each linking an id and a chara id to a
	/// pack name and a voice name.
	/// </summary>
	public class MstVoiceBattleSkillData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_charaId;

			public string m_packName;

			public string m_voiceName;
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
