/*
 * ScriptableObject holding named sheets of Param rows, each with a type, a progress value, a flag
 * string and nine voice name fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstRecordVoiceData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public int m_recordVoiceType;

			public int m_progress;

			public string m_enableFlag;

			/// <summary>
			/// The nine voice name fields are separate members rather than an array, so a tenth
			/// would need a new field here and in every reader.
			/// </summary>
			public string m_cp_0001_VoiceName;

			public string m_cp_0002_VoiceName;

			public string m_cp_0003_VoiceName;

			public string m_cp_0004_VoiceName;

			public string m_cp_0005_VoiceName;

			public string m_cp_0006_VoiceName;

			public string m_cp_0007_VoiceName;

			public string m_cp_0008_VoiceName;

			public string m_cp_0009_VoiceName;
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
