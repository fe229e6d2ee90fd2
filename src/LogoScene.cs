/*
 * Runs the startup sequence before the Download scene. OnFadeIn waits for GameManager, then loads
 * resident parameters and master data if they are not already loaded. It starts the resident
 * resource load in the background and creates the logo window. MainLoop begins at state 100, where
 * it loads the system config, shows the config window and saves it once the window closes. States
 * 0 to 2 then open the logo, wait for its animation and wait for the resident resources.
 */
using System.Collections;
using UnityEngine;

namespace Garveto
{
	public class LogoScene : BaseScene
	{
		private int m_state;
		
		public override IEnumerator OnFadeIn()
		{
			yield return new UnityEngine.WaitWhile(() => GameManager.isInitialized == false);
			SceneChangeManager.instance.ResetFadeTime();
			if (MasterDataManager.isInitialized == false)
			{
				yield return this.StartCoroutine(ResourcesManager.instance.LoadResidentParameter());
				// Initialize is not awaited directly; the next line polls its flag instead.
				this.StartCoroutine(MasterDataManager.instance.Initialize());
				yield return new UnityEngine.WaitWhile(() => MasterDataManager.isInitialized == false);
			}
			if (ResourcesManager.instance.isResidentLoaded == false)
			{
				// This load is not awaited here; state 2 of MainLoop holds the scene until
				// isResidentLoaded is true.
				this.StartCoroutine(ResourcesManager.instance.LoadResident());
			}
			yield return this.StartCoroutine(UiManager.instance.CreateLogoWindow());
			// The loop starts at the config steps, so the logo opens only after the config window
			// has closed.
			this.m_state = 100;
			yield break;
		}
		
		public override IEnumerator MainLoop()
		{
			for (;;)
			{
				if (GameManager.instance.IsChangeScene())
				{
					break;
				}
				switch (this.m_state)
				{
				case 0:
					UiManager.instance.uiLogoWindow.Open();
					this.m_state++;
					break;
				case 1:
					if (!UiManager.instance.uiLogoWindow.isAnimation)
					{
						this.m_state++;
					}
					break;
				case 2:
					if (ResourcesManager.instance.isResidentLoaded)
					{
						SceneChangeManager.instance.ChangeScene("Download", SceneChangeManager.Scene.Download, SceneChangeManager.FadeType.White, true);
						yield break;
					}
					break;
				case 100:
					SaveDataManager.instance.InitializeConfig();
					SaveDataManager.instance.LoadSystemConfigSaveData();
					// Creation is tracked through isCreatingSystemConfigUi in state 101 rather
					// than by yielding here.
					this.StartCoroutine(UiManager.instance.CreateSystemConfigWindow());
					this.m_state++;
					break;
				case 101:
				{
					if (!UiManager.instance.isCreatingSystemConfigUi)
					{
						this.m_state++;
					}
					break;
				}
				case 102:
				{
					// The loop stays in this state while the window is showing. It saves once the
					// window is closed and then moves on to the logo.
					if (UiManager.instance.uiSystemConfigWindow.showing)
					{
						break;
					}
					SaveDataManager.instance.SaveSystemConfigSaveData();
					this.m_state = 0;
					break;
				}
				}
				yield return null;
			}
			yield break;
		}
		
		public override IEnumerator OnFadeOut(string nextSceneName, SceneChangeManager.Scene nextScene)
		{
			UiManager.instance.DeleteLogoWindow();
			yield break;
		}
		
		private enum State
		{
			SystemConfig = 100
		}
	}
}
