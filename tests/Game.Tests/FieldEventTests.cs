using System.Collections.Generic;
using System.Linq;
using Garveto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Job 6: talk and Lua events run by EventManager and EventController, on the first map of a
	// new game.
	public class FieldEventTests
	{
		// A fresh title (the field's managers emptied, the master data loaded) and a new game's save,
		// with no flow left running by a field that was left (a map's entry check clears it).
		static void NewGame()
		{
			Assert.NotNull(GameBoot.Title());
			EventManager.instance.ClearRunnningGameFlow();
			if (SaveDataManager.instance.playerParameterList.Count == 0)
			{
				SaveDataManager.instance.Initialize();
			}
		}

		// Reads the open talk window on with the decide key alone, as the player does: a press
		// types the page out, the next goes on, and the one after the last page closes it.
		internal static void ReadOn(UiTalkWindow talk)
		{
			Assert.True(GameBoot.StepUntil(() => talk.showing && !talk.playingWindowAnim));
			Assert.True(GameBoot.StepUntil(() =>
			{
				Player.Press(KeyCode.Space);
				return talk.isInputedSkipLastPage;
			}, 10));
			Assert.True(GameBoot.StepUntil(() => !talk.showing));
		}

		static int PossessionNumber(string itemId)
		{
			return ItemManager.instance.GetItemList(ItemCommon.GetCategory(itemId)).Where(item => item.itemId == itemId).Sum(item => item.possessionNumber);
		}

		[Fact]
		public void LuaEventShowsATalkLineAndGivesThePresentOnlyWhileItsFlagIsSet()
		{
			FieldTests.NewGameLeader();
			foreach (int flag in new[] { 0, 1 })
			{
				SaveDataManager.instance.SetEventValue("EVT_0100", flag);
				int before = PossessionNumber("ITM_CNS_0001");
				EventManager.instance.Run("field_event_test");
				Assert.True(GameBoot.StepUntil(() => UiManager.instance.uiTalkWindow.showing));
				Assert.EndsWith(EventManager.instance.TalkTextList.Last().m_text, MasterDataManager.instance.GetConversationText("CNV_0105_01"));
				ReadOn(UiManager.instance.uiTalkWindow);
				Assert.True(GameBoot.StepUntil(() => !EventManager.instance.isRunning));
				Assert.Equal(before + 2 * flag, PossessionNumber("ITM_CNS_0001"));
			}
		}

		// The leader stands before the placed NPC (each faces south), facing it, and presses the action key.
		internal static void TalkTo(string placementId)
		{
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			leader.SetPosition(FieldNpcManager.instance.characterList.Find(npc => npc.GetUniqueId() == placementId).transform.position + new Vector3(0f, 0f, -1.2f));
			leader.transform.rotation = Quaternion.identity;
			PlayerLoop.Step();
			Input.SetKey(KeyCode.Space, true);
			PlayerLoop.Step();
			Input.SetKey(KeyCode.Space, false);
		}

		// The action key before the first map's NPC runs its conversation: its line in the talk
		// window, then the field again.
		[Fact]
		public void TheActionKeyBeforeAnNpcShowsItsConversation()
		{
			FieldTests.NewGameLeader();
			TalkTo("NPP_0105_01");
			Assert.True(GameBoot.StepUntil(() => UiManager.instance.uiTalkWindow.showing));
			Assert.EndsWith(EventManager.instance.TalkTextList.Last().m_text, MasterDataManager.instance.GetConversationText("CNV_0105_01"));
			ReadOn(UiManager.instance.uiTalkWindow);
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
		}

		// The line that the backlog shows in the talk window.
		static string BacklogLine(UiTalkWindow talk)
		{
			return talk.transform.Find("m_goBackLog/m_hyphenationBackLogText").GetComponent<Text>().text.Replace("\n", "");
		}

		// The NPC's talk runs over three lines. On the last, L1 opens the backlog on the line before
		// it, L1 again goes back to the first, R1 on to the second, and Cross back to the talk. The
		// last line offers a memory: Square held until its gauge fills takes it, its effect plays and
		// it is marked taken; the line, heard again, offers it no more.
		[Fact]
		public void TheTalksBacklogListsItsLinesAndItsMemoryIsTakenOnce()
		{
			FieldTests.NewGameLeader();
			UiTalkWindow talk = UiManager.instance.uiTalkWindow;
			GameStateManager states = GameStateManager.instance;
			List<string> lines = EventManager.instance.SplitMessage(MasterDataManager.instance.GetConversationText("CNV_0105_01"));
			foreach (bool offered in new[] { true, false })
			{
				TalkTo("NPP_0105_01");
				Assert.True(GameBoot.StepUntil(() => talk.showing && !talk.playingWindowAnim));
				Assert.True(GameBoot.StepUntil(() =>
				{
					Player.Press(KeyCode.Space);
					return talk.textIndex == lines.Count - 1;
				}, 10));
				Assert.Equal(offered, GameBoot.StepUntil(() => talk.isMemoryExtraction, 60));
				if (offered)
				{
					Player.Press(KeyCode.U);
					Assert.Equal(MainSceneState.STATE_BACKLOG, states.GetActiveState());
					Assert.Equal(lines[1], BacklogLine(talk));
					Player.Press(KeyCode.U);
					Assert.Equal(lines[0], BacklogLine(talk));
					Player.Press(KeyCode.I);
					Assert.Equal(lines[1], BacklogLine(talk));
					Player.Press(KeyCode.K);
					Assert.True(GameBoot.StepUntil(() => states.GetActiveState() == MainSceneState.STATE_EVENT && talk.isMemoryExtraction));

					Input.SetKey(KeyCode.H, true);
					Assert.True(GameBoot.StepUntil(() => states.GetActiveState() == MainSceneState.STATE_MEMORY_EXTRACTION, 120));
					Input.SetKey(KeyCode.H, false);
					Assert.True(SaveDataManager.instance.IsMemoryExtraction("MEX_0001"));
					Assert.True(GameBoot.StepUntil(() => states.GetActiveState() == MainSceneState.STATE_EVENT && !talk.isMemoryExtraction));
				}
				ReadOn(talk);
				Assert.True(GameBoot.StepUntil(() => states.GetActiveState() == MainSceneState.STATE_FIELD));
			}
		}

		// From a new game, the party runs into the first map's clearing, reads the event's word and
		// leaves the shop it opens, until the battle that the event's flow starts has begun.
		internal static BattleManager RunIntoTheClearing()
		{
			FieldCharacter leader = FieldTests.NewGameLeader();
			leader.SetPosition(-8f, 0f, -6f);
			MainCameraManager.instance.SetTarget(leader.transform, true);
			Input.SetKey(KeyCode.S, true);
			bool entered = GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_EVENT, 120);
			Input.SetKey(KeyCode.S, false);
			Assert.True(entered);
			// The word is the line of the chapter's scenario text.
			UiTalkWindow talk = UiManager.instance.uiTalkWindow;
			Assert.True(GameBoot.StepUntil(() => talk.showing && !talk.playingWindowAnim));
			Assert.Equal("Something seems to be going on in the clearing ahead.", talk.transform.Find("m_typewriterText").GetComponent<UiTypewriterText>().fullText);
			ReadOn(talk);

			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_SHOP && UiManager.instance.uiShopWindow != null && UiManager.instance.uiShopWindow.showing));
			Assert.Equal("SHP_G_0001", UiManager.instance.uiShopWindow.shopId);
			PlayerLoop.Step(70);
			GameBoot.Click(UiManager.instance.uiShopWindow, "m_uiShopWindowTop/m_btnClose");

			Assert.True(GameBoot.StepUntil(() => BattleManager.instance.nowState == BattleState.BattleActive));
			return BattleManager.instance;
		}

		// Running into the first map's clearing starts its flow's Lua event: a word, then the shop
		// it opens until the player leaves it; the flow's end lets CP_0003 join and CP_0002 leave,
		// the party order the script set puts CP_0003 at the head, and the flow that follows the
		// event starts the battle with the map's enemies once CP_0003 is made, so his attack lands in it.
		[Fact]
		public void AnEventOpensAShopChangesThePartyAndStartsABattle()
		{
			BattleManager battle = RunIntoTheClearing();
			Assert.Equal("ENP_0105_01", battle.encountGroupName);
			Assert.Equal(100020, SaveDataManager.instance.scenarioProgress);
			Assert.Equal(new[] { true, false, true }, SaveDataManager.instance.playerParameterList.GetRange(0, 3).ConvertAll(p => p.isPartyIn));
			Assert.True(GameBoot.StepUntil(() => FieldPartyManager.instance.characterList.ConvertAll(c => c.GetUniqueId()).SequenceEqual(new[] { "CP_0003", "CP_0001" })));
			Assert.Equal("CP_0003", FieldPartyManager.instance.controlCharacter.GetUniqueId());
			// Made inactive, the joined character still finds its model's animator.
			Assert.NotNull(FieldPartyManager.instance.controlCharacter.normalAnimCtrl);

			bool landed = false;
			BattleTests.FightForTheTablesRewards(battle, member =>
			{
				int hp = battle.battleCharaListEnemy.Sum(x => x.charaStatus.nowHitPoint);
				BattleTests.TapAttack(member);
				landed |= member.charaStatus.characterId == "CP_0003" && GameBoot.StepUntil(() => battle.battleCharaListEnemy.Sum(x => x.charaStatus.nowHitPoint) < hp);
			});
			Assert.True(landed);
			Assert.NotNull(GameBoot.Title());
		}

		// A flow starts on its own trigger and argument at its progress, while its start flags are
		// set, its invalid flags are not, and its counter has reached its start count.
		[Fact]
		public void AFlowStartsOnlyOnItsTriggerAtItsProgressWhileItsFlagsAndCounterAllow()
		{
			NewGame();
			SaveDataManager save = SaveDataManager.instance;
			EventManager events = EventManager.instance;
			save.scenarioProgress = 100010;
			MstGameFlowData.Param flow = events.GetGameFlowData("ECP_0105_01", ExcelDefine.EventTrigger.AreaIn);
			Assert.Equal("GF_100010_01", flow.m_id);
			Assert.Null(events.GetGameFlowData("ECP_0105_01", ExcelDefine.EventTrigger.FloorIn));
			Assert.Null(events.GetGameFlowData("ECP_0105_02", ExcelDefine.EventTrigger.AreaIn));
			save.scenarioProgress = 100020;
			Assert.Null(events.GetGameFlowData("ECP_0105_01", ExcelDefine.EventTrigger.AreaIn));
			Assert.Equal("ENP_0105_01", events.GetGameFlowData("GF_100010_01", ExcelDefine.EventTrigger.EventEnd).m_battleId);

			MstGameFlowData.Param flagged = events.CloneGameFlowDataParam(flow);
			flagged.m_startFlag = "EVT_0100";
			flagged.m_startInvalidFlag = "EVT_0101";
			flagged.m_referenceCounter = "EVT_1600";
			flagged.m_startCounter = 2;
			foreach ((int start, int invalid, int count, bool runs) in new[] { (1, 0, 2, true), (0, 0, 2, false), (1, 1, 2, false), (1, 0, 1, false) })
			{
				save.SetEventValue("EVT_0100", start);
				save.SetEventValue("EVT_0101", invalid);
				save.SetCount("EVT_1600", count);
				Assert.Equal(runs, events.IsEventRun(flagged));
			}
		}
	}
}
