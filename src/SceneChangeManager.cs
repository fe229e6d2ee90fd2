/*
 * Runs every scene transition behind a full-screen fade mask. ChangeScene starts
 * ChangeSceneCoroutine, which fades the front mask in, loads the target's background and waits for
 * GameManager's pending creations. It then begins a single-mode async load held before activation
 * and runs the outgoing BaseScene's OnFadeOut before releasing activation. Unity's
 * activeSceneChanged event, hooked in Initialize, then starts OpenSceneCoroutine while isChanging
 * is set. That coroutine loads the additive scenes, swaps in the BaseScene component for the new
 * scene, lifts the mask and runs the scene's MainLoop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Garveto
{
	[DisallowMultipleComponent]
	public sealed class SceneChangeManager : SingletonMonoBehaviour<SceneChangeManager>
	{
		public enum Scene
		{
			Invalid = 0,
			Download,
			Logo,
			Title,
			Main,
			Ending
		}

		public enum FadeType
		{
			Black = 0,
			White = 1
		}

		private const float FADE_TIME_DEFAULT = 0.4f;

		private AsyncOperation m_asyncOperation;

		private BaseScene m_activeScene;

		private Scene m_prevScene;

		private Scene m_nextScene;

		private FadeType m_fadeType;

		private bool m_isFadeWait;

		/// <summary>
		/// Starts at the default, but Initialize sets it to zero, so the first Logo transition does
		/// not fade until ResetFadeTime or SetFadeTime is called.
		/// </summary>
		private float m_fadeTime = 0.4f;

		private static bool m_isWorldMap;

		private static bool m_isWorldMap2;

		public static string currentSceneName => SceneManager.GetActiveScene().name;

		/// <summary>
		/// After a change requested with Scene.Invalid, OpenSceneCoroutine copies m_prevScene back
		/// into m_nextScene, so this keeps naming the last BaseScene that was set up.
		/// </summary>
		public Scene activeScene => m_nextScene;

		public static bool isWorldMap => m_isWorldMap;

		public static bool isWorldMap2 => m_isWorldMap2;

		public bool isChanging { get; private set; }

		public string prevSceneName { get; private set; }

		private void ActiveSceneChanged(UnityEngine.SceneManagement.Scene oldScene, UnityEngine.SceneManagement.Scene newScene)
		{
			// Active-scene changes not started through ChangeScene leave isChanging false and get
			// no scene setup.
			if (isChanging)
			{
				StartCoroutine(OpenSceneCoroutine());
			}
		}

		public void Initialize()
		{
			SceneManager.activeSceneChanged += new UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.Scene>(ActiveSceneChanged);
			SetFadeTime(0f);
			ChangeScene("Logo", Scene.Logo);
		}

		public void SetFadeTime(float time)
		{
			m_fadeTime = time;
		}

		public void ResetFadeTime()
		{
			m_fadeTime = FADE_TIME_DEFAULT;
		}

		public void SetFadeWait(bool isWait)
		{
			m_isFadeWait = isWait;
		}

		private IEnumerator OpenSceneCoroutine()
		{
			yield return new WaitForEndOfFrame();
			if (m_asyncOperation != null)
			{
				// Waits until ChangeSceneCoroutine has set allowSceneActivation back to true.
				yield return new WaitWhile(() => !m_asyncOperation.allowSceneActivation);
			}
			List<string> allSceneNames = SingletonMonoBehaviour<ResourcesManager>.instance.GetAllSceneNames(currentSceneName);
			if (!allSceneNames.IsNullOrEmpty())
			{
				// The active scene and any name containing an ignore-array entry are dropped. Each
				// remaining scene is then loaded additively, one at a time, in list order.
				allSceneNames.RemoveAll((string sceneName) => sceneName == currentSceneName);
				for (int j = 0; j < Common.m_additiveSceneMasterIgnoreArray.Length; j++)
				{
					allSceneNames.RemoveAll((string sceneName) => sceneName.Contains(Common.m_additiveSceneMasterIgnoreArray[j]));
				}
				for (int j = 0; j < allSceneNames.Count; j++)
				{
					yield return SceneManager.LoadSceneAsync(allSceneNames[j], LoadSceneMode.Additive);
				}
			}
			// Keeps the outgoing scene's background, recorded in prevSceneName just before
			// activation, and unloads the background of the newly active scene.
			SingletonMonoBehaviour<ResourcesManager>.instance.KeepBackground(prevSceneName);
			SingletonMonoBehaviour<ResourcesManager>.instance.ClearPreloadBackground();
			SingletonMonoBehaviour<ResourcesManager>.instance.UnloadBackground(currentSceneName);
			GC.Collect();
			Resources.UnloadUnusedAssets();
			// Invalid keeps the existing BaseScene component and restores m_nextScene from
			// m_prevScene. Any other value replaces the component.
			if (m_nextScene != Scene.Invalid)
			{
				UnityEngine.Object.Destroy(m_activeScene);
				// The component type is built from the enum name, e.g. Scene.Main gives
				// "Garveto.MainScene"; each Scene value except Invalid needs a matching BaseScene
				// subclass in that namespace.
				m_activeScene = (BaseScene)base.gameObject.AddComponent(Type.GetType("Garveto." + m_nextScene + "Scene"));
				m_prevScene = m_nextScene;
			}
			else
			{
				m_nextScene = m_prevScene;
			}
			// The first flag is set for any scene name containing "mw_"; the second only for that
			// one exact name.
			m_isWorldMap = (currentSceneName.IndexOf("mw_") >= 0);
			m_isWorldMap2 = (currentSceneName == "mw_0002_01");
			if (m_activeScene != null)
			{
				yield return StartCoroutine(m_activeScene.OnFadeIn());
			}
			Application.targetFrameRate = m_activeScene.GetDefaultFrameRate();
			// Cleared before the mask lifts, so ChangeScene may be called again while the fade-out
			// and MainLoop are still running.
			isChanging = false;
			if (SingletonMonoBehaviour<UiManager>.instance.uiLoadingWindow != null)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiLoadingWindow.Close();
			}
			switch (m_fadeType)
			{
			case FadeType.Black:
				SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.StartFade(1f, 0f, m_fadeTime);
				break;
			case FadeType.White:
				SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.StartFade(1f, 0f, m_fadeTime, Color.white, Color.white);
				break;
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.fading);
			if (m_activeScene != null)
			{
				yield return StartCoroutine(m_activeScene.MainLoop());
			}
		}

		public void ChangeScene(string sceneName, Scene nextScene = Scene.Invalid, FadeType fadeType = FadeType.Black, bool isLoadingWindow = true)
		{
			// A request made while a change is in progress is dropped, not queued.
			if (!isChanging)
			{
				isChanging = true;
				StartCoroutine(ChangeSceneCoroutine(sceneName, nextScene, fadeType, isLoadingWindow));
			}
		}

		private IEnumerator ChangeSceneCoroutine(string sceneName, Scene nextScene = Scene.Invalid, FadeType fadeType = FadeType.Black, bool isLoadingWindow = true)
		{
			m_nextScene = nextScene;
			switch (fadeType)
			{
			case FadeType.Black:
				SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.StartFade(0f, 1f, m_fadeTime);
				break;
			case FadeType.White:
				SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.StartFade(0f, 1f, m_fadeTime, Color.white, Color.white);
				break;
			}
			m_fadeType = fadeType;
			// With fade wait on, loading starts only once the mask is fully opaque. Otherwise
			// loading overlaps the fade, and the fade's end is awaited afterwards.
			if (m_isFadeWait)
			{
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.fading);
				StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadBackground(sceneName));
				yield return new WaitWhile(() => SingletonMonoBehaviour<ResourcesManager>.instance.isLoadingBackground);
				yield return new WaitWhile(() => SingletonMonoBehaviour<GameManager>.instance.creatingCount > 0);
				m_asyncOperation = SceneManager.LoadSceneAsync(sceneName);
				// Held before activation so the new scene cannot replace the current one before
				// OnFadeOut has run.
				m_asyncOperation.allowSceneActivation = false;
			}
			else
			{
				StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadBackground(sceneName));
				yield return new WaitWhile(() => SingletonMonoBehaviour<ResourcesManager>.instance.isLoadingBackground);
				yield return new WaitWhile(() => SingletonMonoBehaviour<GameManager>.instance.creatingCount > 0);
				m_asyncOperation = SceneManager.LoadSceneAsync(sceneName);
				m_asyncOperation.allowSceneActivation = false;
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.fading);
			}
			if (SingletonMonoBehaviour<UiManager>.instance.uiLoadingWindow != null && isLoadingWindow)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiLoadingWindow.Open();
			}
			// The transition runs at 60 fps. OpenSceneCoroutine later sets the new scene's default
			// frame rate.
			Application.targetFrameRate = 60;
			if (m_activeScene != null)
			{
				Scene nextScene2 = nextScene;
				// With Scene.Invalid, OnFadeOut is told the previous scene type, matching the
				// component that OpenSceneCoroutine will keep.
				if (nextScene2 == Scene.Invalid)
				{
					nextScene2 = m_prevScene;
				}
				yield return StartCoroutine(m_activeScene.OnFadeOut(sceneName, nextScene2));
			}
			// While activation is disallowed, Unity stops progress at 0.9 and isDone stays false.
			// The progress test lets this wait end there.
			yield return new WaitWhile(() => !m_asyncOperation.isDone && m_asyncOperation.progress < 0.9f);
			prevSceneName = currentSceneName;
			m_asyncOperation.allowSceneActivation = true;
		}
	}
}
