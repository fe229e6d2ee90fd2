/*
 * Drives the top level of the camp menu: a column of menu rows plus close, food and tips buttons,
 * each wired in Awake to a key and a click handler. Open enables or greys out each row from the
 * disable flags and GameManager checks, selects a default row, opens the surrounding information
 * panels and plays the open animation. Choosing a row opens the matching child window on
 * m_uiCampMenuWindow and closes this one; Record and Save instead hide the shared panels and later
 * reopen this window through a callback with that row preselected. Update is suspended by
 * IsEnableUpdate while a save, record, close, child animation or row handler is in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCampMenuWindowTop : UiBaseWindow
	{
		//////////////////////////
		//// シリアライズ変数 ////
		//////////////////////////

		[Serializable]
		private class Menu
		{
			/// <summary>
			/// Label, button and icon of one row; Open tints the label and icon white or gray
			/// together with enabling or disabling the button.
			/// </summary>
			[SerializeField]	public Text						m_txt;
			[SerializeField]	public UiSelectableController	m_btn;
			[SerializeField]	public Image					m_icon;
		}

		/// <summary>
		/// Row order must match MenuButton, since handlers cast an array index to MenuButton and
		/// Open indexes this array by MenuButton value.
		/// </summary>
		[SerializeField]	private Menu[]						m_menus					= null;
		[SerializeField]	private UiCampMenuWindow			m_uiCampMenuWindow		= null;
		[SerializeField]	private UiSelectableController		m_btnCloseCampMenu		= null;
		[SerializeField]	private UiSelectableController		m_btnOpenFoodInfomationWindow	= null;
		[SerializeField]	private UiSelectableController		m_btnOpenTipsWindow		= null;


		/////////////////////
		//// ローカル変数 ////
		/////////////////////

		private bool							m_isWaitCreateUi			= false;	// Uiの生成を待っているか
		/// <summary>
		/// Row last chosen or preselected; written by row clicks, the tips button and Open, and
		/// read through selectedMenu.
		/// </summary>
		private MenuButton						m_selectedMenu				= 0;

		/// <summary>
		/// Set of rows forced disabled; it is only read in Open, so a change made by
		/// SetMenuDisableFlag shows the next time the window opens.
		/// </summary>
		private MainSceneStateCamp.MenuDisableFlag		m_menuDisableFlag		= MainSceneStateCamp.MenuDisableFlag.None;
		/// <summary>
		/// Held true from a row click until its handler returns, so IsEnableUpdate blocks input
		/// meanwhile.
		/// </summary>
		private bool							m_isPlayingEffect			= false;	// 演出中フラグ



		////////////////////
		//// 列挙型 //// 
		////////////////////
		
		public enum MenuButton
		{
			/// <summary>
			/// Values from Status to Save double as indexes into m_menus; Invalid is below that
			/// range.
			/// </summary>
			Invalid = -1,
			Status,
			Item,
			Skill,
			Equipment,
			Party,
			Memory,
			Record,
			Config,
			Save,
			Tips,			// キャンプケータイのTipsメニュー

			Max
		}



		///////////////////////
		//// プロパティ群 ////
		///////////////////////

		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}

		public bool playingAnimation
		{
			get { return animCtrl.playing == true; }
		}
		
		public MenuButton selectedMenu
		{
			get { return m_selectedMenu; }
		}



		/////////////////////
		//// イベント系 ////
		/////////////////////

		// アウェイク時に一度だけ実行
		protected override void Awake()
		{
			base.Awake();

			// 項目選択無効
			m_btnCloseCampMenu.DisableSelect();
			m_btnOpenFoodInfomationWindow.DisableSelect();
			m_btnOpenTipsWindow.DisableSelect();

			AddInputToClickUi(KeyConfig.Cross, m_btnCloseCampMenu);
			AddInputToClickUi(KeyConfig.Square, m_btnOpenFoodInfomationWindow);
			AddInputToClickUi(KeyConfig.R1, m_btnOpenTipsWindow);

			AddClickUiAction(m_btnCloseCampMenu, OnBtnCloseCampMenuClicked);
			AddClickUiAction(m_btnOpenFoodInfomationWindow, OnBtnOpenFoodInfomationWindowClicked);
			AddClickUiAction(m_btnOpenTipsWindow, OnBtnOpenTipsWindowClicked);
			// Every row shares one handler, which works out the chosen row from the clicked
			// button's position in m_menus.
			for(int i = 0; i < m_menus.Length; ++i){ AddClickUiAction(m_menus[i].m_btn, OnBtnMenuClicked); }
			
			// Overrides the click sound for the close button only.
			m_btnCloseCampMenu.seIdClicked = 1;

			// Starts hidden; SetActive also clears the parent's close-pressed flag.
			SetActive(false);
		}


		protected override void Update()
		{
			// All input handling, including the help bar refresh, stops while any blocking
			// condition in IsEnableUpdate holds.
			if(!IsEnableUpdate()){ return; }

			// Reopened every frame that input is accepted, so the camp button help stays shown
			// with this window.
			UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampTop);

			// 現在の選択対象
			var _oldSelect = selectingUi;
			
			// 上下移動
			base.Update();

			// Checked again so the wrap-around below is skipped if any blocking condition became
			// true during base.Update.
			if(!IsEnableUpdate()){ return; }

			// 端で上下に動かした場合はループさせる
			if(_oldSelect == selectingUi)
			{
				// Wrap-around applies only when base.Update left the cursor where it was: down on
				// Save goes to Status and up on Status goes to Save, so Save is treated as the
				// last row.
				if(inputDown && selectingUi == m_menus[(int)MenuButton.Save].m_btn)
				{
					SetSelectUi(m_menus[(int)MenuButton.Status].m_btn, true);
				}
				else if(inputUp && selectingUi == m_menus[(int)MenuButton.Status].m_btn)
				{
					SetSelectUi(m_menus[(int)MenuButton.Save].m_btn, true);
				}
			}
		}



		////////////////
		//// 関数群 ////
		////////////////
	
		/// <summary>メニュー選択時のイベント</summary>
		private void OnBtnMenuClicked(UiSelectableController clickedUi)
		{
			// 選択したメニューを格納する
			for(int i = 0; i < m_menus.Length; ++i)
			{
				// For example, clicking m_menus[3] stores MenuButton.Equipment and opens the
				// equipment window; a button not found in the array leaves the previous
				// m_selectedMenu in place.
				if(clickedUi == m_menus[i].m_btn)
				{
					m_selectedMenu = (MenuButton)i;
					break;
				}
			}

			// 演出中フラグを立てる
			m_isPlayingEffect = true;

			// 決定演出を挟む
			PlayDecideEffect(m_selectedMenu, () =>
			{
				// 分岐
				switch(m_selectedMenu)
				{
				// The switch reads m_selectedMenu when the callback runs, which is during this
				// same click because PlayDecideEffect invokes it at once.
				case MenuButton.Status :		OnBtnMenuStatusClicked();		break;
				case MenuButton.Item :			OnBtnMenuItemClicked();			break;
				case MenuButton.Skill :			OnBtnMenuSkillClicked();		break;
				case MenuButton.Equipment :		OnBtnMenuEquipmentClicked();	break;
				case MenuButton.Party :			OnBtnMenuPartyClicked();		break;
				case MenuButton.Memory :		OnBtnMenuMemoryClicked();		break;
				case MenuButton.Config :		OnBtnMenuConfigClicked();		break;
				case MenuButton.Record :		OnBtnMenuRecordClicked();		break;
				case MenuButton.Save :			OnBtnMenuSaveClicked();			break;
				default :														break;
				}
				
				// 演出中フラグを倒す
				m_isPlayingEffect = false;
			});
		}


		/// <summary>決定演出（カーソルが流れるなど）</summary>
		private void PlayDecideEffect(MenuButton button, Action callbackFinish = null)
		{
			// Plays nothing and invokes the callback immediately, so m_isPlayingEffect is raised
			// and lowered within the same click.
			callbackFinish.Call();
		}


		/// <summary>メニュー「ステータス」選択時のイベント</summary>
		private void OnBtnMenuStatusClicked()
		{
			// Each row handler opens its child window before closing this one; Close only starts
			// the close animation and leaves the child open.
			m_uiCampMenuWindow.uiCampMenuWindowStatus.Open(true);
			Close();
		}

		/// <summary>メニュー「アイテム」選択時のイベント</summary>
		private void OnBtnMenuItemClicked()
		{
			m_uiCampMenuWindow.uiCampMenuWindowItem.Open();
			Close();
		}

		/// <summary>メニュー「スキル」選択時のイベント</summary>
		private void OnBtnMenuSkillClicked()
		{
			m_uiCampMenuWindow.uiCampMenuWindowSkill.Open();
			Close();
		}	


		/// <summary>メニュー「装備」選択時のイベント</summary>
		private void OnBtnMenuEquipmentClicked()
		{
			// The equipment window always opens on the weapon category.
			m_uiCampMenuWindow.uiCampMenuWindowEquipment.Open(UiCampMenuWindowEquipment.Category.Weapon);
			Close();
		}


		/// <summary>メニュー「パーティ」選択時のイベント</summary>
		private void OnBtnMenuPartyClicked()
		{
			m_uiCampMenuWindow.uiCampMenuWindowParty.Open();
			Close();
		}


		/// <summary>メニュー「思い出」選択時のイベント</summary>
		private void OnBtnMenuMemoryClicked()
		{
			m_uiCampMenuWindow.uiCampMenuWindowMemory.Open();
			Close();
		}

		/// <summary>メニュー「記録」選択時のイベント</summary>
		private void OnBtnMenuRecordClicked()
		{
			// UIの生成を待っているフラグを立てる
			m_isWaitCreateUi = true;

			// コルーチン開始
			CoroutineManager.instance.StartCoroutine(CreateRecordWindow());
		}
		/// <summary>
		/// Hides the character, energy, other-information and background panels and this window,
		/// waits for UiManager to create the record window with OnCloseRecordWindow as its close
		/// callback, then keeps waiting until uiRecordWindow is non-null before clearing
		/// m_isWaitCreateUi so Update resumes.
		/// </summary>
		private IEnumerator CreateRecordWindow()
		{
			// キャラ情報や所持金ウィンドウを閉じる
			m_uiCampMenuWindow.CloseCharacterInformation();
			UiManager.instance.uiEnergyWindow.Close();
			m_uiCampMenuWindow.CloseOtherInformation();
			m_uiCampMenuWindow.uiCampBackground.Close();

			// メインウィンドウは閉じる
			Close();

			// 記録ウィンドウを開く
			yield return UiManager.instance.CreateRecordWindow(OnCloseRecordWindow);

			// 記録ウィンドウが生成されきるまで待つ
			yield return new WaitWhile(() => UiManager.instance.uiRecordWindow == null);

			// UIの生成完了を待つフラグを倒す
			m_isWaitCreateUi = false;
		}
		/// <summary>
		/// Runs when the record window closes: reopens the camp background that CreateRecordWindow
		/// hid, then reopens this window with Record preselected, which in turn reopens the energy
		/// and information panels.
		/// </summary>
		private void OnCloseRecordWindow()
		{
			// 開き演出すっ飛ばさせる（例外的）
			m_uiCampMenuWindow.uiCampBackground.Open();

			Open(MenuButton.Record);
		}


		/// <summary>メニュー「設定」選択時のイベント</summary>
		private void OnBtnMenuConfigClicked()
		{
			m_uiCampMenuWindow.uiCampMenuWindowConfig.Open();
			Close();
		}


		/// <summary>メニュー「保存」選択時のイベント</summary>
		private void OnBtnMenuSaveClicked()
		{
			// キャラ情報、所持金、時間帯ウィンドウを閉じる
			m_uiCampMenuWindow.CloseCharacterInformation();
			UiManager.instance.uiEnergyWindow.Close();
			m_uiCampMenuWindow.CloseOtherInformation();
			// Unlike Record, Save leaves the camp background open but hides the menu name; the
			// save window's close callback reopens this window with Save preselected.
			m_uiCampMenuWindow.CloseMenuName();

			// メインウィンドウは閉じる
			Close();

			// 保存ウィンドウを開く
			UiManager.instance.uiSaveLoadWindow.Open(UiSaveLoadWindow.Type.Save, false, true, ()=>
			{
				// メインウィンドウを開く
				Open(MenuButton.Save);
			});
		}


		/// <summary>閉じるボタンを押したときのイベント</summary>
		private void OnBtnCloseCampMenuClicked(UiSelectableController clickedUi)
		{
			// Ignored while hidden or animating, except when Open forwards a return while this
			// window is closed.
			if(clickedUi != null && (!showing || (animCtrl && animCtrl.playing))){ return; }

			// 何かしらの閉じる系のボタン押下演出中は戻らない
			if(m_uiCampMenuWindow.isBtnCloseCampClicked){ return; }

			// With the food information panel open, the close button only closes that panel;
			// otherwise pending machinery, weapon and party changes are applied and
			// isBtnCloseCampClicked is raised, which blocks Update and further presses until
			// SetActive or the end of the close animation clears it.
			if( m_uiCampMenuWindow.IsOpenFoodInformation() )
			{
				// 食材説明欄があれば、食材説明欄を閉じて、飯を作る前に戻る
				m_uiCampMenuWindow.CloseFoodInformation(true);
			}
			else
			{
				// 戻る前に、変更が確定している場合は反映
				m_uiCampMenuWindow.ApplyMachinery();
				m_uiCampMenuWindow.ApplyWeapon();
				m_uiCampMenuWindow.ApplyPartyOrganization();

				// 飯を作る蓋を閉じる
				m_uiCampMenuWindow.isBtnCloseCampClicked = true;
			}
		}
		


		/// <summary>飯を作るボタンを押したとき</summary>
		private void OnBtnOpenFoodInfomationWindowClicked(UiSelectableController clickedUi)
		{
			// 何かしらの閉じる系のボタン押下演出中は戻らない
			if(m_uiCampMenuWindow.isBtnCloseCampClicked){ return; }

			if( m_uiCampMenuWindow.IsOpenFoodInformation() )
			{
				// 食材説明欄を開いている場合は何もしない
				// 普通はありえない状態
			}
			else
			{
				// 料理できるか
				var _itemID	= GameManager.instance.GetFoodItemId();
				// Food information opens only when GameManager reports a non-empty food item ID;
				// otherwise the press is ignored without a sound.
				if( !_itemID.IsNullOrEmpty() )
				{
					m_uiCampMenuWindow.OpenFoodInformation();
					SoundManager.instance.PlaySe(0);
				}
			}
		}


		/// <summary>TIPSを閲覧する場合</summary>
		private void OnBtnOpenTipsWindowClicked(UiSelectableController clickedUi)
		{
			// 食材説明欄を開いている場合は何もしない
			// 普通はありえない状態
			if( m_uiCampMenuWindow.IsOpenFoodInformation() ){ return; }

			// 選択したメニューを格納する
			for(int i = 0; i < m_menus.Length; ++i)
			{
				// Stores the highlighted row rather than a clicked one; if the cursor is not on a
				// row, m_selectedMenu keeps its previous value.
				if(selectingUi == m_menus[i].m_btn)
				{
					m_selectedMenu = (MenuButton)i;
					break;
				}
			}

			// 任意項目を開く
			m_uiCampMenuWindow.uiCampMenuWindowTips.Open();
			Close();

			SoundManager.instance.PlaySe(0);
		}


		// 表示状態の切り替え
		public override void SetActive(bool active)
		{
			// ウィンドウを開く時に値をリセット
			m_uiCampMenuWindow.isBtnCloseCampClicked = false;
			// The flag is cleared on both show and hide, so a close press never carries over into
			// the next opening.
			base.SetActive(active);
		}





		// 外部クラスから開くする時に呼び出す
		public void Open(MenuButton defaultSelectMenu = MenuButton.Status)
		{
			// トップが戻るボタンから開かれた際、そのまま戻るを発動させて終わる
			if(m_uiCampMenuWindow.isCloseOnReturnTop)
			{
				// Passes null so the close handler skips its shown/animating check, which would
				// otherwise reject the call while this window is hidden or animating.
				OnBtnCloseCampMenuClicked(null);
				return;
			}

			// Ignored while already shown or while an animation plays; the flags below are reset
			// only when an open really proceeds.
			if(showing || (animCtrl && animCtrl.playing)){ return; }

			// 戻るボタンが押された状態なら解除する（選択品片付け→全体閉じ→この関数呼び出し）
			m_uiCampMenuWindow.isBtnCloseCampClicked = false;

			// Uiの生成を待っているフラグを初期化
			m_isWaitCreateUi = false;

			// 演出中フラグを初期化
			m_isPlayingEffect = false;

			SetActive(true);

			// The value is used directly as an index into m_menus, so it must name an existing
			// row.
			m_selectedMenu = defaultSelectMenu;
			SetSelectUi(m_menus[(int)m_selectedMenu].m_btn, false);

			// ステータスメニュー無効化判定
			if(!m_menuDisableFlag.HasFlag(MainSceneStateCamp.MenuDisableFlag.Status))
			{
				// Each row is enabled with white text and icon unless its disable flag is set or,
				// for some rows, a GameManager condition fails, in which case it is unclickable
				// and gray.
				m_menus[0].m_btn.EnableClick();
				UiCommon.SetColor(m_menus[0].m_txt, UiCommon.ColorType.White);
				UiCommon.SetColor(m_menus[0].m_icon, UiCommon.ColorType.White);
			}
			else
			{
				m_menus[0].m_btn.DisableClick();
				UiCommon.SetColor(m_menus[0].m_txt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_menus[0].m_icon, UiCommon.ColorType.Gray);
			}


			// アイテムメニュー無効化判定
			if(!m_menuDisableFlag.HasFlag(MainSceneStateCamp.MenuDisableFlag.Item))
			{
				m_menus[1].m_btn.EnableClick();
				UiCommon.SetColor(m_menus[1].m_txt, UiCommon.ColorType.White);
				UiCommon.SetColor(m_menus[1].m_icon, UiCommon.ColorType.White);
			}
			else
			{
				m_menus[1].m_btn.DisableClick();
				UiCommon.SetColor(m_menus[1].m_txt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_menus[1].m_icon, UiCommon.ColorType.Gray);
			}


			// スキルメニュー無効化判定
			if(!m_menuDisableFlag.HasFlag(MainSceneStateCamp.MenuDisableFlag.Skill))
			{
				m_menus[2].m_btn.EnableClick();
				UiCommon.SetColor(m_menus[2].m_txt, UiCommon.ColorType.White);
				UiCommon.SetColor(m_menus[2].m_icon, UiCommon.ColorType.White);
			}
			else
			{
				m_menus[2].m_btn.DisableClick();
				UiCommon.SetColor(m_menus[2].m_txt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_menus[2].m_icon, UiCommon.ColorType.Gray);
			}


			// 装備メニュー無効化判定
			if(!m_menuDisableFlag.HasFlag(MainSceneStateCamp.MenuDisableFlag.Equipment))
			{
				m_menus[3].m_btn.EnableClick();
				UiCommon.SetColor(m_menus[3].m_txt, UiCommon.ColorType.White);
				UiCommon.SetColor(m_menus[3].m_icon, UiCommon.ColorType.White);
			}
			else
			{
				m_menus[3].m_btn.DisableClick();
				UiCommon.SetColor(m_menus[3].m_txt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_menus[3].m_icon, UiCommon.ColorType.Gray);
			}


			// パーティメニュー無効化判定
			if( GameManager.instance.IsEnableCampParty() && !m_menuDisableFlag.HasFlag(MainSceneStateCamp.MenuDisableFlag.Party))
			{
				m_menus[4].m_btn.EnableClick();
				UiCommon.SetColor(m_menus[4].m_txt, UiCommon.ColorType.White);
				UiCommon.SetColor(m_menus[4].m_icon, UiCommon.ColorType.White);
			}
			else
			{
				m_menus[4].m_btn.DisableClick();
				UiCommon.SetColor(m_menus[4].m_txt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_menus[4].m_icon, UiCommon.ColorType.Gray);
			}


			// 思い出メニュー無効化判定
			if(!m_menuDisableFlag.HasFlag(MainSceneStateCamp.MenuDisableFlag.Memory) &&
				GameManager.instance.IsReleaseCampMemory() && 
				GameManager.instance.IsEnableCampMemory() )
			{
				// Memory needs its flag clear and both the release and the enable checks to pass.
				m_menus[5].m_btn.EnableClick();
				UiCommon.SetColor(m_menus[5].m_txt, UiCommon.ColorType.White);
				UiCommon.SetColor(m_menus[5].m_icon, UiCommon.ColorType.White);
			}
			else
			{
				m_menus[5].m_btn.DisableClick();
				UiCommon.SetColor(m_menus[5].m_txt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_menus[5].m_icon, UiCommon.ColorType.Gray);
			}


			// 記録メニュー無効化判定
			if(!m_menuDisableFlag.HasFlag(MainSceneStateCamp.MenuDisableFlag.Record) && 
				GameManager.instance.IsEnableCampRecord() )
			{
				m_menus[6].m_btn.EnableClick();
				UiCommon.SetColor(m_menus[6].m_txt, UiCommon.ColorType.White);
				UiCommon.SetColor(m_menus[6].m_icon, UiCommon.ColorType.White);
			}
			else
			{

				m_menus[6].m_btn.DisableClick();
				UiCommon.SetColor(m_menus[6].m_txt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_menus[6].m_icon, UiCommon.ColorType.Gray);
			}


			// 設定メニュー無効化判定
			if(!m_menuDisableFlag.HasFlag(MainSceneStateCamp.MenuDisableFlag.Config)
				 && GameManager.instance.IsEnableCampConfig())
			{
				m_menus[7].m_btn.EnableClick();
				UiCommon.SetColor(m_menus[7].m_txt, UiCommon.ColorType.White);
				UiCommon.SetColor(m_menus[7].m_icon, UiCommon.ColorType.White);
			}
			else
			{

				m_menus[7].m_btn.DisableClick();
				UiCommon.SetColor(m_menus[7].m_txt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_menus[7].m_icon, UiCommon.ColorType.Gray);
			}


			// 保存メニュー無効化判定
			if( GameManager.instance.IsEnableSave() && !m_menuDisableFlag.HasFlag(MainSceneStateCamp.MenuDisableFlag.Save))
			{
				m_menus[8].m_btn.EnableClick();
				UiCommon.SetColor(m_menus[8].m_txt, UiCommon.ColorType.White);
				UiCommon.SetColor(m_menus[8].m_icon, UiCommon.ColorType.White);
			}
			else
			{
				m_menus[8].m_btn.DisableClick();
				UiCommon.SetColor(m_menus[8].m_txt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_menus[8].m_icon, UiCommon.ColorType.Gray);
			}
			
			// 記録から思い出の名称変更
			if( !GameManager.instance.IsReleaseCampMemory() )
			{
				// Before the memory feature is released row 5 shows a different label and icon
				// from the static text and sprite tables; once released it uses the regular memory
				// label and icon.
				m_menus[5].m_txt.text = MasterDataManager.instance.GetStaticTextData("MNU0043", false);
				m_menus[5].m_icon.sprite = UiManager.instance.GetSprite("ui_cmp_063", ResourcesLoadCategory.Dynamic); // キャンプケータイ用新規素材。共通化するなら場所を変える
			}
			else
			{
				m_menus[5].m_txt.text = MasterDataManager.instance.GetStaticTextData("MNU0075", false);
				m_menus[5].m_icon.sprite = UiCommon.GetMenuIconSprite(MenuButton.Memory);
			}

			m_uiCampMenuWindow.CloseMenuName();

			// キャラ情報ブロックを開く
			m_uiCampMenuWindow.OpenCharacterInformation(false);	// 選択状態の解除のみ行う
			m_uiCampMenuWindow.SetEnableCharacterInformationButton(false);	// メニュー項目にいる時点ではキャラ情報ブロックボタン非アクティブ

			// 時間帯/所持金表示ウィンドウを開く
			UiManager.instance.uiEnergyWindow.Open();

			// その他情報ウィンドウを開く
			m_uiCampMenuWindow.OpenOtherInformation();
			
			// 食材説明欄は閉じる
			m_uiCampMenuWindow.CloseFoodInformation(false);

			PlayAnimationOpen();
		}



		// 外部クラスから非表示にする時に呼び出す
		public void Close()
		{
			// Ignored while hidden or mid-animation; the window itself is deactivated only when
			// the close animation ends or is cancelled.
			if(!showing || (animCtrl && animCtrl.playing)){ return; }

			// 食材説明欄は閉じる
			m_uiCampMenuWindow.CloseFoodInformation(false);

			PlayAnimationClose();
		}


		// 開くアニメーション
		private void PlayAnimationOpen()
		{
			// Finishing and cancelling share one empty handler.
			animCtrl.Play(
				"MenuTop@open",
				false, 
				0.0f,
				1.0f,
				0.0f,
				null,
				OnFinishOrCancelOpen,
				OnFinishOrCancelOpen
			);
		}

		// 開くアニメ終了時
		private void OnFinishOrCancelOpen()
		{
			// 特別何かすることはないので、そのまま
		}


		// 閉じるアニメーション再生
		private void PlayAnimationClose()
		{
			// Finish and cancel both run OnFinishOrCancelClose, so a cancelled close still clears
			// the close flag and deactivates the window.
			animCtrl.Play(
				"MenuTop@close",
				false, 
				0.0f,
				1.0f,
				0.0f,
				null,
				OnFinishOrCancelClose,
				OnFinishOrCancelClose
			);
		}

		// 閉じるアニメ終了時
		private void OnFinishOrCancelClose()
		{
			// 戻るボタンが押された状態を解除
			m_uiCampMenuWindow.isBtnCloseCampClicked = false;

			// ウィンドウ終了
			SetActive(false);
		}

		// Update分岐用
		private bool IsEnableUpdate()
		{
			// エラー対策の為セーブウィンドウが出ている間は何もしない
			if(UiManager.instance.uiSaveLoadWindow.showing){ return false; }

			// 記録ウィンドウが出ていたら自はすっこむ
			if(UiManager.instance.uiRecordWindow != null && UiManager.instance.uiRecordWindow.showing){ return false; }

			// 戻るボタンが押された場合は、演出中なので、選択も何もできない。
			if(m_uiCampMenuWindow.isBtnCloseCampClicked){ return false; }

			// UIの生成を待っている場合は動かない
			if(m_isWaitCreateUi){ return false; }

			// 何かしら、子UI側で選択動作を行おうとしている間後は動かない
			if(m_uiCampMenuWindow.isPlayingChildAnimation){ return false; }

			// 決定演出を入れていたら動かない
			if(m_isPlayingEffect){ return false; }

			// Reached only when none of the six blocking conditions holds.
			return true;
		}


		/// <sumary>「メニュー」ボタンを無効化する</sumary>
		public void SetMenuDisableFlag( MainSceneStateCamp.MenuDisableFlag flag )
		{
			// Replaces the whole flag set rather than adding to it; rows change on the next Open.
			m_menuDisableFlag = flag;
		}


		/// <sumary>「メニュー」ボタンの無効化設定をクリアする</sumary>
		public void ClearMenuDisableFlag()
		{
			m_menuDisableFlag = MainSceneStateCamp.MenuDisableFlag.None;
		}



		


	}
}
