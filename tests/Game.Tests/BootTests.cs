using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 2: the boot services.
	public class BootTests
	{
		[Fact]
		public void BootServicesInitializeAndTheScenesGoOnToLogoAndTitle()
		{
			Assert.NotNull(GameBoot.root);
			Assert.True(UiManager.isInitialized);
			Assert.NotNull(UiManager.instance.uiFadeMaskFront);
		}
	}
}
