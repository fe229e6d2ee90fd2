/*
 * Lets the player review each sublimation result from the battle and switch it on or off before
 * confirming. Rows come from BattleManager's sublimationResultList. Whenever the highlighted
 * control changes, Update redraws the side panel with the base spritnite's sublimation counts and
 * the highlighted sublimation's description. Left or right input toggles the highlighted row, and
 * the submit button plays a flash animation before closing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// 顕現選択ウインドウ
	/// </summary>
	public class UiBattleSublimationWindow : UiBaseWindow
	{
		//----- field -----
		[SerializeField]
		private UiSelectableController m_btnSubmit = null;
		[SerializeField]
		Text m_txtSublimationInfo = null;
		[SerializeField]
		private AnimationController m_animCtrlSubmit = null;
		[SerializeField]
		private Text[]	m_txtSublimationStatusNames = null;
		[SerializeField]
		private Text[]	m_txtSublimationStatusNums = null;
		[SerializeField]
		private GameObject[] m_goSublimationMaxIcons = null;

		/// <summary>
		/// The last selection drawn in the side panel; null forces a redraw on the next Update.
		/// </summary>
		private UiSelectableController m_lastSelectUi = null;

		// 選択したらtrueになる
		private bool m_closing = false;


		public override bool showing { get { return this.gameObject.activeSelf; } }

		//----- method -----

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);

			m_uiScrollViewOutDown = m_btnSubmit;
			AddClickUiAction(m_btnSubmit, OnBtnSubmitClicked);
		}

		protected override void Update()
		{
			base.Update();

			m_scrollRect.vertical = m_scrollRect.verticalScrollbar.gameObject.activeSelf;
			// The side panel is redrawn only when the highlighted control changes. Any control
			// that is not a row with a stock clears it.
			if (m_lastSelectUi != selectingUi)
			{
				if (selectingUi != null && selectingUi.m_parentScrollItem != null)
				{
					UiBattleSublimationScrollItem spritniteSelectUi = selectingUi.m_parentScrollItem as UiBattleSublimationScrollItem;
					if (spritniteSelectUi != null && spritniteSelectUi.sublimationStock != null)
					{
						SetSelectingSpritniteStatus(spritniteSelectUi.sublimationStock.baseSpritniteParam, spritniteSelectUi.sublimationStock.m_sublimationId);
					}
					else
					{
						SetSelectingSpritniteStatus(null, null);
					}
				}
				else
				{
					SetSelectingSpritniteStatus(null, null);
				}

				m_lastSelectUi = selectingUi;
			}

			//カーソルキーの左右でも顕現の表示・非表示を切り替えできるようにする
			if ((selectingUi != m_btnSubmit && inputLeft) || inputRight)
			{
				OnSublimationOnOffClicked(selectingUi);
			}
		}

		public void Open()
		{
			SetSelectingSpritniteStatus(null, null);
			SetActive(true);
			m_animCtrlSubmit.PlaySimple("Button_Decide@default");

			m_infiniteScrollView.Initialize(SingletonMonoBehaviour<BattleManager>.instance.sublimationResultList.Count);
			// Selects the first selectable of the first scroll item, so the scroll view must hold
			// at least one item.
			SetSelectUi(m_infiniteScrollView.m_scrollItemList[0].m_selectUis[0]);
			m_lastSelectUi = null;

			m_closing = false;
		}

		public void Close()
		{
			SetActive(false);
			SetSelectingSpritniteStatus(null, null);
			m_closing = false;
		}

		public BattleSublimationStock GetSublimationStock(int itemIndex)
		{
			if (itemIndex < 0 || itemIndex >= SingletonMonoBehaviour<BattleManager>.instance.sublimationResultList.Count)
			{
				return null;
			}

			return SingletonMonoBehaviour<BattleManager>.instance.sublimationResultList[itemIndex];
		}

		private void SetSelectingSpritniteStatus(ItemSpritniteParameter spritniteParam, string addSublimationId)
		{
			m_txtSublimationInfo.text = null;
			// All name, count and max-icon slots are cleared first so entries from a previously
			// shown spritnite do not remain.
			for (int i = 0; i < m_txtSublimationStatusNames.Length; i++)
			{
				m_txtSublimationStatusNames[i].text = null;

			}

			for (int i = 0; i < m_txtSublimationStatusNums.Length; i++)
			{
				m_txtSublimationStatusNums[i].text = null;

			}

			for(int i = 0; i < m_goSublimationMaxIcons.Length; i++)
			{
				m_goSublimationMaxIcons[i].SetActive(false);
			}

			if (spritniteParam == null)
			{
				return;
			}

			// 顕現
			if (!spritniteParam.sublimationList.IsNullOrEmpty())
			{

				int idx = 0;
				List<string> linkSublimationList = null;
				// Each distinct id fills one slot in first-seen order, with its occurrence count.
				// For example, [A, B, A] gives A × 2, then B × 1. The slot arrays need one entry
				// per distinct id.
				for (int i = 0; i < spritniteParam.sublimationList.Count; i++)
				{
					
					string sublimationId = spritniteParam.sublimationList[i];
					if (linkSublimationList.IsNullOrEmpty() || !linkSublimationList.Contains(sublimationId))
					{
						m_txtSublimationStatusNames[idx].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(sublimationId, Language.Invalid);
						int num = spritniteParam.sublimationList.Count(x => x == sublimationId);
						m_txtSublimationStatusNums[idx].text = num.ToString();

						MstSublimationData.Param masterSublimationData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSublimationData(sublimationId);

						// The max icon shows when master data exists and the count has reached
						// m_addLimit. For example, with a limit of 2, A × 2 is marked.
						if (masterSublimationData == null || masterSublimationData.m_addLimit > num)
						{	
							m_goSublimationMaxIcons[idx].SetActive(false);
						}
						else
						{

							m_goSublimationMaxIcons[idx].SetActive(true);
						}

						linkSublimationList = linkSublimationList.SafeAdd(sublimationId);
						idx++;
					}				
				}
			}

			// The description is for the highlighted sublimation, not for the base list.
			m_txtSublimationInfo.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(addSublimationId);
		}

		#region event

		private void OnBtnSubmitClicked(UiSelectableController clickedUi)
		{
			// m_closing blocks a second submit while the flash animation plays.
			if (!showing || m_closing)
			{
				return;
			}

			SetSelectUi(null);

			m_closing = true;
			// Close runs whether the flash finishes or is cancelled.
			m_animCtrlSubmit.PlaySimple("Button_Decide@Flash", callbackFinishOrCancel: () =>
			{
				Close();
			});
		}

		private void OnSublimationOnOffClicked(UiSelectableController clickedUi)
		{
			if (clickedUi == null)
			{
				return;
			}

			UiBattleSublimationScrollItem sublimationItem = clickedUi.m_parentScrollItem as UiBattleSublimationScrollItem;
			if (sublimationItem != null)
			{
				sublimationItem.ChangeOnOffToggle();
			}
		}

		#endregion
	}
}
