/*
 * A camp-menu settings window that switches among three panels (playing environment, battle,
 * sound) and writes config values into SaveDataManager. Awake binds controller keys and click
 * handlers to its buttons. Open hides the other camp-menu displays, selects the first category and
 * reloads the stored config. Close shuts the panels and any key-config window, then plays the
 * close animation, whose callback deactivates the object. m_categoryIndex is shared by the arrow,
 * category-button and reset handlers, and SetCategory always closes the panel it names before
 * opening the new one.
 */
using UnityEngine;
using UnityEngine.UI;

// キャンプメニューのコンフィグ
namespace Garveto
{
	public class UiCampMenuWindowConfig : UiBaseWindow
	{
		// カテゴリ
		public enum Category
		{
			/// <summary>
			/// The enum values double as indices: SetCategory indexes m_btnCategory by them, and
			/// OnBtnCategoryClicked casts a button's array index back to a Category, so the button
			/// array must follow this order; Max (3) is the wrap limit for the right arrow.
			/// </summary>
			Category_PlayingEnv,
			Category_Battle,
			Category_Sound,
			Max,
		}

		// 表示状況
		public override bool showing { get { return gameObject.activeSelf; } }

		// 全部もどすボタン
		public UiSelectableController configDefaultBtn { get { return m_configDefaultBtn; } }
		// もどるボタン
		public UiSelectableController configBackBtn { get { return m_configBackBtn; } }

		// 選択矢印群
		public RectTransform imageSelectingGroup { get { return m_imageSelectingGroup; } }

		// アニメーション中か
		public bool playingAnimation { get { return animCtrl.playing == true; } }

		// ヘルプテキスト
		public Text textHelp { get { return m_textHelp; } }

		// 初期化
		protected override void Awake()
		{
			// 初期化
			base.Awake();

			// 非表示にする
			SetActive(false);

			// 入力をタップUIに登録
			AddInputToClickUi(KeyConfig.L1, m_btnCategoryLeft);
			// Each pair makes the key act as a click on that button, so the handlers registered
			// below serve both pad input and taps.
			AddInputToClickUi(KeyConfig.R1, m_btnCategoryRight);
			AddInputToClickUi(KeyConfig.Square, m_configKeyConfigBtn);
			AddInputToClickUi(KeyConfig.Triangle, m_configDefaultBtn);
			AddInputToClickUi(KeyConfig.Cross, m_configBackBtn);

			// タップしたときのアクションを登録
			AddClickUiAction(m_btnCategoryLeft, OnBtnCategoryLeftClicked);
			AddClickUiAction(m_btnCategoryRight, OnBtnCategoryRightClicked);
			AddClickUiAction(m_configKeyConfigBtn, OnBtnKeyConfigClicked);
			AddClickUiAction(m_configDefaultBtn, OnBtnDefaultClicked);
			AddClickUiAction(m_configBackBtn, OnBtnBackClicked);

			// カテゴリ選択矢印は選択できないようにする
			m_btnCategoryLeft.DisableSelect();
			// The arrows are left out of cursor navigation but still respond to L1/R1 and taps.
			m_btnCategoryRight.DisableSelect();

			// カテゴリはすべて選択不可にする
			for (int i = 0; i < m_btnCategory.Length; ++i)
			{
				// Category buttons cannot be reached by the cursor yet stay clickable; one shared
				// handler works out which was pressed by its position in the array.
				m_btnCategory[i].DisableSelect();
				AddClickUiAction(m_btnCategory[i], OnBtnCategoryClicked);
			}

			// SEを登録
			m_configBackBtn.seIdClicked = 1;
			// Only these three buttons get a clicked SE id here (back 1, both arrows 4); the rest
			// keep what their controllers hold.
			m_btnCategoryLeft.seIdClicked = 4;
			m_btnCategoryRight.seIdClicked = 4;
		}

