using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// What the camp, records and generate tests share: a new game's data on the booted world, and
	// keys pressed as a player presses them.
	static class Player
	{
		public static void NewGame()
		{
			Assert.NotNull(GameBoot.root);
			MasterDataManager master = MasterDataManager.instance;
			if (!MasterDataManager.isInitialized)
			{
				master.StartCoroutine(master.Initialize());
				Assert.True(GameBoot.StepUntil(() => MasterDataManager.isInitialized));
			}
			SaveDataManager.instance.Initialize();
		}

		// One press, then frames enough for the windows' animations to end.
		public static void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			PlayerLoop.Step();
			Input.SetKey(key, false);
			PlayerLoop.Step(5);
		}
	}
}
