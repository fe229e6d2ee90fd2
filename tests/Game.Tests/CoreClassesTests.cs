/*
 * Drives the fake Input (keys, pad buttons, axes) one PlayerLoop.Step frame at a time and reads
 * the result back through the shared GameManager and InputDeviceManager singletons. It then checks
 * Common's helpers on fixed inputs. The singletons live for the whole class, so the key-config
 * tests reset the config and choose a language's default bindings before pressing anything.
 */
using System;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The game's core classes: InputDeviceManager's pad and keyboard input as GameManager reads it
	// through the key config, and Common's maths.
	public class CoreClassesTests
	{
		static readonly GameManager s_game;
		static readonly SaveDataManager s_save;
		static readonly InputDeviceManager s_input;

		/// <summary>
		/// Runs once before the first test; every test then shares these instances and whatever
		/// state earlier tests left in them.
		/// </summary>
		static CoreClassesTests()
		{
			// The keys these tests press are read by no menu: the title's window takes none of them.
			GameBoot.Title().DisableUpdateEvent();
			s_input = SingletonMonoBehaviour<InputDeviceManager>.instance;
			s_save = SingletonMonoBehaviour<SaveDataManager>.instance;
			s_game = SingletonMonoBehaviour<GameManager>.instance;
		}

		/// <summary>
		/// One frame with the input down, the check, then a frame with it up, so the next Press
		/// starts from a released state.
		/// </summary>
		static void Press(Action press, Action release, Action whilePressed)
		{
			press();
			PlayerLoop.Step();
			whilePressed();
			release();
			PlayerLoop.Step();
		}

		[Fact]
		public void BoundKeyIsPressedInItsFirstFrameAndHeldAfter()
		{
			s_save.GetConfig().Initialize();
			s_save.SetDefaultKeyConfig(Language.Japanese);
			Input.SetKey(KeyCode.Space, true);
			PlayerLoop.Step();
			Assert.True(s_game.IsInputButton(KeyConfig.Circle));
			Assert.True(s_game.IsRepeatButton(KeyConfig.Circle));
			// One frame later the press is no longer new but is still held.
			PlayerLoop.Step();
			Assert.False(s_game.IsInputButton(KeyConfig.Circle));
			Assert.True(s_game.IsRepeatButton(KeyConfig.Circle));
			Input.SetKey(KeyCode.Space, false);
			PlayerLoop.Step();
			Assert.False(s_game.IsRepeatButton(KeyConfig.Circle));
		}

		[Fact]
		public void OutsideJapaneseTheConfirmButtonIsCrossAndSpaceStillConfirms()
		{
			s_save.GetConfig().Initialize();
			s_save.SetDefaultKeyConfig(Language.English);
			Press(() => Input.SetButton(InputName.Cross, true), () => Input.SetButton(InputName.Cross, false),
				() => Assert.True(s_game.IsInputButton(KeyConfig.Circle)));
			Press(() => Input.SetKey(KeyCode.Space, true), () => Input.SetKey(KeyCode.Space, false),
				() => Assert.True(s_game.IsInputButton(KeyConfig.Circle)));
			Press(() => Input.SetKey(KeyCode.K, true), () => Input.SetKey(KeyCode.K, false),
				() => Assert.True(s_game.IsInputButton(KeyConfig.Cross)));
		}

		[Fact]
		public void StickTiltIsNewInItsFirstFrameOnly()
		{
			Input.SetAxis(InputName.LeftVertical, 1f);
			PlayerLoop.Step();
			Assert.True(s_input.CheckLeftStick(InputDeviceManager.Joystick.NowInputUp));
			PlayerLoop.Step();
			Assert.False(s_input.CheckLeftStick(InputDeviceManager.Joystick.NowInputUp));
			Assert.True(s_input.CheckLeftStick(InputDeviceManager.Joystick.InputUp));
			Input.SetAxis(InputName.LeftVertical, 0f);
			PlayerLoop.Step();
			Assert.False(s_input.CheckLeftStick(InputDeviceManager.Joystick.InputUp));
		}

		[Fact]
		public void GameTimeMapsToTheClockOfItsTimeZone()
		{
			// Noon runs 8:00 to 16:00 over its first 80 game seconds.
			s_save.gameTime = 40f;
			Assert.Equal(WTimeZone.Noon, s_game.GetWTimeZone());
			Assert.Equal(new TimeSpan(12, 0, 0), s_game.GetWTimeSpan());
		}

		[Fact]
		public void CommonMaths()
		{
			int min = int.MaxValue, max = int.MinValue;
			for (int i = 0; i < 1000; i++)
			{
				int value = Common.RandomRange(1, 3);
				min = Math.Min(min, value);
				max = Math.Max(max, value);
			}
			// Over 1000 draws both ends turn up, so RandomRange(1, 3) includes its upper bound 3.
			Assert.Equal((1, 3), (min, max));
			// Only index 2 has a nonzero weight, so it is the index returned.
			Assert.Equal(2, Common.RandomChoose(new float[] { 0f, 0f, 5f }));
			// 270 lies above 180, so it maps to 270 - 360 = -90.
			Assert.Equal(-90f, Common.Get180Angle(270f));
			Assert.Equal(new[] { "FLAG_0001", "FLAG_0002" }, Common.DelimiterToArray("FLAG_0001, FLAG_0002"));
		}
	}
}
