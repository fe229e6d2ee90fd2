using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 10: making an artifact at a lost point from the materials it asks for.
	public class GenerateTests
	{
		// The party walks north until the leader stands in the range of what is ahead, and uses it
		// with the action key.
		internal static void WalkNorthToUse(System.Func<Transform, float, bool> isRange)
		{
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			Input.SetKey(KeyCode.W, true);
			bool reached = GameBoot.StepUntil(() => isRange(leader.transform, leader.capsuleCollider.radius), 200);
			Input.SetKey(KeyCode.W, false);
			Assert.True(reached);
			PlayerLoop.Step(3);
			Player.Press(KeyCode.Space);
		}

		// The party, on the world map a little south of that lost point of its table (by default the
		// lost point, else the monument's site), walks north to it and, with the part it asks for in
		// hand, makes the artifact that stands that many rows down the generate window's list.
		internal static void MakeArtifact(int row, string placementId = "LPP_0001_01")
		{
			MstPlacementCollisionData.Param place = MasterDataManager.instance.GetLostPointPlacementCollisionData(placementId);
			TravelTests.JumpTo("mw_0001_01", new Vector3(place.m_posX, 0f, place.m_posZ - 6f));
			FieldArtifact lostPoint = GenerateSystemManager.instance.artifactList.Find(artifact => artifact.placementData.m_id == placementId);
			// The part that the first map's enemies drop.
			ItemManager.instance.AddItem("ITM_STR_0001", 1);
			WalkNorthToUse(lostPoint.IsRange);
			UiManager ui = UiManager.instance;
			Assert.True(GameBoot.StepUntil(() => ui.uiGenerateSystemWindow != null && ui.uiGenerateSystemWindow.showing && !ui.uiGenerateSystemWindow.playingAnimation));
			for (int i = 0; i < row; i++)
			{
				Player.Press(KeyCode.S);
			}
			// The decide key that asks the make question does not answer it; No makes nothing and
			// leaves the list for a later decide to ask again.
			Player.Press(KeyCode.Space);
			GameBoot.Answer(1);
			GameBoot.Open(ui.uiGenerateSystemWindow);
			Assert.Equal(1, ItemManager.instance.GetItem("ITM_STR_0001").possessionNumber);
			Player.Press(KeyCode.Space);
			Assert.True(ui.uiSystemSelectWindow.showing);
			Assert.Matches("^Make the .+\\?$", ui.uiSystemSelectWindow.transform.Find("m_hyphenationJpnText").GetComponent<UnityEngine.UI.Text>().text.Replace("\n", ""));
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => ui.uiGenerateSystemResultWindow != null && ui.uiGenerateSystemResultWindow.showing));
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => !EventManager.instance.isRunningGenerate && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
		}

		// The lost point takes the artifact chosen (the scan's) in the place of its own and the part
		// it asked for; the artifact's flag stands in the lost point's area.
		[Fact]
		public void ALostPointMakesTheChosenArtifactAndTakesItsMaterials()
		{
			SaveDataManager save = ShopTests.NewGame();
			MakeArtifact(1);

			Assert.Equal("ART_0003", Assert.Single(save.GetLostPointList()).m_artifactId);
			Assert.Equal(0, ItemManager.instance.GetItem("ITM_STR_0001").possessionNumber);
			Assert.Equal(1, save.GetPlacedArtifactCount("ART_0003"));
			Assert.Equal("ART_0003", Assert.Single(GenerateSystemManager.instance.artifactList, artifact => artifact.placementData.m_id == "LPP_0001_01").GetParameter().artifactId);
			Assert.True(GenerateSystemManager.instance.IsEnableArtifactFlag(EventValue.FIELD_SCAN_ENABLE, 1));
		}

		// The party, on the floor whose table places an artifact release, walks to it and opens it
		// with the action key: it names the artifact that its startup flag lets be made, the release
		// is saved open and its startup flag set, and the floor, entered again, places it no more.
		[Fact]
		public void AnArtifactReleaseOpensOnceAndSetsItsStartupFlag()
		{
			SaveDataManager save = ShopTests.NewGame();
			TravelTests.JumpTo("ma_0105_11_A", new Vector3(0f, 0f, -4f));
			WalkNorthToUse(Object.FindObjectOfType<FieldGimmickArtifactRelease>().IsRange);
			UiSystemWindow message = UiManager.instance.uiSystemWindow;
			GameBoot.Open(message);
			Assert.Equal("Hearth Stone can now be made.", message.transform.Find("m_uiHyphenationJpnText").GetComponent<UnityEngine.UI.Text>().text.Replace("\n", ""));
			GameBoot.Acknowledge();

			Assert.True(GameBoot.StepUntil(() => save.IsArtifactReleaseOpen("ARL_0001") && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.Equal(1, save.GetEventValue("ARTIFACT_1762"));
			TravelTests.JumpTo("ma_0105_01_N", Vector3.zero);
			TravelTests.JumpTo("ma_0105_11_A", Vector3.zero);
			Assert.Null(Object.FindObjectOfType<FieldGimmickArtifactRelease>());
		}

		// The monument's site, made into the monument as a lost point makes its artifact, names its
		// action on the action button and opens the monument window by its key; the window's switch
		// turns the monument's effect off, then on, and the floor passive it names leaves the
		// passives of its area's floor and the first map's battles, then comes back.
		[Fact]
		public void TheMonumentsSwitchTurnsItsFloorPassiveOffAndOn()
		{
			ShopTests.NewGame();
			MakeArtifact(0, "LPP_0001_02");
			FieldArtifact monument = GenerateSystemManager.instance.artifactList.Find(artifact => artifact.placementData.m_id == "LPP_0001_02");
			Assert.Equal(ExcelDefine.ArtifactType.Monument, (ExcelDefine.ArtifactType)monument.GetParameter().masterData.m_artifactType);
			string passive = monument.GetParameter().masterData.m_floorPassiveId;
			Vector3 before = monument.transform.position - new Vector3(0f, 0f, 1f);
			UiManager ui = UiManager.instance;
			Assert.Equal("View", ui.uiVirtualPad.transform.Find("m_txtAction").GetComponent<UnityEngine.UI.Text>().text);
			foreach (bool enable in new[] { false, true })
			{
				Player.Press(KeyCode.I);
				Assert.True(GameBoot.StepUntil(() => ui.uiMonumentWindow != null));
				GameBoot.Open(ui.uiMonumentWindow);
				Assert.Equal(!enable, ui.uiMonumentWindow.isArtifactEnable);
				Player.Press(KeyCode.H);
				Assert.Equal(enable, ui.uiMonumentWindow.isArtifactEnable);
				Player.Press(KeyCode.Space);
				Assert.True(GameBoot.StepUntil(() => !EventManager.instance.isRunningGenerate && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
				TravelTests.JumpTo("ma_0105_01_N", Vector3.zero);
				Assert.Equal(enable, GameManager.instance.GetFloorPassiveIdList().Contains(passive));
				// In the battle with the map's first group, the members' hits read the passive's cut
				// of the enemies' defence; that battle won, the party goes back to the monument.
				BattleManager battle = BattleTests.WalkInto("ENP_0105_01");
				Assert.All(battle.battleCharaListPlayer, member => Assert.Equal(enable, battle.CheckPassiveAvailableActioning(member, ExcelDefine.BattleCollisionValue.CutDefence) != null));
				if (!enable)
				{
					BattleTests.Win(BattleTests.TapAttack);
					BattleTests.CloseResult();
					TravelTests.JumpTo("mw_0001_01", before);
				}
			}
		}
	}
}
