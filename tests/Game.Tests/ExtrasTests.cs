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

		// Job 14 from a new game: the reception, the first map's NPC, lists the fights of the master
		// data; the one chosen and confirmed is fought in the arena against its own placement, to its
		// result; the closing script then takes the party to that placement's floor at the fight's
		// destination, and the colosseum ends.
		[Fact]
		public void EachColosseumFightChosenAtTheReceptionIsFoughtInTheArenaAndLeftForItsFloor()
		{
			foreach (string id in new[] { "COL_0001", "COL_0002" })
			{
				FieldTests.NewGameLeader();
				FieldEventTests.TalkTo("NPP_0105_03");
				FieldEventTests.ReadOn(UiManager.instance.uiTalkWindow);
				Assert.True(GameBoot.StepUntil(() => UiManager.instance.uiColosseumWindow != null && UiManager.instance.uiColosseumWindow.showing));
				UiColosseumWindow window = UiManager.instance.uiColosseumWindow;
				int row = MasterDataManager.instance.GetColosseumDataDic().Keys.ToList().IndexOf(id);
				Assert.Equal(MasterDataManager.instance.GetUniqueTextName(id), window.transform.Find("ScrollView/Content/" + row + "/Name").GetComponent<UnityEngine.UI.Text>().text);
				GameBoot.Click(window, "ScrollView/Content/" + row + "/Button");
				GameBoot.Answer(0);
				Assert.True(GameBoot.StepUntil(() => BattleManager.instance.nowState == BattleState.BattleActive, 2000));
				Assert.Equal("ma_0411_04_A", SceneChangeManager.currentSceneName);
				MstColosseumData.Param fight = ColosseumDataManager.GetData();
				Assert.Equal(id, fight.m_id);
				Assert.Equal(fight.m_enemyPlacementId, BattleManager.instance.encountGroupName);

				WinAndReadTheResult();
				string floor = MasterDataManager.instance.GetEnemyPlacementDataFromId(fight.m_enemyPlacementId).m_floor;
				Assert.True(GameBoot.StepUntil(() => GameManager.GetPlacementSceneName(SceneChangeManager.currentSceneName) == floor && !SceneChangeManager.instance.isChanging
					&& GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 2000));
				Assert.False(ColosseumDataManager.IsColosseum());
				MstPlacementCollisionData.Param destination = MasterDataManager.instance.GetPlacementCollisionData(fight.m_destinationPosId);
				Assert.Equal(new Vector3(destination.m_posX, destination.m_posY, destination.m_posZ), FieldPartyManager.instance.controlCharacter.transform.position);
			}
			Assert.NotNull(GameBoot.Title());
		}

		// Off their machines, the members attack by the decide key until no enemy stands; the battle is
		// won and its result window read and closed.
		static void WinAndReadTheResult()
		{
			BattleTests.GetOffMachines();
			while (BattleTests.WaitForCommand())
			{
				Player.Press(KeyCode.Space);
				Player.Press(KeyCode.Space);
			}
			Assert.Equal(BattleManager.ResultType.Win, BattleManager.instance.resultType);
			UiBattleResultWindow result = UiManager.instance.uiBattleResultWindow;
			GameBoot.Open(result);
			Assert.True(GameBoot.StepUntil(() =>
			{
				GameBoot.Click(result, "Close");
				return !result.showing;
			}));
		}

		// A new game's guide, the first map's NPC, opens the dungeon menu.
		static UiDungeonMenuWindow DungeonMenu()
		{
			FieldTests.NewGameLeader();
			FieldEventTests.TalkTo("NPP_0105_02");
			Assert.True(GameBoot.StepUntil(() => UiManager.instance.uiDungeonMenuWindow != null && UiManager.instance.uiDungeonMenuWindow.showing));
			return UiManager.instance.uiDungeonMenuWindow;
		}

		// The chosen dungeon's question said yes to, the party stands on its first floor, the field running.
		static void EnterTheDungeon()
		{
			GameBoot.Answer(0);
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.currentSceneName.EndsWith("_A") && !SceneChangeManager.instance.isChanging
				&& GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 2000));
		}

		// Job 14 from a new game: the dungeon menu of the guide, the first map's NPC, offers the first
		// three dungeons, not the last while they are not cleared; the dungeon chosen takes the party
		// onto its first floor, drawn from its floors, where each placement of that floor's table
		// fights a set of the dungeon's lottery at the first floor's levels, the master sets as they
		// were. The floor's warp, walked to, opens the warp window: its next floor takes the party onto
		// floor 2, drawn and fought so at floor 2's levels, and there its exit ends the dungeon and
		// takes the party to ma_0403_01.
		[Fact]
		public void TheDungeonMenusChoiceTakesThePartyOntoAFloorOfItsEnemies()
		{
			UiDungeonMenuWindow menu = DungeonMenu();
			Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => menu.transform.Find("Menu" + i).gameObject.activeSelf));
			GameBoot.Click(menu, "Menu0/Button");
			// The question names the dungeon as its row shows it.
			string name = menu.transform.Find("Menu0/Text").GetComponent<UnityEngine.UI.Text>().text;
			GameBoot.Open(UiManager.instance.uiSystemSelectWindow);
			Assert.NotEmpty(name);
			Assert.Contains(name, UiManager.instance.uiSystemSelectWindow.transform.Find("m_hyphenationJpnText").GetComponent<UnityEngine.UI.Text>().text.Replace("\n", ""));
			EnterTheDungeon();
			MasterDataManager master = MasterDataManager.instance;
			foreach (int number in new[] { 1, 2 })
			{
				Assert.Equal(1, ExDungeonDataManager.GetId());
				Assert.Equal(number, ExDungeonDataManager.GetFloor());
				string floor = GameManager.GetPlacementSceneName(SceneChangeManager.currentSceneName);
				Assert.True(master.GetExDungeonFloorDataDic()[floor].m_lottery[0]);
				Assert.Equal(master.GetEnemyPlacementData(floor).Select(p => p.m_id), FieldEnemyManager.instance.characterList.Select(e => e.GetUniqueId()));
				foreach (FieldCharacter enemy in FieldEnemyManager.instance.characterList)
				{
					EnemyParameter parameter = enemy.GetParameter<EnemyParameter>();
					Assert.True(parameter.enemySetData.m_exDungeonLottery[0]);
					// The first dungeon's levels: 10 to 12 on floor 1, 20 to 22 on floor 2.
					Assert.InRange(parameter.level, 10 * number, 10 * number + 2);
					Assert.Equal(new[] { 1, 1 }, master.GetEnemySetData(parameter.enemySetData.m_id)[0].m_enemyLevel);
				}

				// The warp window's next floor on floor 1, its exit (the button to the right) on floor 2,
				// said yes to; the map it leads to (the same scene again for floor 2) then runs its field.
				int changes = GameBoot.scenes.Count;
				GenerateTests.WalkNorthToUse(Object.FindObjectOfType<FieldGimmickExDungeonWarpMapJump>().IsRange);
				Assert.True(GameBoot.StepUntil(() => UiManager.instance.uiWarpWindow != null));
				GameBoot.Open(UiManager.instance.uiWarpWindow);
				for (int i = 1; i < number; i++)
				{
					Player.Press(KeyCode.D);
				}
				Player.Press(KeyCode.Space);
				GameBoot.Answer(0);
				Assert.True(GameBoot.StepUntil(() => GameBoot.scenes.Count > changes && !SceneChangeManager.instance.isChanging
					&& GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 2000));
			}
			Assert.Equal("ma_0403_01_A", SceneChangeManager.currentSceneName);
			Assert.False(ExDungeonDataManager.IsExDungeon());
			MstPlacementCollisionData.Param entry = master.GetPlacementCollisionData("MJP_TO_110");
			Assert.Equal(new Vector3(entry.m_posX, entry.m_posY, entry.m_posZ), FieldPartyManager.instance.controlCharacter.transform.position);
			Assert.NotNull(GameBoot.Title());
		}

		// A battle won on the first dungeon's first floor gives the floor's own drop, a weapon, held
		// after the result (with a special effect at the dungeon's ratio, not checked here). The
		// party's levels are raised, as a try may set them, to stand the floor's enemies.
		[Fact]
		public void ABattleWonInTheFirstDungeonGivesItsFloorsWeapon()
		{
			GameBoot.Click(DungeonMenu(), "Menu0/Button");
			EnterTheDungeon();
			SaveDataManager.instance.playerParameterList.ForEach(x => x.SetLevel(30));
			List<Item> weapons = ItemManager.instance.GetItemList(ItemCategory.Weapon);
			int held = weapons.Count(x => x.itemId == "ITM_WPN_0003" && x.possessionNumber > 0);
			BattleTests.WalkInto(FieldEnemyManager.instance.characterList[0].GetUniqueId());
			WinAndReadTheResult();
			Assert.Equal(held + 1, weapons.Count(x => x.itemId == "ITM_WPN_0003" && x.possessionNumber > 0));
			Assert.NotNull(GameBoot.Title());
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
			Assert.Equal("ma_0406_02", ExDungeonDataManager.ChooseScene(1, 6));
			Assert.Equal(string.Empty, ExDungeonDataManager.ChooseScene(1, 7));
			ExDungeonDataManager.SetClear(1);
			ExDungeonDataManager.SetClear(2);
			Assert.False(ExDungeonDataManager.IsLastDungeonRelease());
			ExDungeonDataManager.SetClear(3);
			Assert.True(ExDungeonDataManager.IsLastDungeonRelease());
			ExDungeonDataManager.End();
			Assert.False(ExDungeonDataManager.IsExDungeon());
		}

		// The last floor's boss placement fights the dungeon's boss set, at the levels of the
		// dungeon's last range (the floors past its table take it); the last dungeon ends on the last
		// floor of one of the other three, with that dungeon's boss.
		[Fact]
		public void TheLastFloorsBossPlacementFightsTheBossSetOfTheDungeonWhoseFloorItIs()
		{
			FromTheTitle();
			MasterDataManager master = MasterDataManager.instance;
			string last = ExDungeonDataManager.ChooseScene(4, 6);
			MstExDungeonData.Param dungeon = Enumerable.Range(1, 3).Select(master.GetExDungeonData).Single(d => d.m_lastFloorId == last);
			ExDungeonDataManager.EnemyPlacement boss = Assert.Single(ExDungeonDataManager.GetEnemyPlacementData(master.GetEnemyPlacementData(last), 4, 6));
			Assert.Equal(dungeon.m_enemyPlacementDataId1, boss.m_enemyPlacementData.m_id);
			Assert.Equal(dungeon.m_enemySetDataId, boss.m_enemySetData.m_id);
			Assert.InRange(boss.m_enemySetData.m_enemyLevel[0], 80, 82);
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
