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
		internal static UiRecordWindow OpenRecords(UiCampMenuWindow camp)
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

		// Down walks the list from its first row to its last, each row showing its own entry as
		// the scroll brings it in.
		static void SeeEveryRow(UiBaseWindow list, int count, System.Func<int, string> entry)
		{
			for (int row = 0; row < count; row++)
			{
				var item = (UiInfiniteScrollItemBase)list.selectingUi.m_parentScrollItem;
				Assert.Equal(row, item.index);
				Assert.Equal(entry(row), item.transform.Find("m_txt").GetComponent<Text>().text);
				Player.Press(KeyCode.S);
			}
		}

		// R1 turns the tabs, each reached in turn.
		static void TurnTabs(UiRecordWindow records, params UiRecordWindow.State[] tabs)
		{
			foreach (UiRecordWindow.State tab in tabs)
			{
				Player.Press(KeyCode.I);
				Assert.True(GameBoot.StepUntil(() => records.state == tab && !records.playingAnimation), tab.ToString());
			}
		}

		// The characters' tab lists its main characters, the enemy and item tabs their categories,
		// every row shown as the cursor goes down.
		[Fact]
		public void TheMainCharactersAndTheEnemyAndItemTabsListEveryRow()
		{
			UiCampMenuWindow camp = CampTests.OpenCamp();
			UiRecordWindow records = OpenRecords(camp);
			Player.Press(KeyCode.I);
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => records.state == UiRecordWindow.State.CharacterMain && !records.playingAnimation));
			UiRecordWindowCharacter characters = records.transform.Find("m_uiRecordWindowCharacter").GetComponent<UiRecordWindowCharacter>();
			SeeEveryRow(characters, characters.infoList.Count, row => UiCommon.GetPlayerNameText(characters.infoList[row].m_id));
			Player.Press(KeyCode.K);

			UiRecordListWindow list = records.transform.Find("m_uiRecordListWindow").GetComponent<UiRecordListWindow>();
			TurnTabs(records, UiRecordWindow.State.Machinery, UiRecordWindow.State.EnemyTop, UiRecordWindow.State.ItemTop);
			SeeEveryRow(list, records.textIdList.Count, row => MasterDataManager.instance.GetStaticTextData(records.textIdList[row]));
			Player.Press(KeyCode.U);
			Assert.True(GameBoot.StepUntil(() => records.state == UiRecordWindow.State.EnemyTop && !records.playingAnimation));
			SeeEveryRow(list, records.textIdList.Count, row => MasterDataManager.instance.GetStaticTextData(records.textIdList[row]));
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

		// The number on the play log's row of that statistic, scrolled to by the down key.
		internal static string PlayLog(UiRecordWindow records, UiRecordWindow.PlayLogItem item)
		{
			Transform row = null;
			Assert.True(GameBoot.StepUntil(() =>
			{
				row = BattleTests.Row(records.transform.Find("Scroll/Viewport/Content"), (int)item);
				if (row == null)
				{
					Player.Press(KeyCode.S);
				}
				return row != null;
			}, 60), item.ToString());
			return BattleTests.Text(row, "m_txtNum");
		}

		// A battle won from a new game counts in the records: the play log shows the battle and the
		// experience and money that its result window gave, the enemy list counts its enemy as met
		// and its page names the drop had, and each member's attack line, heard in the battle, is
		// listed on the member's voice page and plays from it. The records count from story progress
		// 110000 on, which no shipped flow reaches yet, so the test sets it.
		[Fact]
		public void AWonBattleCountsInThePlayLogAndItsEnemyItsDropAndTheVoicesHeard()
		{
			FieldTests.NewGameLeader();
			SaveDataManager.instance.scenarioProgress = 110000;
			BattleTests.FightForTheTablesRewards(BattleTests.WalkInto("ENP_0105_02"), BattleTests.TapAttack);
			// The story releases the enemy's second drop after the battle (the test sets its flag).
			SaveDataManager.instance.SetEventValue("FLAG_0901", 1);
			UiBattleResultWindow result = UiManager.instance.uiBattleResultWindow;
			UiRecordWindow records = OpenRecords(CampTests.EnterCamp());
			Assert.Equal(BattleTests.Text(result, "Exp"), PlayLog(records, UiRecordWindow.PlayLogItem.Experience));
			Assert.Equal(BattleTests.Text(result, "Money"), PlayLog(records, UiRecordWindow.PlayLogItem.Money));
			Assert.Equal("1", PlayLog(records, UiRecordWindow.PlayLogItem.Battle));
			// The enemy is one of the tables' two. Its category on the enemy tab lists it by its name,
			// first, as only met enemies are listed.
			Assert.StartsWith("50", BattleTests.Text(records, "m_rates2/m_txtRate"));
			TurnTabs(records, UiRecordWindow.State.CharacterTop, UiRecordWindow.State.Machinery, UiRecordWindow.State.EnemyTop);
			int category = System.Array.IndexOf(records.enemyCategoryArray, (ExcelDefine.EnemyCategory)MasterDataManager.instance.GetEnemyData("EN_0002").m_category);
			SeeEveryRow(records.transform.Find("m_uiRecordListWindow").GetComponent<UiRecordListWindow>(), category, row => MasterDataManager.instance.GetStaticTextData(records.textIdList[row]));
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => records.state == UiRecordWindow.State.Enemy && !records.playingAnimation));
			SeeEveryRow(records.transform.Find("m_uiRecordWindowCharacter").GetComponent<UiRecordWindowCharacter>(), 1, row => MasterDataManager.instance.GetUniqueTextName("EN_0002"));
			Assert.Equal(MasterDataManager.instance.GetUniqueTextName("ITM_CNS_0001"), BattleTests.Text(records, "m_uiRecordWindowCharacter/m_dropItemNames0"));
			// The second, released but not had, stays unnamed, without the lock of a drop not yet released.
			Assert.Equal("???", BattleTests.Text(records, "m_uiRecordWindowCharacter/m_dropItemNames1"));
			Assert.False(records.transform.Find("m_uiRecordWindowCharacter/m_dropItemKeyIcons1").gameObject.activeSelf);

			// Back to the characters' tab, the main characters' list opens on the leader, whose
			// voice page (Square) lists the attack line heard, which the decide key plays.
			Player.Press(KeyCode.K);
			Player.Press(KeyCode.U);
			Player.Press(KeyCode.U);
			Assert.True(GameBoot.StepUntil(() => records.state == UiRecordWindow.State.CharacterTop && !records.playingAnimation));
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => records.state == UiRecordWindow.State.CharacterMain && !records.playingAnimation));
			Player.Press(KeyCode.H);
			Transform voices = records.transform.Find("m_uiRecordWindowCharacter/m_uiRecordWindowVoice/Scroll/Viewport/Content");
			Assert.Equal("Attack 1", BattleTests.Text(BattleTests.Row(voices), "m_txt"));
			Assert.Null(BattleTests.Row(voices, 1));
			Input.SetKey(KeyCode.Space, true);
			Assert.True(GameBoot.StepUntil(() => SoundTests.Playing(cue => cue.cueSheet == "CP_0001" && cue.cueName == "CP_0001_002") != null, 5));
			Input.SetKey(KeyCode.Space, false);
		}
	}
}
