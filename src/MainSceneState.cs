/*
 * Abstract base for the main scene's states, holding the integer IDs that a state returns from
 * GetState to identify itself; for example, the additional-content notice state returns 20, which
 * is STATE_ADDITIONAL_CONTENT_NOTIFY.
 */
namespace Garveto
{
  public abstract class MainSceneState : BaseState
  {
    /// <summary>
    /// A negative value kept apart from the valid IDs, which run from 0 to 22.
    /// </summary>
    public const int STATE_INVALID = -1;
    public const int STATE_FIELD = 0;
    public const int STATE_CAMP = 1;
    public const int STATE_SHOP = 2;
    public const int STATE_BATTLE = 3;
    public const int STATE_EVENT = 4;
    public const int STATE_EVENT_CHECK = 5;
    public const int STATE_MAPJUMP = 6;
    public const int STATE_SHIP = 7;
    public const int STATE_AIRSHIP = 8;
    public const int STATE_CLIMB = 9;
    public const int STATE_FIELD_PAUSE = 10;
    public const int STATE_GAME_OVER = 11;
    public const int STATE_QUICK_SAVE = 12;
    public const int STATE_BOOST = 13;
    public const int STATE_SCAN = 14;
    public const int STATE_MACHINERY_MENU = 15;
    public const int STATE_BACKLOG = 16;
    public const int STATE_MEMORY_EXTRACTION = 17;
    public const int STATE_SOFTWARE_RESET = 18;
    public const int STATE_AIRSHIP_CALL = 19;
    public const int STATE_ADDITIONAL_CONTENT_NOTIFY = 20;
    public const int STATE_DUNGEON_MENU = 21;
    public const int STATE_COLOSSEUM_MENU = 22;

    protected MainSceneState()
    {
    }
  }
}
