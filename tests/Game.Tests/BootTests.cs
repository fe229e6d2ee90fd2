using System.Linq;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 2: the boot services.
	public class BootTests
	{
		// Every manager that BootInitialize makes is under the game root, the UI and the master
		// texts are ready, and the scenes go from the logo through the download to the title.
		[Fact]
		public void BootServicesInitializeAndTheScenesGoOnToLogoAndTitle()
		{
			var managers = GameBoot.root.GetComponentsInChildren<BaseMonoBehaviour>(true).Select(m => m.GetType()).ToList();
			Assert.Empty(new[] { typeof(CoroutineManager), typeof(SteamManager), typeof(PauseManager), typeof(ResourcesManager),
				typeof(AchievementManager), typeof(BattleManager), typeof(EffectManager), typeof(EventManager), typeof(FieldPartyManager),
				typeof(FieldEnemyManager), typeof(FieldNpcManager), typeof(FieldGimmickManager), typeof(GenerateSystemManager),
				typeof(GameStateManager), typeof(InputDeviceManager), typeof(KeyboardManager), typeof(MainCameraManager),
				typeof(MasterDataManager), typeof(SaveDataManager), typeof(ObjectPoolManager), typeof(PlacementManager), typeof(ItemManager),
				typeof(GameManager), typeof(SoundManager), typeof(SilManager), typeof(UiManager), typeof(SceneChangeManager) }.Except(managers));
			Assert.True(GameManager.isInitialized && UiManager.isInitialized);
			Assert.False(string.IsNullOrEmpty(MasterDataManager.instance.GetStaticTextData("MNU0031")));

			Assert.NotNull(GameBoot.Title());
			Assert.True(MasterDataManager.isInitialized);
			Assert.True(FieldGimmickManager.isCreateObjectPool);
			Assert.True(ResourcesManager.instance.isResidentLoaded);
			Assert.Equal(new[] { "Logo", "Download", "Title" }, GameBoot.scenes.Take(3));
		}

		// The logo window, as the logo scene makes and opens it, fades its first logo in from the
		// back mask, holds it and ends; opened again, it runs once more from its first logo.
		[Fact]
		public void TheLogoFadesItsFirstLogoInAndRunsAgainWhenOpenedAgain()
		{
			Assert.NotNull(GameBoot.Title());
			UiManager ui = UiManager.instance;
			CoroutineManager.instance.StartCoroutine(ui.CreateLogoWindow());
			Assert.True(GameBoot.StepUntil(() => !ui.isCreatingLogoUi && ui.uiLogoWindow != null));
			for (int pass = 0; pass < 2; pass++)
			{
				ui.uiLogoWindow.Open();
				PlayerLoop.Step();
				Assert.True(ui.uiFadeMaskBack.fading);
				Assert.True(GameBoot.StepUntil(() => !ui.uiLogoWindow.isAnimation, 1200));
				ui.uiLogoWindow.Close();
			}
			ui.DeleteLogoWindow();
			ui.uiFadeMaskBack.StartFade(0f, 0f, 0f);
		}
	}
}
