using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 5: the gimmicks that the first map's scene holds, each reading its own rows, worked as
	// the player works them: by walking and by the action key.
	public class GimmickSceneTests
	{
		// The leader run north by the key for that many frames from that place, the camera put
		// behind it so that the key means north.
		static void RunNorth(FieldCharacter leader, Vector3 from, int frames)
		{
			leader.SetPosition(from);
			MainCameraManager.instance.SetTarget(leader.transform, true);
			Input.SetKey(KeyCode.W, true);
			PlayerLoop.Step(frames);
			Input.SetKey(KeyCode.W, false);
			PlayerLoop.Step();
		}

		// The action key on what the leader stands at, then frames until the field runs again.
		static void Act()
		{
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => !EventManager.instance.isRunningGimmick && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 1200));
		}

		// A closed door and a raised bridge hold the party; the switch before each (its placement id
		// naming it) opens the door or lowers the bridge, and the party goes on; the floor's switch
		// turns the floor on, whose ground the party's hazard checks then pass over; the elevator's
		// switch sends the elevator up without the party.
		[Fact]
		public void ASwitchWorksTheDoorBridgeFloorOrElevatorItNames()
		{
			FieldCharacter leader = FieldTests.NewGameLeader();
			SaveDataManager save = SaveDataManager.instance;
			foreach (float x in new[] { 30f, 36f })
			{
				RunNorth(leader, new Vector3(x, 0f, 3f), 60);
				Assert.InRange(leader.transform.position.z, 4.5f, 5.75f);
				Act();
				RunNorth(leader, leader.transform.position, 60);
				Assert.True(leader.transform.position.z > 7f);
			}
			Assert.True(save.IsDoorOpen("DOR_0105_01"));
			Assert.True(save.IsBridgeOpen("BRG_0105_01"));

			RunNorth(leader, new Vector3(42f, 0f, 3f), 20);
			Act();
			Assert.True(save.IsFloorOn("FLR_0105_01"));
			Assert.Contains(FieldGimmickManager.instance.ignoreAreaMaskList, mask => mask.m_areaName == "Poison Water");

			RunNorth(leader, new Vector3(64f, 0f, 3f), 20);
			Act();
			Assert.True(save.IsElevatorOn("ELV_0105_01"));
			Assert.Equal(5f, Assert.Single(FieldGimmickManager.instance.GetGimmickList<FieldGimmickElevator>()).transform.position.y, 0.01f);
			Assert.Equal(0f, leader.transform.position.y, 0.01f);
		}

		// The force field pushes the party standing in it along its way; its switch turns the push
		// round, and back again.
		[Fact]
		public void AForceFieldPushesThePartyAndItsSwitchTurnsItRound()
		{
			FieldCharacter leader = FieldTests.NewGameLeader();
			foreach (float push in new[] { 1f, -1f })
			{
				leader.SetPosition(48f, 0f, 9f);
				PlayerLoop.Step(30);
				Assert.Equal(9f + push * 1.5f, leader.transform.position.z, 0.2f);
				RunNorth(leader, new Vector3(48f, 0f, 3f), 20);
				Act();
			}
			Assert.False(SaveDataManager.instance.IsForceFieldReverse("FFD_0105_01"));
		}

		// The enemy eraser's switch does away with the enemies of the group its row names, and
		// leaves the others.
		[Fact]
		public void AnEnemyEraserDoesAwayWithItsGroup()
		{
			FieldCharacter leader = FieldTests.NewGameLeader();
			RunNorth(leader, new Vector3(54f, 0f, 3f), 20);
			Act();
			Assert.True(SaveDataManager.instance.IsEnemyEraserOn("EER_0105_01"));
			Assert.All(FieldEnemyManager.instance.characterList, enemy => Assert.Equal(enemy.GetUniqueId() != "ENP_0105_02", enemy.gameObject.activeSelf));
		}

		// The party that runs onto the elevator, its follower behind, and works it by the action key
		// is carried up with it, and down again, and stays there, the follower too.
		[Fact]
		public void TheElevatorCarriesThePartyUpAndDown()
		{
			FieldCharacter leader = FieldTests.NewGameLeader();
			var elevator = (FieldGimmickElevator)Assert.Single(FieldGimmickManager.instance.GetGimmickList<FieldGimmickElevator>());
			RunNorth(leader, new Vector3(60f, 0f, -20f), 300);
			Assert.True(elevator.isEnter);
			foreach (float y in new[] { 5f, 0f })
			{
				Act();
				Assert.Equal(y, elevator.transform.position.y, 0.01f);
				Assert.All(FieldPartyManager.instance.characterList, member => Assert.Equal(y, member.transform.position.y, 0.01f));
			}
		}

		// A rock holds the party until the action key breaks it.
		[Fact]
		public void AnObstacleHoldsThePartyUntilItIsBroken()
		{
			FieldCharacter leader = FieldTests.NewGameLeader();
			RunNorth(leader, new Vector3(66f, 0f, 3f), 60);
			Assert.InRange(leader.transform.position.z, 4.5f, 5.75f);
			Act();
			Assert.True(SaveDataManager.instance.IsObstacleDestruction("OBS_0105_01"));
			RunNorth(leader, leader.transform.position, 60);
			Assert.True(leader.transform.position.z > 7f);
		}

		// The party runs through the region before the ladder, which takes it off its machinery (a
		// machine cannot climb); at the ladder's foot the leader climbs it by the action key and the
		// stick held up, steps off at its top, and climbs down again from there with the stick held
		// down.
		[Fact]
		public void ThePartyClimbsUpAndDown()
		{
			FieldCharacter leader = FieldTests.NewGameLeader();
			var climb = (FieldGimmickClimb)Assert.Single(FieldGimmickManager.instance.GetGimmickList<FieldGimmickClimb>());
			RunNorth(leader, new Vector3(72f, 0f, 0f), 0);
			foreach ((GameObject end, KeyCode key, float y) in new[] { (climb.bottomObject, KeyCode.W, 4f), (climb.topObject, KeyCode.S, 0f) })
			{
				Input.SetKey(key, true);
				bool entered = GameBoot.StepUntil(() => climb.isEnter && climb.enterObject == end, 120);
				Input.SetKey(key, false);
				Assert.True(entered);
				Player.Press(KeyCode.Space);
				Input.SetKey(key, true);
				bool climbed = GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 1200);
				Input.SetKey(key, false);
				Assert.True(climbed);
				Assert.Equal(y, leader.transform.position.y, 0.01f);
			}
		}

		// The mesh color shows its ore (its material's second albedo, off in the material's own
		// data) once the story has come as far as its row asks, as a new game's has.
		[Fact]
		public void TheMeshColorShowsItsOreFromItsRowsProgress()
		{
			FieldTests.NewGameLeader();
			var meshColor = Assert.Single(FieldGimmickManager.instance.GetGimmickList<FieldGimmickMeshColor>());
			Assert.Equal(1f, meshColor.GetComponentInChildren<Renderer>().material.GetFloat(Shader.PropertyToID("_Albedo2ndRate")));
		}
	}
}
