/*
 * One row of an infinite-scroll list that shows selectUiNum artifact buttons taken from the
 * generate-system window's artifactList. UpdateItem maps the row index to a start position and
 * fills each slot. ResetItem refills the same slots from the current list, and GetClickedItem
 * turns a clicked button back into its artifact data. SetItemButton handles each slot's display:
 * hidden when empty, otherwise name, new badge and an enabled or dimmed colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiGenerateSystemArtifactListItem : UiInfiniteScrollItemBase
	{
		[SerializeField]	private Image m_imgNew;
		[SerializeField]	private Text m_txtName;
		[SerializeField]	private Image m_imgButton;

		/// <summary>
		/// Slot-to-data cache with selectUiNum entries, allocated by Awake or UpdateItem, whichever
		/// runs first; a null entry marks an empty slot.
		/// </summary>
		private UiGenerateSystemWindow.ArtifactData[]	m_Items;
		[SerializeField]	UiGenerateSystemWindow m_uiGenerateSystemWindowArtifact;
		private int	m_startIndex;

		protected override void Awake()
		{
			base.Awake();

			if(m_Items == null)
			{
				m_Items = new UiGenerateSystemWindow.ArtifactData[selectUiNum];
			}
		}
		
		//初期化更新
		public override void UpdateItem(int itemIndex)
		{
			if(itemIndex < 0)
			{
				return;
			}

			if(m_Items == null)
			{
				m_Items = new UiGenerateSystemWindow.ArtifactData[selectUiNum];
			}

			// Example: with selectUiNum 3 and itemIndex 2, the row covers list positions 6 to 8;
			// if the list holds 7 artifacts, slots 1 and 2 get null and their buttons are hidden.
			m_startIndex = selectUiNum * itemIndex;
			
			var artifactList = m_uiGenerateSystemWindowArtifact.artifactList;	// 参照抜き

			for(int i=0; i<selectUiNum; ++i)
			{
				m_Items[i] = null;
				if(m_startIndex + i < artifactList.Count)
				{
					m_Items[i] = artifactList[m_startIndex + i];
				}
				SetItemButton(i);
			}
		}

		/// <summary>
		/// 生成物のリセット
		/// </summary>
		public void ResetItem()
		{
			if(m_Items == null)
			{
				return;
			}

			var artifactList = m_uiGenerateSystemWindowArtifact.artifactList;	// 参照抜き

			for(int i = 0; i < m_Items.Length; ++i)
			{
				m_Items[i] = null;
				if(m_startIndex + i < artifactList.Count)
				{
					m_Items[i] = artifactList[m_startIndex + i];
				}
				SetItemButton(i);
			}

			// If the row's first position is past the end of the list, for example after the list
			// shrinks, the whole row is deactivated.
			if(m_startIndex >= artifactList.Count)
			{
				gameObject.SetActive(false);
			}	
		}
		
		/// <summary>
		/// クリックされたアイテム取得
		/// </summary>
		public UiGenerateSystemWindow.ArtifactData GetClickedItem(UiSelectableController clickedUi)
		{
			// Returns null when the clicked controller is not one of this row's slots.
			for(int i=0; i<selectUiNum; ++i)
			{
				if(m_selectUis[i] == clickedUi)
				{
					return m_Items[i];
				}
			}
			return null;
		}

		//ボタンタイトル設定
		private void SetItemButton(int index)
		{
			UiGenerateSystemWindow.ArtifactData itemData = m_Items[index];
			UiSelectableController selectUi = m_selectUis[index];
			if(itemData == null)
			{
				m_txtName.text = null;
				selectUi.gameObject.SetActive(false);
			}
			else
			{
				selectUi.gameObject.SetActive(true);
				// The new badge is shown for an artifact whose id is not yet marked as browsed in
				// save data; an artifact without an id never shows it.
				if(!itemData.m_id.IsNullOrEmpty())
				{
					m_imgNew.gameObject.SetActive(!SingletonMonoBehaviour<SaveDataManager>.instance.IsArtifactBrowsed(itemData.m_id));
				}
				else
				{
					m_imgNew.gameObject.SetActive(false);
				}
				
				m_txtName.text = itemData.m_name;

				// An artifact that cannot be placed gets a half-alpha button and gray text.
				if(itemData.m_isEnablePlace)
				{
					UiCommon.SetColor(selectUi.GetComponent<Image>(), UiCommon.ColorType.White, 1.0f);
					UiCommon.SetColor(m_txtName, UiCommon.ColorType.White);
				}
				else
				{
					UiCommon.SetColor(selectUi.GetComponent<Image>(), UiCommon.ColorType.White, 0.5f);
					UiCommon.SetColor(m_txtName, UiCommon.ColorType.Gray);
				}
			}
		}

		public void SetButtonSprite(Sprite sprite)
		{
			m_imgButton.sprite = sprite;
		}
	}
}
