/*
 * Shows the machinery skill window under a Menu pause and polls it each frame. Once the window
 * closes, control passes to a boost or scan state, chosen by the button the player clicked.
 */
namespace Garveto
{
	// ステートここから---------------------------------

	/// <summary>
	/// 機工術メニューステート
	/// </summary>
	public class MainSceneStateMachineryMenu : MainSceneState
	{
		bool m_isBtnBoostClicked;
		bool m_isBtnScanClicked;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainSceneStateMachineryMenu()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			UiManager.instance.uiVirtualPad.Close();

			PauseManager.instance.Pause( PauseFlag.Menu );
			GameManager.instance.Notify( Notification.MachineryMenuStart );

			UiManager.instance.uiMachinerySkillWindow.Open();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Run()
		{
			// ゲームオーバならゲームオーバへ
			if ( GameManager.instance.IsGameOver() == true )
			{
				// Game over comes first: a GameOver state is queued, and Run returns false so the
				// menu does not finish here.
				GameStateManager.instance.Add( new MainSceneStateGameOver( enableRetry : true, pause : true ) );
				return false;
			}

			// The flags are copied every frame so that Uninitialize, which runs after the window
			// has closed, still knows which button ended the menu.
			m_isBtnBoostClicked = UiManager.instance.uiMachinerySkillWindow.isBtnBoostClicked;
			m_isBtnScanClicked = UiManager.instance.uiMachinerySkillWindow.isBtnScanClicked;
            
			if ( UiManager.instance.uiMachinerySkillWindow.showing == true ) 
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override BaseState Uninitialize()
		{
			PauseManager.instance.Resume( PauseFlag.Menu );

			BaseState nextSt = null;

			// Boost wins if both flags are set. With neither set, null is returned and no
			// follow-up state starts.
			if (m_isBtnBoostClicked)
			{
				nextSt = new MainSceneStateBoost(false);
			}
			else if(m_isBtnScanClicked)
			{
				nextSt = new MainSceneStateScan();
			}

			GameManager.instance.Notify( Notification.MachineryMenuEnd );
			return nextSt;
		}

		/// <summary>
		/// ステート取得
		/// </summary>
		public override System.Int32 GetState()
		{
			return 15;
		}
	}
}
