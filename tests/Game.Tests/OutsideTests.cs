using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The outside services as the game calls them: SoundManager on the CRI audio stand-in, saves
	// through SaveDataInterface and the store's remote storage, achievements reaching the store's
	// user stats, and SilManager's online save against its stand-in server on 127.0.0.1; and the
	// shop's buy list with the UI parts written for it.
	public class OutsideTests
	{
		static void RunToEnd(MonoBehaviour owner, IEnumerator routine, Func<bool> isBusy)
		{
			owner.StartCoroutine(routine);
			for (int frame = 0; frame < 600 && isBusy(); frame++)
			{
				PlayerLoop.Step();
				System.Threading.Thread.Sleep(5);
			}
		}

		// The managers as the boot makes them, the tables loaded as LogoScene starts it, and the
		// save data initialized as a new game does.
		internal static SaveDataManager BootWithMasterData()
		{
			Assert.NotNull(GameBoot.root);
			MasterDataManager master = SingletonMonoBehaviour<MasterDataManager>.instance;
			if (!MasterDataManager.isInitialized)
			{
				master.StartCoroutine(master.Initialize());
				Assert.True(GameBoot.StepUntil(() => MasterDataManager.isInitialized));
			}
			SingletonMonoBehaviour<SaveDataManager>.instance.Initialize();
			return SingletonMonoBehaviour<SaveDataManager>.instance;
		}

		// Builds what a UI scene holds: each object side by side under an inactive root, so that all
		// of them wake when it is made active, the window first; each serialized reference left
		// empty is filled the same way (one object a window type, one a part type within each
		// window, array elements new).
		static T BuildUi<T>(Action<Dictionary<Type, Component>> arrange) where T : Component
		{
			GameObject root = s_uiRoot = new GameObject("UiRoot");
			root.SetActive(false);
			var windows = new Dictionary<Type, Component>();
			T window = (T)MakeUi(typeof(T), windows, null, false);
			arrange(windows);
			root.SetActive(true);
			return window;
		}

		static GameObject s_uiRoot;

		static object MakeUi(Type type, Dictionary<Type, Component> windows, Dictionary<Type, Component> parts, bool isElement)
		{
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), 4);
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(MakeUi(type.GetElementType(), windows, parts, true), i);
				}
				return array;
			}
			if (type == typeof(GameObject))
			{
				return ((Component)MakeUi(typeof(RectTransform), windows, parts, true)).gameObject;
			}
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				bool isWindow = typeof(UiBaseWindow).IsAssignableFrom(type);
				Dictionary<Type, Component> owner = isWindow ? windows : parts;
				if (!isElement && owner.TryGetValue(type, out Component found))
				{
					return found;
				}
				// A scroll view sits in a scroll rect.
				Transform parent = type == typeof(UiInfiniteScrollView) ? ((Component)MakeUi(typeof(UnityEngine.UI.ScrollRect), windows, parts, true)).transform : s_uiRoot.transform;
				GameObject go = new GameObject(type.Name);
				go.transform.SetParent(parent, false);
				RectTransform rect = go.AddComponent<RectTransform>();
				Component component = type == typeof(RectTransform) ? rect : go.AddComponent(type);
				if (component is UiSelectableController)
				{
					go.AddComponent<UnityEngine.UI.Selectable>();
				}
				if (!isElement && type.Namespace == "Garveto")
				{
					owner[type] = component;
				}
				FillUi(component, windows, isWindow ? new Dictionary<Type, Component>() : parts);
				return component;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object value = Activator.CreateInstance(type);
				FillUi(value, windows, parts);
				return value;
			}
			return null;
		}

		static void FillUi(object target, Dictionary<Type, Component> windows, Dictionary<Type, Component> parts)
		{
			for (Type type = target.GetType(); type.Namespace == "Garveto" || type.Namespace == "UnityEngine.UI"; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(target);
					// Of the scroll lists, only the item list's is held, the one whose rows the test gives.
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && (value == null || (value is UnityEngine.Object o && o == null))
						&& (field.FieldType != typeof(UiInfiniteScrollView) || target is UiShopWindowItemList))
					{
						field.SetValue(target, MakeUi(field.FieldType, windows, parts, false));
					}
				}
			}
		}

		static FieldInfo FindField(object target, string name)
		{
			for (Type type = target.GetType(); ; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return field;
				}
			}
		}

		[Fact]
		public void TheShopsBuyListShowsWhatTheShopSells()
		{
			BootWithMasterData().SetLanguage(Language.English);
			UiShopWindowItemList list = null;
			FieldInfo help = FindField(UiManager.instance, "<uiButtonHelpWindow>k__BackingField");
			object held = help.GetValue(UiManager.instance);
			UiShopWindow shop = BuildUi<UiShopWindow>(windows =>
			{
				windows[typeof(UiShopWindow)].gameObject.AddComponent<Animator>();
				help.SetValue(UiManager.instance, MakeUi(typeof(UiButtonHelpWindow), windows, null, false));
				// The list's rows are copies of a one-button row.
				list = (UiShopWindowItemList)windows[typeof(UiShopWindowItemList)];
				var row = (UiShopItemListItem)MakeUi(typeof(UiShopItemListItem), windows, new Dictionary<Type, Component>(), false);
				row.m_selectUis = new[] { row.m_selectUis[0] };
				FindField(list, "m_scrollItemBase").SetValue(list, row);
				object scrollView = FindField(list, "m_infiniteScrollView").GetValue(list);
				FindField(scrollView, "m_rectTransItemBase").SetValue(scrollView, row.rectTransform);
			});

			shop.Open("SHP_G_0001");
			shop.OpenItemList(UiShopWindowItemList.Type.Buy);

			var view = (UiInfiniteScrollView)FindField(list, "m_infiniteScrollView").GetValue(list);
			UiShopItemListItem first = (UiShopItemListItem)view.GetScrollItem(0);
			Assert.True(list.showing);
			Assert.Equal("Potion", ((UnityEngine.UI.Text)FindField(first, "m_txtName").GetValue(first)).text);
			Assert.Equal("20", ((UnityEngine.UI.Text)FindField(first, "m_txtPrice").GetValue(first)).text);
			Assert.False(view.GetScrollItem(1).gameObject.activeSelf);
			// The built views go at once (their top menu reads UiManager's shop window each frame), and
			// UiManager holds its own help window again.
			help.SetValue(UiManager.instance, held);
			UnityEngine.Object.DestroyImmediate(s_uiRoot);
		}

		[Fact]
		public void BgmFadesInOnTheAudioDeviceAndItsCueSheetIsReleasedAfterItStops()
		{
			// On a fresh title, where no state changes the BGM while it steps.
			Assert.NotNull(GameBoot.Title());
			SoundManager sound = SingletonMonoBehaviour<SoundManager>.instance;
			sound.PlayBgm(bgm.BGM_001);
			CriAtomSource source = Array.Find(sound.GetComponents<CriAtomSource>(), s => s.cueName == bgm.BGM_001);
			Assert.Equal(CriAtomSource.Status.Playing, source.status);
			Assert.Equal(0f, source.volume);
			PlayerLoop.Step(90);
			Assert.Equal(sound.volumeBgm, source.volume);

			sound.StopBgm(0.5f);
			PlayerLoop.Step(60);
			Assert.Equal(CriAtomSource.Status.Stop, source.status);
			Assert.Null(CriAtom.GetCueSheet(bgm.BGM_001));
		}

		[Fact]
		public void AnAchievementUnlockReachesTheStoresUserStats()
		{
			Assert.NotNull(GameBoot.root);
			string stats = Path.Combine(Application.persistentDataPath, "UserStats_" + Environment.UserName + ".txt");
			if (File.Exists(stats))
			{
				File.Delete(stats);
			}
			string name = "SKI_ACHIEVEMENT_" + ((int)AchievementManager.AchievementID.MaxSublimation + 2).ToString("00");
			Assert.False(Steam.UserStats.GetAchievement(name));

			SingletonMonoBehaviour<AchievementManager>.instance.OpenMaxSublimation();
			Assert.True(Steam.UserStats.GetAchievement(name));
		}

		[Fact]
		public void ASaveReadsBackThroughRemoteStorageAndATamperedOneIsRefused()
		{
			SaveDataManager save = BootWithMasterData();
			SaveDataInterface storage = save.saveDataInterface;
			save.money = 4321;
			SaveDataManager.SaveData data = save.CreateSaveData();
			Assert.True(storage.Save(1, ref data.m_binary));

			byte[] loaded;
			Assert.True(storage.Load(1));
			storage.GetLoadedData(out loaded);
			save.money = 0;
			Assert.True(save.Load(ref loaded));
			Assert.Equal(4321, save.money);

			foreach (string name in Steam.RemoteStorage.GetFileNameList())
			{
				byte[] file = Steam.RemoteStorage.FileRead(name);
				file[file.Length / 2] ^= 0x55;
				Steam.RemoteStorage.FileWrite(name, file, file.Length);
			}
			Assert.True(storage.Load(1));
			storage.GetLoadedData(out loaded);
			Assert.False(save.Load(ref loaded));
		}

		[Fact]
		public void OnlineSaveRegistersLogsInAndKeepsAFileOnItsServer()
		{
			Func<string, string> constant = name => (string)typeof(SilManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			using (SilServer server = new SilServer(constant("SKI_TITLE_CODE"), constant("SKI_SECRET_KEY")))
			{
				Environment.SetEnvironmentVariable("SIL_SERVER_URL", server.url);
				Assert.NotNull(GameBoot.root);
				SilManager sil = SingletonMonoBehaviour<SilManager>.instance;
				Func<bool> isBusy = () => sil.processState == SilManager.ProcessState.Busy;
				byte[] data = new byte[256];
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = (byte)i;
				}

				RunToEnd(sil, sil.Send(SilManager.ProcessType.Register), isBusy);
				RunToEnd(sil, sil.Send(SilManager.ProcessType.GetNonce), isBusy);
				RunToEnd(sil, sil.Send(SilManager.ProcessType.Login), isBusy);
				Assert.Equal(SilManager.ProcessResult.Success, sil.processResult);
				Assert.NotEmpty(sil.loginToken);

				sil.requestFileName = "save01";
				RunToEnd(sil, sil.Send(SilManager.ProcessType.PersonalUpload, "", data), isBusy);
				RunToEnd(sil, sil.Send(SilManager.ProcessType.PersonaDownload), isBusy);
				Assert.Equal(SilManager.ProcessResult.Success, sil.processResult);
				Assert.Equal(data, sil.downloadData);

				sil.requestFileName = "save02";
				RunToEnd(sil, sil.Send(SilManager.ProcessType.PersonaDownload), isBusy);
				Assert.Equal(SilManager.ProcessResult.Failed, sil.processResult);
				Assert.Equal(SilManager.RESULT_FILE_NOT_EXIST, sil.errorMessage);
				Environment.SetEnvironmentVariable("SIL_SERVER_URL", null);
			}
		}
	}
}
