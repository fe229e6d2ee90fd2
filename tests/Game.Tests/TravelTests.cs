using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 15: ship, airship and world map travel, on the world map as a map jump brings the party
	// there; the map's piers come as test data.
	public class TravelTests
	{
		// A new game's party jumped to the world map at the given place, with the ship (when it is
		// the party's) where it was left, by default beside the south pier, and the airship.
		static SaveDataManager WorldMap(Vector3 position, bool isShip = true, float shipZ = 8f)
		{
			SaveDataManager save = ShopTests.NewGame();
			save.SetEventValue(2001, isShip ? 1 : 0);
			save.SetEventValue(2002, 1);
			save.shipPosition = new Vector3(0f, 0f, shipZ);
			save.airshipPosition = new Vector3(-20f, 0f, 0f);
			JumpTo("mw_0001_01", position);
			return save;
		}

		// The party jumped to that map at that place, as a map jump brings it there, once the field
		// runs.
		internal static void JumpTo(string scene, Vector3 position)
		{
			SaveDataManager.instance.playerPosition = position;
			GameManager.instance.ChangeScene(scene, SceneChangeManager.Scene.Main);
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.currentSceneName == scene && !SceneChangeManager.instance.isChanging
				&& !UiManager.instance.uiFadeMaskFront.fading && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 2000));
			PlayerLoop.Step(2);
		}

		static void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			PlayerLoop.Step();
			Input.SetKey(key, false);
			PlayerLoop.Step();
		}

		static FieldGimmickPier Pier(string name)
		{
			return GameObject.Find(name).GetComponent<FieldGimmickPier>();
		}

		// The party boards at the south pier, the ship sails north by the stick and berths at the
		// north pier, where the party goes ashore; the ship's place is saved.
		[Fact]
		public void TheShipSailsFromOnePierToAnother()
		{
			SaveDataManager save = WorldMap(Vector3.zero);
			FieldGimmickShip ship = FieldGimmickManager.instance.ship;
			FieldCharacter control = FieldPartyManager.instance.controlCharacter;
			Assert.True(Pier("PierSouth").isEnter);

			Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => FieldGimmickManager.instance.isShipRide && !MainCameraManager.instance.moving, 1000));
			PlayerLoop.Step(2);
			Input.SetKey(KeyCode.W, true);
			Assert.True(GameBoot.StepUntil(() => Pier("PierNorth").isEnter, 300));
			Input.SetKey(KeyCode.W, false);
			Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 300));

			Assert.False(FieldGimmickManager.instance.isShipRide);
			Assert.InRange(Vector3.Distance(control.transform.position, Pier("PierNorth").characterObject.transform.position), 0f, 2f);
			Assert.Equal(ship.transform.position, save.shipPosition);
		}

		// The party boards the airship, which takes off, flies north by the stick and lands on the
		// ground, the party going down where it landed; the airship's place is saved.
		[Fact]
		public void TheAirshipTakesOffFliesAndLands()
		{
			SaveDataManager save = WorldMap(new Vector3(-20f, 0f, 0f));
			FieldGimmickAirship airship = FieldGimmickManager.instance.airShip;
			FieldCharacter control = FieldPartyManager.instance.controlCharacter;
			Assert.True(airship.isEnter);

			Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => FieldGimmickManager.instance.isAirshipRide, 1000));
			Assert.Equal(14f, airship.transform.position.y, 0.01f);
			Input.SetKey(KeyCode.W, true);
			Assert.True(GameBoot.StepUntil(() => airship.transform.position.z > 20f));
			Input.SetKey(KeyCode.W, false);
			Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 1000));

			Assert.False(FieldGimmickManager.instance.isAirshipRide);
			Assert.Equal(0f, airship.transform.position.y, 0.01f);
			Assert.InRange(Vector2.Distance(new Vector2(control.transform.position.x, control.transform.position.z), new Vector2(airship.transform.position.x, airship.transform.position.z)), 0f, 6f);
			Assert.Equal(airship.transform.position, save.airshipPosition);
		}

		// With the airship had and the artifact that calls it made at the world map's lost point,
		// Square asks to call the airship; yes brings it down beside the party, where it is saved.
		[Fact]
		public void TheCalledAirshipComesDownBesideTheParty()
		{
			SaveDataManager save = WorldMap(Vector3.zero);
			GenerateTests.MakeArtifact(2);
			FieldGimmickAirship airship = FieldGimmickManager.instance.airShip;
			FieldCharacter control = FieldPartyManager.instance.controlCharacter;
			Assert.True(Vector3.Distance(control.transform.position, airship.transform.position) > 10f);

			Press(KeyCode.H);
			GameBoot.Answer(0);
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 1000));
			Assert.Equal(0f, airship.transform.position.y, 0.01f);
			Assert.InRange(Vector3.Distance(control.transform.position, airship.transform.position), 0f, 6f);
			Assert.Equal(airship.transform.position, save.airshipPosition);
		}

		// Boarding is refused with a message while the party has no ship; a ship left away from
		// the pier is brought to it when the player agrees, and boarding waits for the next try.
		[Fact]
		public void BoardingNeedsTheShipAndAFarShipIsBroughtToThePier()
		{
			WorldMap(Vector3.zero, false);
			Press(KeyCode.Space);
			GameBoot.Acknowledge();
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.False(FieldGimmickManager.instance.isShipRide);

			WorldMap(Vector3.zero, true, 60f);
			Press(KeyCode.Space);
			GameBoot.Answer(0);
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.False(FieldGimmickManager.instance.isShipRide);
			Assert.Equal(Pier("PierSouth").shipObject.transform.position, FieldGimmickManager.instance.ship.transform.position);
		}
	}
}
