using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests
{
	// Job 1: the start boots BootInitialize in the player loop; the store's launch check refuses
	// and the game quits cleanly at the end of that frame.
	public class StartTests
	{
		[Fact]
		public void TheStartQuitsAtTheStoresLaunchCheck()
		{
			var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Game.dll"))
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			using (Process game = Process.Start(start))
			{
				string output = game.StandardOutput.ReadToEnd();
				string errors = game.StandardError.ReadToEnd();
				Assert.True(game.WaitForExit(60000));
				Assert.Equal(0, game.ExitCode);
				Assert.Contains("the game must be started from the store", output);
				Assert.Equal("", errors);
			}
		}
	}
}
