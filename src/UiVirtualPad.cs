/*
 * On-screen pad for field and event play: Open picks the Field or Event button group, and the
 * buttons report clicks through latched flags. Each click handler sets a private flag through a
 * protected setter. The matching isBtn...Clicked getter returns that flag once and clears it, so
 * callers poll each frame and see each click a single time. ClearSelectInput drops all pending
 * clicks at once. The SetActive...Button methods show or hide single buttons, and Awake hides most
 * of them. The action label is set either from text or from a static text id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiVirtualPad : UiBaseWindow
	{
		// ====================
		// 定義
		// ====================
		public enum Type
		{
			/// <summary>
			/// Field shows the m_goField group and Event the m_goEvent group; Open shows exactly
			/// one of them.
			/// </summary>
			Field,
			Event,
		}

		// ====================
		// serealize members
		// ====================
		[SerializeField] private GameObject m_goField;
		[SerializeField] private GameObject m_goEvent;
		/// <summary>
		/// Label of the action button, written by SetActionText and SetActionTextId.
		/// </summary>
		[SerializeField] private Text m_txtAction;
		[SerializeField] private UiSelectableController m_btnAction;
		[SerializeField] private UiSelectableController m_btnOpenCampMenu;
		[SerializeField] private UiSelectableController m_btnGenerate;
		[SerializeField] private UiSelectableController m_btnChangeName;
		[SerializeField] private UiSelectableController m_btnPartyChat;
		[SerializeField] private UiSelectableController m_btnQuickSave;
		[SerializeField] private UiSelectableController m_btnMachinerySkill;
		[SerializeField] private UiSelectableController m_btnBacklog;
		[SerializeField] private UiSelectableController m_btnBack;
		[SerializeField] private UiSelectableController m_btnForward;

		// ====================
		// public members
		// ====================

		public override bool showing
		{
			// Reflects only the pad's root being active; the Field and Event groups and single
			// buttons can still be hidden beneath it.
			get { return gameObject.activeSelf; }
		}

		public bool	isBtnActionClicked                           //行動ボタンが押された
		{
			get 
			{
				// Read-and-clear: the first read after a click returns true and resets the flag,
				// so two readers in one frame see true and then false. Every other isBtn...Clicked
				// property below follows this same pattern.
				bool ret = m_isBtnActionClicked;
				m_isBtnActionClicked = false;
				return ret;
			}

			protected set { m_isBtnActionClicked = value; }
		}

		public bool isBtnActionPressed
		{
			// Live state of the action button, true while it is held, unlike the latched click
			// flag above; it has no setter and reads m_btnAction directly.
			get { return m_btnAction.pressed; }
		}

		public bool	isBtnOpenCampClicked
		{
			// Latched by the camp-menu button's handler; Awake does not hide this button, so it
			// can report clicks from its first frame.
			get 
			{
				bool ret = m_isBtnOpenCampClicked;
				m_isBtnOpenCampClicked = false;
				return ret;
			}

			protected set { m_isBtnOpenCampClicked = value; }
		}
		public bool	isBtnGenerateClicked                           //活動ボタンが押された
		{
			get 
			{
				bool ret = m_isBtnGenerateClicked;
				m_isBtnGenerateClicked = false;
				return ret;
			}

			protected set { m_isBtnGenerateClicked = value; }
		}
		public bool	isBtnChangeNameClicked                           //名前ボタンが押された
		{
			get 
			{
				bool ret = m_isBtnChangeNameClicked;
				m_isBtnChangeNameClicked = false;
				return ret;
			}

			protected set { m_isBtnChangeNameClicked = value; }
		}
		public bool	isBtnPartyChatClicked                           //パーティチャットボタンが押された
		{
			get 
			{
				bool ret = m_isBtnPartyChatClicked;
				m_isBtnPartyChatClicked = false;
				return ret;
			}

			protected set { m_isBtnPartyChatClicked = value; }
		}
		public bool	isBtnQuickSaveClicked                           //クイックセーブボタンが押された
		{
			get 
			{
				bool ret = m_isBtnQuickSaveClicked;
				m_isBtnQuickSaveClicked = false;
				return ret;
			}

			protected set { m_isBtnQuickSaveClicked = value; }
		}
		public bool	isBtnMachinerySkillClicked                           //機械スキルボタンが押された
		{
			get 
			{
				bool ret = m_isBtnMachinerySkillClicked;
				m_isBtnMachinerySkillClicked = false;
				return ret;
			}

			protected set { m_isBtnMachinerySkillClicked = value; }
		}
		public bool	isBtnBacklogClicked                           //バックログボタンが押された
		{
			get 
			{
				bool ret = m_isBtnBacklogClicked;
				m_isBtnBacklogClicked = false;
				return ret;
			}

			protected set { m_isBtnBacklogClicked = value; }
		}
		public bool	isBtnBackClicked                           //バックボタンが押された
		{
			get 
			{
				bool ret = m_isBtnBackClicked;
				m_isBtnBackClicked = false;
				return ret;
			}

			protected set { m_isBtnBackClicked = value; }
		}
		public bool	isBtnForwardClicked                           //フォワードボタンが押された
		{
			get 
			{
				bool ret = m_isBtnForwardClicked;
				m_isBtnForwardClicked = false;
				return ret;
			}

			protected set { m_isBtnForwardClicked = value; }
		}

		// ====================
		// protected members
		// ====================

		protected override void Awake()
		{
			// Wires all ten buttons to their handlers, then hides seven of them. The camp, party
			// chat and quick-save buttons keep their scene state until their SetActive...Button
			// method is called. The pad itself stays hidden until Open.
			base.Awake();

			AddClickUiAction(m_btnAction, OnBtnActionClicked);
			AddClickUiAction(m_btnGenerate, OnBtnGenerateClicked);
			AddClickUiAction(m_btnChangeName, OnBtnChangeNameClicked);
			AddClickUiAction(m_btnPartyChat, OnBtnPartyChatClicked);
			AddClickUiAction(m_btnQuickSave, OnBtnQuickSaveClicked);
			AddClickUiAction(m_btnMachinerySkill, OnBtnMachinerySkillClicked);
			AddClickUiAction(m_btnBacklog, OnBtnBacklogClicked);
			AddClickUiAction(m_btnBack, OnBtnBackClicked);
			AddClickUiAction(m_btnForward, OnBtnForwardClicked);
			AddClickUiAction(m_btnOpenCampMenu, OnBtnOpenCampMenuClicked);
			SetActiveActionButton(false);
			SetActiveGenerateButton(false);
			SetActiveChangeNameButton(false);
			SetActiveMachinerySkillButton(false);
			SetActiveBacklogButton(false);
			SetActiveBackButton(false);
			SetActiveForwardButton(false);

			SetActive(false);
		}

		// ====================
		// private members
		// ====================
		private bool m_isBtnActionClicked;      //行動ボタンが押された
		private bool m_isBtnOpenCampClicked;      //キャンプメニューを開く
		private bool m_isBtnGenerateClicked;      //活動ボタンが押された
		private bool m_isBtnChangeNameClicked;      //名前変更が押された
		private bool m_isBtnPartyChatClicked;      //パーティチャット・スキットボタンが押された
		private bool m_isBtnQuickSaveClicked;      //クイックセーブが押された
		private bool m_isBtnMachinerySkillClicked;      //機械スキルが押された
		private bool m_isBtnBacklogClicked;      //バックログボタンが押された
		private bool m_isBtnBackClicked;      //バックボタンが押された
		private bool m_isBtnForwardClicked;      //フォワードボタンが押された

		/// <summary>
		/// Each handler only latches its flag; the action is taken by whoever polls the property,
		/// so a click nobody reads stays pending until it is read or cleared.
		/// </summary>
		public void OnBtnActionClicked(UiSelectableController clickedUi)
		{
			isBtnActionClicked = true;
		}
		public void OnBtnOpenCampMenuClicked(UiSelectableController clickedUi)
		{
			isBtnOpenCampClicked = true;
		}
		public void OnBtnGenerateClicked(UiSelectableController clickedUi)
		{
			isBtnGenerateClicked = true;
		}
		public void OnBtnChangeNameClicked(UiSelectableController clickedUi)
		{
			isBtnChangeNameClicked = true;
		}
		public void OnBtnPartyChatClicked(UiSelectableController clickedUi)
		{
			isBtnPartyChatClicked = true;
		}
		public void OnBtnQuickSaveClicked(UiSelectableController clickedUi)
		{
			isBtnQuickSaveClicked = true;
		}
		public void OnBtnMachinerySkillClicked(UiSelectableController clickedUi)
		{
			isBtnMachinerySkillClicked = true;
		}
		public void OnBtnBacklogClicked(UiSelectableController clickedUi)
		{
			isBtnBacklogClicked = true;
		}
		public void OnBtnBackClicked(UiSelectableController clickedUi)
		{
			isBtnBackClicked = true;
		}
		public void OnBtnForwardClicked(UiSelectableController clickedUi)
		{
			isBtnForwardClicked = true;
		}

		protected override void ClearSelectInput()
		{
			// Runs the base clearing first, then drops every pending click latch, so clicks from
			// before the reset are never reported.
			base.ClearSelectInput();
			isBtnActionClicked = false;
			isBtnOpenCampClicked = false;
			isBtnGenerateClicked = false;
			isBtnChangeNameClicked = false;
			isBtnPartyChatClicked = false;
			isBtnQuickSaveClicked = false;
			isBtnMachinerySkillClicked = false;
			isBtnBacklogClicked = false;
			isBtnBackClicked = false;
			isBtnForwardClicked = false;
		}

		//***********************************
		//@brief 開く
		//***********************************
		//	@param	type	バーチャルパッドのタイプ
		public void Open(Type type = Type.Field)
		{
			// The window is activated before the group switch; the default Field type shows the
			// field group and hides the event group, and Event does the reverse.
			SetActive(true);

			switch(type)
			{
			case Type.Field:
				m_goField.SetActive(true);
				m_goEvent.SetActive(false);
				break;

			case Type.Event:
				m_goField.SetActive(false);
				m_goEvent.SetActive(true);
				break;
			}
		}

		//***********************************
		//@brief 閉じる
		//***********************************
		public void Close()
		{
			// Hides the whole pad; group and button visibility set earlier is kept for the next
			// Open.
			SetActive(false);
		}

		//***********************************
		//@brief 行動ボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActiveActionButton(bool isActive)
		{
			// Showing or hiding a button does not clear a click already latched for it; only
			// reading the property or ClearSelectInput does.
			m_btnAction.gameObject.SetActive(isActive);
		}
		//***********************************
		//@brief キャンプボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActiveOpenCampButton(bool isActive)
		{
			m_btnOpenCampMenu.gameObject.SetActive(isActive);
		}
		//***********************************
		//@brief 活動ボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActiveGenerateButton(bool isActive)
		{
			m_btnGenerate.gameObject.SetActive(isActive);
		}
		//***********************************
		//@brief 名前ボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActiveChangeNameButton(bool isActive)
		{
			m_btnChangeName.gameObject.SetActive(isActive);
		}
		//***********************************
		//@brief パーティチャットボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActivePartyChatButton(bool isActive)
		{
			m_btnPartyChat.gameObject.SetActive(isActive);
		}
		//***********************************
		//@brief クイックセーブボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActiveQuickSaveButton(bool isActive)
		{
			m_btnQuickSave.gameObject.SetActive(isActive);
		}
		//***********************************
		//@brief 機械スキルボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActiveMachinerySkillButton(bool isActive)
		{
			m_btnMachinerySkill.gameObject.SetActive(isActive);
		}
		//***********************************
		//@brief バックログボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActiveBacklogButton(bool isActive)
		{
			m_btnBacklog.gameObject.SetActive(isActive);
		}
		//***********************************
		//@brief バックボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActiveBackButton(bool isActive)
		{
			m_btnBack.gameObject.SetActive(isActive);
		}
		//***********************************
		//@brief フォワードボタンの有効フラグセット
		//***********************************
		//	@param	enable	有効フラグ
		public void SetActiveForwardButton(bool isActive)
		{
			m_btnForward.gameObject.SetActive(isActive);
		}

		//***********************************
		//@brief  行動テキストの設定
		//***********************************
		//	@param	text	表示するテキスト
		public void SetActionText(string text)
		{
			// Overwrites the label directly; SetActionTextId also goes through here.
			m_txtAction.text = text;
		}

		//***********************************
		//@brief  行動テキストテキストIDの設定
		//***********************************
		//	@param	id	テキストのID
		public void SetActionTextId(string id)
		{
			// Looks the id up in the master static text data and shows the result as the action
			// label.
			SetActionText(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(id));
		}
	}
}
