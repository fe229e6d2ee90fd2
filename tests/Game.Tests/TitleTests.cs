using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 3: the title menu.
	public class TitleTests
	{
		static void Answer(int index)
		{
			Assert.True(GameBoot.StepUntil(() => UiManager.instance.uiSystemSelectWindow.showing));
			PlayerLoop.Step(3);
			GameBoot.Click(UiManager.instance.uiSystemSelectWindow.transform.Find("m_btnMessages" + index).GetComponent<UiSelectableController>());
		}

		[Fact]
		public void NewGameGoesThroughItsQuestionsIntoTheGame()
		{
			UiTitleWindow title = GameBoot.Title();
			GameBoot.Click(title.transform.Find("NewGame").GetComponent<UiSelectableController>());
			Answer(0);
			UiDifficultySelectWindow difficulty = UiManager.instance.uiDifficultySelectWindow;
			for (int i = 0; i < 10; i++) { var ac = UiManager.instance.uiSystemSelectWindow.transform.Find("m_animCtrlWindow").GetComponent<AnimationController>(); System.Console.WriteLine("f" + i + " anim " + ac.playing + " " + ac.stackCount + " " + ac.stateInfo.normalizedTime + " " + ac.GetComponent<Animator>().runtimeAnimatorController + " sel " + UiManager.instance.uiSystemSelectWindow.showing + " idx " + UiManager.instance.uiSystemSelectWindow.selectIndex + " dif " + difficulty + " " + difficulty?.showing); PlayerLoop.Step(); }
			Assert.True(GameBoot.StepUntil(() => difficulty.showing));
			PlayerLoop.Step(3);
			GameBoot.Click(difficulty.transform.Find("2").GetComponent<UiSelectableController>());
			Answer(1);
			for (int i = 0; i < 20; i++)
			{
				System.Console.WriteLine("frame " + i * 10 + " scene " + SceneChangeManager.instance.activeScene + " " + SceneChangeManager.currentSceneName + " " + SaveDataManager.instance.GetConfig().m_difficulty);
				PlayerLoop.Step(10);
			}
			System.Console.WriteLine("BACK");
			SceneChangeManager.instance.ChangeScene("Title", SceneChangeManager.Scene.Title);
			for (int i = 0; i < 10; i++) { System.Console.WriteLine("b" + i + " " + SceneChangeManager.instance.isChanging + " fade " + UiManager.instance.uiFadeMaskFront.fading + " bg " + ResourcesManager.instance.isLoadingBackground + " cc " + GameManager.instance.creatingCount + " gmchg " + GameManager.instance.IsChangeScene()); PlayerLoop.Step(10); }
			var t = GameBoot.Title();
			System.Console.WriteLine("back: " + t + " " + SceneChangeManager.currentSceneName + " " + string.Join(",", GameBoot.scenes));
		}
	}
}
