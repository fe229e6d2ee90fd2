using System.Collections.Generic;
using System.IO;
using Garveto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// The world every test shares, once a process: the managers made as BootInitialize makes them
	// after the store's launch check (which refuses, so the tests begin behind it), then frames
	// until the UI is initialized.
	public static class GameBoot
	{
		static GameObject s_root;
		static readonly List<string> s_scenes = new List<string>();

		// The scenes made active since the boot, in order.
		public static IReadOnlyList<string> scenes
		{
			get { return s_scenes; }
		}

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
			// Empty persistent-data and documents folders (in a home of the tests' own): no save, quick
			// save, unlock or system config of an earlier run or of the machine's user.
			string home = Path.Combine(System.AppContext.BaseDirectory, "Home");
			System.Environment.SetEnvironmentVariable("HOME", home);
			foreach (string folder in new[] { Application.persistentDataPath, home })
			{
				if (Directory.Exists(folder))
				{
					Directory.Delete(folder, true);
				}
				Directory.CreateDirectory(folder);
			}
			SceneManager.activeSceneChanged += (previous, scene) => s_scenes.Add(scene.name);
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
			Title();
		}

		// Steps on to a fresh title menu, ready for selection: through the logo (closing the first
		// start's system config as it is) and the download scene, or else back to the title as the
		// game goes there: the running scene's loop takes the change and its end runs (the field's
		// takes its objects and states away), and the windows left open close, as the field's end
		// closes them.
		public static UiTitleWindow Title()
		{
			Assert.NotNull(root);
			SceneChangeManager scenes = SceneChangeManager.instance;
			int changes = s_scenes.Count;
			bool asked = scenes.activeScene < SceneChangeManager.Scene.Title;
			UiTitleWindow title = null;
			Assert.True(StepUntil(() =>
			{
				if (!asked && !scenes.isChanging)
				{
					UiManager.instance.StartCoroutine(UiManager.instance.CloseCoroutine());
					GameManager.instance.ChangeScene("Title", SceneChangeManager.Scene.Title);
					asked = true;
				}
				UiSystemConfigWindow config = UiManager.instance.uiSystemConfigWindow;
				if (config != null && config.showing)
				{
					Click(config, "Decide");
				}
				title = Object.FindObjectOfType<UiTitleWindow>();
				return s_scenes.Count > changes && scenes.activeScene == SceneChangeManager.Scene.Title && !scenes.isChanging
					&& title != null && !title.isPlayAnimation && !UiManager.instance.uiFadeMaskFront.fading;
			}, 2000));
			PlayerLoop.Step(10);
			return title;
		}

		// Starts a new game from a fresh title as the player does: Yes to the question, the difficulty
		// button of that name (0 easy, 1 normal, 2 hard), No to the voices; then steps into its first map.
		public static void NewGame(string difficulty)
		{
			Click(Title(), "NewGame");
			Answer(0);
			UiDifficultySelectWindow window = UiManager.instance.uiDifficultySelectWindow;
			Open(window);
			Click(window, difficulty);
			Answer(1);
			Assert.True(StepUntil(() => SceneChangeManager.currentSceneName == "ma_0105_01_N" && !SceneChangeManager.instance.isChanging));
		}

		// Taps the button at that path in the view as the engine's pointer does: pressed in one frame,
		// released in the next.
		public static void Click(Component view, string path)
		{
			var button = view.transform.Find(path).GetComponent<UiSelectableController>();
			var pointer = new PointerEventData();
			((IPointerDownHandler)button).OnPointerDown(pointer);
			PlayerLoop.Step();
			((IPointerUpHandler)button).OnPointerUp(pointer);
			((IPointerClickHandler)button).OnPointerClick(pointer);
			PlayerLoop.Step();
		}

		// Waits for the window to open and settle.
		public static void Open(UiBaseWindow window)
		{
			Assert.True(StepUntil(() => window.showing));
			PlayerLoop.Step(3);
		}

		// Answers the open question of the system select window (0 yes, 1 no) and waits for it to close.
		public static void Answer(int choice)
		{
			UiSystemSelectWindow select = UiManager.instance.uiSystemSelectWindow;
			Open(select);
			Click(select, "m_btnMessages" + choice);
			Assert.True(StepUntil(() => !select.showing));
		}

		// Says yes to changing a name, types the new one into the text input window and confirms it.
		public static void EnterName(string name)
		{
			Answer(0);
			UiTextInputWindow input = UiManager.instance.uiTextInputWindow;
			Open(input);
			input.transform.Find("Input").GetComponent<InputField>().text = name;
			Click(input, "Ok");
			Answer(0);
			Assert.True(StepUntil(() => !UiManager.instance.isInputText));
		}

		// Reads the system window's message on to its end, as a tap on it does.
		public static void Acknowledge()
		{
			UiSystemWindow window = UiManager.instance.uiSystemWindow;
			Open(window);
			Assert.True(StepUntil(() =>
			{
				Click(window, "m_btnWindow");
				return !window.showing;
			}));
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
