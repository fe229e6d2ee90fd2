/*
 * Loads the master tables the way the boot does. It checks that lookups chain across tables, that
 * missing ids give null or empty results, and that texts follow the chosen language. Load steps
 * frames until the manager reports itself initialized.
 */
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MasterDataTests
	{
		// As BootInitialize creates the manager and LogoScene starts Initialize.
		static MasterDataManager Load()
		{
			Assert.NotNull(GameBoot.root);
			Assert.True(GameBoot.StepUntil(() => MasterDataManager.isInitialized));
			return MasterDataManager.instance;
		}

		[Fact]
		public void InitializeLoadsTheShippedTablesAndAnswersLookups()
		{
			MasterDataManager master = Load();

			// Placement row, then its enemy set, then the set's first enemy id, then the enemy
			// record: one assertion shows the three tables link up.
			MstEnemyPlacementData.Param encounter = master.GetEnemyPlacementData("ma_0105_01")[0];
			string enemyId = master.GetEnemySetData(encounter.m_enemySetId)[0].m_enemyId[0];
			Assert.NotNull(master.GetEnemyData(enemyId));
			// The map's placement collisions are activated before the encounter's move-range floor
			// is looked up.
			master.SetActivePlacementCollision("ma_0105_01");
			Assert.Equal(20f, master.GetPlacementCollisionData(encounter.m_moveRangeFloorId).m_posZ);
			Assert.Equal(99, master.GetPlayerGrowthData("CP_0001").Count);
			BattleSequenceParameter sequence = master.GetBattleSequenceData(master.GetSkillData("SKL_P01_001").m_sequenceId);
			Assert.Equal(ExcelDefine.BattleSequenceCommand.CreateCollision, sequence.m_eventList[0].m_commandList[0].m_command);

			Assert.Null(master.GetSkillData("SKL_MISSING"));
			Assert.Null(master.GetPlacementCollisionData("POS_MISSING", false));
			Assert.Empty(master.GetPresentData("PRS_MISSING"));
		}

		[Fact]
		public void TextsAnswerInTheLanguageTheSettingsChoose()
		{
			MasterDataManager master = Load();
			SaveDataManager save = SaveDataManager.instance;

			save.SetLanguage(Language.Japanese);
			Assert.Equal("はい", master.GetStaticTextData("MNU0036"));
			save.SetLanguage(Language.English);
			Assert.Equal("Yes", master.GetStaticTextData("MNU0036"));
			Assert.Equal("Iron Sword", master.GetUniqueTextName("ITM_WPN_0001"));
			// The explicit language argument is used here instead of the English the settings
			// hold.
			Assert.Equal("Scrap Iron", master.GetUniqueTextName("ITM_STR_0001", Language.French));
			Assert.Equal("はじまり", master.GetSaveTitleText(100010, Language.Japanese));
			Assert.Equal(string.Empty, master.GetStaticTextData("MNU_MISSING", false));
		}
	}
}
