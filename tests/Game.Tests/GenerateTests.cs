using System.Collections.Generic;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 10: making an artifact at a lost point from the materials it asks for.
	public class GenerateTests
	{
		static FieldArtifact PlaceLostPoint(string placementId)
		{
			// As the floor's map loads, PlacementManager places its lost points and MainScene makes
			// the minimap.
			UiManager ui = UiManager.instance;
			ui.StartCoroutine(ui.CreateMinimapWindow(0));
			GenerateSystemManager generate = GenerateSystemManager.instance;
			generate.DeleteAll();
			FieldPartyManager party = FieldPartyManager.instance;
			party.StartCoroutine(party.Organization(new List<string> { "CP_0001", "CP_0002" }));
			MstLostPointPlacementData.Param placement = MasterDataManager.instance.GetLostPointPlacementDataFromId(placementId);
			MasterDataManager.instance.SetActivePlacementCollision(placement.m_floor);
			FieldArtifact artifact = null;
			generate.StartCoroutine(generate.Create("ART_0001", placement, generate.GetPlacementCollisionData(placementId), created => artifact = created));
			Assert.True(GameBoot.StepUntil(() => artifact != null && ui.uiMinimapWindow != null && party.creatingCount == 0));
			return artifact;
		}

		[Fact]
		public void ALostPointMakesTheChosenArtifactAndTakesItsMaterials()
		{
			// On the title, whose menu leaves the keys to the windows in front as it does for its own.
			GameBoot.Title().DisableUpdateEvent();
			SaveDataManager save = OutsideTests.BootWithMasterData();
			FieldArtifact lostPoint = PlaceLostPoint("LPP_0105_01");
			ItemManager.instance.AddItem("ITM_STR_0001", 1);

			lostPoint.Run();
			UiManager ui = UiManager.instance;
			Assert.True(GameBoot.StepUntil(() => ui.uiGenerateSystemWindow != null && ui.uiGenerateSystemWindow.showing));
			Player.Press(KeyCode.S);
			Player.Press(KeyCode.Space);
			Assert.True(ui.uiSystemSelectWindow.showing);
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => ui.uiGenerateSystemResultWindow != null && ui.uiGenerateSystemResultWindow.showing));
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => !EventManager.instance.isRunningGenerate));

			Assert.Equal("ART_0002", save.GetLostPointList()[0].m_artifactId);
			Assert.Equal(0, ItemManager.instance.GetItem("ITM_STR_0001").possessionNumber);
			Assert.Equal(1, save.GetPlacedArtifactCount("ART_0002"));
			Assert.Equal("ART_0002", Assert.Single(GenerateSystemManager.instance.artifactList).GetParameter().artifactId);
			// What the floor placed goes as the map is left, so a later new game makes its own party.
			GenerateSystemManager.instance.DeleteAll();
			FieldPartyManager.instance.DeleteAll();
			ui.DeleteMinimapWindow();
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
