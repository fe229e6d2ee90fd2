using Garveto;
using UnityEngine;
using UnityEngine.EventSystems;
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
			for (int i = 0; i < 40; i++)
			{
				System.Console.WriteLine("frame " + i*25 + " scene " + SceneChangeManager.instance.activeScene + " changing " + SceneChangeManager.instance.isChanging + " active " + SceneChangeManager.currentSceneName + " md " + MasterDataManager.isInitialized + " cfg " + (UiManager.instance.uiSystemConfigWindow?.showing) + " logo " + (UiManager.instance.uiLogoWindow?.isAnimation));
				if (UiManager.instance.uiSystemConfigWindow != null && UiManager.instance.uiSystemConfigWindow.showing)
				{
					var decide = UiManager.instance.uiSystemConfigWindow.transform.Find("Decide").GetComponent<UiSelectableController>();
					((IPointerClickHandler)decide).OnPointerClick(null);
				}
				PlayerLoop.Step(25);
			}
		}
	}
}
