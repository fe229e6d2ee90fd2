/*
 * Holds a serialized list of UI texture paths and, after each deserialization, rebuilds a
 * dictionary keyed by those paths so Contains can answer by exact path lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Garveto
{
	/// <summary>
	/// UIで使用する画像のファイルパスを列挙しておくデータ(主にロードするものの判定として使う)
	/// </summary>
	public class UiTexturePath : ScriptableObject, ISerializationCallbackReceiver
	{
		Dictionary<string, string> m_dictionary = new Dictionary<string, string>();

		/// <summary>
		/// パスリスト
		/// </summary>
		public List<string> m_list = new List<string>();

		public void OnAfterDeserialize()
		{
			// Clearing first keeps a repeated deserialization from adding keys twice; a duplicate
			// or null entry in m_list would make Add throw.
			m_dictionary.Clear();
			for (int i = 0; i < m_list.Count; ++i)
			{
				m_dictionary.Add(m_list[i], Path.GetFileName(m_list[i]));
			}
		}

		public void OnBeforeSerialize()
		{
		}

		/// <summary>
		/// ディクショナリにこのファイルパスが存在するくらいの判定
		/// </summary>
		public bool Contains(string path)
		{
			return m_dictionary.ContainsKey(path);
		}
	}
}
