using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 10: making an artifact at a lost point from the materials it asks for.
	public class GenerateTests
	{
		// The party, on the world map a little south of the lost point that its table places there,
		// walks north to it and, with the part it asks for in hand, makes the artifact that
		// stands that many rows down the generate window's list.
		internal static void MakeArtifact(int row)
		{
			TravelTests.JumpTo("mw_0001_01", new Vector3(12f, 0f, 0f));
			FieldArtifact lostPoint = Assert.Single(GenerateSystemManager.instance.artifactList);
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			// The part that the first map's enemies drop.
			ItemManager.instance.AddItem("ITM_STR_0001", 1);
			Input.SetKey(KeyCode.W, true);
			bool reached = GameBoot.StepUntil(() => lostPoint.IsRange(leader.transform, leader.capsuleCollider.radius), 200);
			Input.SetKey(KeyCode.W, false);
			Assert.True(reached);
			PlayerLoop.Step(3);

			Player.Press(KeyCode.Space);
			UiManager ui = UiManager.instance;
			Assert.True(GameBoot.StepUntil(() => ui.uiGenerateSystemWindow != null && ui.uiGenerateSystemWindow.showing && !ui.uiGenerateSystemWindow.playingAnimation));
			for (int i = 0; i < row; i++)
			{
				Player.Press(KeyCode.S);
			}
			Player.Press(KeyCode.Space);
			Assert.True(ui.uiSystemSelectWindow.showing);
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
			MakeArtifact(2);

			Assert.Equal("ART_0003", Assert.Single(save.GetLostPointList()).m_artifactId);
			Assert.Equal(0, ItemManager.instance.GetItem("ITM_STR_0001").possessionNumber);
			Assert.Equal(1, save.GetPlacedArtifactCount("ART_0003"));
			Assert.Equal("ART_0003", Assert.Single(GenerateSystemManager.instance.artifactList).GetParameter().artifactId);
			Assert.True(GenerateSystemManager.instance.IsEnableArtifactFlag(EventValue.FIELD_SCAN_ENABLE, 1));
		}

		// An artifact release placed from its floor's table opens once: its run saves it open and
		// sets its startup flag, and the floor places it no more.
		[Fact]
		public void AnArtifactReleaseOpensOnceAndSetsItsStartupFlag()
		{
			Assert.NotNull(GameBoot.Title());
			SaveDataManager save = OutsideTests.BootWithMasterData();
			PlacementManager placement = PlacementManager.instance;
			var list = MasterDataManager.instance.GetArtifactReleasePlacementData("ma_0105_11");
			placement.StartCoroutine(placement.Placement(list, false, false));
			FieldGimmickArtifactRelease release = null;
			Assert.True(GameBoot.StepUntil(() => (release = Object.FindObjectOfType<FieldGimmickArtifactRelease>()) != null));

			release.Run();
			Assert.True(GameBoot.StepUntil(() => save.IsArtifactReleaseOpen("ARL_0001")));
			Assert.Equal(1, save.GetEventValue("ARTIFACT_1762"));
			placement.StartCoroutine(placement.Placement(list, false, false));
			PlayerLoop.Step(10);
			Assert.Null(Object.FindObjectOfType<FieldGimmickArtifactRelease>());
			FieldGimmickManager.instance.DeleteAll();
		}
	}
}