		// 更新
		protected override void Update()
		{
			// キーコンフィグ作成中なら更新を行わない
			if (SingletonMonoBehaviour<UiManager>.instance.isCreatingKeyConfigUi == true)
			{
				// Returning here skips base.Update and the button-help refresh for this frame, so
				// this window does nothing while the key-config UI is being built.
				return;
			}

			// キーコンフィグウィンドウが出ているなら更新を行わない
			if (SingletonMonoBehaviour<UiManager>.instance.uiKeyConfigWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiKeyConfigWindow.showing == true)
			{
				return;
			}

			// 子アニメーションが再生中なら更新を行わない
			if (m_uiCampMenuWindow.isPlayingChildAnimation == true)
			{
				// Same early exit while the parent camp window is playing a child animation.
				return;
			}

			// 基本の更新処理
			base.Update();

			// ボタンヘルプを更新
			UpdateButtonHelp();
		}

		// もどるボタン
		public void OnBtnBackClicked(UiSelectableController clickedUi)
		{
			// マシナリーエネルギーを設定しなおす
			SingletonMonoBehaviour<GameManager>.instance.SetMachineryEnergy(SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy());

			// 閉じる
			Close();
		}

		// 全部もどすボタン
		public void OnBtnDefaultClicked(UiSelectableController clickedUi)
		{
			// まっさらな情報
			SaveDataManager.Config emptyConfig = new SaveDataManager.Config();
			// Only the language is set; every other field keeps the Config constructor's value,
			// and that is what the reset writes back.
			emptyConfig.m_language = SingletonMonoBehaviour<SaveDataManager>.instance.GetDefaultLanguage();

			// Only the visible category is reset. On Battle, for example, only the four battle
			// fields reach SaveDataManager and the other categories keep their values. The panel's
			// own DefaultConfig is then called.
			switch ((Category)m_categoryIndex)
			{
				// プレイ環境
				case Category.Category_PlayingEnv:
					DefaultConfigPlayEnv(emptyConfig);

					m_playEnvConfigUi.DefaultConfig();
					break;

				// バトル
				case Category.Category_Battle:
					DefaultConfigBattle(emptyConfig);

					m_battleConfigUi.DefaultConfig();
					break;

				// サウンド
				case Category.Category_Sound:
					DefaultConfigSound(emptyConfig);

					m_soundConfigUi.DefaultConfig();
					break;
			}
		}
		// キーコンフィグボタン
		private void OnBtnKeyConfigClicked(UiSelectableController clickedUi)
		{
			// The flag stops a second creation coroutine from starting while one is still running.
			if (SingletonMonoBehaviour<UiManager>.instance.isCreatingKeyConfigUi == false)
			{
				StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateKeyConfigWindow());
			}
		}

		// カテゴリ左ボタン
		private void OnBtnCategoryLeftClicked(UiSelectableController clickedUi)
		{
			if (IsEnableChangeCategory() == false)
			{
				return;
			}

			int index = m_categoryIndex;
			index--;
			// Wraps backwards: from 0 (PlayingEnv) the index becomes -1, which is below 0, so it
			// goes to 2 (Sound).
			if (index < (int)Category.Category_PlayingEnv)
			{
				index = (int)Category.Category_Sound;
			}

			SetCategory((Category)index);
		}
		// カテゴリ右ボタン
		private void OnBtnCategoryRightClicked(UiSelectableController clickedUi)
		{
			if (IsEnableChangeCategory() == false)
			{
				return;
			}

			int index = m_categoryIndex;
			index++;
			// Wraps forwards: from 2 (Sound) the index becomes 3, which equals Max, so it goes
			// back to 0.
			if (index >= (int)Category.Max)
			{
				index = (int)Category.Category_PlayingEnv;
			}

			SetCategory((Category)index);
		}

		// カテゴリボタン
		private void OnBtnCategoryClicked(UiSelectableController clickedUi)
		{
			if (IsEnableChangeCategory() == false)
			{
				return;
			}

			for (int i = 0; i < m_btnCategory.Length; ++i)
			{
				// The comparison is by reference against each array element, and the first match's
				// index becomes the category.
				if (clickedUi == m_btnCategory[i])
				{
					SetCategory((Category)i);
					break;
				}
			}
		}

		// 表示状態にする
		public override void SetActive(bool active)
		{
			// The three panels follow the window's active state, so hiding the window in Awake or
			// after closing also hides them.
			base.SetActive(active);

			m_playEnvConfigUi.SetActive(active);
			m_battleConfigUi.SetActive(active);
			m_soundConfigUi.SetActive(active);
		}

