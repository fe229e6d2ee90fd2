/*
 * Performs a machinery scan. Run checks the energy cost, then creates, plays, closes and deletes
 * the scanning window over several frames. Only after that does it deduct the energy and record
 * the scan time and result. When energy is short, it stops the party and shows a message instead.
 */
namespace Garveto
{
	/// <summary>
	/// スキャンステート
	/// </summary>
	public class MainSceneStateScan : MainSceneState
	{

		// 演出に必要なデータ
		private int m_useEnergy;
		//
		private int m_state = 0;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainSceneStateScan()
		{

		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			// メニューヘルプを閉じる
			UiManager.instance.uiButtonHelpWindow.Close();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Run()
		{
			switch ( m_state )
			{
			case 0:
				// 使用するエネルギーを計算
				m_useEnergy = MasterDataManager.instance.GetGlobalFieldData().m_scanEnergy;
				if ( GenerateSystemManager.instance.IsEnableArtifactFlag(EventValue.FIELD_MACHINERY_COMMAND_ENERGY_SUB) == true )
				{
					// The artifact ratio is applied as a percentage and truncated toward zero. For
					// example, a cost of 25 with a ratio of 50 gives 25 × 50 × 0.01 = 12.5, which
					// is stored as 12.
					m_useEnergy = (int)((double)m_useEnergy * (double)MasterDataManager.instance.GetGlobalArtifactData().m_machineryEnergySubRatio * 0.01);
				}
				
				// Equal energy is enough; only a strictly smaller value sends the state to the
				// message branch at 100.
				if ( GameManager.instance.GetMachineryEnergy() < m_useEnergy )
				{
					m_state = 100;
				}
				else
				{
					m_state++;
				}
				break;
			case 1:
				GameManager.instance.AddMachineryMenuCount();
				CoroutineManager.instance.StartCoroutine( UiManager.instance.CreateScanningWindow() );
				m_state++;
				break;
			case 2:
				// The window is built by a coroutine, so it stays null until that coroutine
				// finishes.
				if ( UiManager.instance.uiScanningWindow == null )
					break;
				
				m_state++;
				break;
			case 3:
				if ( UiManager.instance.uiScanningWindow.isPlayingAnim == true )
					break;

				// Close
				m_state++;
				break;
			case 4:
				UiManager.instance.uiScanningWindow.Close();
				m_state++;
				break;
			case 5:
				if ( UiManager.instance.uiScanningWindow.showing == true )
					break;

				m_state++;
				break;
			case 6:
				UiManager.instance.DeleteScanningWindow();
				m_state++;
				break;
			case 7:
				// Energy is spent only after the window is gone, using the cost fixed in step 0.
				GameManager.instance.SetMachineryEnergy( GameManager.instance.GetMachineryEnergy() - m_useEnergy );
				GameManager.instance.SetMachineryScanTime( MasterDataManager.instance.GetGlobalFieldData().m_scanTime );
				GameManager.instance.SetMachineryScanResult();
				GameManager.instance.SetEnableMachineryScan( false );
				m_state++;
				break;
			case 8:
				return true;

			case 100:
				FieldPartyManager.instance.StopMove();
				UiManager.instance.uiSystemWindow.Open( MasterDataManager.instance.GetStaticTextData( "FLD0201", false ) );
				m_state++;
				break;
			case 101:
				if ( UiManager.instance.uiSystemWindow.showing == true )
					break;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override BaseState Uninitialize()
		{
			return null;
		}

		/// <summary>
		/// ステート取得
		/// </summary>
		public override System.Int32 GetState()
		{
			return 14;
		}
	}
}
