/*
 * ScriptableObject holding one flat list of Param rows, each pairing a min and max progress value
 * with four per-language text fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstProgressTextData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_valueJa;

			public string m_valueEn;

			public string m_valueFr;

			public string m_valueGe;
		}

		public List<Param> m_param = new List<Param>();
	}
}
