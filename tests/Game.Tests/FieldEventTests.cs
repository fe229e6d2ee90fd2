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
