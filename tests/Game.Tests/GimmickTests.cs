using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 5: the gimmicks that the tables place, each on the first map's dungeon floor (ma_0105_11),
	// a step south of where it stands, used by walking north and the action key.
	public class GimmickTests
	{
		// A new game's party on the floor, a step south of that gimmick, facing north.
		static T Before<T>() where T : FieldGimmick
		{
			ShopTests.NewGame();
			TravelTests.JumpTo("ma_0105_11_A", Vector3.zero);
			T gimmick = Object.FindObjectOfType<T>();
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			leader.SetPosition(gimmick.transform.position - new Vector3(0f, 0f, 4f));
			leader.transform.SetLocalEulerAngles(0f, 0f, 0f);
			MainCameraManager.instance.SetTarget(leader.transform, true);
			PlayerLoop.Step(2);
			return gimmick;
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
			Assert.True(save.IsBronzeStatueEnd("BSP_0105_11"));
			TravelTests.JumpTo("ma_0105_11_A", Vector3.zero);
			Assert.Null(Object.FindObjectOfType<FieldGimmickBronzeStatue>());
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
	}
}
