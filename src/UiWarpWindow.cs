/*
 * Two-button choice window whose picks go through a yes/no confirmation. In Update, a click
 * records the selected button in m_selectIndex and opens the yes/no window. While that window is
 * up, Update waits; after it closes, a yes closes this window and a no clears the pick. Cross with
 * no pick pending cancels and closes. Callers read isSelectNext, isSelectExit and isCancelInput
 * after the window closes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiWarpWindow : UiBaseWindow
	{
		//***********************************
		// serealize members
		//***********************************
		[SerializeField]	private UiPauseController m_pauseCtrl;
		[SerializeField]	private UiSelectableController[] m_btns;

		//***********************************
		// private members
		//***********************************
		private bool	m_isClickedButton;
		/// <summary>
		/// -1 while nothing is pending, 0 or 1 after a click. It is reset only by Open and by a no
		/// answer, so a confirmed pick stays readable after Close.
		/// </summary>
		private int		m_selectIndex = -1;

		//***********************************
		// public members
		//***********************************
		public override bool showing
		{
			get { return gameObject.activeSelf;}
		}
		public bool	isSelectNext
		{
			get { return m_selectIndex == 0; }
		}
		public bool	isSelectExit
		{
			get { return m_selectIndex == 1; }
		}
		public bool	isCancelInput
		{
			get; private set;
		}

		//***********************************
		// protected members
		//***********************************
		protected override void Awake()
		{
			base.Awake();

			// Registers the Event, Battle, Menu and GameOver pause flags as ones this window's
			// pause controller ignores.
			m_pauseCtrl.SetIgnorePauseFlag
			(
				PauseFlag.Event | PauseFlag.Battle | PauseFlag.Menu | PauseFlag.GameOver
			);

			SetActive(false);

			for(int i=0; i<m_btns.Length; ++i)
			{
				AddClickUiAction(m_btns[i], OnBtnMessageClicked);
			}
		}

		protected override void Update()
		{
			// Cleared at the start of each frame; a click handler that runs during base.Update
			// sets it again before it is checked below.
			m_isClickedButton = false;

			if(m_selectIndex >= 0)
			{
				// Waits while the yes/no window is showing; once it closes, a yes closes this
				// window and a no returns to choosing.
				if(!SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.showing)
				{
					if(UiCommon.IsSelectYes())
					{
						Close(); 
					}
					else
					{
						m_selectIndex = -1; 
					}
				}
				return;
			}

			UiSelectableController lastSelectUi = selectingUi;
			base.Update();
			// When base.Update leaves the selection unchanged, left jumps to the last button and
			// right to the first.
			if(lastSelectUi == selectingUi)
			{
				if(inputLeft)
				{
					SetSelectUi(m_btns[m_btns.Length-1]);
				}
				else if(inputRight)
				{
					SetSelectUi(m_btns[0]);
				}
			}

			if(m_isClickedButton)
			{
				for(int i = 0; i < m_btns.Length; ++i)
				{
					if(selectingUi == m_btns[i])
					{
						m_selectIndex = i;

						// Index 0 asks with text FLD2203; any other index asks with FLD2204.
						string messageId = m_selectIndex == 0 ? "FLD2203" : "FLD2204";
						UiCommon.ShowYesNoSelectWindow(question:SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(messageId));
					}
				}
				return;
			}
			else if(m_selectIndex < 0 && SingletonMonoBehaviour<UiManager>.instance.IsInputButton(KeyConfig.Cross))
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CANCEL);
				m_selectIndex = -1; 
				isCancelInput = true; 
				Close(); 
				return;
			}
		}

		void OnBtnMessageClicked(UiSelectableController clickedUi)
		{
			m_isClickedButton = true;
		}

		//***********************************
		//選択肢ウィンドウの を開く
		//***********************************
		public void Open(int defaultIndex=0)
		{
			if(showing)
			{
				return;
			}

			SetActive(true);
			// An index past the end of m_btns leaves the current selection as it was.
			if(defaultIndex < m_btns.Length)
			{
				SetSelectUi(m_btns[defaultIndex], false);
			}
			m_selectIndex = -1; 
			isCancelInput = false;
		}

		//***********************************
		//選択肢ウィンドウの を閉じる
		//***********************************
		public void Close()
		{
			if(!showing)
			{
				return;
			}

			SetActive(false);
		}
	}
}
