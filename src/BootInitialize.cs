/*
 * Builds the game's persistent manager singletons at startup. Awake starts one coroutine that
 * creates a GameRoot object and then creates each manager with the root's transform. Later steps
 * read earlier ones: SteamManager comes before PlatformInterface and AchievementManager, and
 * MainCameraManager comes before RenderManager. The coroutine yields once, after the first group,
 * then drops its temporary buffers and builds the rest.
 */
using System;
using System.Collections;
using UnityEngine;
namespace Garveto
{
	public class BootInitialize : MonoBehaviour
	{
		/// <summary>
		/// Runs Initialize as a coroutine so that it can pause for one frame at the yield below.
		/// </summary>
		private void Awake()
		{
			base.StartCoroutine(this.Initialize());
		}

		private IEnumerator Initialize()
		{
			// Four arrays of 67108864 bytes each, 64 MiB apiece and 256 MiB in all, are kept until
			// after the first yield. Writing element 0 touches each array.
			byte[] monoBuffer1 = new byte[67108864];
			byte[] monoBuffer2 = new byte[67108864];
			byte[] monoBuffer3 = new byte[67108864];
			byte[] monoBuffer4 = new byte[67108864];
			monoBuffer1[0] = 0;
			monoBuffer2[0] = 0;
			monoBuffer3[0] = 0;
			monoBuffer4[0] = 0;
			GameObject root = new GameObject("GameRoot");
			Transform rootTransform = root.transform;
			// Stops GameRoot from being destroyed when a new scene loads.
			UnityEngine.Object.DontDestroyOnLoad(root);
			SingletonMonoBehaviour<CoroutineManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<SteamManager>.CreateInstance(rootTransform);
			// SteamManager is initialized before PlatformInterface and before AchievementManager,
			// whose Steam backend calls SteamManager.instance on every unlock.
			SingletonMonoBehaviour<SteamManager>.instance.Initialize();
			PlatformInterface.Initialize();
			SingletonMonoBehaviour<PauseManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<ResourcesManager>.CreateInstance(rootTransform);
			// Waits one frame; everything below runs on the next frame.
			yield return null;
			// Clearing all four references before GC.Collect lets the 256 MiB be reclaimed before
			// the remaining managers are created.
			monoBuffer1 = null;
			monoBuffer2 = null;
			monoBuffer3 = null;
			monoBuffer4 = null;
			GC.Collect();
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
			// GameManager gets a reference to the same GameRoot object built here.
			SingletonMonoBehaviour<GameManager>.instance.gameRoot = root;
			SingletonMonoBehaviour<SoundManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<SoundManager>.instance.Initialize();
			SingletonMonoBehaviour<SilManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<SilManager>.instance.Initialize();
			SingletonMonoBehaviour<UiManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<UiManager>.instance.Initialize();
			RenderInitializeParameter renderParam = default(RenderInitializeParameter);
			// MainCameraManager was initialized above, so its camera is set before
			// RenderManager.Initialize receives it in the struct.
			renderParam.m_mainCamera = SingletonMonoBehaviour<MainCameraManager>.instance.camera;
			RenderManager.Initialize(renderParam);
			SingletonMonoBehaviour<SceneChangeManager>.CreateInstance(rootTransform);
			SingletonMonoBehaviour<SceneChangeManager>.instance.Initialize();
			yield break;
		}
	}
}
