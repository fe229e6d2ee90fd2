/*
 * ScriptableObject holding one flat list of Param rows, each mapping a string m_key to four
 * per-language value strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstSystemTextData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_key;

			public string m_valueJa;

			public string m_valueEn;

			public string m_valueFr;

			public string m_valueGe;
		}

		public List<Param> m_param = new List<Param>();
	}
}
