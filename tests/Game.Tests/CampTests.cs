using System.Collections.Generic;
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

	// Job 8: the camp menu, opened over the field as MainSceneStateCamp opens it.
	public class CampTests
	{
		static UiCampMenuWindow OpenCamp(UiCampMenuWindow.Menu menu)
		{
			SaveDataManager save = OutsideTests.BootWithMasterData();
			FieldPartyManager party = FieldPartyManager.instance;
			party.StartCoroutine(party.Organization(new List<string> { "CP_0001", "CP_0002" }));
			Assert.True(GameBoot.StepUntil(() => party.creatingCount == 0));
			SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateCamp(menu));
			UiCampMenuWindow camp = UiManager.instance.uiCampMenuWindow;
			Assert.True(GameBoot.StepUntil(() => camp.showing && !camp.isPlayingChildAnimation));
			return camp;
		}

		[Fact]
		public void AnItemUsedFromTheCampHealsTheChosenMember()
		{
			UiCampMenuWindow camp = OpenCamp(UiCampMenuWindow.Menu.Item);
			Item potion = ItemManager.instance.GetItem("ITM_CNS_0001");
			int potions = potion.possessionNumber;
			PlayerParameter hero = SaveDataManager.instance.GetPlayerParameter("CP_0001");
			hero.nowHitPoint = 1;

			Player.Press(KeyCode.Space);
			Assert.True(camp.IsOpenCharacterInformation());
			Player.Press(KeyCode.Space);
			Assert.True(hero.nowHitPoint > 1);
			Assert.Equal(potions - 1, potion.possessionNumber);
		}
	}
}
