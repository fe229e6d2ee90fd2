using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Keys pressed as a player presses them, for the camp, records and generate tests.
	static class Player
	{
		// One press, then frames enough for the windows' animations to end.
		public static void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			PlayerLoop.Step();
			Input.SetKey(key, false);
			PlayerLoop.Step(5);
		}
	}

	// Job 8: the camp menu, opened on the field of a new game as the player opens it.
	public class CampTests
	{
		// A new game with those members waiting beside the party, and its camp opened on the field.
		internal static UiCampMenuWindow OpenCamp(params string[] reserves)
		{
			GameBoot.NewGame("1");
			foreach (string reserve in reserves)
			{
				SaveDataManager.instance.GetPlayerParameter(reserve).isPartyIn = true;
			}
			// The field takes the camp key once the map has faded in.
			Assert.True(GameBoot.StepUntil(() =>
			{
				Player.Press(KeyCode.J);
				return GameStateManager.instance.GetActiveState() == MainSceneState.STATE_CAMP;
			}, 50));
			UiCampMenuWindow camp = UiManager.instance.uiCampMenuWindow;
			GameBoot.Open(camp.uiCampMenuWindowTop);
			Assert.True(GameBoot.StepUntil(() => !camp.isPlayingChildAnimation));
			return camp;
		}

		// Opens the menu of the top's button at that index and waits for it to settle.
		static void OpenMenu(UiCampMenuWindow camp, int button, UiBaseWindow menu)
		{
			GameBoot.Click(camp, "m_uiCampMenuWindowTop/m_menus" + button + "/m_btn");
			Assert.True(GameBoot.StepUntil(() => menu.showing && !camp.isPlayingChildAnimation));
		}

		// Cross until the camp closes and play goes back to the field.
		internal static void CloseCamp()
		{
			Assert.True(GameBoot.StepUntil(() =>
			{
				Player.Press(KeyCode.K);
				return GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD;
			}, 20));
		}

		[Fact]
		public void AnItemUsedFromTheCampHealsTheChosenMember()
		{
			UiCampMenuWindow camp = OpenCamp();
			Item potion = ItemManager.instance.GetItem("ITM_CNS_0001");
			int potions = potion.possessionNumber;
			PlayerParameter hero = SaveDataManager.instance.GetPlayerParameter("CP_0001");
			hero.nowHitPoint = 1;

			OpenMenu(camp, 1, camp.uiCampMenuWindowItem);
			Player.Press(KeyCode.Space);
			Assert.True(camp.IsOpenCharacterInformation());
			Player.Press(KeyCode.Space);
			Assert.True(hero.nowHitPoint > 1);
			Assert.Equal(potions - 1, potion.possessionNumber);
			CloseCamp();
		}

		[Fact]
		public void AMemberSwappedForAReserveOneWalksWithThePartyOnceTheCampCloses()
		{
			UiCampMenuWindow camp = OpenCamp("CP_0003");
			UiCampMenuWindowParty party = camp.uiCampMenuWindowParty;
			OpenMenu(camp, 4, party);

			GameBoot.Click(party, "m_transPartyCharacter/CP_0002/m_button");
			GameBoot.Click(party, "m_transSubCharacter/CP_0003/m_button");
			CloseCamp();

			FieldPartyManager field = FieldPartyManager.instance;
			Assert.True(GameBoot.StepUntil(() => field.creatingCount == 0));
			Assert.Equal(new[] { "CP_0001", "CP_0003" }, field.characterList.ConvertAll(character => character.GetParameter<PlayerParameter>().characterId));
		}

		// The sound tab's gauge sets the saved volume and the sound's; the defaults button puts it back.
		[Fact]
		public void TheSoundGaugeSetsTheVolumeAndTheDefaultsPutItBack()
		{
			UiCampMenuWindow camp = OpenCamp();
			OpenMenu(camp, 7, camp.uiCampMenuWindowConfig);
			Player.Press(KeyCode.U);
			SaveDataManager save = SaveDataManager.instance;
			float volume = save.GetBgmVolume();

			Player.Press(KeyCode.A);
			Assert.Equal(volume - 0.01f, save.GetBgmVolume(), 0.0001f);
			Assert.Equal(save.GetBgmVolume(), SoundManager.instance.volumeBgm);
			Player.Press(KeyCode.J);
			Assert.Equal(new SaveDataManager.Config().m_bgmVolume, save.GetBgmVolume());
			Assert.Equal(save.GetBgmVolume(), SoundManager.instance.volumeBgm);
			CloseCamp();
		}

		// What the equipment menu's lists rest on: a guard raises its wearer's defence, and a weapon
		// fits only the character it is made for.
		[Fact]
		public void AGuardRaisesTheDefenceAndAWeaponFitsOnlyItsOwner()
		{
			GameBoot.NewGame("1");
			SaveDataManager save = SaveDataManager.instance;
			PlayerParameter guy = save.GetPlayerParameter("CP_0003");
			int defence = guy.physicalDefence;
			Item guard = ItemManager.instance.AddItem("ITM_GRD_0001");
			Item sword = save.GetPlayerParameter("CP_0001").GetEquipmentItem(EquipmentIndex.Weapon);

			guy.SetEquipmentItem(guard);
			guy.SetEquipmentItem(sword);

			Assert.Equal(guard, guy.GetEquipmentItem(EquipmentIndex.GuardMin));
			Assert.True(guy.physicalDefence > defence);
			Assert.Null(guy.GetEquipmentItem(EquipmentIndex.Weapon));
			Assert.Equal("CP_0001", sword.characterId);
		}
	}
}
