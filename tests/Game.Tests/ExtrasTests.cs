using System.Collections.Generic;
using System.Linq;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Jobs 14 (colosseum and extra dungeon), 18 (rendering set-up) and 19 (ending and staff roll),
	// then the rules they rest on.
	public class ExtrasTests
	{
		// Each test starts from the title: the master data loaded, the save data set up as the title does.
		static void FromTheTitle()
		{
			Assert.NotNull(GameBoot.Title());
		}

		// Runs the main scene's state machine a frame at a time, as MainScene's loop does, until the
		// condition holds.
		static bool RunStates(System.Func<bool> condition, int frames = 600)
		{
			return GameBoot.StepUntil(() =>
			{
				GameStateManager.instance.Run();
				return condition();
			}, frames);
		}

		// Job 14: the colosseum menu lists the fights of the master data; the one chosen and
		// confirmed starts the colosseum when the menu state ends.
		[Fact]
		public void TheColosseumMenuStartsTheChosenFight()
		{
			FromTheTitle();
			ColosseumDataManager.End();
			GameStateManager.instance.Add(new MainSceneStateColosseumMenu(string.Empty, "Master"));
			UiTalkWindow talk = UiManager.instance.uiTalkWindow;
			// Read on with taps: the decide key would choose on the title menu behind it too.
			Assert.True(RunStates(() => talk.showing));
			FieldEventTests.ReadOn(talk, true);
			Assert.True(RunStates(() => UiManager.instance.uiColosseumWindow != null && UiManager.instance.uiColosseumWindow.showing));
			UnityEngine.UI.Text name = UiManager.instance.uiColosseumWindow.transform.Find("ScrollView/Content/0/Name").GetComponent<UnityEngine.UI.Text>();
			Assert.Equal(MasterDataManager.instance.GetUniqueTextName("COL_0001"), name.text);
			Assert.NotEmpty(name.text);
			GameBoot.Click(UiManager.instance.uiColosseumWindow, "ScrollView/Content/0/Button");
			GameBoot.Answer(0);
			Assert.True(RunStates(() => GameStateManager.instance.GetActiveState() != MainSceneState.STATE_COLOSSEUM_MENU));
			PlayerLoop.Step();
			Assert.Equal("COL_0001", ColosseumDataManager.GetData().m_id);
			Assert.True(UiManager.instance.uiColosseumWindow == null);
			ColosseumDataManager.End();
		}

		// Job 14: the dungeon menu shows the last dungeon once the other three are cleared; the
		// dungeon chosen and confirmed is handed on to the event that opened the menu.
		[Fact]
		public void TheDungeonMenuHandsOnTheChosenDungeon()
		{
			FromTheTitle();
			for (int dungeon = 1; dungeon <= 3; dungeon++)
			{
				ExDungeonDataManager.SetClear(dungeon);
			}
			GameStateManager.instance.Add(new MainSceneStateDungeonMenu(string.Empty, "Guide"));
			Assert.True(RunStates(() => UiManager.instance.uiDungeonMenuWindow != null && UiManager.instance.uiDungeonMenuWindow.showing));
			UiDungeonMenuWindow menu = UiManager.instance.uiDungeonMenuWindow;
			Assert.True(menu.transform.Find("Menu3").gameObject.activeSelf);
			GameBoot.Click(menu, "Menu3/Button");
			GameBoot.Answer(0);
			Assert.True(RunStates(() => GameStateManager.instance.GetActiveState() != MainSceneState.STATE_DUNGEON_MENU));
			PlayerLoop.Step();
			Assert.Equal(3, EventManager.instance.exDungeonSelectIndex);
			Assert.True(menu == null);
		}

		// Job 18: the boot's RenderManager.Initialize builds the render cameras and lights under the
		// manager and joins the main camera, whose manager hands each frame's cut and view on.
		[Fact]
		public void RenderManagerJoinsTheMainCameraAndItsRenderCamerasAndLights()
		{
			Assert.NotNull(GameBoot.root);
			Camera main = MainCameraManager.instance.camera;
			Assert.Same(main, RenderCameraUtility.mainCamera);
			Assert.NotNull(main.GetComponent<RenderCameraMain>());
			RenderCameraManager cameras = RenderManager.CameraManager;
			RenderLightManager lights = RenderManager.LightManager;
			Assert.All(new Component[] { cameras.shadow, cameras.bloom, cameras.transparent, cameras.blendBuffer, cameras.reflection, lights.characterRimLight, lights.specularLight },
				part => Assert.Same(RenderManager.instance.transform, part.transform.parent));
			Transform target = new GameObject("CameraTarget").transform;
			target.position = new Vector3(200f, 0f, 200f);
			int cut = RenderCameraUtility.cutNumberMainCamera;
			MainCameraManager.instance.SetTarget(target, true);
			PlayerLoop.Step();
			Assert.Equal(cut + 1, RenderCameraUtility.cutNumberMainCamera);
			Assert.True(RenderCameraUtility.TestPlanesPoint(target.position));
			Assert.False(RenderCameraUtility.TestPlanesPoint(Vector3.zero));
			MainCameraManager.instance.ClearTarget();
			Object.Destroy(target.gameObject);
		}

		// Job 19: the ending scene rolls the staff credits once, then goes back to the title.
		[Fact]
		public void TheEndingRollsTheStaffCreditsThenGoesBackToTheTitle()
		{
			Assert.NotNull(GameBoot.Title());
			GameManager.instance.ChangeScene("Ending", SceneChangeManager.Scene.Ending);
			Endroll endroll = null;
			Assert.True(GameBoot.StepUntil(() => (endroll = Object.FindObjectOfType<Endroll>()) != null && endroll.isPlaying));
			Assert.Equal(180f, endroll.scrollTime);
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.currentSceneName == "Title", 20000));
			Assert.True(endroll == null);
		}

		// The staff roll an event plays scrolls at the speed it is given, and the event's stop fades
		// it out and removes it.
		[Fact]
		public void TheEventsStaffRollScrollsAtItsSpeedAndItsStopFadesItOut()
		{
			FromTheTitle();
			EventController controller = EventManager.instance.gameObject.AddComponent<EventController>();
			controller.CreateStuffedRoll(2f, 0f, 1f);
			Endroll endroll = null;
			Assert.True(GameBoot.StepUntil(() => (endroll = Object.FindObjectOfType<Endroll>()) != null && endroll.isPlaying));
			Assert.Equal(1f, endroll.scrollTime);
			controller.StopStuffedRoll(0.5f);
			Assert.True(GameBoot.StepUntil(() => endroll == null, 60));
			Object.Destroy(controller);
		}

		// The colosseum fights a copy of its own placement, and its drops leave out the valuables
		// and the one memory it must not give.
		[Fact]
		public void TheColosseumFightsACopyOfItsPlacementAndDropsNoValuables()
		{
			FromTheTitle();
			ColosseumDataManager.End();
			Assert.Null(ColosseumDataManager.GetEnemyPlacementData());
			ColosseumDataManager.Start(MasterDataManager.instance.GetColosseumDataDic()["COL_0001"]);
			MstEnemyPlacementData.Param placement = ColosseumDataManager.GetEnemyPlacementData().Single().m_enemyPlacementData;
			Assert.Equal("ENP_0105_01", placement.m_id);
			Assert.NotSame(MasterDataManager.instance.GetEnemyPlacementDataFromId("ENP_0105_01"), placement);
			var drops = new[] { "ITM_VAL_0001", "ITM_MEM_0010", "ITM_MEM_0001", "ITM_CNS_0001" }
				.Select(id => new MstPresentData.Param { m_itemId = id, m_enableFlag = string.Empty }).ToList();
			List<MstPresentData.Param> kept = ItemCommon.GetDropItemList(drops, new List<ExcelDefine.DropType> { ExcelDefine.DropType.None }, 0f, 0f, true, true, ColosseumDataManager.IsColosseum());
			Assert.Equal(new[] { "ITM_MEM_0001", "ITM_CNS_0001" }, kept.Select(drop => drop.m_itemId));
			ColosseumDataManager.End();
		}

		// The extra dungeon starts on floor 1 and keeps to floors 1 to 6; a middle floor is drawn
		// from the floors of that dungeon's lottery, the sixth is its own last floor; the last
		// dungeon opens once the first three are cleared; leaving ends the run.
		[Fact]
		public void TheExtraDungeonDrawsItsFloorsAndOpensTheLastDungeonAfterTheFirstThree()
		{
			FromTheTitle();
			ExDungeonDataManager.Start(1);
			Assert.Equal(1, ExDungeonDataManager.GetFloor());
			ExDungeonDataManager.SetFloor(7);
			Assert.Equal(1, ExDungeonDataManager.GetFloor());
			Assert.Equal("ma_0404_01", ExDungeonDataManager.ChooseScene(1, 2));
			Assert.Equal("ma_0404_06", ExDungeonDataManager.ChooseScene(1, 6));
			Assert.Equal(string.Empty, ExDungeonDataManager.ChooseScene(1, 7));
			ExDungeonDataManager.SetClear(1);
			ExDungeonDataManager.SetClear(2);
			Assert.False(ExDungeonDataManager.IsLastDungeonRelease());
			ExDungeonDataManager.SetClear(3);
			Assert.True(ExDungeonDataManager.IsLastDungeonRelease());
			ExDungeonDataManager.End();
			Assert.False(ExDungeonDataManager.IsExDungeon());
		}

		// A floor's enemies are drawn from the dungeon's lottery sets, one placement an area, at the
		// levels the dungeon gives that floor (the last range for floors past the table); on the
		// sixth floor the boss placement fights the dungeon's boss set.
		[Fact]
		public void TheExtraDungeonsEnemiesTakeTheFloorsLevelsAndTheBossFloorTheBossSet()
		{
			FromTheTitle();
			var placements = new[] { ("ENP_EX_0001", "AREA_1"), ("ENP_EX_0002", "AREA_1"), ("ENP_EX_0006", "AREA_2") }
				.Select(p => new MstEnemyPlacementData.Param { m_id = p.Item1, m_moveRangeFloorId = p.Item2, m_enableFlag = string.Empty, m_disableFlag = string.Empty }).ToList();
			List<ExDungeonDataManager.EnemyPlacement> first = ExDungeonDataManager.GetEnemyPlacementData(placements, 1, 1);
			Assert.Equal(new[] { "ENP_EX_0001", "ENP_EX_0006" }, first.Select(e => e.m_enemyPlacementData.m_id));
			Assert.All(first, e => Assert.Equal("ENS_EX_0001", e.m_enemySetData.m_id));
			Assert.InRange(first[0].m_enemySetData.m_enemyLevel[0], 10, 12);
			List<ExDungeonDataManager.EnemyPlacement> boss = ExDungeonDataManager.GetEnemyPlacementData(placements, 1, 6);
			Assert.Equal("ENS_EX_0001", boss[0].m_enemySetData.m_id);
			Assert.Equal("ENS_EX_0006", boss[1].m_enemySetData.m_id);
			Assert.InRange(boss[1].m_enemySetData.m_enemyLevel[0], 20, 22);
		}

		// The sub fog (a floor's or an event's) blends over the main fog at its rate, frame after
		// frame, and clearing it, as a scene's end does, gives the main fog back.
		[Fact]
		public void TheSubFogBlendsOverTheMainFogAtItsRateAndClearingItGivesTheMainFogBack()
		{
			Assert.NotNull(GameBoot.root);
			RenderFogManager fog = RenderManager.Fog;
			RenderFogParameter main = fog.mainParameter;
			fog.mainParameter = new RenderFogParameter { m_start = 10f, m_end = 30f };
			CoroutineManager.instance.StartCoroutine(RenderFogManager.UpdateFogCoroutine(50f, 70f, Color.red, 0f, 0f, 0.5f));
			PlayerLoop.Step(3);
			Assert.Equal(30f, fog.currentParameter.m_start);
			Assert.Equal(50f, fog.currentParameter.m_end);
			RenderUtility.ClearFogSubParameter();
			PlayerLoop.Step();
			Assert.Equal(10f, fog.currentParameter.m_start);
			fog.mainParameter = main;
		}
	}
}
