/*
 * ScriptableObject holding one serialized list of word strings, with no sheets or rows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstVulgarWordsData : ScriptableObject
	{
		public List<string> m_wordList = new List<string>();
	}
}
