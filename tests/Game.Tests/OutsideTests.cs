using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The outside services as the game calls them: SoundManager on the CRI audio stand-in, saves
	// through SaveDataInterface and the store's remote storage, and SilManager's online save against
	// its stand-in server on 127.0.0.1.
	public class OutsideTests
	{
		/// <summary>
		/// Steps at most 600 frames and sleeps 5 ms after each, so the wait also spans real time.
		/// It returns without failing if the work is still busy, leaving the caller's assertions to
		/// catch that.
		/// </summary>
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
			// The tables load only when not yet loaded, so later tests reuse them.
			if (!MasterDataManager.isInitialized)
			{
				master.StartCoroutine(master.Initialize());
				Assert.True(GameBoot.StepUntil(() => MasterDataManager.isInitialized));
			}
			// Initialized on every call, so save values set by earlier tests do not carry over.
			SingletonMonoBehaviour<SaveDataManager>.instance.Initialize();
			return SingletonMonoBehaviour<SaveDataManager>.instance;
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
			// Playback starts at volume 0 and fades in, reaching volumeBgm within 90 frames.
			Assert.Equal(0f, source.volume);
			PlayerLoop.Step(90);
			Assert.Equal(sound.volumeBgm, source.volume);

			sound.StopBgm(0.5f);
			PlayerLoop.Step(60);
			Assert.Equal(CriAtomSource.Status.Stop, source.status);
			// Once the BGM has stopped, its cue sheet is released, so looking it up gives null.
			Assert.Null(CriAtom.GetCueSheet(bgm.BGM_001));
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
			// Cleared before loading, so reading 4321 back proves the value came from the saved
			// bytes.
			save.money = 0;
			Assert.True(save.Load(ref loaded));
			Assert.Equal(4321, save.money);

			foreach (string name in Steam.RemoteStorage.GetFileNameList())
			{
				byte[] file = Steam.RemoteStorage.FileRead(name);
				// Flips bits of the middle byte of every stored file. The raw read still succeeds,
				// but save.Load refuses the data.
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
			// Reads SilManager's private static constants by reflection, so the local server is
			// built with the same title values the client uses.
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

				// Register, nonce and login run in this order, each finishing before the next
				// starts; only the final result is checked.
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
				// Nothing was uploaded under save02, so the download fails with
				// RESULT_FILE_NOT_EXIST.
				RunToEnd(sil, sil.Send(SilManager.ProcessType.PersonaDownload), isBusy);
				Assert.Equal(SilManager.ProcessResult.Failed, sil.processResult);
				Assert.Equal(SilManager.RESULT_FILE_NOT_EXIST, sil.errorMessage);
				Environment.SetEnvironmentVariable("SIL_SERVER_URL", null);
			}
		}
	}
}
