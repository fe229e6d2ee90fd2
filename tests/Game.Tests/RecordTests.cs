using Garveto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Job 13: the records, opened from the camp's top menu on the play log and the rates of what
	// was found; a category at a time, and Cross back to the camp.
	public class RecordTests
	{
		static UiRecordWindow OpenRecords(UiCampMenuWindow camp)
		{
			GameBoot.Click(camp, "m_uiCampMenuWindowTop/m_menus6/m_btn");
			UiManager ui = UiManager.instance;
			Assert.True(GameBoot.StepUntil(() => ui.uiRecordWindow != null && ui.uiRecordWindow.showing && !ui.uiRecordWindow.playingAnimation));
			PlayerLoop.Step(5);
			return ui.uiRecordWindow;
		}

		// R1 turns the tabs one by one, each opening on its own list (the characters' lists named
		// from the menu texts), and back round to the play log; Cross then goes back to the camp,
		// which closes.
		[Fact]
		public void EveryTabOfTheRecordsIsReachedAndCrossGoesBackToTheCamp()
		{
			UiCampMenuWindow camp = CampTests.OpenCamp();
			UiRecordWindow records = OpenRecords(camp);
			Assert.Equal(UiRecordWindow.State.Top, records.state);

			UiRecordWindow.State[] tabs =
			{
				UiRecordWindow.State.CharacterTop, UiRecordWindow.State.Machinery, UiRecordWindow.State.EnemyTop,
				UiRecordWindow.State.ItemTop, UiRecordWindow.State.SpritniteTop, UiRecordWindow.State.LocationTop,
				UiRecordWindow.State.MemoryTop, UiRecordWindow.State.StoryTop, UiRecordWindow.State.Top,
			};
			foreach (UiRecordWindow.State tab in tabs)
			{
				Player.Press(KeyCode.I);
				Assert.True(GameBoot.StepUntil(() => records.state == tab && !records.playingAnimation), tab.ToString());
				if (tab == UiRecordWindow.State.CharacterTop)
				{
					Assert.Equal("Main Characters", records.transform.Find("m_uiRecordListWindow/Scroll/Viewport/Content/0/m_txt").GetComponent<Text>().text);
				}
			}
			Player.Press(KeyCode.K);
			Assert.True(GameBoot.StepUntil(() => camp.uiCampMenuWindowTop.showing && !camp.isPlayingChildAnimation));
			CampTests.CloseCamp();
		}

		// The rates on the play log count what was found of the tables' items.
		[Fact]
		public void TheRecordsRateTheItemsFound()
		{
			UiCampMenuWindow camp = CampTests.OpenCamp();
			ItemManager.instance.AddItem("ITM_STR_0001");
			UiRecordWindow records = OpenRecords(camp);

			Assert.Equal("ITM_CNS_0001", Assert.Single(records.consumptionInfoList).m_id);
			// Two of the eleven items of the tables were found.
			Assert.StartsWith("18", records.transform.Find("m_rates3/m_txtRate").GetComponent<Text>().text);
			Player.Press(KeyCode.K);
			Assert.True(GameBoot.StepUntil(() => camp.uiCampMenuWindowTop.showing && !camp.isPlayingChildAnimation));
			CampTests.CloseCamp();
		}
	}
}
