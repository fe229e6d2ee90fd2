using System.Collections.Generic;
using Garveto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Job 7: a new game's first battle, fought through the battle windows as the player fights it.
	public class BattleTests
	{
		// A new game whose party (after the given set-up, if any) walks north into the first map's
		// enemy, until the battle has begun.
		internal static BattleManager MeetFirstEnemy(System.Action setUp = null)
		{
			FieldCharacter leader = FieldTests.NewGameLeader();
			setUp?.Invoke();
			MainCameraManager.instance.SetTarget(leader.transform, true);
			Input.SetKey(KeyCode.W, true);
			bool met = GameBoot.StepUntil(() => BattleManager.instance.nowState == BattleState.BattleActive, 600);
			Input.SetKey(KeyCode.W, false);
			Assert.True(met);
			return BattleManager.instance;
		}

		// A part of the battle window, as its scene holds it.
		internal static Transform Part(string path)
		{
			return UiManager.instance.uiBattleWindow.transform.Find(path);
		}

		// A tutorial that shows (each battle tutorial once a game) is closed with the cancel key.
		internal static void CloseTutorial()
		{
			UiTutorialWindow tutorial = UiManager.instance.uiTutorialWindow;
			if (tutorial != null && tutorial.showing)
			{
				Player.Press(KeyCode.K);
			}
		}

		// A check for StepUntil that the moment holds and was seen to hold in the frame before: the
		// battle opens the tutorial of such a moment (a member waiting, a tutorial closed) in the
		// frame after it, so a tap in its first frame would meet that tutorial.
		internal static System.Func<bool> Settled(System.Func<bool> moment)
		{
			int first = -1, last = -1;
			return () =>
			{
				int frame = Time.frameCount;
				if (!moment())
				{
					last = -1;
					return false;
				}
				if (last < frame - 1)
				{
					first = frame;
				}
				last = frame;
				return frame > first;
			};
		}

		// Steps on, closing each tutorial that shows with the cancel key, until a member waits for a
		// command with the command menu open while no action plays and an enemy stands, settled
		// (true), or the battle has ended (false).
		internal static bool WaitForCommand()
		{
			BattleManager battle = BattleManager.instance;
			UiBattleWindow window = UiManager.instance.uiBattleWindow;
			GameObject commands = Part("UiBattleCommandWindow").gameObject;
			System.Func<bool> waiting = Settled(() => window.nowUiState == UiBattleWindow.BattleUiState.SelectCommand && commands.activeSelf
				&& !battle.isTutorial && !battle.isActioningOrStacking && battle.battleCharaListEnemy.Exists(x => x.isLive));
			Assert.True(GameBoot.StepUntil(() =>
			{
				CloseTutorial();
				return battle.nowState == BattleState.Result || waiting();
			}, 3000));
			return battle.nowState != BattleState.Result;
		}

		// A new game's party rides its machines. Each member on its machine, once it waits for a
		// command, is chosen by a tap on its status panel and gets off by the machinery button.
		internal static void GetOffMachines()
		{
			BattleManager battle = BattleManager.instance;
			UiBattleWindow window = UiManager.instance.uiBattleWindow;
			Assert.True(GameBoot.StepUntil(() =>
			{
				CloseTutorial();
				BattleCharacter riding = battle.battleCharaListPlayer.Find(x => x.isMachinery && x.isActive);
				if (riding != null && !battle.isTutorial && !battle.isActioningOrStacking && window.nowUiState == UiBattleWindow.BattleUiState.SelectCommand)
				{
					GameBoot.Click(Part("UiBattleStatusWindow"), "Status" + battle.battleCharaListPlayer.IndexOf(riding));
					Assert.Same(riding, window.selectBattleChara);
					GameBoot.Click(Part("UiBattleCommandWindow"), "Machinery");
					Assert.False(riding.isActive);
				}
				return !battle.battleCharaListPlayer.Exists(x => x.isMachinery);
			}, 3000));
		}

		internal static string Text(Component view, string path)
		{
			return view.transform.Find(path).GetComponent<Text>().text;
		}

		// The first battle: off their machines, the members attack, chosen by tap and by the decide key
		// in turn, until no enemy stands; the result window shows the experience, money and drops the
		// battle gave, and once it is read the field comes back without the defeated enemies.
		[Fact]
		public void TheFirstBattleIsFoughtByTapsAndKeysToItsResultAndTheFieldComesBack()
		{
			BattleManager battle = MeetFirstEnemy();
			// The encounter's banner names how the enemy met the party.
			Assert.True(UiManager.instance.uiEncountWindow.showing);
			Assert.Equal(MasterDataManager.instance.GetStaticTextData("BTL00" + (11 + (int)battle.encountType)), Text(UiManager.instance.uiEncountWindow, "Announce"));
			// The party's start line, CP_0001's (the only one the voice data has), is heard: a cue
			// plays until its source's next update, and the battle began after it, in this frame's
			// state loop.
			Assert.NotNull(SoundTests.Playing(cue => cue.cueSheet == "CP_0001" && cue.cueName == "CP_0001_001"));
			SaveDataManager save = SaveDataManager.instance;
			int money = save.money;
			Item dropItem = save.GetItem("ITM_STR_0001");
			int dropped = dropItem.possessionNumber;
			PlayerParameter leader = battle.battleCharaListPlayer[0].charaStatus.playerParam;
			int exp = leader.experiencePoint;
			List<FieldCharacter> enemies = battle.battleCharaListEnemy.ConvertAll(x => x.fieldChara);
			GetOffMachines();
			int taps = 0, keys = 0;
			while (WaitForCommand())
			{
				BattleCharacter member = UiManager.instance.uiBattleWindow.selectBattleChara;
				if (taps <= keys)
				{
					GameBoot.Click(Part("UiBattleCommandWindow"), "Attack");
					GameBoot.Click(Part("UiBattleTargetCursorWindow"), "m_btnSubmit");
					taps++;
				}
				else
				{
					Player.Press(KeyCode.Space);
					Player.Press(KeyCode.Space);
					keys++;
				}
				// Its attack is on its way.
				Assert.False(member.isActive);
			}
			Assert.True(keys > 0);
			Assert.True(battle.battleCharaListEnemy.TrueForAll(x => !x.isLive));

			UiBattleResultWindow result = UiManager.instance.uiBattleResultWindow;
			GameBoot.Open(result);
			Assert.True(battle.getExp > 0);
			Assert.Equal(battle.getExp.ToString(), Text(result, "Exp"));
			Assert.Equal(battle.getMoney.ToString(), Text(result, "Money"));
			Assert.Equal(money + battle.getMoney, save.money);
			dropped = dropItem.possessionNumber - dropped;
			Assert.Equal(dropped == 0, result.transform.Find("ItemNothing").gameObject.activeSelf);
			if (dropped > 0)
			{
				Assert.Equal(dropped.ToString(), Text(Row(result.transform.Find("Scroll/Viewport/Content")), "m_txtItemNum"));
			}
			// The first tap counts the experience up at once, the next closes the window.
			GameBoot.Click(result, "Close");
			Assert.True(GameBoot.StepUntil(() =>
			{
				GameBoot.Click(result, "Close");
				return !result.showing;
			}));
			Assert.Equal(exp + battle.getExp, leader.experiencePoint);
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.Equal(BattleState.None, battle.nowState);
			Assert.False(UiManager.instance.uiBattleWindow.showing);
			Assert.True(enemies.TrueForAll(x => !FieldEnemyManager.instance.characterList.Contains(x)));
		}

		// A party too weak to stand (its HP set low, as a try may set it) falls to the enemies' attacks;
		// the game over window opens, and with no limited event to retry, the decide key goes on to the
		// title.
		[Fact]
		public void ALostBattleReachesTheGameOverWindowAndTheTitleAfter()
		{
			BattleManager battle = MeetFirstEnemy();
			GetOffMachines();
			battle.battleCharaListPlayer.ForEach(x => x.charaStatus.nowHitPoint = 1);
			Assert.True(GameBoot.StepUntil(() =>
			{
				CloseTutorial();
				return UiManager.instance.uiGameOverWindow != null && UiManager.instance.uiGameOverWindow.showing;
			}, 3000));
			Assert.Equal(BattleManager.ResultType.Lose, battle.resultType);
			UiGameOverWindow gameOver = UiManager.instance.uiGameOverWindow;
			Assert.False(gameOver.transform.Find("Retry").gameObject.activeSelf);

			int changes = GameBoot.scenes.Count;
			Assert.True(GameBoot.StepUntil(() =>
			{
				Player.Press(KeyCode.Space);
				return GameBoot.scenes.Count > changes;
			}));
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.instance.activeScene == SceneChangeManager.Scene.Title && !SceneChangeManager.instance.isChanging, 2000));
			Assert.True(UiManager.instance.uiGameOverWindow == null);
		}

		// The escape button (its tutorial read first) lets a member run; held out of the battle's
		// range until the escape gauge fills, the party gets away with no reward, and the enemies
		// hold off for a while.
		[Fact]
		public void RunningOutOfTheBattleEscapesWithoutRewardsAndTheEnemiesHoldOff()
		{
			BattleManager battle = MeetFirstEnemy();
			int money = SaveDataManager.instance.money;
			List<FieldCharacter> enemies = battle.battleCharaListEnemy.ConvertAll(x => x.fieldChara);
			UiBattleWindow window = UiManager.instance.uiBattleWindow;
			// The button is lit while no action plays; the first tap shows the escape tutorial.
			UiSelectableController escape = window.transform.Find("m_btnEscape").GetComponent<UiSelectableController>();
			string page = null;
			Assert.True(GameBoot.StepUntil(() =>
			{
				if (window.nowUiState == UiBattleWindow.BattleUiState.EscapeMode)
				{
					return true;
				}
				Assert.True(WaitForCommand());
				if (escape.canClick)
				{
					GameBoot.Click(window, "m_btnEscape");
					if (battle.isTutorial)
					{
						Assert.True(GameBoot.StepUntil(() => UiManager.instance.uiTutorialWindow != null && UiManager.instance.uiTutorialWindow.showing));
						page = Text(UiManager.instance.uiTutorialWindow, "Page/Text");
					}
				}
				return false;
			}, 100));
			Assert.StartsWith("Keep away from the enemies until the escape gauge fills", page);
			Input.SetKey(KeyCode.S, true);
			bool escaped = GameBoot.StepUntil(() => battle.nowState != BattleState.BattleActive && battle.nowState != BattleState.BattleWait, 2000);
			Input.SetKey(KeyCode.S, false);
			Assert.True(escaped);
			Assert.Equal(BattleManager.ResultType.Escape, battle.resultType);
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			Assert.Equal(0, battle.getExp);
			Assert.Equal(money, SaveDataManager.instance.money);
			Assert.True(enemies.TrueForAll(x => x.GetParameter<EnemyParameter>().disableEncount));
		}

		static MstBattleCollisionData.ValueParam EnemyHit()
		{
			return MasterDataManager.instance.GetBattleCollisionData("COL_EN_0001").m_valueParamList[0];
		}

		static int Hit(BattleCharacter user, BattleCharacter target)
		{
			int hp = target.charaStatus.nowHitPoint;
			BattleCommon.ApplyBattleCollisionDamage(user, target, EnemyHit(), null, null, "SKL_EN_0001", null, ExcelDefine.CutDefence.None, 0, false, true, 0f, 1, 1f, 1, 0, false, ExcelDefine.BattleCollisionValue.None, false);
			return hp - target.charaStatus.nowHitPoint;
		}

		// The guard and stun skills' buff and debuff, from the tables, on the first battle's party and enemy.
		[Fact]
		public void BuffsAndDebuffsHoldUntilTheirCountOrTimeIsSpent()
		{
			BattleManager manager = MeetFirstEnemy();
			GetOffMachines();
			PauseManager.instance.Pause(PauseFlag.Battle);
			BattleCharacter player = manager.battleCharaListPlayer[0];
			BattleCharacter enemy = manager.battleCharaListEnemy[0];
			Assert.True(Hit(enemy, player) > 0);

			// The guard skill's perfect defence against physical hits, spent after one hit at the end of the turn.
			Assert.True(player.AddBuff("BUF_0001"));
			Assert.Equal(0, Hit(enemy, player));
			manager.FinishAction(enemy);
			Assert.False(player.IsBuffType(ExcelDefine.Buff.PerfectDefence));
			Assert.True(Hit(enemy, player) > 0);

			// The stun skill's debuff stops the enemy and its gauge for its seconds of battle time.
			Assert.True(enemy.AddBuffDebuff(new BuffDebuffParameter(MasterDataManager.instance.GetDebuffData("DBF_0001")), player));
			float atb = enemy.battlePoint.atbPoint;
			enemy.UpdateBattle(4.9f);
			Assert.False(enemy.isAction);
			Assert.Equal(atb, enemy.battlePoint.atbPoint);
			enemy.UpdateBattle(0.1f);
			Assert.True(enemy.isAction);
			PauseManager.instance.Resume(PauseFlag.Battle);
		}

		// The row of a list's content that shows its entry of that index (the first by default): the
		// rows take turns standing for it as the list scrolls, and keep their turn when the list
		// opens again.
		internal static Transform Row(Transform content, int index = 0)
		{
			foreach (Transform row in content)
			{
				if (row.gameObject.activeSelf && row.GetComponent<UiInfiniteScrollItemBase>().index == index)
				{
					return row;
				}
			}
			return null;
		}

		// The first entry of the open list of that window (the skill or item list by default), as it shows.
		static string FirstRow(string window = "UiBattleScrollSelectWindow")
		{
			return "Scroll/Viewport/Content/" + Row(Part(window + "/Scroll/Viewport/Content")).name + "/Select0";
		}

		// Taps the command, the first entry of the list it opens (in the skill or item list by
		// default), then the target's decide button.
		static void TapFromList(string command, string window = "UiBattleScrollSelectWindow")
		{
			GameBoot.Click(Part("UiBattleCommandWindow"), command);
			GameBoot.Click(Part(window), FirstRow(window));
			GameBoot.Click(Part("UiBattleTargetCursorWindow"), "m_btnSubmit");
		}

		// The leader walks by the keys towards the group of that placement until it meets the party.
		internal static BattleManager WalkInto(string placementId)
		{
			FieldCharacter leader = FieldPartyManager.instance.controlCharacter;
			FieldCharacter enemy = FieldEnemyManager.instance.characterList.Find(x => x.GetUniqueId() == placementId);
			MainCameraManager.instance.SetTarget(leader.transform, true);
			KeyCode[] keys = { KeyCode.W, KeyCode.S, KeyCode.D, KeyCode.A };
			bool met = GameBoot.StepUntil(() =>
			{
				Vector3 way = enemy.transform.position - leader.transform.position;
				bool[] press = { way.z > 0.5f, way.z < -0.5f, way.x > 0.5f, way.x < -0.5f };
				for (int i = 0; i < keys.Length; i++)
				{
					Input.SetKey(keys[i], press[i]);
				}
				return BattleManager.instance.nowState == BattleState.BattleActive;
			}, 1200);
			System.Array.ForEach(keys, key => Input.SetKey(key, false));
			Assert.True(met);
			Assert.Equal(placementId, BattleManager.instance.encountGroupName);
			return BattleManager.instance;
		}

		// Off their machines, the members take the commands that the given choice taps until no enemy
		// stands; the result adds the experience and money the tables give for the enemies at their
		// level, and each enemy's drop, and once it is read the field comes back.
		internal static void FightForTheTablesRewards(BattleManager battle, System.Action<BattleCharacter> choose)
		{
			MasterDataManager master = MasterDataManager.instance;
			SaveDataManager save = SaveDataManager.instance;
			int exp = 0, money = 0;
			var items = new Dictionary<Item, int>();
			foreach (BattleCharacter enemy in battle.battleCharaListEnemy)
			{
				MstEnemyGrowthData.Param growth = master.GetEnemyGrowthData(enemy.charaStatus.characterId).Find(x => x.m_level == enemy.charaStatus.level);
				exp += growth.m_exp;
				money += growth.m_money;
				MstPresentData.Param drop = master.GetPresentData(master.GetEnemyData(enemy.charaStatus.characterId).m_presentId)[0];
				Item item = save.GetItem(drop.m_itemId);
				items[item] = (items.ContainsKey(item) ? items[item] : item.possessionNumber) + drop.m_itemNum;
			}
			money += save.money;
			Win(choose);
			Assert.Equal(exp, battle.getExp);
			Assert.Equal(money, save.money);
			foreach (KeyValuePair<Item, int> item in items)
			{
				Assert.Equal(item.Value, item.Key.possessionNumber);
			}
			CloseResult();
		}

		// Off their machines, the members take the commands that the given choice taps until no enemy
		// stands, and the result window opens.
		internal static void Win(System.Action<BattleCharacter> choose)
		{
			GetOffMachines();
			while (WaitForCommand())
			{
				choose(UiManager.instance.uiBattleWindow.selectBattleChara);
			}
			GameBoot.Open(UiManager.instance.uiBattleResultWindow);
		}

		// The result window read is closed, and the field comes back.
		internal static void CloseResult()
		{
			UiBattleResultWindow result = UiManager.instance.uiBattleResultWindow;
			Assert.True(GameBoot.StepUntil(() =>
			{
				GameBoot.Click(result, "Close");
				return !result.showing;
			}));
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
		}

		internal static void TapAttack(BattleCharacter member)
		{
			GameBoot.Click(Part("UiBattleCommandWindow"), "Attack");
			GameBoot.Click(Part("UiBattleTargetCursorWindow"), "m_btnSubmit");
		}

		// Each member holds the skill its stone gives. The guard puts a perfect defence on its user
		// for its MP, and a second one, with less MP left than it costs, is refused with its message;
		// the stun stops an enemy; a potion is used. The first map's second group, another enemy, is
		// met after the first; each result adds what the tables give for its enemies.
		[Fact]
		public void SkillsWithTheirBuffAndDebuffAndAnItemServeAndBothGroupsGiveTheirRewards()
		{
			BattleManager battle = MeetFirstEnemy();
			SaveDataManager save = SaveDataManager.instance;
			BattleCharacter guard = battle.battleCharaListPlayer.Find(x => x.charaStatus.characterId == "CP_0001");
			BattleCharacterStatus guardStatus = guard.charaStatus;
			Item potion = save.GetItem("ITM_CNS_0001");
			int potions = potion.possessionNumber;
			bool guarded = false, refused = false, stunned = false;
			FightForTheTablesRewards(battle, member =>
			{
				if (member == guard && !guarded)
				{
					TapFromList("Skill");
					Assert.True(GameBoot.StepUntil(() => guard.IsBuffType(ExcelDefine.Buff.PerfectDefence)));
					int cost = MasterDataManager.instance.GetSkillData("SKL_P01_010").m_costMp;
					Assert.True(GameBoot.StepUntil(() => guardStatus.nowMagicPoint == guardStatus.maxMagicPoint - cost));
					guarded = true;
				}
				else if (member == guard && !refused)
				{
					GameBoot.Click(Part("UiBattleCommandWindow"), "Skill");
					GameBoot.Click(Part("UiBattleScrollSelectWindow"), FirstRow());
					UiSystemWindow message = UiManager.instance.uiSystemWindow;
					GameBoot.Open(message);
					Assert.Equal(MasterDataManager.instance.GetStaticTextData(UiCommon.TEXT_KEY_BATTLE_MP_NOT_ENOUGH), Text(message, "m_uiHyphenationJpnText").Replace("\n", ""));
					GameBoot.Acknowledge();
					Player.Press(KeyCode.K);
					refused = true;
				}
				else if (member != guard && !stunned)
				{
					TapFromList("Skill");
					Assert.True(GameBoot.StepUntil(() => battle.battleCharaListEnemy.Exists(x => x.IsDebuffType(ExcelDefine.Debuff.DisableAction) && !x.isAction)));
					stunned = true;
				}
				else if (potion.possessionNumber == potions)
				{
					TapFromList("Item");
					Assert.True(GameBoot.StepUntil(() => potion.possessionNumber == potions - 1));
				}
				else
				{
					TapAttack(member);
				}
			});
			Assert.True(guarded && refused && stunned);
			FightForTheTablesRewards(WalkInto("ENP_0105_02"), TapAttack);
		}

		// In the camp's equipment, the shown member's first stone takes in its sub slot the first
		// Setsuna stone that the slot's list offers.
		static void SetSubStone(UiCampMenuWindowEquipment equipment)
		{
			GameBoot.Click(equipment, "m_topWindow/m_btnSpritnite");
			GameBoot.Click(equipment, "m_spritniteObjects0/m_btnSetsuna");
			Player.Press(KeyCode.Space);
			Assert.NotNull(equipment.playerParameter.GetSpritniteItem(0, SpritniteIndex.Setsuna));
		}

		// Off their machines, the members attack until no enemy stands; the result is read, the
		// sublimation tutorial closed, and the sublimation window that opens after is given back.
		static UiBattleSublimationWindow WinForSublimation()
		{
			GetOffMachines();
			while (WaitForCommand())
			{
				TapAttack(UiManager.instance.uiBattleWindow.selectBattleChara);
			}
			UiBattleResultWindow result = UiManager.instance.uiBattleResultWindow;
			GameBoot.Open(result);
			UiBattleSublimationWindow window = UiManager.instance.uiBattleSublimationWindow;
			Assert.True(GameBoot.StepUntil(() =>
			{
				GameBoot.Click(result, "Close");
				CloseTutorial();
				return window.showing;
			}));
			PlayerLoop.Step(3);
			return window;
		}

		// A new game gives two Setsuna stones, set from the camp in the sub slots of both members'
		// command stones. With the chance made sure (the battle data's least and most ratio at 100, as
		// a try may set them), the won battle offers each stone its sub stone's sublimation; the
		// second member's, turned off by the right key, is not taken, while the first member's, left
		// on, is, and the camp shows it. The next won battle, the first stone at its add limit, offers
		// only the second's.
		[Fact]
		public void AWonBattleOffersTheSubStonesSublimationAndTheStoneTakesItIfLeftOn()
		{
			UiCampMenuWindow camp = CampTests.OpenCamp();
			UiCampMenuWindowEquipment equipment = camp.uiCampMenuWindowEquipment;
			CampTests.OpenMenu(camp, 3, equipment);
			SetSubStone(equipment);
			Player.Press(KeyCode.K);
			Player.Press(KeyCode.I);
			SetSubStone(equipment);
			CampTests.CloseCamp();
			MstGlobalBattleData.Param data = MasterDataManager.instance.GetGlobalBattleData();
			int min = data.m_sublimationMinRatio, max = data.m_sublimationMaxRatio;
			data.m_sublimationMinRatio = data.m_sublimationMaxRatio = 100;
			try
			{
				SaveDataManager save = SaveDataManager.instance;
				ItemSpritniteParameter first = save.GetPlayerParameter("CP_0001").GetSpritniteItem(0, SpritniteIndex.Base).GetParameter<ItemSpritniteParameter>();
				ItemSpritniteParameter second = save.GetPlayerParameter("CP_0002").GetSpritniteItem(0, SpritniteIndex.Base).GetParameter<ItemSpritniteParameter>();
				BattleManager battle = WalkInto("ENP_0105_01");
				UiBattleSublimationWindow window = WinForSublimation();
				Transform content = window.transform.Find("Scroll/Viewport/Content");
				Assert.Equal(new[] { first, second }, battle.sublimationResultList.ConvertAll(x => x.baseSpritniteParam));
				Assert.Equal("Keen Edge", Text(Row(content, 1), "m_txtSublimationName"));
				Player.Press(KeyCode.S);
				Player.Press(KeyCode.D);
				Assert.False(Row(content, 1).Find("m_toggleOn").GetComponent<Toggle>().isOn);
				GameBoot.Click(window, "m_btnSubmit");
				Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
				Assert.Equal(new[] { "SBL_0001" }, first.sublimationList);
				Assert.Empty(second.sublimationList);

				CampTests.EnterCamp();
				CampTests.OpenMenu(camp, 3, equipment);
				GameBoot.Click(equipment, "m_topWindow/m_btnSpritnite");
				Assert.Equal("1", Text(equipment, "m_spritniteObjects0/m_txtSublimationNum"));
				Assert.Equal("Keen Edge", Text(equipment, "m_sublimationObjects0/m_txtName"));
				CampTests.CloseCamp();

				WalkInto("ENP_0105_02");
				window = WinForSublimation();
				Assert.Equal(second, Assert.Single(battle.sublimationResultList).baseSpritniteParam);
				GameBoot.Click(window, "m_btnSubmit");
				Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			}
			finally
			{
				data.m_sublimationMinRatio = min;
				data.m_sublimationMaxRatio = max;
			}
		}

		// Whether a shown entry under that part of the battle window reads the text at that path.
		static bool Shows(string part, string path, string text)
		{
			foreach (Transform entry in Part(part))
			{
				if (entry.gameObject.activeInHierarchy && entry.Find(path) != null && Text(entry, path) == text)
				{
					return true;
				}
			}
			return false;
		}

		// Each member's attack and CP_0002's stun name a setsuna, whose input opens during the action
		// when the member has the setsuna points it costs. The leader's first attack, left without the
		// key, deals the normal damage; with H pressed in the input, the attacks show the setsuna's
		// name and deal its power, twice the attack's (both counted on hits that are not critical,
		// within the damage's random spread); the stun's setsuna opens only once CP_0002 has acted
		// enough to pay for it; each enemy felled by a setsuna shows the setsuna kill.
		[Fact]
		public void AnAttackWithTheSetsunaKeyPressedInItsInputDealsTheSetsunasPowerOnceItsCostIsBuilt()
		{
			BattleManager battle = MeetFirstEnemy();
			MasterDataManager master = MasterDataManager.instance;
			GameObject input = Part("m_rectTransSetsunaMask").gameObject;
			string killText = master.GetStaticTextData(UiCommon.TEXT_KEY_DROPTYPE_DIC[ExcelDefine.DropType.SetsunaKill]);
			Assert.NotEmpty(killText);
			int normal = 0, setsunaKills = 0;
			var powered = new List<int>();
			bool unpaid = false, paid = false;
			MstSetsunaSystemData.Param stun = master.GetSetsunaSystemData(master.GetSkillData("SKL_P02_010").m_setsunaId)[0];
			GetOffMachines();
			while (WaitForCommand())
			{
				BattleCharacter member = UiManager.instance.uiBattleWindow.selectBattleChara;
				float points = member.battlePoint.setsunaPoint;
				bool stuns = member.charaStatus.characterId == "CP_0002" && (points < stun.m_costSp ? !unpaid : !paid);
				MstSetsunaSystemData.Param setsuna = stuns ? stun : master.GetSetsunaSystemData(master.GetSkillData(member.charaStatus.attackSkillId).m_setsunaId)[0];
				bool press = stuns || member.charaStatus.characterId != "CP_0001" || normal > 0;
				int hp = 0, standing = battle.battleCharaListEnemy.FindAll(x => x.isLive).Count;
				battle.battleCharaListEnemy.ForEach(x => hp += x.charaStatus.nowHitPoint);
				int criticals = GameManager.instance.GetCriticalCount();
				if (stuns)
				{
					TapFromList("Skill");
				}
				else
				{
					TapAttack(member);
				}
				bool opened = GameBoot.StepUntil(() => input.activeSelf || !battle.isActioningOrStacking, 600) && input.activeSelf;
				Assert.Equal(points >= setsuna.m_costSp, opened);
				unpaid |= stuns && !opened;
				paid |= stuns && opened;
				press &= opened;
				if (press)
				{
					Player.Press(KeyCode.H);
					Assert.True(GameBoot.StepUntil(() => Shows("UiBattleActionEffectWindow/m_specialTextCtrl", "m_txtSpecialText", master.GetUniqueTextName(setsuna.m_recordId))));
				}
				bool killShown = false;
				Assert.True(GameBoot.StepUntil(() =>
				{
					killShown |= Shows("UiBattlePopupTextWindow", "m_txtStr", killText);
					return !battle.isActioningOrStacking;
				}, 600));
				bool felled = battle.battleCharaListEnemy.FindAll(x => x.isLive).Count < standing;
				// The stun's setsuna raises CP_0002's gauge by its value once the stun is done.
				Assert.True(!stuns || !press || member.battlePoint.atbPoint >= stun.m_param[0].ToInt());
				Assert.Equal(felled && press, killShown);
				setsunaKills += killShown ? 1 : 0;
				battle.battleCharaListEnemy.ForEach(x => hp -= x.charaStatus.nowHitPoint);
				if (member.charaStatus.characterId == "CP_0001" && !felled && hp > 0 && GameManager.instance.GetCriticalCount() == criticals)
				{
					if (press)
					{
						powered.Add(hp);
					}
					else
					{
						normal = hp;
					}
				}
			}
			Assert.True(unpaid && paid);
			Assert.True(setsunaKills > 0);
			Assert.NotEmpty(powered);
			// The setsuna adds its power to the attack's, as the tables give them.
			float power = master.GetBattleCollisionData("COL_P01_001").m_valueParamList[0].m_valueParam[0].ToFloat();
			float rate = (power + master.GetSetsunaSystemData("STN_P01_001")[0].m_param[0].ToFloat()) / power;
			powered.ForEach(x => Assert.InRange(x, normal * rate * 0.9f / 1.1f - 1, normal * rate * 1.1f / 0.9f + 1));
		}

		// The list window of the original command of that number.
		static string OriginalList(int number)
		{
			return "UiBattleOriginalCommandWindow/UiBattleOriginalCommand0" + number + "Window";
		}

		// A tap on the original command in its cool turn shows the turns left, and is read.
		static void TapOriginalInItsCoolTurn(BattleCharacter member)
		{
			GameBoot.Click(Part("UiBattleCommandWindow"), "Original");
			UiSystemWindow message = UiManager.instance.uiSystemWindow;
			GameBoot.Open(message);
			string left = string.Format(MasterDataManager.instance.GetStaticTextData("BTL0302"), member.battlePoint.GetRemainCoolTurn(member.charaStatus.originalCommand));
			Assert.Equal(left, Text(message, "m_uiHyphenationJpnText").Replace("\n", ""));
			GameBoot.Acknowledge();
		}

		// The energy the original command's table row costs has left the party's machines.
		static void AssertEnergySpent(BattleCharacter member, int energy)
		{
			int cost = MasterDataManager.instance.GetOriginalCommandCommonData(member.charaStatus.characterId).m_costEnergy;
			Assert.True(GameBoot.StepUntil(() => member.charaStatus.nowEnergy == energy - cost));
		}

		// A member on its machine gets off it; on foot, it attacks.
		static void GetOffOrAttack(BattleCharacter member)
		{
			if (member.isMachinery)
			{
				GameBoot.Click(Part("UiBattleCommandWindow"), "Machinery");
			}
			else
			{
				TapAttack(member);
			}
		}

		static int EnemyHp(BattleManager battle)
		{
			int hp = 0;
			battle.battleCharaListEnemy.ForEach(x => hp += x.charaStatus.nowHitPoint);
			return hp;
		}

		// On their machines in the first battle, CP_0001's team-up (chosen from its window) strikes
		// the enemy with CP_0002 beside it, and CP_0002's reaction puts its stance on it, each for
		// the command's energy, and the stance strikes the enemy back when it hits a member; in the
		// cool turn that follows, a tap on the command shows the turns left, and the member's
		// machine change then ends its turn once: its turn count goes one up, the cool turn one down.
		[Fact]
		public void TeamUpAndReactionActFromTheirWindowsForTheirEnergyAndWaitTheirCoolTurns()
		{
			BattleManager battle = MeetFirstEnemy();
			var used = new List<BattleCharacter>();
			var refused = new List<BattleCharacter>();
			int changed = 0;
			while (WaitForCommand())
			{
				BattleCharacter member = UiManager.instance.uiBattleWindow.selectBattleChara;
				if (!used.Contains(member))
				{
					int energy = 0, hp = 0;
					bool teamUp = member.charaStatus.characterId == "CP_0001";
					string list = OriginalList(teamUp ? 1 : 2);
					// The command's tutorial may show as it acts; a team-up that misses is made again.
					OriginalCommandTests.UseUntilSeen(member, () =>
					{
						energy = member.charaStatus.nowEnergy;
						hp = EnemyHp(battle);
						GameBoot.Click(Part(list), FirstRow(list));
						GameBoot.Click(Part("UiBattleTargetCursorWindow"), "m_btnSubmit");
					}, () => teamUp ? EnemyHp(battle) < hp : member.IsBuffType(ExcelDefine.Buff.Reaction));
					AssertEnergySpent(member, energy);
					if (!teamUp)
					{
						// The enemy's next hit on a member is struck back: the reaction's name shows
						// and the enemy's HP falls (where it misses, the stance strikes back again at
						// the enemy's next hit).
						Text banner = Part("UiBattleSkillNameWindow/m_txtSkillName").GetComponent<Text>();
						bool shown = false;
						Assert.True(GameBoot.StepUntil(() =>
						{
							CloseTutorial();
							hp = shown ? hp : EnemyHp(battle);
							shown |= banner.text == MasterDataManager.instance.GetUniqueTextName("SKL_P02_020");
							return shown && EnemyHp(battle) < hp;
						}, 3000));
					}
					used.Add(member);
				}
				else if (!refused.Contains(member))
				{
					TapOriginalInItsCoolTurn(member);
					refused.Add(member);
				}
				else if (member.isMachinery)
				{
					int turn = member.battlePoint.turnCount, coolTurn = member.battlePoint.GetRemainCoolTurn(member.charaStatus.originalCommand);
					GameBoot.Click(Part("UiBattleCommandWindow"), "Machinery");
					OriginalCommandTests.Until(() => !battle.isActioningOrStacking && member.battlePoint.turnCount > turn);
					Assert.Equal(turn + 1, member.battlePoint.turnCount);
					Assert.Equal(coolTurn - 1, member.battlePoint.GetRemainCoolTurn(member.charaStatus.originalCommand));
					changed++;
				}
				else
				{
					TapAttack(member);
				}
			}
			Assert.Equal(2, refused.Count);
			Assert.True(changed > 0);
		}

		// A new game's CP_0002, sent to the reserve by the camp's party menu, waits beside the
		// battle; the Member command's list shows it, and a tap on it swaps it in for the member
		// who chose it, who goes to the reserve.
		[Fact]
		public void TheMemberCommandSwapsInTheMemberTheCampPutInTheReserve()
		{
			UiCampMenuWindow camp = CampTests.OpenCamp();
			UiCampMenuWindowParty party = camp.uiCampMenuWindowParty;
			CampTests.OpenMenu(camp, 4, party);
			GameBoot.Click(party, "m_transPartyCharacter/RemoveParty/m_btnRemoveParty");
			GameBoot.Click(party, "m_transPartyCharacter/CP_0002/m_button");
			CampTests.CloseCamp();
			BattleManager battle = WalkInto("ENP_0105_01");
			Assert.Equal(new[] { "CP_0002" }, battle.subPlayerParamList.ConvertAll(x => x.characterId));
			Assert.True(WaitForCommand());
			BattleCharacter member = UiManager.instance.uiBattleWindow.selectBattleChara;
			GameBoot.Click(Part("UiBattleCommandWindow"), "Member");
			GameBoot.Click(Part("UiBattleMemberChangeWindow"), "Scroll/Viewport/Content/" + Row(Part("UiBattleMemberChangeWindow/Scroll/Viewport/Content")).name + "/Select");
			Assert.True(GameBoot.StepUntil(() => battle.battleCharaListPlayer.Exists(x => x.charaStatus.characterId == "CP_0002")));
			Assert.Equal(new[] { member.charaStatus.playerParam }, battle.subPlayerParamList);
			Assert.DoesNotContain(member, battle.battleCharaListPlayer);
		}

		// CP_0003's charge raises his attack and defence by its table's rates, which work on his
		// machine's own values (rounded up) below what his equipment adds; the other turns only get
		// on and off the machines, and once the charge has ended, both are his plain ones again.
		[Fact]
		public void TheChargeRaisesHisAttackAndDefenceByItsRatesUntilItEnds()
		{
			BattleManager battle = FieldEventTests.RunIntoTheClearing();
			BattleCharacter charger = battle.battleCharaListPlayer.Find(x => x.charaStatus.characterId == "CP_0003");
			BattleCharacterStatus status = charger.charaStatus;
			PlayerParameter plain = status.playerParam;
			MstOriginalCommand0302Data.Param rates = MasterDataManager.instance.GetOriginalCommand0302Data();
			bool charged = false;
			while (WaitForCommand() && (!charged || charger.IsBuffType(ExcelDefine.Buff.PowerUp)))
			{
				if (UiManager.instance.uiBattleWindow.selectBattleChara == charger && !charged)
				{
					GameBoot.Click(Part("UiBattleCommandWindow"), "Original");
					GameBoot.Click(Part("UiBattleTargetCursorWindow"), "m_btnSubmit");
					Assert.True(GameBoot.StepUntil(() =>
					{
						CloseTutorial();
						return charger.IsBuffType(ExcelDefine.Buff.PowerUp);
					}));
					Assert.Equal(plain.physicalAttack - plain.physicalAttackBase + Mathf.CeilToInt(plain.physicalAttackBase * rates.m_powUpPhysicAtkRate), status.physicalAttack);
					Assert.Equal(plain.physicalDefence - plain.physicalDefenceBase + Mathf.CeilToInt(plain.physicalDefenceBase * rates.m_powUpPhysicDefRate), status.physicalDefence);
					charged = true;
				}
				else
				{
					GameBoot.Click(Part("UiBattleCommandWindow"), "Machinery");
				}
			}
			Assert.True(charged && !charger.IsBuffType(ExcelDefine.Buff.PowerUp));
			Assert.Equal(plain.physicalAttack, status.physicalAttack);
			Assert.Equal(plain.physicalDefence, status.physicalDefence);
		}

		// CP_0003, who joined in the first map's event, charges on his machine in its battle: the
		// Original command goes straight to its target, and the charge's PowerUp buff is on him for
		// the command's energy; in his cool turn a tap on the command shows the turns left, and his
		// Skill command opens the power-up list, whose Charged Smash strikes the enemy. The smash may
		// miss: then he smashes again while charged, or charges again once the command is lit, and
		// until it lands the others change machines, which hits nothing.
		[Fact]
		public void PowerUpChargesThenItsListStrikesAndTheCommandWaitsItsCoolTurn()
		{
			BattleManager battle = FieldEventTests.RunIntoTheClearing();
			BattleCharacter charger = battle.battleCharaListPlayer.Find(x => x.charaStatus.characterId == "CP_0003");
			bool refused = false, smashed = false;
			int misses = 0;
			while (WaitForCommand())
			{
				BattleCharacter member = UiManager.instance.uiBattleWindow.selectBattleChara;
				if (member == charger && !smashed && OriginalCommandTests.Lit("Original"))
				{
					int energy = member.charaStatus.nowEnergy;
					GameBoot.Click(Part("UiBattleCommandWindow"), "Original");
					GameBoot.Click(Part("UiBattleTargetCursorWindow"), "m_btnSubmit");
					// The power-up's tutorial shows as it acts.
					Assert.True(GameBoot.StepUntil(() =>
					{
						CloseTutorial();
						return member.IsBuffType(ExcelDefine.Buff.PowerUp);
					}));
					AssertEnergySpent(member, energy);
				}
				else if (member == charger && !refused)
				{
					TapOriginalInItsCoolTurn(member);
					refused = true;
				}
				else if (member == charger && !smashed && member.IsBuffType(ExcelDefine.Buff.PowerUp))
				{
					int hp = EnemyHp(battle), turn = member.battlePoint.turnCount;
					TapFromList("Skill", OriginalList(3));
					Assert.True(GameBoot.StepUntil(() => EnemyHp(battle) < hp || !battle.isActioningOrStacking && member.battlePoint.turnCount > turn));
					smashed = EnemyHp(battle) < hp;
					Assert.True(smashed || ++misses < 4);
				}
				else if (smashed)
				{
					GetOffOrAttack(member);
				}
				else
				{
					GameBoot.Click(Part("UiBattleCommandWindow"), "Machinery");
				}
			}
			Assert.True(smashed);
		}

		// The number the battle window's hit count shows, or 0 while it is hidden.
		static int HitCountShown()
		{
			Transform count = Part("UiBattleActionEffectWindow/m_hitCountCtrl");
			return count.gameObject.activeInHierarchy ? int.Parse(count.Find("m_imgNo0").GetComponent<Image>().sprite.name.Substring("ui_btl_hit_".Length)) : 0;
		}

		// CP_0008's deduction (joined as in its own test) plays its two stones' skills as one action,
		// and the window counts each hit up; the others change machines, which hits nothing, until
		// both skills have landed (either may miss; the command comes back after its cool turns).
		// The enemies' HP then set low (as a try may set it), the leader's attacks of one hit each win
		// the battle (CP_0008, who holds no weapon, goes on changing machines), and the play log
		// (counting from progress 110000, set by the test) reads the most hits one action landed.
		[Fact]
		public void TheDeductionsComboShowsItsHitCountAndThePlayLogReadsItsMaximum()
		{
			BattleCharacter deducer = OriginalCommandTests.JoinAndMeetFirstEnemy("CP_0008");
			SaveDataManager.instance.scenarioProgress = 110000;
			BattleManager battle = BattleManager.instance;
			int shown = 0;
			while (shown < 2 && WaitForCommand())
			{
				BattleCharacter member = UiManager.instance.uiBattleWindow.selectBattleChara;
				GameBoot.Click(Part("UiBattleCommandWindow"), member == deducer && member.isMachinery && !member.battlePoint.IsCoolTurn(member.charaStatus.originalCommand) ? "Original" : "Machinery");
				if (UiManager.instance.uiBattleWindow.nowUiState == UiBattleWindow.BattleUiState.OriginalCommand)
				{
					OriginalCommandTests.TapEntry(member);
					OriginalCommandTests.TapEntry(member, 1);
					GameBoot.Click(Part("UiBattleOriginalCommandWindow/UiBattleOriginalCommand08Window"), "m_btnSubmit");
					GameBoot.Click(Part("UiBattleTargetCursorWindow"), "m_btnSubmit");
					Assert.True(GameBoot.StepUntil(() =>
					{
						CloseTutorial();
						shown = Mathf.Max(shown, HitCountShown());
						return !battle.isActioningOrStacking;
					}, 1200));
				}
			}
			Assert.True(shown >= 2);
			battle.battleCharaListEnemy.ForEach(x => x.charaStatus.nowHitPoint = 1);
			Win(member =>
			{
				if (member == deducer)
				{
					GameBoot.Click(Part("UiBattleCommandWindow"), "Machinery");
				}
				else
				{
					TapAttack(member);
				}
			});
			CloseResult();
			UiRecordWindow records = RecordTests.OpenRecords(CampTests.EnterCamp());
			Assert.Equal(shown.ToString(), RecordTests.PlayLog(records, UiRecordWindow.PlayLogItem.Hit));
		}
	}
}
