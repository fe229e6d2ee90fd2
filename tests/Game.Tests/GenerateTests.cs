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
		static void WalkNorthToUse(System.Func<Transform, float, bool> isRange)
		{
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			Input.SetKey(KeyCode.W, true);
			bool reached = GameBoot.StepUntil(() => isRange(leader.transform, leader.capsuleCollider.radius), 200);
			Input.SetKey(KeyCode.W, false);
			Assert.True(reached);
			PlayerLoop.Step(3);
			Player.Press(KeyCode.Space);
		}

		// The party, on the world map a little south of the lost point that its table places there,
		// walks north to it and, with the part it asks for in hand, makes the artifact that
		// stands that many rows down the generate window's list.
		internal static void MakeArtifact(int row)
		{
			TravelTests.JumpTo("mw_0001_01", new Vector3(12f, 0f, 0f));
			FieldArtifact lostPoint = Assert.Single(GenerateSystemManager.instance.artifactList);
			// The part that the first map's enemies drop.
			ItemManager.instance.AddItem("ITM_STR_0001", 1);
			WalkNorthToUse(lostPoint.IsRange);
			UiManager ui = UiManager.instance;
			Assert.True(GameBoot.StepUntil(() => ui.uiGenerateSystemWindow != null && ui.uiGenerateSystemWindow.showing && !ui.uiGenerateSystemWindow.playingAnimation));
			for (int i = 0; i < row; i++)
			{
				Player.Press(KeyCode.S);
			}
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
			MakeArtifact(2);

			Assert.Equal("ART_0003", Assert.Single(save.GetLostPointList()).m_artifactId);
			Assert.Equal(0, ItemManager.instance.GetItem("ITM_STR_0001").possessionNumber);
			Assert.Equal(1, save.GetPlacedArtifactCount("ART_0003"));
			Assert.Equal("ART_0003", Assert.Single(GenerateSystemManager.instance.artifactList).GetParameter().artifactId);
			Assert.True(GenerateSystemManager.instance.IsEnableArtifactFlag(EventValue.FIELD_SCAN_ENABLE, 1));
		}

		// The party, on the floor whose table places an artifact release, walks to it and opens it
		// with the action key: the release is saved open and its startup flag set, and the floor,
		// entered again, places it no more.
		[Fact]
		public void AnArtifactReleaseOpensOnceAndSetsItsStartupFlag()
		{
			SaveDataManager save = ShopTests.NewGame();
			TravelTests.JumpTo("ma_0105_11_A", new Vector3(0f, 0f, -4f));
			WalkNorthToUse(Object.FindObjectOfType<FieldGimmickArtifactRelease>().IsRange);

			Assert.True(GameBoot.StepUntil(() => save.IsArtifactReleaseOpen("ARL_0001") && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.Equal(1, save.GetEventValue("ARTIFACT_1762"));
			TravelTests.JumpTo("ma_0105_01_N", Vector3.zero);
			TravelTests.JumpTo("ma_0105_11_A", Vector3.zero);
			Assert.Null(Object.FindObjectOfType<FieldGimmickArtifactRelease>());
		}
	}
}
