/*
 * Presents difficulty buttons and, on a click or a Cross cancel, closes with an animation and
 * writes the chosen difficulty into the config object from SaveDataManager. Update ignores input
 * while the open or close animation runs and clears the click flag each frame. A click counts only
 * if the selection did not move in the same frame. Open resets selectIndex to -1 and isCancelInput
 * to false, and the window is deactivated only from the close animation's finish or cancel
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiDifficultySelectWindow : UiBaseWindow
	{

		//-------------------------------------------------- メンバ --------------------------------------------------//

		[SerializeField]
		private UiPauseController				m_pauseCtrl				= null;		//!< ポーズ制御

		[SerializeField]
		private UiSelectableController[]		m_btnDifficulties		= null;		//!< 選択肢ボタン

		[SerializeField]
		private AnimationController					m_animCtrlWindow	= null;

		/// <summary>
		/// The click callback sets this flag and the start of every Update clears it, so it only
		/// reflects a click reported after that reset in the same frame.
		/// </summary>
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

			SetActive( false );

			// ボタンにアクションを登録
			for( int i = 0 ; i < m_btnDifficulties.Length ; ++i ){
				AddClickUiAction( m_btnDifficulties[i], OnBtnDifficultyClicked );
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

			// This is compared after base.Update, so a frame in which the selection moves does no
			// click or cancel handling.
			UiSelectableController	prevSelectingUi = selectingUi;

			base.Update();

			//--【！！注意！！】--//
			// m_isClickedButton, isClosingByClickedUi のクリック処理とキー入力処理はどちらも入っている場合がある。
			//--------------------//
			// 選択位置が移動した場合は処理をスルー
			if( prevSelectingUi != selectingUi ){
				return;
			}

			if(m_isClickedButton){
				// selectIndex becomes the position of the focused button in m_btnDifficulties; if
				// no button matches, it stays -1.
				for( int i = 0 ; i < m_btnDifficulties.Length ; ++i ){
					if( selectingUi == m_btnDifficulties[i] ){
						selectIndex = i;
					}
				}
				Close();

				return;
			}

			// Cancel is accepted only while selectIndex is -1 or 0. It leaves selectIndex as it
			// is, so a cancel right after Open keeps -1, and Close then stores Normal.
			if(selectIndex <= 0 && SingletonMonoBehaviour<UiManager>.instance.IsInputButton( KeyConfig.Cross) ){
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
					isCancelInput = true;
					Close();
					return;
			}
		}

		//! 選択肢ボタンのクリック処理
		private void OnBtnDifficultyClicked( UiSelectableController clickedUi )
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
			selectIndex				= -1;
			isCancelInput			= false;

			// 初期選択位置を変更
			SetSelectUi( m_defaultSelectUi, false );			
			
			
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

			// インデックスに応じて難易度を設定
			SaveDataManager.Config saveData		= SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig();

			// Indexes 0, 1 and 2 map to Easy, Normal and Hard; -1 from a cancel and any other
			// value fall back to Normal.
			switch(selectIndex) {
				case 0:  saveData.m_difficulty = Difficulty.Easy;   break;
				case 1:  saveData.m_difficulty = Difficulty.Normal; break;
				case 2:  saveData.m_difficulty = Difficulty.Hard;   break;
				default: saveData.m_difficulty = Difficulty.Normal; break;
			}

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
			// The close animation's finish and cancel callbacks share this method, so the window
			// is hidden either way, and showing stays true until then.
			SetActive( false );
		}

	} // class UiDifficultySelectWindow
} // namespace Garveto
