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
		[Fact]
		public void TheRecordsRateWhatWasFoundAndTurnToTheCharactersThenBackToTheCamp()
		{
			UiCampMenuWindow camp = CampTests.OpenCamp();
			ItemManager.instance.AddItem("ITM_STR_0001");
			GameBoot.Click(camp, "m_uiCampMenuWindowTop/m_menus6/m_btn");
			UiManager ui = UiManager.instance;
			Assert.True(GameBoot.StepUntil(() => ui.uiRecordWindow != null && ui.uiRecordWindow.showing && !ui.uiRecordWindow.playingAnimation));
			UiRecordWindow records = ui.uiRecordWindow;
			PlayerLoop.Step(5);

			Assert.Equal(UiRecordWindow.State.Top, records.state);
			Assert.Equal("ITM_CNS_0001", Assert.Single(records.consumptionInfoList).m_id);
			// Two of the ten items of the tables were found.
			Assert.StartsWith("20", records.transform.Find("m_rates3/m_txtRate").GetComponent<Text>().text);
			Player.Press(KeyCode.I);
			Assert.True(GameBoot.StepUntil(() => records.state == UiRecordWindow.State.CharacterTop));
			Player.Press(KeyCode.K);
			Assert.True(GameBoot.StepUntil(() => camp.uiCampMenuWindowTop.showing && !camp.isPlayingChildAnimation));
			CampTests.CloseCamp();
		}
	}
}
