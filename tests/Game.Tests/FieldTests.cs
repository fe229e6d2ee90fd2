using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 5 on the first map of a new game: what its master data places there, the exit that takes
	// the party on, and the enemy that starts a battle.
	public class FieldTests
	{
		// A new game's leader, once its first map has faded in and the field runs.
		internal static FieldCharacter NewGameLeader()
		{
			GameBoot.NewGame("1");
			Assert.True(GameBoot.StepUntil(() => !UiManager.instance.uiFadeMaskFront.fading && FieldEnemyManager.instance.characterList.Count == 3));
			PlayerLoop.Step();
			return FieldPartyManager.instance.controlCharacter;
		}

		// Back to the title, which ends the battle with the map, so that no battle plays on into
		// the tests after.
		static void LeaveBattle()
		{
			Assert.NotNull(GameBoot.Title());
		}

		// The distance that the leader covers in a frame, running north by the key.
		static float RunFrame(FieldCharacter leader)
		{
			Input.SetKey(KeyCode.W, true);
			PlayerLoop.Step(2);
			Vector3 from = leader.transform.position;
			PlayerLoop.Step();
			Input.SetKey(KeyCode.W, false);
			PlayerLoop.Step();
			return Vector3.Distance(from, leader.transform.position);
		}

		static void AssertNear(Vector3 expected, Vector3 actual, float distance)
		{
			Assert.InRange(Vector3.Distance(expected, actual), 0f, distance);
		}

		[Fact]
		public void TheFirstMapPlacesItsNpcEnemiesAndGimmicksFromTheMasterData()
		{
			NewGameLeader();

			// The NPC, the extra dungeon's guide, the colosseum's reception, the general store's and the
			// diner's keepers (placed from the nearest).
			var npcs = new[] { ("NPP_0105_01", new Vector3(3f, 0f, 4f)), ("NPP_0105_02", new Vector3(6f, 0f, 0f)), ("NPP_0105_03", new Vector3(-7f, 0f, 0f)),
				("NPP_0105_04", new Vector3(6f, 0f, 4f)), ("NPP_0105_05", new Vector3(-7f, 0f, 4f)) };
			Assert.Equal(npcs, FieldNpcManager.instance.characterList.ConvertAll(npc => (npc.GetUniqueId(), npc.transform.position)));
			// The two of the first group, then the one of the second (placed from the nearest), each within its range.
			var groups = new[] { ("ENP_0105_01", new Vector3(0f, 0f, 20f)), ("ENP_0105_01", new Vector3(0f, 0f, 20f)), ("ENP_0105_02", new Vector3(-16f, 0f, 24f)) };
			Assert.Equal(groups, FieldEnemyManager.instance.characterList.ConvertAll(enemy => (enemy.GetUniqueId(), enemy.transform.position)), (group, enemy) => group.Item1 == enemy.Item1 && Vector3.Distance(group.Item2, enemy.Item2) <= 4f);
			var box = (FieldGimmickItemBox)Assert.Single(FieldGimmickManager.instance.GetGimmickList<FieldGimmickItemBox>());
			Assert.Equal("PRS_BOX_0001", box.presentId);
			Assert.Equal(new Vector3(-4f, 0f, 6f), box.transform.position);
			Assert.Equal(new Vector3(2f, 0f, -3f), Assert.Single(FieldGimmickManager.instance.GetGimmickList<FieldGimmickSavePoint>()).transform.position);
		}

		// Running into the exit's box jumps to the map it names (here the same map by day), where the
		// party stands at the destination's position.
		[Fact]
		public void RunningIntoTheExitTakesThePartyToItsDestination()
		{
			FieldCharacter leader = NewGameLeader();
			leader.SetPosition(0f, 0f, -12.5f);
			// The camera is put behind the leader at once; it keeps facing north as it follows the
			// run south, so the key keeps meaning south.
			MainCameraManager.instance.SetTarget(leader.transform, true);
			Input.SetKey(KeyCode.S, true);
			bool jumped = GameBoot.StepUntil(() => SceneChangeManager.instance.isChanging, 120);
			Input.SetKey(KeyCode.S, false);
			Assert.True(jumped);
			Assert.Equal(MainSceneState.STATE_MAPJUMP, GameStateManager.instance.GetActiveState());

			Assert.True(GameBoot.StepUntil(() => !SceneChangeManager.instance.isChanging && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.Equal("ma_0105_01_D", SceneChangeManager.currentSceneName);
			Assert.Same(leader, FieldPartyManager.instance.controlCharacter);
			Assert.Equal(new Vector3(0f, 0f, -12f), leader.transform.position);
		}

		// The soft reset's buttons on the field (L2 held with one stick button, the other pressed)
		// take the game back to the title.
		[Fact]
		public void TheSoftResetButtonsTakeTheFieldBackToTheTitle()
		{
			NewGameLeader();
			int changes = GameBoot.scenes.Count;
			string[] buttons = { InputName.L2, InputName.L3, InputName.R3 };
			foreach (string button in buttons)
			{
				Input.SetButton(button, true);
				PlayerLoop.Step();
			}
			System.Array.ForEach(buttons, button => Input.SetButton(button, false));
			Assert.True(GameBoot.StepUntil(() => GameBoot.scenes.Count > changes && SceneChangeManager.instance.activeScene == SceneChangeManager.Scene.Title && !SceneChangeManager.instance.isChanging, 2000));
		}

		// The elevator that the party runs into runs by the action key: the party steps onto its
		// box, which carries it up once the last member stands on it, to its destination.
		[Fact]
		public void TheElevatorCarriesThePartyToItsDestination()
		{
			FieldCharacter leader = NewGameLeader();
			var elevator = (FieldGimmickElevatorMapJump)Assert.Single(FieldGimmickManager.instance.GetGimmickList<FieldGimmickElevatorMapJump>());
			leader.SetPosition(10f, 0f, -9f);
			MainCameraManager.instance.SetTarget(leader.transform, true);
			Input.SetKey(KeyCode.W, true);
			bool entered = GameBoot.StepUntil(() => elevator.isEnter, 120);
			Input.SetKey(KeyCode.W, false);
			Assert.True(entered);
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.instance.isChanging, 1000));
			Assert.Same(elevator, FieldPartyManager.instance.characterList[1]._elevator);

			Assert.True(GameBoot.StepUntil(() => !SceneChangeManager.instance.isChanging && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.Equal("ma_0105_01_D", SceneChangeManager.currentSceneName);
			Assert.Equal(new Vector3(0f, 0f, -12f), leader.transform.position);
		}

		// An enemy that reaches the party starts the battle with its group, and the field hands over
		// to the battle state.
		[Fact]
		public void AnEnemyThatReachesThePartyStartsABattle()
		{
			FieldCharacter leader = NewGameLeader();
			FieldCharacter enemy = FieldEnemyManager.instance.characterList[0];
			leader.SetPosition(enemy.transform.position + new Vector3(0f, 0f, 1.2f));

			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_BATTLE, 2));
			Assert.Equal("ENP_0105_01", BattleManager.instance.encountGroupName);
			LeaveBattle();
		}

		// No battle while the only enemy in reach is hidden, while the party is out of its reach or
		// too far above it, nor before the time that an escape gives it has run out; a running party
		// is heard from every side.
		[Fact]
		public void AnEnemyMeetsThePartyOnlyWhenItCanReachIt()
		{
			FieldCharacter leader = NewGameLeader();
			FieldCharacter enemy = FieldEnemyManager.instance.characterList[0];
			FieldCharacter hidden = FieldEnemyManager.instance.characterList[1];
			hidden.SetPosition(enemy.transform.position + new Vector3(10f, 0f, 0f));
			hidden.gameObject.SetActive(false);
			Vector3[] apart = { hidden.transform.position - enemy.transform.position + new Vector3(0f, 0f, 1.2f), new Vector3(0f, 0f, 6f), new Vector3(0f, 2.5f, 1.2f) };
			foreach (Vector3 offset in apart)
			{
				leader.SetPosition(enemy.transform.position + offset);
				PlayerLoop.Step(3);
				Assert.Equal(MainSceneState.STATE_FIELD, GameStateManager.instance.GetActiveState());
			}

			enemy.GetParameter<EnemyParameter>().disableEncountTime = 0.5f;
			leader.SetPosition(enemy.transform.position + new Vector3(0f, 0f, -1.2f));
			PlayerLoop.Step(20);
			Assert.Equal(MainSceneState.STATE_FIELD, GameStateManager.instance.GetActiveState());
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_BATTLE, 30));
			Assert.Equal(ExcelDefine.BattleEncount.Sound, BattleManager.instance.encountType);
			LeaveBattle();
		}

		// The machinery menu opens by its key off the world map. Its boost, once the story has let
		// it loose, spends energy and lasts its time, in which the party runs the table's boost
		// speed times as far a frame as before and after; its scan, once the area's lost point
		// holds the scan's artifact, spends energy and marks the enemies; a command that the energy
		// does not cover is refused with a message.
		[Fact]
		public void TheMachineryMenuRunsTheBoostAndTheScan()
		{
			FieldCharacter leader = NewGameLeader();
			Vector3 start = leader.transform.position;
			float run = RunFrame(leader);
			GameManager game = GameManager.instance;
			UiMachinerySkillWindow menu = UiManager.instance.uiMachinerySkillWindow;
			SaveDataManager.instance.SetEventValue(2014, 1);
			Player.Press(KeyCode.H);
			Assert.True(menu.showing);
			Assert.False(menu.transform.Find("m_btnScan").GetComponent<UiSelectableController>().canClick);
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => game.IsMachineryBoost()));
			Assert.Equal(90, game.GetMachineryEnergy());
			Assert.Equal(run * MasterDataManager.instance.GetGlobalFieldData().m_boostSpeed, RunFrame(leader), 4);
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD && !game.IsMachineryBoost()));
			Assert.Equal(run, RunFrame(leader), 4);

			GenerateTests.MakeArtifact(1);
			TravelTests.JumpTo("ma_0105_01_N", start);
			Player.Press(KeyCode.H);
			Player.Press(KeyCode.S);
			Player.Press(KeyCode.Space);
			UiManager ui = UiManager.instance;
			// The scan result window may stand from an earlier game loaded from a save; the scan has
			// ended once it has taken its energy and the field runs again.
			Assert.True(GameBoot.StepUntil(() => game.GetMachineryEnergy() == 80 && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD
				&& ui.uiScanResultIconWindow != null && ui.uiScanResultIconWindow.showing));
			Assert.All(FieldEnemyManager.instance.characterList, enemy => Assert.NotEqual(ExcelDefine.MachineryScanLevel.None, enemy.GetParameter<EnemyParameter>().machineryScanLevel));

			game.SetMachineryEnergy(5);
			Player.Press(KeyCode.H);
			Player.Press(KeyCode.Space);
			GameBoot.Acknowledge();
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.Equal(5, game.GetMachineryEnergy());
			Assert.False(game.IsMachineryBoost());
		}

		// A placement stands while every enable flag is set and no disable flag is, within its
		// progress bounds (0 leaves a bound open) and at its time of day.
		[Fact]
		public void APlacementStandsOnlyWhileItsFlagsProgressAndTimeOfDayAllowIt()
		{
			GameBoot.Title();
			SaveDataManager.instance.Initialize();
			SaveDataManager.instance.SetEventValue("EVT_0100", 1);
			PlacementManager placement = PlacementManager.instance;
			Assert.True(placement.IsEnable(ExcelDefine.TimeZone.None, 0, 0, "EVT_0100", "EVT_0101"));
			Assert.False(placement.IsEnable(ExcelDefine.TimeZone.None, 0, 0, "EVT_0100,EVT_0101", string.Empty));
			Assert.False(placement.IsEnable(ExcelDefine.TimeZone.None, 0, 0, string.Empty, "EVT_0101 EVT_0100"));

			var progress = new[] { (3, 5, 2, false), (3, 5, 5, true), (3, 5, 6, false), (3, 0, 9, true), (0, 5, 6, false), (0, 0, 1, true) };
			foreach ((int min, int max, int now, bool stands) in progress)
			{
				Assert.Equal(stands, PlacementManager.IsEnable(ExcelDefine.TimeZone.None, min, max, now, FTimeZone.Night));
			}
			Assert.False(PlacementManager.IsEnable(ExcelDefine.TimeZone.Day, 0, 0, 1, FTimeZone.Night));
			Assert.False(PlacementManager.IsEnable(ExcelDefine.TimeZone.Night, 0, 0, 1, FTimeZone.Noon));
			Assert.True(PlacementManager.IsEnable(ExcelDefine.TimeZone.Night, 0, 0, 1, FTimeZone.Night));
		}
	}
}
