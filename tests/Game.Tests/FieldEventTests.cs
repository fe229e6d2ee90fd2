using System.Linq;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Jobs 5 and 6: the party moved by input on the field, and a Lua event run by EventManager and
	// EventController.
	public class FieldEventTests
	{
		// A fresh title (the field's managers emptied, the master data loaded) and a new game's save.
		static void NewGame()
		{
			Assert.NotNull(GameBoot.Title());
			if (SaveDataManager.instance.playerParameterList.Count == 0)
			{
				SaveDataManager.instance.Initialize();
			}
		}

		static int PossessionNumber(string itemId)
		{
			return ItemManager.instance.GetItemList(ItemCommon.GetCategory(itemId)).Where(item => item.itemId == itemId).Sum(item => item.possessionNumber);
		}

		[Fact]
		public void LuaEventShowsATalkLineAndGivesThePresentOnlyWhileItsFlagIsSet()
		{
			NewGame();
			foreach (int flag in new[] { 0, 1 })
			{
				SaveDataManager.instance.SetEventValue("EVT_0100", flag);
				int before = PossessionNumber("ITM_CNS_0001");
				EventManager.instance.Run("field_event_test");
				Assert.True(GameBoot.StepUntil(() => UiManager.instance.uiTalkWindow.showing));
				Assert.Equal(MasterDataManager.instance.GetConversationText("CNV_0105_01"), EventManager.instance.TalkTextList.Last().m_text);
				// Closed once its line has been typed out, as the decide button then closes it.
				UiTalkWindow talk = UiManager.instance.uiTalkWindow;
				Assert.True(GameBoot.StepUntil(() => talk.isEndMessage && !talk.playingWindowAnim));
				talk.Close();
				Assert.True(GameBoot.StepUntil(() => !EventManager.instance.isRunning));
				Assert.Equal(before + 2 * flag, PossessionNumber("ITM_CNS_0001"));
			}
		}

		[Fact]
		public void InputMovesThePartysControlCharacterOnTheField()
		{
			NewGame();
			FieldPartyManager party = FieldPartyManager.instance;
			party.StartCoroutine(party.Create("CP_0001"));
			Assert.True(GameBoot.StepUntil(() => party.controlCharacter != null));
			FieldCharacter character = party.controlCharacter;
			MainSceneStateField field = new MainSceneStateField(false, false);
			GameStateManager.instance.Add(field);
			GameManager.instance.Notify(Notification.FadeIn);
			Vector3 start = character.transform.position;

			Input.SetKey(KeyCode.W, true);
			PlayerLoop.Step(30);
			Assert.True(character.isRunning);
			Input.SetKey(KeyCode.W, false);
			PlayerLoop.Step();

			Assert.InRange(Vector3.Distance(start, character.transform.position), 1.5f, 2.5f);
			Assert.True(character.isIdle);
			GameStateManager.instance.Delete(field);
			party.DeleteAll();
		}
	}
}
