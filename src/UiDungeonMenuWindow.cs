/*
 * Shows a dungeon selection menu whose buttons each ask for confirmation in a yes/no window before
 * the menu closes. A menu click stores the button's position in menuButtonIndex during
 * base.Update; Update then builds the confirmation text, and on later frames waits for the system
 * select window to close and reads the answer. Yes closes the menu with the index kept for the
 * caller; no resets it to -1 and browsing resumes. The last menu entry is shown only once
 * ExDungeonDataManager reports the last dungeon released.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiDungeonMenuWindow : UiBaseWindow
	{
		[Serializable]
		private class Menu
		{
			[SerializeField]
			public GameObject m_go;
			[SerializeField]
			public UiSelectableController m_btn;
			[SerializeField]
			public Text m_txt;
			[SerializeField]
			public Image m_imgButton;
		}

		[SerializeField]
		private Menu[] m_menus;
		[SerializeField]
		private UiSelectableController m_btnClose;
		private bool m_isClickedClose;

		public override bool showing
		{
			get
			{
				GameObject gameObject = base.gameObject;
				return gameObject.activeSelf;
			}
		}

		/// <summary>
		/// -1 means nothing chosen; otherwise the index into m_menus of the clicked button.
		/// </summary>
		public int menuButtonIndex
		{
			get;
			private set;
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
			m_btnClose.DisableSelect();
			AddInputToClickUi(KeyConfig.Cross, m_btnClose);
			for (int i = 0; i < m_menus.Length; i++)
			{
				AddClickUiAction(m_menus[i].m_btn, OnBtnMenuClicked);
			}
			AddClickUiAction(m_btnClose, OnBtnCloseClicked);
			m_btnClose.seIdClicked = 1;
			SetSelectUi(m_defaultSelectUi, false);
		}

		protected override void Update()
		{
			m_isClickedClose = false;
			if (animCtrl != null && animCtrl.playing)
			{
				return;
			}
			if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.playingWindowAnim)
			{
				return;
			}
			// A pending choice blocks all menu input until the answer is known.
			if (menuButtonIndex >= 0)
			{
				if (!SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.showing)
				{
					if (UiCommon.IsSelectYes())
					{
						Close();
					}
					else
					{
						menuButtonIndex = -1;
					}
				}
				return;
			}
			UiSelectableController uiSelectableController = selectingUi;
			base.Update();
			if (m_isClickedClose)
			{
				menuButtonIndex = -1;
				Close();
				return;
			}
			if (menuButtonIndex >= 0)
			{
				string empty = string.Empty;
				// Indexes 0, 1 and 2 each pick their own text id and any higher index uses the
				// fourth; the text replaces <DUNGEON> in the confirmation message.
				empty = ((menuButtonIndex != 0) ? ((menuButtonIndex != 1) ? ((menuButtonIndex == 2) ? "MNU0444" : "MNU0445") : "MNU0443") : "MNU0442");
				string staticTextData = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(empty);
				string staticTextData2 = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0448");
				staticTextData2 = staticTextData2.Replace("<DUNGEON>", staticTextData);
				UiCommon.ShowYesNoSelectWindow(staticTextData2, 1, true, 0, true);
				return;
			}
			// Only when base navigation did not move the selection: down jumps to the first menu,
			// up to the last one whose object is active, skipping a hidden last entry.
			if (uiSelectableController == selectingUi)
			{
				if (inputDown)
				{
					SetSelectUi(m_menus[0].m_btn);
				}
				else if (inputUp)
				{
					for (int num = m_menus.Length - 1; num >= 0; num--)
					{
						if (m_menus[num].m_go.activeSelf)
						{
							SetSelectUi(m_menus[num].m_btn);
							break;
						}
					}
				}
			}
		}

		private void OnBtnMenuClicked(UiSelectableController clickedUi)
		{
			// Leaves menuButtonIndex unchanged if the clicked button is not in m_menus.
			for (int i = 0; i < m_menus.Length; i++)
			{
				if (m_menus[i].m_btn == clickedUi)
				{
					menuButtonIndex = i;
					break;
				}
			}
		}

		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			m_isClickedClose = true;
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open(bool resetSelectUi = true)
		{
			if (showing || (animCtrl != null && animCtrl.playing))
			{
				return;
			}
			menuButtonIndex = -1;
			SetActive(true);
			SetMenus();
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
			if (resetSelectUi)
			{
				SetSelectUi(m_defaultSelectUi, false);
			}
			PlayAnimation("open", delegate
			{
			});
		}

		public void Close()
		{
			if (!showing || (animCtrl != null && animCtrl.playing))
			{
				return;
			}
			// Closing also closes the talk window, first allowing it to be closed.
			SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isDisableCloseByInput = false;
			SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.Close();
			PlayAnimation("close", delegate
			{
				SetActive(false);
			});
		}

		private void SetMenus()
		{
			// Only the last entry is toggled; click and selection are disabled along with it so
			// navigation cannot land on a hidden button.
			Menu menu = m_menus[m_menus.Length - 1];
			if (ExDungeonDataManager.IsLastDungeonRelease())
			{
				menu.m_go.SetActive(true);
				menu.m_btn.EnableClick();
				menu.m_btn.EnableSelect();
				return;
			}
			menu.m_go.SetActive(false);
			menu.m_btn.DisableClick();
			menu.m_btn.DisableSelect();
		}
	}
}
