/*
 * Runs the game-over sequence as a frame-by-frame state machine. The constructor decides whether
 * retry is offered, and Initialize optionally pauses and starts building the game-over window. Run
 * moves m_state through five steps: wait for loading and the window, open it and fade, wait for
 * input, wait for any yes/no dialog, then change scene. Uninitialize stops sound effect 855,
 * deletes the window and resumes the GameOver pause flag.
 */
namespace Garveto
{
	public class MainSceneStateGameOver : MainSceneState
	{
		private int m_state;
		private bool m_pause;
		private bool m_enableRetry;
		private float m_time;

		/// <summary>
		/// Retry is possible only while a time-limit or count-limit event is active; with neither
		/// present, m_enableRetry keeps its default of false. If both are set, the count-limit
		/// value is read last and wins.
		/// </summary>
		public MainSceneStateGameOver( bool enableRetry = true, bool pause = true )
		{
			m_pause = pause;
			if ( enableRetry == true )
			{
				// 時間制限のイベント内か
				if ( EventManager.instance.timeLimitParam != null )
				{
					m_enableRetry = EventManager.instance.timeLimitParam.m_isRestart;
				}
				if ( EventManager.instance.countLimitParam != null )
				{
					m_enableRetry = EventManager.instance.countLimitParam.m_isRestart;
				}
			}
			else
			{
				m_enableRetry = false;
			}

			SoundManager.instance.StopBgm( 0.0f );
			SoundManager.instance.PlaySe( 855 );
		}

		public override void Initialize()
		{
			if ( m_pause == true )
			{
				PauseManager.instance.Pause( PauseFlag.GameOver );
			}
			CoroutineManager.instance.StartCoroutine( UiManager.instance.CreateGameOverWindow() );

			UiManager.instance.uiEnergyWindow.Close();
		}

		public override bool Run()
		{
			// メニューヘルプを閉じる
			UiManager.instance.uiButtonHelpWindow.Close();

			switch ( m_state )
			{
			// Waits until resource loading, party creation and the coroutine-built window have all
			// finished. Only then are the limit events cleared, and the window opens with the
			// retry flag set in the constructor.
			case 0:
				if ( ResourcesManager.instance.loadingCount > 0 )
					break;
				if ( FieldPartyManager.instance.creatingCount > 0 )
					break;
				if ( UiManager.instance.uiGameOverWindow == null )
					break;

				EventManager.instance.TimeLimitEventClear();
				EventManager.instance.CountLimitEventClear();

				UiManager.instance.uiGameOverWindow.Open( m_enableRetry );

				m_state++;
				break;
			case 1:
				if ( UiManager.instance.uiFadeMaskBack.fading )
					break;
				if ( UiManager.instance.uiGameOverWindow.playingAnimation )
					break;

				UiManager.instance.uiFadeMaskBack.StartFade(
					0.0f, 1.0f, 0.0f,
					new UnityEngine.Color?( UnityEngine.Color.white ),
					new UnityEngine.Color?( UnityEngine.Color.white ),
					null,
					null
				);

				m_state++;
				break;
			// With retry on, the window's own button ends this step; without retry, a Circle press
			// ends it, with sound effect 0 as feedback.
			case 2:
				if ( m_enableRetry == true )
				{
					if ( UiManager.instance.uiGameOverWindow.pressedButton == true )
					{
						m_state++;
					}
				}
				else
				{
					if ( GameManager.instance.IsInputButton( KeyConfig.Circle ) == true )
					{
						SoundManager.instance.PlaySe( 0 );
						m_state++;
					}
				}
				break;
			case 3:
				if ( m_enableRetry == true )
				{
					if ( UiCommon.IsYesNoSelectWindowShowing() )
						break;

					m_state++;
				}
				else
				{
					m_state++;
				}
				break;
			case 4:
				if ( UiManager.instance.uiFadeMaskFront.fading )
					break;
				
				// リトライ可の場合
				if ( m_enableRetry == true )
				{
					// Index 0 restores the temporary save and reloads its floor, and index 1
					// returns to the title. Any other index changes no scene, but m_state still
					// moves to 5. No case handles 5, so after that Run only closes the help
					// window.
					switch ( UiManager.instance.uiGameOverWindow.selectIndex )
					{
					case 0:
						
						SaveDataManager.instance.LoadTemporary();
						GameManager.instance.ChangeScene( SaveDataManager.instance.floorId, System.String.Empty, ExcelDefine.MapJumpExitType.None );
						break;
					case 1:
						GameManager.instance.ChangeScene( "Title", SceneChangeManager.Scene.Title );
						break;
					}
				}
				// リトライ不可の場合
				else
				{
					GameManager.instance.ChangeScene( "Title", SceneChangeManager.Scene.Title );
				}
				m_state++;
				break;
			}
			return false;
		}

		public override BaseState Uninitialize()
		{
			SoundManager.instance.StopSe( 855 );
			UiManager.instance.DeleteGameOverWindow();
			PauseManager.instance.Resume( PauseFlag.GameOver );

			SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = true;

			return null;
		}

		public override System.Int32 GetState()
		{
			return 11;
		}
	}
}
