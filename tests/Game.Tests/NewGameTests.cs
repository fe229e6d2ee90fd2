using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 4: a new game from the title.
	public class NewGameTests
	{
		// The difficulty and the first character's name are chosen; money, items and party come from
		// the initialize tables and the first row of the game flow, and the game goes to its first map.
		[Fact]
		public void NewGameTakesTheChosenDifficultyAndNameAndSetsThePartyFromTheTables()
		{
			GameBoot.NewGame("2");

			SaveDataManager save = SaveDataManager.instance;
			Assert.Equal(Difficulty.Hard, save.GetConfig().m_difficulty);
			Assert.Equal(0f, save.GetVoiceVolume());
			Assert.Equal(100010, save.scenarioProgress);
			Assert.Equal(500, save.money);
			Assert.Equal(3, save.GetItem("ITM_CNS_0001").possessionNumber);
			Assert.Equal(new[] { true, true, false }, save.playerParameterList.GetRange(0, 3).ConvertAll(p => p.isPartyIn));
			Assert.Equal(1, save.playerParameterList[1].characterIndex);

			UiManager.instance.InputCharacterName("CP_0001");
			GameBoot.EnterName("Aldo");
			Assert.Equal("Aldo", save.GetPlayerParameter("CP_0001").name);
		}
	}
}
