using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding one flat list of Param rows. Each row gives an id and, for each
	/// language suffix, a name, a designation array, a description and a record string.
	/// </summary>
	public class MstUniqueTextData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_nameJa;

			/// <summary>
			/// m_phoneticJa exists only in the Ja group, and the En, Fr and Ge groups have no
			/// matching field.
			/// </summary>
			public string m_phoneticJa;

			public string[] m_designationJa;

			public string m_descriptionJa;

			public string m_recordJa;

			public string m_nameEn;

			public string[] m_designationEn;

			public string m_descriptionEn;

			public string m_recordEn;

			public string m_nameFr;

			public string[] m_designationFr;

			public string m_descriptionFr;

			public string m_recordFr;

			public string m_nameGe;

			public string[] m_designationGe;

			public string m_descriptionGe;

			public string m_recordGe;
		}

		public List<Param> m_param = new List<Param>();
	}
}
