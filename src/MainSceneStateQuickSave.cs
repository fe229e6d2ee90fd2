/*
 * Runs the quick-save dialog under a Menu pause. If quick save is not allowed, it shows a message
 * and finishes. Otherwise it asks yes or no; on yes, it runs UiCommon.QuickSaveFlow in a coroutine
 * and waits for it, and Uninitialize resumes the pause.
 */
namespace Garveto
{
    public class MainSceneStateQuickSave : MainSceneState
    {
		private int m_state;
		private bool m_isProcessing;

        public MainSceneStateQuickSave()
        {
        }

        public override void Initialize()
        {
            PauseManager.instance.Pause( PauseFlag.Menu );
			UiManager.instance.uiVirtualPad.Close();
        }

        public override bool Run()
        {
			switch ( m_state )
			{
			case 0:
				if ( !GameManager.instance.IsEnableQuickSave() )
				{
					// States 100 and 101 form a separate branch that only shows the refusal text
					// and waits for that window to close.
					m_state = 100;
				}
				else
				{
					m_state++;
				}
				break;
            case 1:
                // defaultIndex 1 preselects the second option of the yes/no window.
                UiCommon.ShowYesNoSelectWindow( 
					MasterDataManager.instance.GetStaticTextData( "MNU0700" ),
                    defaultIndex: 1
					);
                m_state++;
                break;
            case 2:
                if ( UiCommon.IsYesNoSelectWindowShowing () ) break;
                if ( UiCommon.IsSelectNo () ) return true;

                CoroutineManager.instance.StartCoroutine( SaveCoroutine () );

                m_state++;
                break;
            case 3:
                if ( m_isProcessing )  break;
                return true;

			case 100:
				UiManager.instance.uiSystemWindow.Open( MasterDataManager.instance.GetStaticTextData( "MNU0702", false ) );
				m_state++;
				break;
			case 101:
				if ( UiManager.instance.uiSystemWindow.showing == true )
					break;
				return true;
            }
			return false;
        }

        public override BaseState Uninitialize()
        {
            PauseManager.instance.Resume( PauseFlag.Menu );

            return null;
        }

        public override System.Int32 GetState()
        {
            return 12;
        }

		System.Collections.IEnumerator SaveCoroutine()
		{
			// m_isProcessing brackets the save flow so step 3 can wait on it; the flag stays true
			// until QuickSaveFlow's enumerator finishes.
			m_isProcessing = true;
			yield return UiCommon.QuickSaveFlow();
			m_isProcessing = false;
		}
    }
}
