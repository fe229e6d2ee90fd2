using System;
using System.IO;
using Garveto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Job 11: the system config and the quick save, through SaveDataManager and SaveDataInterface
	// as their callers use them.
	public class SaveTests
	{
		[Fact]
		public void TheSystemConfigIsWrittenAndReadBackAndATamperedOneIsRefused()
		{
			Assert.NotNull(GameBoot.root);
			SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.instance;
			// The config file goes to the user's documents: here a home of the test's own.
			string home = Environment.GetEnvironmentVariable("HOME");
			Environment.SetEnvironmentVariable("HOME", Path.Combine(AppContext.BaseDirectory, "Home"));
			try
			{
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
			finally
			{
				Environment.SetEnvironmentVariable("HOME", home);
			}
		}

		// The player's quick save as MainScene's loop runs it, a frame at a time: barred, it only
		// says so; No leaves without saving; Yes writes the quick slot, tells so and reads back.
		[Fact]
		public void AQuickSaveAsksFirstThenWritesTheQuickSlotThatReadsBack()
		{
			GameBoot.Title();
			SaveDataManager save = SaveDataManager.instance;
			SaveDataInterface storage = save.saveDataInterface;
			storage.QuickDelete();
			GameStateManager states = GameStateManager.instance;
			int count = states.stateCount;
			Func<Func<bool>, bool> runUntil = until => GameBoot.StepUntil(() =>
			{
				states.Run();
				return until();
			});
			UiSystemWindow message = UiManager.instance.uiSystemWindow;
			Action close = () => Assert.True(runUntil(() =>
			{
				((UnityEngine.EventSystems.IPointerClickHandler)message.transform.Find("m_btnWindow").GetComponent<UiSelectableController>()).OnPointerClick(null);
				return states.stateCount == count;
			}));

			save.SetEventValue(2015, 1);
			states.Add(new MainSceneStateQuickSave());
			Assert.True(runUntil(() => message.showing));
			close();
			save.SetEventValue(2015, 0);
			states.Add(new MainSceneStateQuickSave());
			Assert.True(runUntil(() => UiManager.instance.uiSystemSelectWindow.showing));
			GameBoot.Answer(1);
			Assert.True(runUntil(() => states.stateCount == count));
			Assert.False(storage.QuickSaveExist());

			save.money = 1234;
			states.Add(new MainSceneStateQuickSave());
			Assert.True(PauseManager.instance.IsPause(PauseFlag.Menu));
			Assert.True(runUntil(() => UiManager.instance.uiSystemSelectWindow.showing));
			GameBoot.Answer(0);
			Assert.True(runUntil(() => message.showing));
			PlayerLoop.Step(30);
			Assert.Equal(MasterDataManager.instance.GetStaticTextData(UiCommon.TEXT_KEY_QUICK_SAVE_SUCCESS), message.transform.Find("m_uiHyphenationJpnText").GetComponent<Text>().text.Replace("\n", ""));
			close();
			Assert.False(PauseManager.instance.IsPause(PauseFlag.Menu));
			save.money = 0;
			Assert.True(storage.QuickLoad());
			storage.GetLoadedData(out byte[] loaded);
			Assert.True(save.Load(ref loaded));
			Assert.Equal(1234, save.money);
		}
	}
}
