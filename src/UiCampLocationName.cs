/*
 * Shows where the party currently is. Open activates the object, picks a name source and writes
 * the name through SetText, which does nothing when the text component is missing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// 現在地表示の制御を担当します.
	/// </summary>
	public class UiCampLocationName : UiBaseMonoBehaviour
	{
		/// <summary>
		/// 現在地表示
		/// </summary>
		[SerializeField]
		private Text m_txtLocation = null;

		private void Awake()
		{
			// NOP.
		}

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		/// <summary>
		/// 現在地表示を開く.
		/// </summary>
		public void Open()
		{
			SetActive(true);

			// 現在地取得.
			string areaLocationName = string.Empty;
			// Only the first world map (world map flag set, second world map flag clear) shows the
			// area name looked up by area id. The second world map and every other scene use the
			// active floor's text name, or an empty string when there is no floor data.
			if(SceneChangeManager.isWorldMap && !SceneChangeManager.isWorldMap2)
			{
				areaLocationName = SingletonMonoBehaviour<MasterDataManager>.instance.GetAreaName(
					SingletonMonoBehaviour<GameManager>.instance.GetAreaId());
			}
			else
			{
				var floorData = SingletonMonoBehaviour<GameManager>.instance.activeFloorData;
				if (floorData != null)
				{
					areaLocationName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(floorData.m_textId);
				}
				else
				{
					areaLocationName = string.Empty;
				}
			}
			SetText(areaLocationName);
		}

		/// <summary>
		/// 現在地表示を閉じる.
		/// </summary>
		public void Close()
		{
			SetActive(false);
		}

		/// <summary>
		/// 現在地表示コンポーネントの文字列を設定.
		/// </summary>
		/// <param name="title">現在地の名前</param>
		public void SetText(string title)
		{
			if (m_txtLocation)
			{
				m_txtLocation.text = title;
			}
		}
	}
}
