using System.IO;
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
			return EnterCamp();
		}

		// Opens the camp on the field with its key, as the player does.
		internal static UiCampMenuWindow EnterCamp()
		{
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
		internal static void OpenMenu(UiCampMenuWindow camp, int button, UiBaseWindow menu)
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

		// Two plates are had after the potions (by the game's own add, as a present gives them), the
		// later id first and a second of play apart; the item list sorted by id, then by when each
		// was had, shows them in that order, and the potion, still chosen, heals.
		[Fact]
		public void AnItemUsedFromTheCampHealsTheChosenMemberAndTheListSortsByWhenEachWasHad()
		{
			GameBoot.NewGame("1");
			SaveDataManager save = SaveDataManager.instance;
			ItemManager.instance.AddItem("ITM_CNS_0239");
			long had = save.playTime;
			Assert.True(GameBoot.StepUntil(() => save.playTime > had));
			ItemManager.instance.AddItem("ITM_CNS_0205");
			UiCampMenuWindow camp = EnterCamp();
			Assert.Equal("First Village", camp.transform.Find("m_uiOtherInformation/m_uiCampLocationName/m_txtLocation").GetComponent<UnityEngine.UI.Text>().text);
			Item potion = ItemManager.instance.GetItem("ITM_CNS_0001");
			int potions = potion.possessionNumber;
			PlayerParameter hero = SaveDataManager.instance.GetPlayerParameter("CP_0001");
			hero.nowHitPoint = 1;

			OpenMenu(camp, 1, camp.uiCampMenuWindowItem);
			Transform content = camp.transform.Find("m_uiCampMenuWindowItem/Scroll/Viewport/Content");
			foreach ((int sort, string[] names) in new[] { (0, new[] { "Potion", "Pradrio Plate", "Teradrio Plate" }), (2, new[] { "Potion", "Teradrio Plate", "Pradrio Plate" }) })
			{
				GameBoot.Click(camp, "m_uiCampMenuWindowItem/m_btnSort");
				GameBoot.Click(camp, "m_uiCampMenuWindowItem/m_uiSortSelectWindow/m_btnSorts" + sort);
				Assert.Equal(names, System.Array.ConvertAll(new[] { 0, 1, 2 }, i => BattleTests.Text(BattleTests.Row(content, i), "m_objects0/m_txtName")));
			}
			Player.Press(KeyCode.Space);
			Assert.True(camp.IsOpenCharacterInformation());
			Player.Press(KeyCode.Space);
			Assert.True(hero.nowHitPoint > 1);
			Assert.Equal(potions - 1, potion.possessionNumber);
			CloseCamp();
		}

		// A member waiting beside the party makes three, more than the two cards that pick whom an
		// item is used on; up on the first card wraps to the last card shown, whose member the potion
		// heals.
		[Fact]
		public void UpOnTheFirstCardForAnItemWrapsToTheLastCardShownWhenTheMembersOutnumberTheCards()
		{
			UiCampMenuWindow camp = OpenCamp("CP_0003");
			PlayerParameter hero = SaveDataManager.instance.GetPlayerParameter("CP_0001");
			PlayerParameter second = SaveDataManager.instance.GetPlayerParameter("CP_0002");
			hero.nowHitPoint = 1;
			second.nowHitPoint = 1;
			OpenMenu(camp, 1, camp.uiCampMenuWindowItem);

			Player.Press(KeyCode.Space);
			Assert.True(camp.IsOpenCharacterInformation());
			Player.Press(KeyCode.W);
			Player.Press(KeyCode.Space);
			Assert.True(second.nowHitPoint > 1);
			Assert.Equal(1, hero.nowHitPoint);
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

		// In a new game's party, the party menu's remove button, then a member, sends it to the
		// reserve and the field party walks without it; an add button, then the member, brings it
		// back; two party members tapped in turn swap places; a member tapped before either button
		// moves the same way. The party never empties and nothing throws.
		[Fact]
		public void TheRemoveAndAddButtonsMoveAMemberAndTwoPartyMembersSwapPlaces()
		{
			UiCampMenuWindow camp = OpenCamp();
			UiCampMenuWindowParty party = camp.uiCampMenuWindowParty;
			TextWriter error = System.Console.Error;
			StringWriter log = new StringWriter();
			System.Console.SetError(log);
			try
			{
				OpenMenu(camp, 4, party);
				GameBoot.Click(party, "m_transPartyCharacter/RemoveParty/m_btnRemoveParty");
				GameBoot.Click(party, "m_transPartyCharacter/CP_0002/m_button");
				Assert.Equal(new[] { "CP_0001" }, camp.partyCharacterList.ConvertAll(member => member.characterId));
				Assert.Equal(new[] { "CP_0002" }, camp.subCharacterList.ConvertAll(member => member.characterId));
				CloseCamp();
				FieldPartyManager field = FieldPartyManager.instance;
				Assert.True(GameBoot.StepUntil(() => field.creatingCount == 0));
				Assert.Equal(new[] { "CP_0001" }, field.characterList.ConvertAll(character => character.GetUniqueId()));

				EnterCamp();
				OpenMenu(camp, 4, party);
				GameBoot.Click(party, "m_transPartyCharacter/AddParty0/m_btnAddParty0");
				GameBoot.Click(party, "m_transSubCharacter/CP_0002/m_button");
				Assert.Equal(new[] { "CP_0001", "CP_0002" }, camp.partyCharacterList.ConvertAll(member => member.characterId));
				GameBoot.Click(party, "m_transPartyCharacter/CP_0002/m_button");
				GameBoot.Click(party, "m_transPartyCharacter/CP_0001/m_button");
				Assert.Equal(new[] { "CP_0002", "CP_0001" }, camp.partyCharacterList.ConvertAll(member => member.characterId));
				Assert.Empty(camp.subCharacterList);
				// A member tapped first, then the remove button, leaves; tapped in the reserve, then an
				// add button, comes back.
				GameBoot.Click(party, "m_transPartyCharacter/CP_0001/m_button");
				GameBoot.Click(party, "m_transPartyCharacter/RemoveParty/m_btnRemoveParty");
				Assert.Equal(new[] { "CP_0001" }, camp.subCharacterList.ConvertAll(member => member.characterId));
				GameBoot.Click(party, "m_transSubCharacter/CP_0001/m_button");
				GameBoot.Click(party, "m_transPartyCharacter/AddParty0/m_btnAddParty0");
				Assert.Equal(new[] { "CP_0002", "CP_0001" }, camp.partyCharacterList.ConvertAll(member => member.characterId));
				CloseCamp();
			}
			finally
			{
				System.Console.SetError(error);
			}
			Assert.DoesNotContain("Exception", log.ToString());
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

		// The equipment menu: the weapon row opens the list of weapons, and the one chosen there is
		// equipped.
		[Fact]
		public void AWeaponEquippedInTheCampRaisesTheMembersAttack()
		{
			UiCampMenuWindow camp = OpenCamp();
			PlayerParameter hero = SaveDataManager.instance.GetPlayerParameter("CP_0001");
			Item sword = ItemManager.instance.AddItem("ITM_WPN_0003");
			int attack = hero.physicalAttack;
			UiCampMenuWindowEquipment equipment = camp.uiCampMenuWindowEquipment;
			OpenMenu(camp, 3, equipment);

			Player.Press(KeyCode.Space);
			Player.Press(KeyCode.Space);
			Player.Press(KeyCode.S);
			Player.Press(KeyCode.Space);
			Assert.Equal(sword, hero.GetEquipmentItem(EquipmentIndex.Weapon));
			Assert.True(hero.physicalAttack > attack);
			CloseCamp();
		}

		// The skills menu opens on the first member's skills (the guard its stone gives, and the team-up
		// its machine gives with a partner in the party) and goes back; the status
		// menu's rename asks which name (the member's or the machine's) and takes the new one.
		[Fact]
		public void TheSkillsMenuListsTheSkillsAndAMemberIsRenamedFromTheStatusMenu()
		{
			UiCampMenuWindow camp = OpenCamp();
			UiCampMenuWindowSkill skills = camp.uiCampMenuWindowSkill;
			OpenMenu(camp, 2, skills);
			Assert.Equal(new[] { "SKL_P01_010", "SKL_P01_020" }, skills.itemSkillList.ConvertAll(skill => skill.m_skillId));
			Player.Press(KeyCode.K);
			Assert.True(GameBoot.StepUntil(() => !skills.showing && !camp.isPlayingChildAnimation));
			UiCampMenuWindowStatus status = camp.uiCampMenuWindowStatus;
			OpenMenu(camp, 0, status);

			Player.Press(KeyCode.H);
			Assert.True(status.transform.Find("m_uiChangeNameSelectWindow").gameObject.activeSelf);
			Player.Press(KeyCode.Space);
			GameBoot.EnterName("Aldo");
			Assert.Equal("Aldo", SaveDataManager.instance.GetPlayerParameter("CP_0001").name);
			CloseCamp();
		}

		// The tips list the unlocked tips in their order and show the chosen one; the key config
		// opens from the config menu and its OK closes it.
		[Fact]
		public void TheTipsAndTheKeyConfigOpenAndClose()
		{
			UiCampMenuWindow camp = OpenCamp();
			UiCampMenuWindowTips tips = camp.uiCampMenuWindowTips;
			Player.Press(KeyCode.I);
			Assert.True(GameBoot.StepUntil(() => tips.showing && !camp.isPlayingChildAnimation));
			Assert.Equal(new[] { "TIPS_0001", "TIPS_0002" }, tips.tipsIdList.ConvertAll(tip => tip.m_tipsId));
			Player.Press(KeyCode.S);
			Assert.Equal(MasterDataManager.instance.GetUniqueTextDescription("TIPS_0002"), tips.commentary.text);
			Assert.True(SaveDataManager.instance.IsTipsBrowsed("TIPS_0001"));
			Player.Press(KeyCode.K);
			Assert.True(GameBoot.StepUntil(() => !tips.showing && camp.uiCampMenuWindowTop.showing));

			OpenMenu(camp, 7, camp.uiCampMenuWindowConfig);
			Player.Press(KeyCode.H);
			UiManager ui = UiManager.instance;
			Assert.True(GameBoot.StepUntil(() => ui.uiKeyConfigWindow != null && ui.uiKeyConfigWindow.showing));
			GameBoot.Click(ui.uiKeyConfigWindow, "m_configOkBtn");
			Assert.False(ui.uiKeyConfigWindow.showing);
			CloseCamp();
		}

		// What the equipment menu's lists rest on: the weapon list offers a member only the weapons
		// made for them, and a guard chosen from the guard list raises the wearer's defence.
		[Fact]
		public void TheWeaponListOffersOnlyTheMembersOwnAndAGuardRaisesTheDefence()
		{
			UiCampMenuWindow camp = OpenCamp("CP_0004");
			PlayerParameter member = SaveDataManager.instance.GetPlayerParameter("CP_0004");
			int defence = member.physicalDefence;
			Item guard = ItemManager.instance.AddItem("ITM_GRD_0001");
			ItemManager.instance.AddItem("ITM_WPN_0003");
			UiCampMenuWindowEquipment equipment = camp.uiCampMenuWindowEquipment;
			OpenMenu(camp, 3, equipment);
			Player.Press(KeyCode.I);
			Player.Press(KeyCode.I);
			Assert.Equal(member, equipment.playerParameter);

			Player.Press(KeyCode.Space);
			Player.Press(KeyCode.Space);
			UiCampMenuWindowEquipmentItemList list = equipment.transform.Find("m_uiCampMenuWindowEquipmentItemList").GetComponent<UiCampMenuWindowEquipmentItemList>();
			Assert.True(list.showing);
			Assert.Empty(list.itemList);
			Player.Press(KeyCode.K);
			Player.Press(KeyCode.W);
			Player.Press(KeyCode.Space);
			Assert.Equal(guard, Assert.Single(list.itemList));
			Player.Press(KeyCode.Space);

			Assert.Equal(guard, member.GetEquipmentItem(EquipmentIndex.GuardMin));
			Assert.True(member.physicalDefence > defence);
			CloseCamp();
		}
	}
}
