/*
 * ScriptableObject holding named sheets of Param rows with a type, a passive id, a category and an
 * artifact relation bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstSpecialEffectData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_specialEffectType;

			public string m_passiveId;

			public bool m_isArtifactRelation;

			/// <summary>
			/// m_rate holds strings, not numbers, so any numeric use needs parsing by the reader.
			/// </summary>
			public string[] m_rate;

			public int m_category;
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
