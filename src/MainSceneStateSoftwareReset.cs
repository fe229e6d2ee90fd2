/*
 * Returns to the title scene on the first Run, then clears EventManager's limit parameters when
 * the state is removed.
 */
namespace Garveto
{
	public class MainSceneStateSoftwareReset : MainSceneState
	{
		public MainSceneStateSoftwareReset()
		{
		}

		public override void Initialize()
		{
		}

		public override bool Run()
		{
			GameManager.instance.ChangeScene("Title", SceneChangeManager.Scene.Title);
			return true;
		}

		public override BaseState Uninitialize()
		{
			EventManager.instance.ClearLimitParam();
			return null;
		}

		public override int GetState()
		{
			return 18;
		}
	}
}