		// ウィンドウを開く
		public void Open()
		{
			// 表示中かアニメーション中なら何もしない
			if (showing == true || (animCtrl != null && animCtrl.playing == true))
			{
				// showing is true until the close callback runs, so this guard blocks reopening
				// both while the window is visible and while any animation is playing.
				return;
			}

			// isActiveをtrueにする
			SetActive(true);

			// 選択UIを初期化する
			SetSelectUi(m_defaultSelectUi, false);

			// メニュー名を配置しなおす
			UpdateMenuName();

			// キャラクター情報を非表示にする
			m_uiCampMenuWindow.CloseCharacterInformation();

			// エネルギーを非表示にする
			SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Close();

			// ボタンヘルプを非表示にする
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

			// その他情報を非表示にする
			m_uiCampMenuWindow.CloseOtherInformation();

			// 子UIは一旦閉じる
			m_playEnvConfigUi.Close();
			// All panels are closed first so that only the one opened by the SetCategory call
			// below is visible; the stored config is then copied into m_config and pushed back
			// through SaveDataManager.
			m_battleConfigUi.Close();
			m_soundConfigUi.Close();

			// プレイ環境から
			SetCategory(Category.Category_PlayingEnv);

			// 現在のコンフィグを反映する
			DefaultConfig(SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig());

			// 開くアニメーション
			PlayAnimationOpen();
		}

		// ウィンドウを閉じる
		public void Close(bool isOpenTop = true)
		{
			// 非表示かアニメーション中なら何もしない
			if (showing == false || (animCtrl != null && animCtrl.playing == true))
			{
				// Closing is refused when the window is already hidden or mid-animation, which
				// keeps a second Close from restarting the close animation.
				return;
			}

			// 子UIも閉じる
			m_playEnvConfigUi.Close();
			m_battleConfigUi.Close();
			m_soundConfigUi.Close();

			// キーコンフィグウィンドウがあれば削除
			if (SingletonMonoBehaviour<UiManager>.instance.uiKeyConfigWindow != null)
			{
				// Any key-config window is removed so it does not outlive the settings window.
				SingletonMonoBehaviour<UiManager>.instance.DeleteKeyConfigWindow();
			}

			// With isOpenTop false the window closes without reopening the top menu; the default
			// reopens it with the Config button as its argument.
			if (isOpenTop == true)
			{
				// トップメニューへ
				m_uiCampMenuWindow.uiCampMenuWindowTop.Open(UiCampMenuWindowTop.MenuButton.Config);
			}

			// 閉じるアニメーション
			PlayAnimationClose();
		}

		// 開くアニメーション
		private void PlayAnimationOpen()
		{
			// The same callback is given for finish and for cancel, so an interrupted open is
			// handled the same way as a completed one.
			animCtrl.Play(
				"MenuConfig@open",
				false,
				0.0f, 1.0f, 0.0f,
				null,
				OnFinishOrCancelOpen,
				OnFinishOrCancelOpen
			);
		}

		// 開くアニメーション終了
		private void OnFinishOrCancelOpen()
		{
		}

		// 閉じるアニメーション
		private void PlayAnimationClose()
		{
			animCtrl.Play(
				"MenuConfig@close",
				false,
				0.0f, 1.0f, 0.0f,
				null,
				OnFinishOrCancelClose,
				OnFinishOrCancelClose
			);
		}

		// 閉じるアニメーション終了
		private void OnFinishOrCancelClose()
		{
			// Deactivation happens here rather than in Close, so the window still counts as
			// showing while the close animation runs; the selection is also reset to the default
			// UI for the next open.
			SetActive(false);
			SetSelectUi(m_defaultSelectUi, false);
		}

		// カテゴリ変更可能か
		private bool IsEnableChangeCategory()
		{
			// This always returns true, so every category request from the arrows or the buttons
			// goes through.
			return true;
		}

