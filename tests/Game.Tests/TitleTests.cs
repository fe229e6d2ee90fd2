using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 3: the title menu (TitleScene, UiTitleWindow) with the exit question and the system config.
	public class TitleTests
	{
		// Escape asks whether to quit and going back resumes the game; the system config keeps the
		// screen mode chosen; a new game asks first, and No goes back to the menu.
		[Fact]
		public void TheTitleAsksBeforeItQuitsOrStartsAndTheConfigKeepsItsChoice()
		{
			UiTitleWindow title = GameBoot.Title();

			UiExitWindow exit = UiManager.instance.uiExitWindow;
			Input.SetKey(KeyCode.Escape, true);
			PlayerLoop.Step();
			Input.SetKey(KeyCode.Escape, false);
			GameBoot.Open(exit);
			Assert.True(PauseManager.instance.IsPause(PauseFlag.SteamExit));
			GameBoot.Click(exit, "1");
			Assert.True(GameBoot.StepUntil(() => !exit.showing));
			PlayerLoop.Step(2);
			Assert.False(PauseManager.instance.IsPause(PauseFlag.SteamExit));

			UiManager.instance.StartCoroutine(UiManager.instance.CreateSystemConfigWindow());
			UiSystemConfigWindow config = UiManager.instance.uiSystemConfigWindow;
			GameBoot.Open(config);
			GameBoot.Click(config, "ScreenMode/0");
			GameBoot.Click(config, "Decide");
			Assert.False(config.showing);
			Assert.True(SaveDataManager.instance.GetSystemConfig().m_isFullScreen);

			GameBoot.Click(title, "NewGame");
			GameBoot.Answer(1);
			PlayerLoop.Step(3);
			Assert.Equal(SceneChangeManager.Scene.Title, SceneChangeManager.instance.activeScene);
		}
		// With a quick save newer than any other save, the menu starts on continue, which asks, loads
		// the save and goes to the map it was made on.
		[Fact]
		public void ContinueLoadsTheQuickSaveIntoItsMap()
		{
			GameBoot.NewGame("1");
			SaveDataManager save = SaveDataManager.instance;
			save.money = 1234;
			// Start on the field, once the map has faded in, asks for the quick save and writes it.
			Assert.True(GameBoot.StepUntil(() => !UiManager.instance.uiFadeMaskFront.fading));
			Player.Press(KeyCode.Alpha1);
			GameBoot.Answer(0);
			GameBoot.Acknowledge();

			UiTitleWindow title = GameBoot.Title();
			save.money = 0;
			GameBoot.Click(title, "Continue");
			GameBoot.Answer(0);
			GameBoot.Acknowledge();
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.currentSceneName == "ma_0105_01_N"));
			Assert.Equal(1234, save.money);
			// No quick save is left for the title to offer the other tests.
			save.saveDataInterface.QuickDelete();
		}
	}
}
