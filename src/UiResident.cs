/*
 * Holds a UI font and a set of sprites that other code can query by character or by sprite name.
 * Awake indexes the sprites by name once, and later name lookups go through that index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class UiResident : MonoBehaviour
	{
		[SerializeField]
		private Font m_uiFont;

		[SerializeField]
		private Sprite[] m_residentSprites;

		private Dictionary<string, int> m_residentSpritesDic;

		private void Awake()
		{
			if (!OtherExtension.IsNullOrEmpty(m_residentSprites))
			{
				m_residentSpritesDic = new Dictionary<string, int>(m_residentSprites.Length);
				for (int i = 0; i < m_residentSprites.Length; i++)
				{
					// Null entries are skipped, and a repeated name keeps the index of its first
					// occurrence.
					if (!((Object)m_residentSprites[i] == (Object)null))
					{
						string name = m_residentSprites[i].name;
						if (!m_residentSpritesDic.ContainsKey(name))
						{
							m_residentSpritesDic.Add(name, i);
						}
					}
				}
			}
		}

		public bool HasFontCharacter(char chr)
		{
			if ((Object)m_uiFont == (Object)null)
			{
				return false;
			}
			return m_uiFont.HasCharacter(chr);
		}

		public Sprite GetResidentSprite(string textureName)
		{
			// An empty or missing sprite array returns null before the index is read, since Awake
			// leaves the index unset in that case.
			if (OtherExtension.IsNullOrEmpty(m_residentSprites))
			{
				return null;
			}
			Sprite result = null;
			if (m_residentSpritesDic.ContainsKey(textureName))
			{
				result = m_residentSprites[m_residentSpritesDic[textureName]];
			}
			return result;
		}
	}
}