		// カテゴリ変更
		private void SetCategory(Category category)
		{
			// 前のカテゴリを閉じる
			Category preActive = (Category)m_categoryIndex;
			// The old index is read before it is overwritten, so the previous category's panel is
			// closed even on the first Open, when the index may still hold the last session's
			// category.
			switch (preActive)
			{
				case Category.Category_PlayingEnv:
					m_playEnvConfigUi.Close();
					break;

				case Category.Category_Battle:
					m_battleConfigUi.Close();
					break;

				case Category.Category_Sound:
					m_soundConfigUi.Close();
					break;
			}

			m_categoryIndex = (int)category;
			switch ((Category)m_categoryIndex)
			{
				// プレイ環境
				case Category.Category_PlayingEnv:
					{
						// Icon sprites are indexed 0, 1 and 2 in enum order, so m_imgCategoryIcon
						// needs at least three entries.
						m_playEnvConfigUi.Open();

						// カテゴリのイラスト
						m_imgSelectedCategoryUi.sprite = m_imgCategoryIcon[0];
					}
					break;

				// バトル
				case Category.Category_Battle:
					{
						m_battleConfigUi.Open();

						// カテゴリのイラスト
						m_imgSelectedCategoryUi.sprite = m_imgCategoryIcon[1];
					}
					break;

				// サウンド
				case Category.Category_Sound:
					{
						m_soundConfigUi.Open();

						// カテゴリのイラスト
						m_imgSelectedCategoryUi.sprite = m_imgCategoryIcon[2];
					}
					break;
			}

			// 現在のカテゴリ選択アイコンをカテゴリボタンの上に配置する
			m_transSelectedCategoryUi.SetParent(m_btnCategory[m_categoryIndex].transform, false);
		}

		// 選択された子UIを設定する
		public void SetSelectUiGroup(Transform selectUiTransform)
		{
			// A null transform hides the selection arrows; a non-null one shows them and moves
			// them under that transform.
			if (selectUiTransform != null)
			{
				if (m_imageSelectingGroup != null)
				{
					// 選択マーク群を表示する
					m_imageSelectingGroup.gameObject.SetActive(true);

					// 選択マーク群の親と配備状態を変更する
					if (m_imageSelectingGroup.parent != selectUiTransform)
					{
						// 選択マーク群を親子付けする
						m_imageSelectingGroup.SetParent(selectUiTransform, false);

						// サイズが同じSelectableがあったり、
						// imageで選択マーク群のサイズを指定しているとテキストが隠れてしまうので、
						// テキストのSiblingIndexを参照して選択マーク群のSiblingIndexを設定するようにしている
						Text text = selectUiTransform.GetComponentInChildren<Text>();
						if (text != null)
						{
							// After SetParent the group is the last child. Taking the text's
							// sibling index pushes the text one slot later, so it draws on top of
							// the arrows.
							m_imageSelectingGroup.SetSiblingIndex(text.transform.GetSiblingIndex());
						}
					}
				}
			}
			else
			{
				if (m_imageSelectingGroup != null)
				{
					// テキストの選択マークを非表示にする
					m_imageSelectingGroup.gameObject.SetActive(false);
				}
			}
		}

		// メニュー名を配置しなおす
		public void UpdateMenuName()
		{
			// The parent window is asked to show the Config menu name.
			m_uiCampMenuWindow.OpenMenuName(UiCampMenuWindow.Menu.Config);
		}

		// ボタンヘルプを更新
		public void UpdateButtonHelp()
		{
			// ボタンヘルプを一度消す
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

			// ボタンヘルプを配置する
			UiButtonHelpWindow.Type type = UiButtonHelpWindow.Type.CampConfig;
			// This runs every frame from Update, closing and reopening the help window with the
			// camp-config layout each time.
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(type);
		}

		// コンフィグ情報を更新する
		public void UpdateConfig()
		{
		}

		// 現在のコンフィグを外部から取得する
		private void DefaultConfig(SaveDataManager.Config config)
		{
			// Open passes the stored config here, so all three categories are copied into m_config
			// and written back through SaveDataManager.
			DefaultConfigPlayEnv(config);
			DefaultConfigBattle(config);
			DefaultConfigSound(config);
		}

		// 現在のコンフィグを外部から取得する
		private void DefaultConfigPlayEnv(SaveDataManager.Config config)
		{
			// Values are copied into m_config first, and the SaveDataManager calls below read from
			// m_config rather than from the argument.
			m_config.m_enableVibration = config.m_enableVibration;
			m_config.m_textSpeed = config.m_textSpeed;
			m_config.m_language = config.m_language;
			m_config.m_difficulty = config.m_difficulty;
			m_config.m_eventFastforwardSpeed = config.m_eventFastforwardSpeed;

			// コンフィグを付け替える
			SingletonMonoBehaviour<SaveDataManager>.instance.SetVibration(m_config.m_enableVibration);
			SingletonMonoBehaviour<SaveDataManager>.instance.SetTextSpeed(m_config.m_textSpeed);
			SingletonMonoBehaviour<SaveDataManager>.instance.SetLanguage(m_config.m_language);
			// Difficulty and fast-forward speed have no setter call here; they are written
			// straight into the object GetConfig returns.
			SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_difficulty = m_config.m_difficulty;
			SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_eventFastforwardSpeed = m_config.m_eventFastforwardSpeed;
		}

