/*
 * A general choice dialog. Open fills a message and as many option labels as there are text slots,
 * then sets the starting focus, click sounds and optional background, and plays the open
 * animation. A button click, or a Cross press with cancel enabled, sets selectIndex and starts the
 * close animation, whose finish or cancel callback hides the window. Left or right presses that
 * base.Update does not act on jump to the last or first button. m_selectMessageList is held only
 * between Open and Close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiSystemSelectWindow : UiBaseWindow
	{
		//-------------------------------------------------- メンバ --------------------------------------------------//
		[SerializeField]
		private UiPauseController				m_pauseCtrl				= null;		//!< ポーズ制御

		[SerializeField]
		private UiSelectableController[]		m_btnMessages			= null;		//!< ボタン

		[SerializeField]
		private UiHyphenationJpnText			m_hyphenationJpnText	= null;		//!< メッセージ表示に使う、環境依存文字の改行を考慮しないテキスト

		[SerializeField]
		private Text[]							m_txtSelectMessages		= null;		//!< 選択された際のメッセージ

		[SerializeField]
		private AnimationController					m_animCtrlWindow	= null;

		[SerializeField]
		private Image							m_imgBackground = null;				//!< 背景
		
		/// <summary>
		/// This is the option list from Open. Its Count picks the back option, the last one, for
		/// cancel and for sound setup.
		/// </summary>
		private List<string>					m_selectMessageList		= null;		//!< メッセージリスト
		private bool							m_isClickedButton		= false;


		// --- プロパティ --- //

		//! 表示状態
		public override bool showing { get { return gameObject.activeSelf; } }

		//! ウィンドウアニメ中フラグ
		public bool playingWindowAnim { get { return m_animCtrlWindow.playing; } }

		//! 選択されたインデックス
		public int selectIndex { get; private set; }

		//! キャンセル入力可能
		public bool isEnableCancelInput { get; private set; }

		//! キャンセル入力されたか
		public bool isCancelInput { get; private set; }


		//-------------------------------------------------- メソッド --------------------------------------------------//

		//! [MonoBehaviourコールバック]初期化
		protected override void Awake()
		{
			base.Awake();

			m_pauseCtrl.SetIgnorePauseFlag( PauseFlag.Event | PauseFlag.Battle | PauseFlag.Menu | PauseFlag.GameOver );
			SetActive( false );

			// ボタンにアクションを登録
			for( int i = 0 ; i < m_btnMessages.Length ; ++i ){
				AddClickUiAction( m_btnMessages[i], OnBtnMessageClicked );
			}
		}

		//! [MonoBehaviourコールバック]更新
		protected override void Update()
		{
			m_isClickedButton = false;

			// 何かのアニメ中は処理しない。
			if( playingWindowAnim ){
				return;
			}

			UiSelectableController	prevSelectingUi = selectingUi;

			base.Update();


			// ボタン選択位置が最初のボタンで左移動キーが入った場合は、一番右のボタンへ
			if( prevSelectingUi == selectingUi ){
				// This runs only when base.Update left focus unchanged. Left then jumps to the
				// last button and right to the first, counted over all buttons rather than only
				// the options in use.
				if( inputLeft ){
					SetSelectUi(m_btnMessages[m_btnMessages.Length-1], true);
				}
				else if ( inputRight ){
					SetSelectUi(m_btnMessages[0], true);
				}
			}


			//--【！！注意！！】--//
			// m_isClickedButton, isClosingByClickedUi のクリック処理とキー入力処理はどちらも入っている場合がある。
			//--------------------//
			if(m_isClickedButton){
				// selectIndex is the focused button's position in m_btnMessages; if no button
				// matches, it stays -1.
				for( int i = 0 ; i < m_btnMessages.Length ; ++i ){
					if( selectingUi == m_btnMessages[i] ){
						selectIndex = i;
					}
				}
				Close();

				return;
			}

			
			//# キャンセル入力。入力が必要な場面では無効
			if(selectIndex <= 0 && isEnableCancelInput && SingletonMonoBehaviour<UiManager>.instance.IsInputButton( KeyConfig.Cross)  ){
					// Cancel needs isEnableCancelInput and a selectIndex of at most 0. Sound 1 is
					// the id Open gives the back button when cancel is enabled.
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
					// A cancel reports the last option's index, the same as a click on the back
					// button. This line must read the list before Close sets it to null.
					selectIndex = m_selectMessageList.Count - 1;
					isCancelInput = true;
					Close();
					return;
			}
		}
		
		//--------------------------------------------------------------------------------
		//! 選択肢ボタンのクリック処理
		private void OnBtnMessageClicked( UiSelectableController clickedUi )
		{
			m_isClickedButton = true;
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// ウィンドウを開く
		/// </summary>
		/// <param name="message">メッセージテキスト</param>
		/// <param name="selectMessages">選択肢テキストのリスト</param>
		/// <param name="defaultIndex">選択肢の開始位置</param>
		/// <param name="isEnableCancel">キャンセル有効フラグ</param>
		/// <param name="isEnableBackground">背景の黒枠表示</param>
		public void Open( string message, List<string> selectMessages, int defaultIndex = 0, bool isEnableCancel = false, int seId = 0, bool isEnableBackground = false ){
			// 既に開いている or アニメ中は何もしない。
			if( showing || playingWindowAnim ){
				return;
			}

			SetActive( true );
			m_hyphenationJpnText.SetTextWithFormat( message );

			// 選択肢のメッセージを入れる
			for( int i = 0 ; i < m_txtSelectMessages.Length ; ++i ){
				// Slots past the end of selectMessages are blanked, so with three slots and two
				// options the third label is empty.
				if( i < selectMessages.Count ){
					m_txtSelectMessages[ i ].text = selectMessages[i];
				}
				else{
					m_txtSelectMessages[ i ].text = string.Empty;
				}
			}

			// An out-of-range defaultIndex leaves focus wherever the base window had it.
			if( defaultIndex < m_btnMessages.Length ) SetSelectUi( m_btnMessages[ defaultIndex ], false );
			selectIndex				= -1;
			m_selectMessageList		= selectMessages;

			isEnableCancelInput		= isEnableCancel;
			isCancelInput			= false;

			if( isEnableCancel ){
				// エスケープ対応の場合は最後のメニューは戻るボタン。ピッという決定音
				m_btnMessages[ m_selectMessageList.Count - 1 ].seIdClicked = 1;
				// With cancel enabled, the last option's button clicks with sound 1 and the first
				// button with seId. Open indexes m_btnMessages with Count - 1, so selectMessages
				// must hold at least one entry and no more entries than there are buttons.
				m_btnMessages[ 0 ].seIdClicked = seId;
			}
			else{
				// Without cancel, the last option's sound goes back to 0, undoing an earlier Open
				// with cancel; the first button keeps the seId set before.
				m_btnMessages[ m_selectMessageList.Count - 1 ].seIdClicked = 0;
			}

			// 背景の表示
			m_imgBackground.gameObject.SetActive(isEnableBackground);

			// ウィンドウのF開閉アニメ
			PlayOpenAnimation();
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// ウィンドウを閉じる
		/// </summary>
		public void Close()
		{
			// 既に閉じている or アニメ中は何もしない。
			if( !showing || playingWindowAnim ){
				return;
			}

			// The list is cleared here, after Update has already read its Count for a cancel.
			m_selectMessageList		= null;
			PlayCloseAnimation();
		}

		//--------------------------------------------------------------------------------
		//! アニメ：開く
		private void PlayOpenAnimation()
		{
			m_animCtrlWindow.Play(
								"Button_System@open"
								,crossFade			: false
								,crossFadeDuration	: 0.0f
								,animSpeed			: 1.0f
								,normalizedTime		: 0.0f
								,onStart				: null
								,onFinish			: OnFinishOrCancelOpenAnimation
								,onCancel			: OnFinishOrCancelOpenAnimation
								);
		}

		//--------------------------------------------------------------------------------
		//! アニメ：閉じる
		private void PlayCloseAnimation()
		{
			m_animCtrlWindow.Play(
								"Button_System@close"
								,crossFade			: false
								,crossFadeDuration	: 0.0f
								,animSpeed			: 1.0f
								,normalizedTime		: 0.0f
								,onStart				: null
								,onFinish			: OnFinishOrCancelCloseAnimation
								,onCancel			: OnFinishOrCancelCloseAnimation
								);
		}

		//--------------------------------------------------------------------------------
		//! アニメ完了 or キャンセルコールバック
		private void OnFinishOrCancelOpenAnimation()
		{
			// 無し
		}

		private void OnFinishOrCancelCloseAnimation()
		{
			SetActive( false );
		}

	} // class UiSystemSelectWindow
} // namespace Garveto
