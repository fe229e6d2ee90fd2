/*
 * Edits three system settings (screen mode, display size and button guide) as rows of buttons,
 * where the focused button in a row is that row's value. Open loads the saved SystemConfig into
 * each row's selectingIndex and defaultIndex and greys out resolutions above the display's
 * maximum. Close writes the rows back, saves with Put and hides the window. In between, Update
 * moves focus up and down between rows and the decide and default buttons, and UpdateConfigCursor
 * records the focused button as its row's value and moves every row's cursor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiSystemConfigWindow : UiBaseWindow
	{
		//-------------------------------------------------- 型 --------------------------------------------------//
		// 設定グループ種類
		private enum Config
		{
			/// <summary>
			/// These values double as indexes into m_buttonGroups, so the serialized groups must be
			/// ordered ScreenMode, DisplaySize, ButtonInfo. Invalid means focus is on no row, such
			/// as on the decide or default button.
			/// </summary>
			Invalid = -1,
			ScreenMode,
			DisplaySize,
			ButtonInfo,
		}


		// 設定グループ
		[System.Serializable]
		private class ButtonGroup
		{
			/// <summary>
			/// One settings row holds its buttons, their labels and images for greying out, and its
			/// own cursor, which marks the chosen button even when focus is elsewhere.
			/// </summary>
			[SerializeField]
			private RectTransform				m_transRoot		= null;		// 設定グループ共通ルート
			[SerializeField]
			private UiSelectableController[]	m_btns			= null;		// 選択肢ボタン配列
			[SerializeField]
			private Text[]						m_txtButtons	= null;		// 選択肢ボタン文字配列
			[SerializeField]
			private Image[]						m_imgButtons	= null;		// 選択肢ボタンイメージ配列
			[SerializeField]
			private RectTransform				m_transCursor	= null;		// カーソル

			/// <summary>
			/// This is the index into m_btns of the row's current value; UpdateConfigCursor
			/// overwrites it whenever focus lands on one of the row's buttons.
			/// </summary>
			private int							m_selectingIndex;			// 選択インデックス
			private int							m_defaultIndex;				// 初期化インデックス


			// ルート
			public RectTransform transRoot { get { return m_transRoot; } }

			// ボタン郡
			public UiSelectableController[] btns { get { return m_btns; } }

			// 現在選択中のインデックス
			public int selectingIndex { get { return m_selectingIndex; } set { m_selectingIndex = value; } }

			// 初期化（デフォルト）のインデックス
			public int defaultIndex { get { return m_defaultIndex; } set { m_defaultIndex = value; } }

			// 現在選択中のボタン
			public UiSelectableController selectingButton
			{
				get
				{
					// An index at or past the end yields null, which MoveCursor and
					// UpdateConfigCursor treat as nothing to mark.
					if( m_selectingIndex >= m_btns.Length ){
						return null;
					}

					return m_btns[m_selectingIndex];
				}
			}


			//--------------------------------------------------------------------------------
			// 初期化
			public void Reset()
			{
				m_selectingIndex = m_defaultIndex;
			}

			//--------------------------------------------------------------------------------
			// カーソルを移動させる
			public void MoveCursor()
			{
				if( selectingButton == null ){
					return;
				}

				// 選択中のボタンにカーソル親を持たせる
				m_transCursor.SetParent( selectingButton.rectTransform, false );
				// The cursor is made the first child so it is drawn first, beneath the button's
				// own graphics.
				m_transCursor.SetAsFirstSibling();
			}

			//--------------------------------------------------------------------------------
			// 選択可を設定
			public void SetEnable( int index )
			{
				m_btns[ index ].EnableSelect();

				UiCommon.SetColor( m_imgButtons[ index ], UiCommon.ColorType.White );
				UiCommon.SetColor( m_txtButtons[ index ], UiCommon.ColorType.White );
			}

			//--------------------------------------------------------------------------------
			// 選択不可を設定
			public void SetDisable( int index )
			{
				m_btns[ index ].DisableSelect();

				UiCommon.SetColor( m_imgButtons[ index ], UiCommon.ColorType.Gray );
				UiCommon.SetColor( m_txtButtons[ index ], UiCommon.ColorType.Gray );
			}

		} // class ButtonGroup




		//-------------------------------------------------- メンバ --------------------------------------------------//

		[SerializeField]
		private UiPauseController				m_pauseCtrl				= null;		// ポーズ制御

		[SerializeField]
		private	ButtonGroup[]					m_buttonGroups			= null;		// 設定のグループ

		[SerializeField]
		private UiSelectableController			m_btnDefault			= null;		// 初期化ボタン

		[SerializeField]
		private UiSelectableController			m_btnDecide				= null;		// 決定ボタン

		[SerializeField]
		private RectTransform					m_transCursor			= null;		// カーソル

		[SerializeField]
		private RectTransform					m_transSelectingGroup	= null;		// 選択中設定グループ表示

		[SerializeField]
		private Text							m_txtTitle				= null;		// タイトル

		private bool							m_isClickedDefault		= false;
		private bool							m_isClickedDecide		= false;


		// --- プロパティ --- //

		//! 表示状態
		public override bool showing { get { return gameObject.activeSelf; } }


		//-------------------------------------------------- メソッド --------------------------------------------------//

		//! [MonoBehaviourコールバック]初期化
		protected override void Awake()
		{
			base.Awake();

			SetActive( false );

			// ボタンにアクションを登録
			AddClickUiAction( m_btnDefault,	OnBtnDefaultClicked	);
			AddClickUiAction( m_btnDecide,	OnBtnDecideClicked	);
		}

		//! [MonoBehaviourコールバック]更新
		protected override void Update()
		{
			m_isClickedDefault	= false;
			m_isClickedDecide	= false;

			UiSelectableController	prevSelectingUi = selectingUi;

			base.Update();

			// カーソルが移動した場合はここで終了
			if( prevSelectingUi != selectingUi ){
				// A frame in which focus moved only refreshes the cursors, which also records a
				// new value when the move stayed inside a row.
				UpdateConfigCursor();
				return;
			}

			// クリック

			// 決定ボタンを押されたら閉じる
			if( m_isClickedDecide ){
				// The decide click is tested first, so if both flags are set the window closes
				// without resetting.
				Close();
				return;
			}
			else if( m_isClickedDefault ){
				// 初期設定ボタンを押されたら変更する
				foreach( ButtonGroup group in m_buttonGroups ){
					// Each row returns to its default index. UpdateConfigCursor keeps these values
					// because focus is on the default button, which belongs to no row.
					group.Reset();
				}

				UpdateConfigCursor();
				return;
			}

			// キー入力
			if( inputDown ){
				// 現在選択中の設定を取得
				Config config = GetSelectingConfig();

				// 変更前設定によってパスを分ける
				switch( config ){
				case Config.ScreenMode:	case Config.DisplaySize:
					// Down moves to the next row's chosen button rather than the same column:
					// ScreenMode goes to DisplaySize, DisplaySize to ButtonInfo, ButtonInfo to the
					// decide button, and the decide or default button to the first row.
					SetSelectUi( m_buttonGroups[ (int)config + 1 ].selectingButton, true );
					break;
				case Config.ButtonInfo:
					SetSelectUi( m_btnDecide, true );
					break;

				case Config.Invalid:
					SetSelectUi( m_buttonGroups[ 0 ].selectingButton, true );
					break;
				}
			}
			else if( inputUp ){
				// カーソル位置に応じて挙動を変更
				Config config = GetSelectingConfig();

				switch( config ){
				case Config.DisplaySize: case Config.ButtonInfo:
					// Up mirrors down. A row goes to the previous row's chosen button, ScreenMode
					// goes to the decide button, and the decide or default button goes to the
					// ButtonInfo row.
					SetSelectUi( m_buttonGroups[ (int)config - 1 ].selectingButton, true);
					break;

				case Config.ScreenMode:
					SetSelectUi( m_btnDecide, true );
					break;

				case Config.Invalid:
					SetSelectUi( m_buttonGroups[ 2 ].selectingButton, true );
					break;
				}
			}

			// カーソルの位置を更新
			UpdateConfigCursor();
		}

		//--------------------------------------------------------------------------------
		// 初期ボタンのクリック
		private void OnBtnDefaultClicked( UiSelectableController clickedUi )
		{
			m_isClickedDefault	= true;
		}

		//--------------------------------------------------------------------------------
		// 決定ボタンのクリック
		private void OnBtnDecideClicked( UiSelectableController clickedUi )
		{
			m_isClickedDecide	= true;
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// ウィンドウを開く
		/// </summary>
		public void Open()
		{
			if( showing ){
				return;
			}

			// タイトル
			m_txtTitle.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0031", false );
			m_txtTitle.rectTransform.SetSizeDeltaX( m_txtTitle.preferredWidth );

			DisplaySize	resolutionMax	= GetDisplaySizeMax();

			// 指定の解像度まであるかチェックして表示切替
			ButtonGroup		group	= m_buttonGroups[ ( int)Config.DisplaySize ];
			// These are listed in the order of the DisplaySize row's buttons, with index 0 as
			// 2160p and index 3 as 720p. Each one is enabled only if it does not exceed
			// resolutionMax, which treats larger DisplaySize values as larger resolutions, as
			// GetDisplaySizeMax does.
			DisplaySize[]	sizes	= new DisplaySize[]{ DisplaySize.Resolution_2160p, DisplaySize.Resolution_1440p, DisplaySize.Resolution_1080p, DisplaySize.Resolution_720p };

			for( int i = 0 ; i < sizes.Length ; ++i ){
				if( resolutionMax >= sizes[i] ){	group.SetEnable( i );	}
				else							{	group.SetDisable( i );	}
			}

			SaveDataManager.SystemConfig	saveData	= SingletonMonoBehaviour<SaveDataManager>.instance.GetSystemConfig();

			// セーブデータから設定を初期化する
			for( int i = 0 ; i < m_buttonGroups.Length ; ++i ){
				int	config	= 0;
				int defConf	= 0;

				switch( (Config)i ){
				// Fullscreen maps to button 0 and windowed to button 1, and windowed is the
				// default.
				case Config.ScreenMode:	config = ( saveData.m_isFullScreen ) ? 0 : 1;		defConf = 1;	break;
				case Config.DisplaySize:
					defConf = 3;
					// A saved size above what the display supports falls back to button 3 (720p),
					// which is also the default. For example, a saved 2160p on a display whose
					// tallest mode is 1080 gets resolutionMax 1080p and opens on 720p.
					if( resolutionMax >= saveData.m_displaySize ){
						switch( saveData.m_displaySize ){
							case DisplaySize.Resolution_2160p: config = 0;	break;
							case DisplaySize.Resolution_1440p: config = 1;	break;
							case DisplaySize.Resolution_1080p: config = 2;	break;
							case DisplaySize.Resolution_720p:  config = 3;	break;
						}
					}
					else
					{
						config = defConf;

					}

					// 表示サイズは強制的に指定のサイズ以上の解像度があるかどうかのチェックを行う

					break;
				// Keyboard guide on maps to button 0, which is also the default.
				case Config.ButtonInfo:	config = ( saveData.m_isKeyboardGuide ) ? 0 : 1;	defConf = 0;	break;
				}

				m_buttonGroups[ i ].selectingIndex = config;
				m_buttonGroups[ i ].defaultIndex = defConf;
			}

			// Focus starts on the first row's chosen button, and the cursors are placed before the
			// window is activated.
			SetSelectUi( m_buttonGroups[ 0 ].selectingButton, false );
			UpdateConfigCursor();

			SetActive( true );
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// ウィンドウを閉じる
		/// </summary>
		public void Close()
		{
			if( !showing ){
				return;
			}

			SaveDataManager.SystemConfig	saveData	= SingletonMonoBehaviour<SaveDataManager>.instance.GetSystemConfig();

			// セーブデータに設定を合わせる
			for( int i = 0 ; i < m_buttonGroups.Length ; ++i ){
				int	config = m_buttonGroups[ i ].selectingIndex;

				switch( (Config)i ){
				// Each row's index is turned back into the saved value, reversing the mapping in
				// Open.
				case Config.ScreenMode:		saveData.m_isFullScreen = ( config == 0 );							break;
				case Config.DisplaySize:
					DisplaySize	size = DisplaySize.Resolution_720p;
					switch( config ){
						case 0: size = DisplaySize.Resolution_2160p;	break;
						case 1: size = DisplaySize.Resolution_1440p;	break;
						case 2: size = DisplaySize.Resolution_1080p;	break;
						case 3: size = DisplaySize.Resolution_720p;		break;
					}

					saveData.m_displaySize = size;
					break;
				case Config.ButtonInfo:		saveData.m_isKeyboardGuide = ( config == 0 );						break;
				}
			}

			// Put runs before the window hides. Close plays no animation, so the window disappears
			// at once.
			saveData.Put();

			SetActive( false );
		}

		//--------------------------------------------------------------------------------
		// 現在 UI が選択中の設定を取得
		private Config GetSelectingConfig()
		{
			// Searches every row's buttons for the focused one and returns that row. It returns
			// Invalid when focus is on the decide or default button or on any button outside the
			// rows.
			for( int i = 0 ; i < m_buttonGroups.Length ; ++i ){
				Config			config	= (Config)i;
				ButtonGroup	group	= m_buttonGroups[ i ];

				for( int j = 0 ; j < group.btns.Length ; ++j ){
					UiSelectableController	button = group.btns[ j ];

					if( selectingUi == button ){
						return	config;
					}
				}
			}

			return	Config.Invalid;
		}

		//--------------------------------------------------------------------------------
		// カーソルを選択中の UI へ移動
		private void UpdateConfigCursor()
		{
			// カーソル消す
			m_transSelectingGroup.gameObject.SetActive( false );

			// The selected-row marker was hidden above and is shown again only if a row holds the
			// focused button, so it stays hidden while focus is on decide or default.
			for( int i = 0 ; i < m_buttonGroups.Length ; ++i ){
				ButtonGroup	group	= m_buttonGroups[ i ];

				// 選択中の設定からインデックスを特定してカーソル位置を移動
				for( int j = 0 ; j < group.btns.Length ; ++j ){
					UiSelectableController	button = group.btns[ j ];

					if( selectingUi == button ){
						// Focusing a button is how a value is chosen; moving left or right inside
						// a row changes that row's selectingIndex here.
						group.selectingIndex = j;

						// 選択中設定グループを画面右に表示する
						m_transSelectingGroup.gameObject.SetActive( true );
						m_transSelectingGroup.SetParent( group.transRoot, false );
						m_transSelectingGroup.SetAsFirstSibling();
						break;
					}
				}

				if( group.selectingButton == null ){
					continue;
				}

				// Every row, not only the focused one, gets its cursor moved to its chosen button.
				group.MoveCursor();
			}

			// 決定ボタンと初期化ボタンだけカーソルを別に移す
			if( selectingUi == m_btnDecide || selectingUi == m_btnDefault ){
				// The shared cursor appears only on the decide or default button; the rows use
				// their own cursors.
				m_transCursor.gameObject.SetActive( true );
				m_transCursor.SetParent( selectingUi.rectTransform, false );
				m_transCursor.SetAsFirstSibling();
			}else{
				m_transCursor.gameObject.SetActive( false );
			}
		}

		//--------------------------------------------------------------------------------
		//! 現在の選択可能な解像度を取得
		public DisplaySize GetDisplaySizeMax()
		{
			// ディスプレイが対応している解像度を取得
			int		findResolutionY		= 720;
			// Tracks the tallest height in Screen.resolutions, starting from 720, so the result is
			// never below 720p even if the list is empty or holds only smaller modes.
			foreach( Resolution reso in Screen.resolutions ){
				if( findResolutionY < reso.height ){
					findResolutionY = reso.height;
				}
					
			}

			DisplaySize		resoDefault		= DisplaySize.Resolution_720p;

			// 検索した解像度から表示可能な解像度を取得
			int[] resolutions = new int[]{
				720
				,1080
				,1440
				,2160
			};

			for( int i = 0 ; i < resolutions.Length ; ++i ){
				// Keeps the index of the last height that does not exceed the display's tallest
				// mode, cast to DisplaySize. With a tallest mode of 1600, the heights 720, 1080
				// and 1440 qualify, so the result is (DisplaySize)2.
				if( resolutions[i] <= findResolutionY ){	resoDefault = (DisplaySize)i;	}
			}
			return resoDefault;
		}

	} // class UiSystemConfigWindow
} // namespace Garveto