		// 現在のコンフィグを外部から取得する
		private void DefaultConfigBattle(SaveDataManager.Config config)
		{
			m_config.m_battleCursor = config.m_battleCursor;
			m_config.m_battleMode = config.m_battleMode;
			m_config.m_battleMove = config.m_battleMove;
			m_config.m_battleSkip = config.m_battleSkip;

			// コンフィグを付け替える
			SingletonMonoBehaviour<SaveDataManager>.instance.SetBattleCursor(m_config.m_battleCursor);
			SingletonMonoBehaviour<SaveDataManager>.instance.SetBattleMode(m_config.m_battleMode);
			SingletonMonoBehaviour<SaveDataManager>.instance.SetBattleMove(m_config.m_battleMove);
			// Battle skip is likewise written straight into the GetConfig object rather than
			// through a setter.
			SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_battleSkip = m_config.m_battleSkip;
		}

		// 現在のコンフィグを外部から取得する
		private void DefaultConfigSound(SaveDataManager.Config config)
		{
			m_config.m_bgmVolume = config.m_bgmVolume;
			m_config.m_seVolume = config.m_seVolume;
			m_config.m_voiceVolume = config.m_voiceVolume;

			// コンフィグを付け替える
			SingletonMonoBehaviour<SaveDataManager>.instance.SetBgmVolume(m_config.m_bgmVolume);
			// All three volumes are applied through SaveDataManager setters.
			SingletonMonoBehaviour<SaveDataManager>.instance.SetSeVolume(m_config.m_seVolume);
			SingletonMonoBehaviour<SaveDataManager>.instance.SetVoiceVolume(m_config.m_voiceVolume);
		}

		// 閉じるボタン
		[SerializeField]
		private UiSelectableController m_btnClose = null;

		// ラッピングしているクラスのスクリプト
		[SerializeField]
		private UiCampMenuWindow m_uiCampMenuWindow = null;

		// カテゴリ選択ボタン
		[SerializeField]
		private UiSelectableController[] m_btnCategory = null;
		// カテゴリ選択ボタン左
		[SerializeField]
		private UiSelectableController m_btnCategoryLeft = null;
		// カテゴリ選択ボタン右
		[SerializeField]
		private UiSelectableController m_btnCategoryRight = null;
		// カテゴリ選択アイコン
		[SerializeField]
		private Transform m_transSelectedCategoryUi = null;
		// 選択中のカテゴリ
		[SerializeField]
		private Image m_imgSelectedCategoryUi = null;
		// カテゴリアイコン群
		[SerializeField]
		private Sprite[] m_imgCategoryIcon = null;

		// プレイ環境設定
		[SerializeField]
		private UiCampMenuConfigCategoryPlayingEnv m_playEnvConfigUi = null;
		// バトル設定
		[SerializeField]
		private UiCampMenuConfigCategoryBattle m_battleConfigUi = null;
		// サウンド設定
		[SerializeField]
		private UiCampMenuConfigCategorySound m_soundConfigUi = null;

		// キーコンフィグボタン
		[SerializeField]
		private UiSelectableController m_configKeyConfigBtn = null;
		// 一括でデフォルト値になるボタン
		[SerializeField]
		private UiSelectableController m_configDefaultBtn = null;
		// 戻るボタン
		[SerializeField]
		private UiSelectableController m_configBackBtn = null;

		// 選択矢印群
		[SerializeField]
		private RectTransform m_imageSelectingGroup = null;
		
		// 現在選んでいるカテゴリ
		private int m_categoryIndex = 0;

		// ヒントテキスト
		[SerializeField]
		private Text m_textHelp = null;
		
		// 設定状況
		private SaveDataManager.Config m_config = new SaveDataManager.Config();
	}
}
