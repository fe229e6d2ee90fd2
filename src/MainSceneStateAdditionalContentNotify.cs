
/*
 * Shows tutorial windows announcing newly unlocked content, one at a time, as a step machine
 * advanced by repeated Run calls. Each pass picks a notice from save data, waits for the screen
 * fade to finish, pauses with the Menu flag, and opens the tutorial window. It then waits for the
 * window to be built and closed before starting over. Run returns true only when no notice is
 * left, and Uninitialize lifts the pause and requests a fade-in.
 */
namespace Garveto
{
  public class MainSceneStateAdditionalContentNotify : MainSceneState
  {
    private const string TUTORIAL_ID_EX_DUNGEON = "TUT_0131";
    private const int SCENARIO_PROGRESS_EX_DUNGEON = 430250;
    private const string TUTORIAL_ID_COLOSSEUM = "TUT_0132";
    private const EventValue EVENT_VALUE_COLOSSEUM = EventValue.GAME_CLEAR;
    /// <summary>
    /// Notice chosen at step 0 of the current pass.
    /// </summary>
    private MainSceneStateAdditionalContentNotify.Notify m_notify;
    private string m_tutorialId;
    /// <summary>
    /// Step index from 0 to 5; Run advances it by at most one per call.
    /// </summary>
    private int m_state;

    public MainSceneStateAdditionalContentNotify()
    {
    }

    public override void Initialize()
    {
    }

    public override bool Run()
    {
      switch (m_state)
      {
        case 0:
          m_notify = GetNotify();
          ++m_state;
          break;
        case 1:
          switch (m_notify)
          {
            case MainSceneStateAdditionalContentNotify.Notify.None:
              // Ends the state, since nothing is left to announce.
              return true;
            case MainSceneStateAdditionalContentNotify.Notify.ExDungeon:
              m_tutorialId = "TUT_0131";
              break;
            case MainSceneStateAdditionalContentNotify.Notify.Colosseum:
              m_tutorialId = "TUT_0132";
              break;
          }
          ++m_state;
          break;
        case 2:
          // Wait for the front fade mask, so the window does not open mid-fade.
          if (SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.fading)
            break;
          // Released again in Uninitialize.
          SingletonMonoBehaviour<PauseManager>.instance.Pause(PauseFlag.Menu);
          SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateTutorialWindow(m_tutorialId, false, true, (System.Action) null, true));
          ++m_state;
          break;
        case 3:
          if (SingletonMonoBehaviour<UiManager>.instance.isCreatingTutorialUi)
            break;
          ++m_state;
          break;
        case 4:
          // A missing window counts as closed.
          if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.showing)
            break;
          ++m_state;
          break;
        case 5:
          // Going back to step 0 rechecks for further notices: if both are pending, the extra
          // dungeon window shows, then the colosseum one, then None ends the state.
          m_state = 0;
          break;
      }
      return false;
    }

    private MainSceneStateAdditionalContentNotify.Notify GetNotify()
    {
      // The extra dungeon notice wins when its flag 1990 is unset and scenario progress has
      // reached 430250. The flag is set before returning, so the notice appears once.
      if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(1990) <= 0 && SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress >= 430250)
      {
        SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(1990, 1);
        return MainSceneStateAdditionalContentNotify.Notify.ExDungeon;
      }
      // The colosseum notice needs flag 1992 unset and event 2047 positive; it is also flagged
      // before returning.
      if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(1992) > 0 || SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2047) <= 0)
        return MainSceneStateAdditionalContentNotify.Notify.None;
      SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(1992, 1);
      return MainSceneStateAdditionalContentNotify.Notify.Colosseum;
    }

    public override BaseState Uninitialize()
    {
      SingletonMonoBehaviour<PauseManager>.instance.Resume(PauseFlag.Menu);
      SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.FadeIn);
      return (BaseState) null;
    }

    public override int GetState()
    {
      // Equals STATE_ADDITIONAL_CONTENT_NOTIFY.
      return 20;
    }

    private enum Notify
    {
      None,
      ExDungeon,
      Colosseum,
    }
  }
}
