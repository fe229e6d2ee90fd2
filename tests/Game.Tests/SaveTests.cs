using System;
using System.IO;
using Garveto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Job 11: the system config, the save/load window and the quick save, through SaveDataManager
	// and SaveDataInterface as their callers use them.
	public class SaveTests
	{
		[Fact]
		public void TheSystemConfigIsWrittenAndReadBackAndATamperedOneIsRefused()
		{
			Assert.NotNull(GameBoot.root);
			SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.instance;
			// The config file goes to the user's documents: the shared boot's home of the tests' own.
			save.SetSystemConfig(new SaveDataManager.SystemConfig { m_displaySize = DisplaySize.Resolution_1080p, m_isFullScreen = true, m_isKeyboardGuide = true });
			Assert.Equal(1920, Screen.width);
			Assert.True(save.SaveSystemConfigSaveData());
			save.SetSystemConfig(new SaveDataManager.SystemConfig());

			Assert.True(save.LoadSystemConfigSaveData());
			Assert.Equal(DisplaySize.Resolution_1080p, save.GetSystemConfig().m_displaySize);
			Assert.True(save.GetSystemConfig().m_isFullScreen && save.GetSystemConfig().m_isKeyboardGuide);

			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Home"), "*.dat", SearchOption.AllDirectories)[0];
			byte[] bytes = File.ReadAllBytes(file);
			bytes[bytes.Length / 2] ^= 0x55;
			File.WriteAllBytes(file, bytes);
			save.SetSystemConfig(new SaveDataManager.SystemConfig());
			Assert.False(save.LoadSystemConfigSaveData());
			Assert.Equal(DisplaySize.Resolution_720p, save.GetSystemConfig().m_displaySize);
		}

		// The camp's save at the save point writes a new save through the save/load window; the
		// title's load game lists it and loads it into its map, where the party stands where it
		// saved, and its delete takes it away again after asking.
		[Fact]
		public void ASaveMadeAtTheSavePointLoadsFromTheTitleAndIsDeletedThere()
		{
			FieldCharacter leader = FieldTests.NewGameLeader();
			leader.SetPosition(2f, 0f, -3f);
			Assert.True(GameBoot.StepUntil(() => FieldGimmickManager.instance.isSavePointEnter));
			UiCampMenuWindow camp = CampTests.EnterCamp();
			GameBoot.Click(camp, "m_uiCampMenuWindowTop/m_menus8/m_btn");
			UiSaveLoadWindow window = UiManager.instance.uiSaveLoadWindow;
			Assert.True(GameBoot.StepUntil(() => window.showing && window.selectingUi != null && !window.playingAnimation && !camp.isPlayingChildAnimation));
			// The list opens on the free slot, above the saves already made.
			UiSaveLoadWindow.SaveDataInfo free = window.saveDataList[0];
			Assert.True(free.isNew);
			int slot = free.index;
			Player.Press(KeyCode.Space);
			GameBoot.Acknowledge();
			Assert.True(GameBoot.StepUntil(() => !window.showing && camp.uiCampMenuWindowTop.showing));
			CampTests.CloseCamp();

			// The title's load game, its cursor moved down to the save made here.
			Action loadGame = () =>
			{
				GameBoot.Click(GameBoot.Title(), "LoadGame");
				Assert.True(GameBoot.StepUntil(() => window.showing && window.selectingUi != null && !window.playingAnimation));
				Assert.DoesNotContain(window.saveDataList, save => save.isNew);
				for (int moves = 0; window.saveDataList[window.selectingUi.m_parentScrollItem.index].index != slot; moves++)
				{
					Assert.True(moves < window.saveDataList.Count);
					Player.Press(KeyCode.S);
				}
			};
			loadGame();
			Player.Press(KeyCode.Space);
			GameBoot.Acknowledge();
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.currentSceneName == "ma_0105_01_N" && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.Equal(new Vector3(2f, 0f, -3f), FieldPartyManager.instance.controlCharacter.transform.position);

			loadGame();
			Player.Press(KeyCode.J);
			GameBoot.Answer(0);
			GameBoot.Acknowledge();
			Assert.DoesNotContain(window.saveDataList, save => save.index == slot);
			Player.Press(KeyCode.K);
			Assert.True(GameBoot.StepUntil(() => !window.showing));
		}

		// The player's quick save: Start on a new game's field. Barred by the story, it only says so;
		// No leaves without saving; Yes pauses the game, writes the quick slot, tells so and reads back.
		[Fact]
		public void AQuickSaveFromTheFieldAsksFirstThenWritesTheQuickSlotThatReadsBack()
		{
			FieldTests.NewGameLeader();
			SaveDataManager save = SaveDataManager.instance;
			SaveDataInterface storage = save.saveDataInterface;
			UiSystemWindow message = UiManager.instance.uiSystemWindow;
			Func<string> said = () => message.transform.Find("m_uiHyphenationJpnText").GetComponent<Text>().text.Replace("\n", "");
			try
			{
				save.SetEventValue((int)EventValue.QUICKSAVE_DISABLE, 1);
				Player.Press(KeyCode.Alpha1);
				GameBoot.Open(message);
				Assert.Equal(MasterDataManager.instance.GetStaticTextData("MNU0702", false).Replace("\n", ""), said());
				GameBoot.Acknowledge();
				save.SetEventValue((int)EventValue.QUICKSAVE_DISABLE, 0);
				Player.Press(KeyCode.Alpha1);
				GameBoot.Answer(1);
				Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
				Assert.False(storage.QuickSaveExist());

				save.money = 1234;
				Player.Press(KeyCode.Alpha1);
				Assert.True(PauseManager.instance.IsPause(PauseFlag.Menu));
				GameBoot.Answer(0);
				GameBoot.Open(message);
				Assert.Equal(MasterDataManager.instance.GetStaticTextData(UiCommon.TEXT_KEY_QUICK_SAVE_SUCCESS), said());
				GameBoot.Acknowledge();
				Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
				Assert.False(PauseManager.instance.IsPause(PauseFlag.Menu));
				save.money = 0;
				Assert.True(storage.QuickLoad());
				storage.GetLoadedData(out byte[] loaded);
				Assert.True(save.Load(ref loaded));
				Assert.Equal(1234, save.money);
			}
			finally
			{
				// No quick save is left for the title to offer the other tests.
				storage.QuickDelete();
			}
		}
	}
}
