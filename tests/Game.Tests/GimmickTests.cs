using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 5: the gimmicks that the tables place (and the warp map jump of the floor's scene), one of
	// each on the first map's dungeon floor (ma_0105_11), which the first map's west exit leads to;
	// each is walked to and used with the action key.
	public class GimmickTests
	{
		// A new game's party, run into the first map's west exit, on the dungeon floor's entry.
		static void OnFloor()
		{
			FieldTests.NewGameLeader();
			RunFrom(new Vector3(-20f, 0f, -12.5f), KeyCode.S, () => SceneChangeManager.instance.isChanging);
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.currentSceneName == "ma_0105_11_A" && !SceneChangeManager.instance.isChanging
				&& !UiManager.instance.uiFadeMaskFront.fading && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD, 2000));
			Assert.Equal(new Vector3(0f, 0f, -8f), FieldPartyManager.instance.controlCharacter.transform.position);
		}

		// A new game's party on the floor, a step south of that gimmick, facing north.
		static T Before<T>() where T : FieldGimmick
		{
			OnFloor();
			T gimmick = Object.FindObjectOfType<T>();
			Place(gimmick.transform.position - new Vector3(0f, 0f, 4f));
			PlayerLoop.Step(2);
			return gimmick;
		}

		// The leader put at that place, facing north with the camera behind it.
		static void Place(Vector3 place)
		{
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			leader.SetPosition(place);
			leader.transform.SetLocalEulerAngles(0f, 0f, 0f);
			MainCameraManager.instance.SetTarget(leader.transform, true);
		}

		// The leader, put at that place facing north with the camera behind it, runs by the key until
		// the condition holds.
		static void RunFrom(Vector3 place, KeyCode key, System.Func<bool> until)
		{
			Place(place);
			Input.SetKey(key, true);
			bool reached = GameBoot.StepUntil(until, 300);
			Input.SetKey(key, false);
			Assert.True(reached);
		}

		// The party leaves the floor for the first map and comes back, to find no gimmick of that
		// kind placed.
		static void AssertPlacedNoMore<T>() where T : FieldGimmick
		{
			TravelTests.JumpTo("ma_0105_01_N", Vector3.zero);
			TravelTests.JumpTo("ma_0105_11_A", Vector3.zero);
			Assert.Empty(FieldGimmickManager.instance.GetGimmickList<T>());
		}

		// The save, at the story progress from which the records count (110000, which no shipped flow
		// reaches yet).
		static SaveDataManager Counting()
		{
			SaveDataManager.instance.scenarioProgress = 110000;
			return SaveDataManager.instance;
		}

		static void AwaitField()
		{
			Assert.True(GameBoot.StepUntil(() => !EventManager.instance.isRunningGimmick && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
		}

		// The statue asks whether to take its item; yes takes it away, gives the item and saves the
		// statue as ended, so that the floor places it no more.
		[Fact]
		public void TheBronzeStatueGivesItsItemOnce()
		{
			FieldGimmickBronzeStatue statue = Before<FieldGimmickBronzeStatue>();
			SaveDataManager save = SaveDataManager.instance;
			GenerateTests.WalkNorthToUse(statue.IsRange);
			GameBoot.Answer(0);
			GameBoot.Acknowledge();
			AwaitField();

			Assert.Equal(1, ItemManager.instance.GetItem("ITM_STR_0002").possessionNumber);
			Assert.True(save.IsBronzeStatueEnd("BSP_0001"));
			AssertPlacedNoMore<FieldGimmickBronzeStatue>();
		}

		// The leader in machinery (as a new game's party stands) blows the object up: it gives what
		// it holds and is gone.
		[Fact]
		public void TheDestructionBreaksAndGivesWhatItHolds()
		{
			FieldGimmickDestruction destruction = Before<FieldGimmickDestruction>();
			GenerateTests.WalkNorthToUse(destruction.IsRange);
			GameBoot.Acknowledge();
			AwaitField();
			Assert.Equal(1, ItemManager.instance.GetItem("ITM_STR_0002").possessionNumber);
			Assert.False(destruction.gameObject.activeSelf);
		}

		// The shining point gives its present, is counted and goes out; saved as taken, it is not
		// placed again until its pop time has passed.
		[Fact]
		public void TheShiningPointGivesItsPresentAndGoesOut()
		{
			FieldGimmickShiningPoint point = Before<FieldGimmickShiningPoint>();
			SaveDataManager save = Counting();
			GenerateTests.WalkNorthToUse(point.IsRange);
			GameBoot.Acknowledge();
			AwaitField();

			Assert.Equal(1, ItemManager.instance.GetItem("ITM_STR_0001").possessionNumber);
			Assert.Equal(1, GameManager.instance.GetShiningPointCount());
			Assert.False(point.gameObject.activeSelf);
			Assert.False(save.IsShiningPointPop("SPP_0001"));
			AssertPlacedNoMore<FieldGimmickShiningPoint>();
		}

		// The symbol stands at its place but is never started from the field: the action key beside
		// it starts nothing.
		[Fact]
		public void TheSymbolStandsButIsNotStartedByThePlayer()
		{
			FieldGimmickSymbol symbol = Before<FieldGimmickSymbol>();
			Assert.Equal(new Vector3(-24f, 0f, 0f), symbol.transform.position);
			GenerateTests.WalkNorthToUse(symbol.IsRange);
			PlayerLoop.Step(5);
			Assert.Equal(MainSceneState.STATE_FIELD, GameStateManager.instance.GetActiveState());
			Assert.False(EventManager.instance.isRunning);
		}

		// The lost object asks for its materials in the generate window under its name; made, it
		// takes them, is saved released and stands no more.
		[Fact]
		public void TheLostObjectIsMadeFromItsMaterials()
		{
			FieldGimmickLostObject lost = Before<FieldGimmickLostObject>();
			SaveDataManager save = SaveDataManager.instance;
			save.SetLanguage(Language.English);
			// The part that the first map's enemies drop.
			ItemManager.instance.AddItem("ITM_STR_0001", 1);
			GenerateTests.WalkNorthToUse(lost.IsRange);
			UiManager ui = UiManager.instance;
			Assert.True(GameBoot.StepUntil(() => ui.uiGenerateSystemWindow != null && ui.uiGenerateSystemWindow.showing && !ui.uiGenerateSystemWindow.playingAnimation));
			Assert.Contains(ui.uiGenerateSystemWindow.GetComponentsInChildren<UnityEngine.UI.Text>(), text => text.text == "Decayed Shrine");
			Player.Press(KeyCode.Space);
			Assert.True(ui.uiSystemSelectWindow.showing);
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => !EventManager.instance.isRunningGenerate && !EventManager.instance.isRunning && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));

			Assert.Equal(0, ItemManager.instance.GetItem("ITM_STR_0001").possessionNumber);
			Assert.True(save.IsLostObjectReleaseKey("LOP_0001"));
			Assert.False(lost.gameObject.activeSelf);
			AssertPlacedNoMore<FieldGimmickLostObject>();
		}

		// The warp gathers the party on it and sends it to its destination on the same floor; the
		// floor's warp map jump, run into and used, sends it to its destination on the first map.
		[Fact]
		public void TheWarpsSendThePartyToTheirDestinations()
		{
			FieldGimmickWarp warp = Before<FieldGimmickWarp>();
			GenerateTests.WalkNorthToUse(warp.IsRange);
			AwaitField();
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			Assert.Equal(new Vector3(12f, 0f, 12f), leader.transform.position);
			Assert.Equal("ma_0105_11_A", SceneChangeManager.currentSceneName);

			FieldGimmickWarpMapJump jump = Object.FindObjectOfType<FieldGimmickWarpMapJump>();
			RunFrom(leader.transform.position, KeyCode.W, () => jump.isEnter);
			Player.Press(KeyCode.Space);
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.instance.isChanging, 600));
			Assert.True(GameBoot.StepUntil(() => !SceneChangeManager.instance.isChanging && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.StartsWith("ma_0105_01_", SceneChangeManager.currentSceneName);
			Assert.Equal(new Vector3(0f, 0f, -12f), leader.transform.position);
		}

		// The floor's SE point plays its sound, from its cue sheet, at its place as the floor is
		// entered; leaving the floor takes the cue sheet away.
		[Fact]
		public void TheSePointPlaysItsSoundAtItsPlaceOnTheFloor()
		{
			OnFloor();
			CriAtomSource source = System.Array.Find(SoundManager.instance.GetComponentsInChildren<CriAtomSource>(), atom => atom.player.playbacks.Exists(cue => cue.cueSheet == "se_env" && cue.cueName == "ENV_WATERFALL"));
			Assert.Equal(new Vector3(0f, 0f, 12f), source.transform.position);
			Assert.NotNull(CriAtom.GetCueSheet("se_env"));

			TravelTests.JumpTo("ma_0105_01_N", Vector3.zero);
			Assert.Null(CriAtom.GetCueSheet("se_env"));
		}

		// At the fishing spot CP_0001 casts; the action key once the fish bites lands it: the catch
		// is shown, given and counted with its size, and the spot rests for its interval.
		[Fact]
		public void FishingLandsTheCatchWhenTheKeyAnswersTheBite()
		{
			FieldGimmickFishing fishing = Before<FieldGimmickFishing>();
			SaveDataManager save = Counting();
			GenerateTests.WalkNorthToUse(fishing.IsRange);
			FieldCharacter fisher = FieldPartyManager.instance.FindFromCharacterId("CP_0001");
			Assert.True(GameBoot.StepUntil(() => fisher.animCtrl.GetPlayingAnimationClipName() == "f_fishingHitLoop", 1200));
			Player.Press(KeyCode.Space);
			GameBoot.Acknowledge();
			AwaitField();

			Assert.Equal(1, ItemManager.instance.GetItem("ITM_STR_0002").possessionNumber);
			Assert.Equal(1, GameManager.instance.GetFishingCount());
			Assert.Equal(1, save.GetFishSizeMax("ITM_STR_0002"));
			Assert.False(fishing.IsEnable());
		}

		// A floor panel lights under the leader's feet, with one of the group's lights. More floors
		// lit than lights is wrong: the floors go out and the party is put back at the switch's
		// return point. The switch asks and puts the lit floors out; the goal's floor alone is then
		// right: the group is solved, saved so, and its floors answer no more.
		[Fact]
		public void ThePanelsLightUnderfootAndTheGoalsFloorSolvesThem()
		{
			OnFloor();
			SaveDataManager save = SaveDataManager.instance;
			System.Func<string, FieldGimmickPanel> panel = id => (FieldGimmickPanel)Assert.Single(FieldGimmickManager.instance.GetGimmickList(id));
			FieldGimmickPanel goalFloor = panel("PNP_0003"), otherFloor = panel("PNP_0004"), light = panel("PNP_0002"), sw = panel("PNP_0001");
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			Vector3 returnPoint = new Vector3(26f, 0f, -20f);

			RunFrom(returnPoint, KeyCode.W, () => otherFloor.isLighting);
			Assert.True(light.isLighting);
			Input.SetKey(KeyCode.W, true);
			bool wrong = GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() != MainSceneState.STATE_FIELD, 300);
			Input.SetKey(KeyCode.W, false);
			Assert.True(wrong);
			AwaitField();
			Assert.Equal(returnPoint, leader.transform.position);
			Assert.False(goalFloor.isLighting || otherFloor.isLighting || light.isLighting);

			RunFrom(returnPoint, KeyCode.W, () => otherFloor.isLighting);
			Place(new Vector3(20f, 0f, -20f));
			GenerateTests.WalkNorthToUse(sw.IsRange);
			GameBoot.Answer(0);
			AwaitField();
			Assert.False(otherFloor.isLighting);

			RunFrom(new Vector3(26f, 0f, -6f), KeyCode.S, () => GameStateManager.instance.GetActiveState() != MainSceneState.STATE_FIELD);
			AwaitField();
			Assert.True(goalFloor.isLighting);
			Assert.True(save.IsPanelOn("PNP_0001") && save.IsPanelOn("PNP_0005"));
			Assert.True(sw.isInvalid && goalFloor.isInvalid && otherFloor.isInvalid);
		}

		// The fall point's notice shows the drop icon while the leader stands in it, and no more
		// once the leader has run on out of it.
		[Fact]
		public void TheFallPointShowsTheDropIconWhileTheLeaderStandsInIt()
		{
			OnFloor();
			UiDropIconWindow icon = UiManager.instance.uiDropIconWindow;
			RunFrom(new Vector3(-30f, 0f, -6f), KeyCode.W, () => icon.showing);
			RunFrom(FieldPartyManager.instance.controlCharacter.transform.position, KeyCode.W, () => !icon.showing);
		}

		// The guard does not see the leader behind its patrol collision's wall, but sees it beside
		// the wall: it tells so and puts the party back at its restart point.
		[Fact]
		public void TheGuardSeesThePartyOnlyPastItsWall()
		{
			OnFloor();
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			leader.SetPosition(0f, 0f, 35f);
			PlayerLoop.Step(10);
			Assert.Equal(MainSceneState.STATE_FIELD, GameStateManager.instance.GetActiveState());

			leader.SetPosition(3f, 0f, 35f);
			FieldEventTests.ReadOn(UiManager.instance.uiTalkWindow);
			AwaitField();
			Assert.Equal(new Vector3(0f, 0f, 30f), leader.transform.position);
		}
	}
}
