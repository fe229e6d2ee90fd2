using Garveto;
using UnityEngine;

namespace Game.Tests
{
	// The world every test shares, once a process: the managers made as BootInitialize makes them
	// after the store's launch check (which refuses, so the tests begin behind it), then frames
	// until the UI is initialized.
	public static class GameBoot
	{
		static GameObject s_root;

		public static GameObject root
		{
			get
			{
				if (s_root == null)
				{
					Boot();
				}
				return s_root;
			}
		}

		static void Boot()
		{
			s_root = new GameObject("GameRoot");
			Transform rootTransform = s_root.transform;
			Object.DontDestroyOnLoad(s_root);
			SingletonMonoBehaviour<CoroutineManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<SteamManager>.CreateInstance(rootTransform);
			PlatformInterface.Initialize();
			SingletonMonoBehaviour<PauseManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<ResourcesManager>.CreateInstance(rootTransform);
			PlayerLoop.Step();
			SingletonMonoBehaviour<AchievementManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<AchievementManager>.instance.Initialize();
			SingletonMonoBehaviour<BattleManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<BattleManager>.instance.Initialize();
			SingletonMonoBehaviour<EffectManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<EventManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<FieldPartyManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<FieldEnemyManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<FieldNpcManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<FieldGimmickManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<FieldGimmickManager>.instance.Initialize();
			SingletonMonoBehaviour<GenerateSystemManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<GameStateManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<InputDeviceManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<KeyboardManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<KeyboardManager>.instance.Initialize();
			SingletonMonoBehaviour<MainCameraManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<MainCameraManager>.instance.Initialize();
			SingletonMonoBehaviour<MasterDataManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<MasterDataManager>.instance.LoadStaticTextData();
			SingletonMonoBehaviour<MasterDataManager>.instance.LoadUniqueTextData();
			SingletonMonoBehaviour<SaveDataManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<ObjectPoolManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<PlacementManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<ItemManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<ItemManager>.instance.Initialize();
			SingletonMonoBehaviour<GameManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<GameManager>.instance.gameRoot = s_root;
			SingletonMonoBehaviour<SoundManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<SoundManager>.instance.Initialize();
			SingletonMonoBehaviour<SilManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<SilManager>.instance.Initialize();
			SingletonMonoBehaviour<UiManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<UiManager>.instance.Initialize();
			RenderInitializeParameter renderParam = default(RenderInitializeParameter);
			renderParam.m_mainCamera = SingletonMonoBehaviour<MainCameraManager>.instance.camera;
			RenderManager.Initialize(renderParam);
			SingletonMonoBehaviour<SceneChangeManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<SceneChangeManager>.instance.Initialize();
			StepUntil(() => UiManager.isInitialized);
		}

		// Steps frames until the condition holds (at most the given number); true if it does.
		public static bool StepUntil(System.Func<bool> condition, int frames = 600)
		{
			for (int frame = 0; frame < frames && !condition(); frame++)
			{
				PlayerLoop.Step();
			}
			return condition();
		}
	}
}
