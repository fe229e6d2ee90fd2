using System;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 17: SoundManager's SE and voice on the CRI audio stand-in, at the volumes the config sets,
	// and the rules its BGM, SE and voice rest on.
	public class SoundTests
	{
		static SoundManager Sound
		{
			get { return SingletonMonoBehaviour<SoundManager>.instance; }
		}

		// The source that plays that cue now.
		internal static CriAtomSource Playing(Func<CriAtomExPlayback, bool> cue)
		{
			return Array.Find(Sound.GetComponentsInChildren<CriAtomSource>(), source => source.player.playbacks.Exists(playback => playback.GetStatus() == CriAtomExPlayback.Status.Playing && cue(playback)));
		}

		// The config's gauge sets the voice volume; then a character's battle line, read from its
		// voice data, plays at it and ends.
		[Fact]
		public void ACharactersVoicePlaysAtTheVolumeTheConfigSets()
		{
			SaveDataManager save = OutsideTests.BootWithMasterData();
			save.SetVoiceVolume(0.25f);

			BattleCharacterVoiceParameter voice = new BattleCharacterVoiceParameter("CP_0001", true);
			Assert.True(voice.PlaySituationVoice(ExcelDefine.BattleVoiceSituation.StartCommon, false, false));

			Assert.Equal(0.25f, Playing(cue => cue.cueSheet == "CP_0001" && cue.cueName == "CP_0001_001").volume);
			Assert.True(BattleManager.instance.IsPlayingCharacterVoice("CP_0001"));
			PlayerLoop.Step(2);
			Assert.False(BattleManager.instance.IsPlayingCharacterVoice("CP_0001"));
			voice.Clear();
			save.InitializeConfig();
		}

		// Each volume of the config reaches its own category's sources only: BGM, SE (one-shot, loop
		// and 3D) and voice.
		[Fact]
		public void EachVolumeOfTheConfigReachesOnlyItsOwnCategory()
		{
			SaveDataManager save = OutsideTests.BootWithMasterData();
			Sound.PlayBgm(bgm.BGM_004, 0f);
			Sound.PlaySe(se_sys.SCAN);
			int loop = Sound.PlaySeLoop(se_sys.SHIP_MOVE);
			Vector3 position = Vector3.one;
			Sound.PlaySe3D(se_sys.GIMMICK_01, ref position);
			Sound.PlayVoice(0, SoundManager.CUE_SHEET_SE_SYSTEM, se_sys.CONFIG_VOICE_NAME);

			save.SetBgmVolume(0.3f);
			save.SetSeVolume(0.6f);
			save.SetVoiceVolume(0.9f);

			Assert.Equal(0.3f, Playing(cue => cue.cueName == bgm.BGM_004).volume);
			Assert.All(new[] { se_sys.SCAN, se_sys.SHIP_MOVE, se_sys.GIMMICK_01 }, id => Assert.Equal(0.6f, Playing(cue => cue.cueId == id).volume));
			Assert.Equal(0.9f, Playing(cue => cue.cueName == se_sys.CONFIG_VOICE_NAME).volume);
			Sound.StopSeLoop(loop);
			Sound.StopBgm();
			save.InitializeConfig();
		}

		// A BGM left for another (the field's for a battle's) keeps where it stopped, in whole
		// seconds, and starts there again only when asked, as the field asks on its return from a
		// battle; the BGM already playing is not started again. On the title, where no state plays
		// one meanwhile.
		[Fact]
		public void ABgmLeftForAnotherResumesWhereItStoppedOnlyWhenAsked()
		{
			GameBoot.Title();
			Sound.PlayBgm(bgm.BGM_002, 1f, true, false, false);
			PlayerLoop.Step(150);
			CriAtomSource field = Playing(cue => cue.cueName == bgm.BGM_002);
			Sound.PlayBgm(bgm.BGM_002, 1f, true, false, false);
			Assert.InRange(field.time, 2400, 2600);

			Sound.PlayBgm(bgm.BGM_003);
			PlayerLoop.Step(90);
			Assert.Equal(CriAtomSource.Status.Stop, field.status);
			Assert.NotNull(Playing(cue => cue.cueName == bgm.BGM_003));

			Sound.PlayBgm(bgm.BGM_002, 1f, true, false, true);
			Assert.Equal(2000, Playing(cue => cue.cueName == bgm.BGM_002).startTime);
			Sound.PlayBgm(bgm.BGM_003, 1f, true, false, false);
			Assert.Equal(0, Playing(cue => cue.cueName == bgm.BGM_003).startTime);
			Sound.StopBgm();
		}

		// A BGM stopped with a fade still stops at its end when the config's BGM volume is set
		// during the fade, and so does the ambient BGM. On the title, where no state plays one
		// meanwhile.
		[Fact]
		public void ABgmStoppedWithAFadeStopsThoughTheVolumeIsSetDuringTheFade()
		{
			GameBoot.Title();
			SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.instance;
			Sound.PlayBgm(bgm.BGM_003, 0f);
			Sound.PlayEnvironmentBgm(bgm.BGM_004, 0f, true);
			CriAtomSource music = Playing(cue => cue.cueName == bgm.BGM_003);
			CriAtomSource ambient = Playing(cue => cue.cueName == bgm.BGM_004);

			Sound.StopBgm(1f);
			Sound.StopEnvironmentBgm(1f);
			PlayerLoop.Step(10);
			save.SetBgmVolume(0.5f);
			PlayerLoop.Step(90);
			Assert.Equal(CriAtomSource.Status.Stop, music.status);
			Assert.Equal(CriAtomSource.Status.Stop, ambient.status);
			save.InitializeConfig();
		}

		// A BGM that takes a slot still fading out another BGM releases that one's cue sheet, so
		// once every BGM has stopped none of their cue sheets stays registered. On the title.
		[Fact]
		public void ABgmTakingASlotThatStillFadesOutReleasesTheCueSheetItHeld()
		{
			GameBoot.Title();
			Sound.PlayBgm(bgm.BGM_005, 0f);
			Sound.PlayBgm(bgm.BGM_006, 1f);
			Sound.PlayBgm(bgm.BGM_007, 1f);
			Sound.StopBgm();
			PlayerLoop.Step(90);
			Assert.All(new[] { bgm.BGM_005, bgm.BGM_006, bgm.BGM_007 }, name => Assert.Null(CriAtom.GetCueSheet(name)));
		}

		// Eight SE loops play at once, each in its slot until it has stopped; the one-shots that play
		// together stop by their own cue.
		[Fact]
		public void SeLoopsHoldEightSlotsAndAOneShotStopsByItsCue()
		{
			Assert.NotNull(GameBoot.root);
			Sound.StopSeLoop();
			PlayerLoop.Step();
			for (int slot = 0; slot < 8; slot++)
			{
				Assert.Equal(slot, Sound.PlaySeLoop(se_sys.SHIP_MOVE));
			}
			Assert.Equal(-1, Sound.PlaySeLoop(se_sys.SHIP_MOVE));
			Sound.StopSeLoop(3);
			Assert.Equal(-1, Sound.PlaySeLoop(se_sys.SHIP_MOVE));
			PlayerLoop.Step();
			Assert.Equal(3, Sound.PlaySeLoop(se_sys.SHIP_MOVE));
			Sound.StopSeLoop();
			PlayerLoop.Step();

			Sound.PlaySe(se_sys.AIRSHIP_TAKEOFF);
			Sound.PlaySe(se_sys.AIRSHIP_HOVERING);
			Sound.StopSe(se_sys.AIRSHIP_TAKEOFF);
			Assert.Null(Playing(cue => cue.cueId == se_sys.AIRSHIP_TAKEOFF));
			Assert.NotNull(Playing(cue => cue.cueId == se_sys.AIRSHIP_HOVERING));
		}
	}
}
