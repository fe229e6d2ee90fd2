using System;
using System.IO;
using Garveto;
using UnityEngine;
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
	}
}
