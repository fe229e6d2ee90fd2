/*
 * A confirmation window with a row of buttons that records the picked button in selectIndex and
 * then closes with an animation. Left or right presses that base.Update does not act on jump to
 * the last or first button. The last button is the back choice: it clicks with sound 1, and a
 * Cross press reports its index with isCancelInput set. Update does nothing while the window
 * animation plays, and the close animation's finish or cancel callback deactivates the window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiExitWindow : UiBaseWindow
	{
		//-------------------------------------------------- メンバ --------------------------------------------------//
		[SerializeField]
		private UiPauseController				m_pauseCtrl				= null;		//!< ポーズ制御

		[SerializeField]
		private UiSelectableController[]		m_btnMessages			= null;		//!< ボタン

		[SerializeField]
		private AnimationController					m_animCtrlWindow	= null;

		private bool							m_isClickedButton		= false;


		// --- プロパティ --- //

		//! 表示状態
		public override bool showing { get { return gameObject.activeSelf; } }

		//! ウィンドウアニメ中フラグ
		public bool playingWindowAnim { get { return m_animCtrlWindow.playing; } }

		//! 選択されたインデックス
		public int selectIndex { get; private set; }

		//! キャンセル入力されたか
		public bool isCancelInput { get; private set; }


		//-------------------------------------------------- メソッド --------------------------------------------------//

		//! [MonoBehaviourコールバック]初期化
		protected override void Awake()
		{
			base.Awake();

			m_pauseCtrl.SetIgnorePauseFlagOtherThan( PauseFlag.SteamOverlay | PauseFlag.DebugMenu );
			SetActive( false );

			// ボタンにアクションを登録
			for( int i = 0 ; i < m_btnMessages.Length ; ++i ){
				AddClickUiAction( m_btnMessages[i], OnBtnMessageClicked );
			}
			
			// 一番右のボタン（戻るボタンに対応）のSEをcancelにする
			m_btnMessages[m_btnMessages.Length-1].seIdClicked = 1;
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
				// This runs only when base.Update left the selection unchanged. Left then jumps to
				// the last button and right to the first; with three buttons, left on the first
				// selects index 2.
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
				// The focused button's position becomes selectIndex. Unlike the difficulty window,
				// this runs even in a frame where the jump above moved the selection.
				for( int i = 0 ; i < m_btnMessages.Length ; ++i ){
					if( selectingUi == m_btnMessages[i] ){
						selectIndex = i;
					}
				}
				Close();

				return;
			}

			// Cancel applies only before any choice is made, while selectIndex is still the -1
			// that Open set.
			if(selectIndex < 0 && SingletonMonoBehaviour<UiManager>.instance.IsInputButton( KeyConfig.Cross)  ){
					// Sound 1 is the same click sound Awake gives the last button.
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
					// A cancel is reported as the last button, the same result a click on it
					// gives; isCancelInput tells the two apart.
					selectIndex = m_btnMessages.Length-1;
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
		public void Open()
		{
			// 既に開いている or アニメ中は何もしない。
			if( showing || playingWindowAnim ){
				return;
			}

			SetActive( true );
			SetSelectUi( m_defaultSelectUi, false );
			selectIndex				= -1;
			isCancelInput			= false;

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

			// Closing only starts the animation. Callers see showing stay true until
			// OnFinishOrCancelCloseAnimation hides the object.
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

	} // class UiExitWindow
} // namespace Garveto
