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

		// Steps on, closing each tutorial that shows with the cancel key, until a member waits for a
		// command with the command menu open while no action plays and an enemy stands (true), or
		// the battle has ended (false).
		internal static bool WaitForCommand()
		{
			BattleManager battle = BattleManager.instance;
			UiBattleWindow window = UiManager.instance.uiBattleWindow;
			GameObject commands = Part("UiBattleCommandWindow").gameObject;
			Assert.True(GameBoot.StepUntil(() =>
			{
				CloseTutorial();
				return battle.nowState == BattleState.Result
					|| (window.nowUiState == UiBattleWindow.BattleUiState.SelectCommand && commands.activeSelf && !battle.isTutorial
					&& !battle.isActioningOrStacking && battle.battleCharaListEnemy.Exists(x => x.isLive));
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

		// The first entry of the open skill or item list, as it shows.
		static string FirstRow()
		{
			return "Scroll/Viewport/Content/" + Row(Part("UiBattleScrollSelectWindow/Scroll/Viewport/Content")).name + "/Select0";
		}

		// Taps the command, the first entry of its list, then the target's decide button.
		static void TapFromList(string command)
		{
			GameBoot.Click(Part("UiBattleCommandWindow"), command);
			GameBoot.Click(Part("UiBattleScrollSelectWindow"), FirstRow());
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
			GetOffMachines();
			while (WaitForCommand())
			{
				choose(UiManager.instance.uiBattleWindow.selectBattleChara);
			}
			UiBattleResultWindow result = UiManager.instance.uiBattleResultWindow;
			GameBoot.Open(result);
			Assert.Equal(exp, battle.getExp);
			Assert.Equal(money, save.money);
			foreach (KeyValuePair<Item, int> item in items)
			{
				Assert.Equal(item.Value, item.Key.possessionNumber);
			}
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
	}
}
