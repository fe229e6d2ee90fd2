using System.Collections.Generic;
using System.Linq;
using Garveto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Job 7: the original commands of the members that join later, each on its machine in a new
	// game's first battle, chosen from its window as the player chooses it.
	public class OriginalCommandTests
	{
		// A new game's first battle with that member in CP_0002's place. The member joins only by
		// story flows that don't ship, so it joins here by the game's call at a flow's end that lets
		// members join (EventManager.GameFlowPartyInOut, with a flow whose party column lets it
		// join), owning its machine as such a flow's machine column gives it; the camp's party
		// call (FieldPartyManager.Organization) then walks it in CP_0002's place.
		internal static BattleCharacter JoinAndMeetFirstEnemy(string member)
		{
			BattleManager battle = BattleTests.MeetFirstEnemy(() =>
			{
				EventManager events = EventManager.instance;
				SaveDataManager save = SaveDataManager.instance;
				int[] party = System.Array.ConvertAll(Common.m_playerCharacterIdArray, id => (int)(id == member || save.GetPlayerParameter(id).isPartyIn ? ExcelDefine.PartyStateInfo.Normal : ExcelDefine.PartyStateInfo.Preservation));
				events.runningGameFlowParam = new MstGameFlowData.Param { m_cpInfo = party, m_cmInfo = party };
				events.GameFlowPartyInOut();
				events.runningGameFlowParam = null;
				// As at an event's end, the flow's party lists are dropped for the next flow.
				events.Uninitialize();
				save.GetPlayerParameter(member).isHaveMachinery = true;
				CoroutineManager.instance.StartCoroutine(FieldPartyManager.instance.Organization(new List<string> { "CP_0001", member }, true));
				Assert.True(GameBoot.StepUntil(() => FieldPartyManager.instance.FindFromCharacterId(member) != null && FieldPartyManager.instance.creatingCount == 0));
			});
			return battle.battleCharaListPlayer.Find(x => x.charaStatus.characterId == member);
		}

		// Steps on until the member waits for a command, chosen by a tap on its status panel and
		// settled.
		static void Choose(BattleCharacter member)
		{
			BattleManager battle = BattleManager.instance;
			UiBattleWindow window = UiManager.instance.uiBattleWindow;
			System.Func<bool> chosen = BattleTests.Settled(() => window.selectBattleChara == member && window.nowUiState == UiBattleWindow.BattleUiState.SelectCommand
				&& !battle.isTutorial && !battle.isActioningOrStacking);
			Assert.True(GameBoot.StepUntil(() =>
			{
				BattleTests.CloseTutorial();
				if (member.isActive && !battle.isTutorial && !battle.isActioningOrStacking && window.nowUiState == UiBattleWindow.BattleUiState.SelectCommand && window.selectBattleChara != member)
				{
					GameBoot.Click(BattleTests.Part("UiBattleStatusWindow"), "Status" + battle.battleCharaListPlayer.IndexOf(member));
				}
				return chosen();
			}, 3000));
		}

		// Steps on until the member, on its machine, waits for a command, chosen and settled, then
		// taps that command (its original command by default).
		static void TapCommand(BattleCharacter member, string command = "Original")
		{
			Choose(member);
			Assert.True(member.isMachinery);
			GameBoot.Click(BattleTests.Part("UiBattleCommandWindow"), command);
		}

		// Whether the command window shows that command lit for the chosen member: shown (on its
		// machine, for its original command) and not greyed out (as in the command's cool turns).
		internal static bool Lit(string command)
		{
			Transform button = BattleTests.Part("UiBattleCommandWindow/" + command);
			return button.gameObject.activeSelf && button.Find("m_txtCommandName").GetComponent<Text>().color == UiCommon.COLOR_DEFAULT;
		}

		// The member taps its original command and the rest of its use (its entries and target) until
		// what it is for is seen. Its strike may miss (the enemies' evasion): its turn then ends
		// unseen, and as a player would, the member changes machines (which hits nothing) while the
		// command is not lit, and uses it again, four tries at most.
		internal static void UseUntilSeen(BattleCharacter member, System.Action use, System.Func<bool> seen)
		{
			BattleManager battle = BattleManager.instance;
			for (int tries = 1; ; tries++)
			{
				int turn = member.battlePoint.turnCount;
				TapCommand(member);
				use();
				Until(() => seen() || !battle.isActioningOrStacking && member.battlePoint.turnCount > turn);
				if (seen())
				{
					return;
				}
				Assert.True(tries < 4);
				for (Choose(member); !Lit("Original"); Choose(member))
				{
					GameBoot.Click(BattleTests.Part("UiBattleCommandWindow"), "Machinery");
				}
			}
		}

		// Taps the entry of that index in the list of the member's open original command window.
		internal static void TapEntry(BattleCharacter member, int index = 0)
		{
			Transform list = BattleTests.Part("UiBattleOriginalCommandWindow/UiBattleOriginalCommand0" + (int)member.charaStatus.originalCommand + "Window");
			Transform row = BattleTests.Row(list.Find("Scroll/Viewport/Content"), index / 2);
			GameBoot.Click(list, "Scroll/Viewport/Content/" + row.name + "/Select" + index % 2);
		}

		// Steps on, closing each tutorial that shows, until the effect is seen.
		internal static void Until(System.Func<bool> seen)
		{
			Assert.True(GameBoot.StepUntil(() =>
			{
				BattleTests.CloseTutorial();
				return seen();
			}, 1200));
		}

		// The member, joined and in the first battle, taps its original command and the first entry
		// of its window.
		static BattleCharacter JoinAndTapFirstEntry(string id)
		{
			BattleCharacter member = JoinAndMeetFirstEnemy(id);
			TapCommand(member);
			TapEntry(member);
			return member;
		}

		static int EnemiesHp()
		{
			return BattleManager.instance.battleCharaListEnemy.Sum(x => x.charaStatus.nowHitPoint);
		}

		static void TapTarget()
		{
			GameBoot.Click(BattleTests.Part("UiBattleTargetCursorWindow"), "m_btnSubmit");
		}

		// CP_0003 charges by his original command, then, charged, picks Charged Smash from the list
		// his Skill command opens: it spends its skill's cost, and the command's cool turn only counts
		// down by the turn he took.
		[Fact]
		public void CP0003sChargedSmashSpendsItsSkillsCostAndLeavesTheCommandsCoolTurn()
		{
			BattleCharacter member = JoinAndMeetFirstEnemy("CP_0003");
			TapCommand(member);
			TapTarget();
			Until(() => member.IsBuffType(ExcelDefine.Buff.PowerUp));
			TapCommand(member, "Skill");
			int energy = member.charaStatus.nowEnergy, coolTurn = member.battlePoint.GetRemainCoolTurn(member.charaStatus.originalCommand), turn = member.battlePoint.turnCount;
			TapEntry(member);
			TapTarget();
			Until(() => member.battlePoint.turnCount > turn);
			Assert.Equal(energy - BattleCommon.GetSkillCostMp("SKL_P03_011", member.charaStatus), member.charaStatus.nowEnergy);
			Assert.Equal(coolTurn - 1, member.battlePoint.GetRemainCoolTurn(member.charaStatus.originalCommand));
		}

		// CP_0004 enchants: the enchant its stone's skill names puts the enchant buff on it, and while
		// the buff holds, its original command strikes with the enchant's attack.
		[Fact]
		public void CP0004EnchantsItsAttacksWithItsStonesSkill()
		{
			BattleCharacter member = JoinAndTapFirstEntry("CP_0004");
			TapTarget();
			Until(() => member.IsBuffType(ExcelDefine.Buff.EnchantAttack));

			int hp = EnemiesHp();
			UseUntilSeen(member, TapTarget, () => EnemiesHp() < hp);
		}

		// CP_0004's enchant ends after the count its row gives: each strike made under it uses one.
		// The strikes leave the command's cool turn as the enchant's use set it: each of his turns
		// counts it down by one, to none, rather than a strike starting it again.
		[Fact]
		public void CP0004sEnchantEndsAfterItsCountOfStrikes()
		{
			BattleCharacter member = JoinAndTapFirstEntry("CP_0004");
			int turn = member.battlePoint.turnCount;
			TapTarget();
			Until(() => member.IsBuffType(ExcelDefine.Buff.EnchantAttack) && member.battlePoint.turnCount > turn);
			int coolTurn = member.battlePoint.GetRemainCoolTurn(member.charaStatus.originalCommand), enchanted = member.battlePoint.turnCount;
			Assert.Equal(member.charaStatus.originalCommandCoolTurn, coolTurn);
			for (int strikes = MasterDataManager.instance.GetOriginalCommand0401Data("SKL_P04_101").m_removeTurn; strikes > 0; strikes--)
			{
				Assert.True(member.IsBuffType(ExcelDefine.Buff.EnchantAttack));
				turn = member.battlePoint.turnCount;
				TapCommand(member);
				TapTarget();
				Until(() => !BattleManager.instance.isActioningOrStacking && member.battlePoint.turnCount > turn);
				Assert.Equal(Mathf.Max(0, coolTurn - (member.battlePoint.turnCount - enchanted)), member.battlePoint.GetRemainCoolTurn(member.charaStatus.originalCommand));
			}
			Assert.False(member.IsBuffType(ExcelDefine.Buff.EnchantAttack));
		}

		// The enchant, still on CP_0004 when the party escapes (by the escape button, its tutorial
		// closed, held out of the battle's range until the escape gauge fills), ends with that
		// battle: in the first map's next battle it is gone.
		[Fact]
		public void CP0004sEnchantEndsWithItsBattle()
		{
			BattleCharacter member = JoinAndTapFirstEntry("CP_0004");
			TapTarget();
			Until(() => member.IsBuffType(ExcelDefine.Buff.EnchantAttack));
			UiBattleWindow window = UiManager.instance.uiBattleWindow;
			Until(() =>
			{
				if (window.transform.Find("m_btnEscape").GetComponent<UiSelectableController>().canClick) GameBoot.Click(window, "m_btnEscape");
				return window.nowUiState == UiBattleWindow.BattleUiState.EscapeMode;
			});
			Input.SetKey(KeyCode.S, true);
			Until(() => BattleManager.instance.nowState == BattleState.Result);
			Input.SetKey(KeyCode.S, false);
			Assert.True(member.IsBuffType(ExcelDefine.Buff.EnchantAttack));
			member = BattleTests.WalkInto("ENP_0105_02").battleCharaListPlayer.Find(x => x.charaStatus.characterId == "CP_0004");
			Assert.False(member.IsBuffType(ExcelDefine.Buff.EnchantAttack));
		}

		// CP_0006 absorbs: the absorb its stone's skill names strikes the enemy and devours it, so
		// the enemy's kind lends CP_0006 the buff its row names, and the enemy is recorded devoured.
		[Fact]
		public void CP0006AbsorbsTheEnemysPowerWithItsStonesSkill()
		{
			BattleCharacter member = JoinAndMeetFirstEnemy("CP_0006");
			UseUntilSeen(member, () =>
			{
				TapEntry(member);
				TapTarget();
			}, () => member.IsBuffType(ExcelDefine.Buff.PerfectDefence));
			Assert.True(SaveDataManager.instance.IsEnemyEat("EN_0001", (int)ExcelDefine.EatType.Eat1));
		}

		// CP_0007's stone skill throws money: its entry in the skill list opens the money input, the
		// up key types the amount on the tens digit, the input's decide button and the target's
		// throw it at the enemy (the cursor's first, or the one given, chosen by the right key), and
		// that money is spent. Thrown again while it misses that enemy, it gives the enemy's damage,
		// over the critical ratio where the critical banner showed.
		static float Throw(BattleCharacter member, int tens, ref BattleCharacter enemy)
		{
			int money = SaveDataManager.instance.money;
			TapCommand(member, "Skill");
			Transform list = BattleTests.Part("UiBattleScrollSelectWindow");
			GameBoot.Click(list, "Scroll/Viewport/Content/" + BattleTests.Row(list.Find("Scroll/Viewport/Content")).name + "/Select0");
			UiBattleMoneyInputWindow input = BattleTests.Part("UiBattleMoneyInputWindow").GetComponent<UiBattleMoneyInputWindow>();
			Assert.True(input.showing);
			Assert.Equal(money.ToString(), BattleTests.Text(input, "m_txtHaveMoney"));
			for (int i = 0; i < tens; i++)
			{
				Player.Press(KeyCode.W);
			}
			Assert.Equal(tens * 10, input.inputMoney);
			GameBoot.Click(input, "m_btnSubmit");
			UiBattleTargetCursorWindow cursor = BattleTests.Part("UiBattleTargetCursorWindow").GetComponent<UiBattleTargetCursorWindow>();
			BattleCharacter target = enemy ??= cursor.selectCharaList[0];
			for (int i = 0; i < 4 && cursor.selectCharaList[0] != target; i++)
			{
				Player.Press(KeyCode.RightArrow);
			}
			Assert.Same(target, cursor.selectCharaList[0]);
			GameObject banner = BattleTests.Part("UiBattleActionEffectWindow/m_criticalCtrl").gameObject;
			Assert.True(GameBoot.StepUntil(() => !banner.activeSelf));
			int hp = target.charaStatus.nowHitPoint;
			bool critical = false;
			TapTarget();
			Until(() =>
			{
				critical |= banner.activeSelf;
				return SaveDataManager.instance.money == money - tens * 10;
			});
			float ratio = critical ? BattleManager.instance.globalBattleData.m_criticalDamageRatioPhysical / BattleCommon.SETSUNA_STOCK_POINT : 1f;
			return hp > target.charaStatus.nowHitPoint ? (hp - target.charaStatus.nowHitPoint) / ratio : Throw(member, tens, ref enemy);
		}

		// The money thrown raises the throw's power by the collision's CostMoney row, so 80 hits an
		// enemy harder than 10 did, by the powers' ratio within the damage's spread (0.9 to 1.1, the
		// 10's damage rounded up).
		[Fact]
		public void CP0007sStoneSkillThrowsTheMoneyTypedAndMoreHitsHarder()
		{
			BattleCharacter member = JoinAndMeetFirstEnemy("CP_0007");
			BattleCharacter enemy = null;
			float ten = Throw(member, 1, ref enemy);
			float eighty = Throw(member, 8, ref enemy);
			List<MstBattleCollisionData.ValueParam> rows = MasterDataManager.instance.GetBattleCollisionData("COL_P07_072").m_valueParamList;
			float power = rows[0].m_valueParam[0].ToFloat(), coin = rows[1].m_valueParam[1].ToFloat();
			Assert.True(eighty >= (ten - 1) * (power + 80 * coin) / (power + 10 * coin) * 0.9f / 1.1f);
		}

		// CP_0007 searches with the slot reel: the search its stone's skill names spins the three
		// reels, the decide key stops them one by one, and the symbols they stop at go with its
		// strike as its bonuses while the strike lands on the enemy.
		[Fact]
		public void CP0007sSlotReelStoppedByItsKeyLendsItsStrikeTheStoppedSymbols()
		{
			BattleCharacter member = JoinAndMeetFirstEnemy("CP_0007");
			int hp = 0;
			UseUntilSeen(member, () =>
			{
				TapEntry(member);
				UiBattleSlotController slot = BattleTests.Part("UiBattleOriginalCommandWindow/UiBattleOriginalCommand07Window/m_slotCtrl").GetComponent<UiBattleSlotController>();
				Assert.True(slot.showing);
				Assert.Equal("Damage up", BattleTests.Text(slot, "m_reelDescriptionTxts0"));
				Until(() => slot.spinStarted);
				for (int i = 0; i < 3; i++)
				{
					Player.Press(KeyCode.Space);
				}
				Until(() => UiManager.instance.uiBattleWindow.nowUiState == UiBattleWindow.BattleUiState.SelectTarget);
				var stopped = new[] { slot.stoppedSymbolParamLeft, slot.stoppedSymbolParamCenter, slot.stoppedSymbolParamRight };
				Assert.Equal(new[] { "LOT_0701", "LOT_0702", "LOT_0703" }, System.Array.ConvertAll(stopped, x => x.m_lotTypeId));

				hp = EnemiesHp();
				TapTarget();
				Assert.True(member.battlePoint.IsSlotBonus(ExcelDefine.LotType.DamageUp, out string damageUp));
				Assert.Equal(stopped[0].m_lotValue, damageUp);
			}, () => EnemiesHp() < hp);
		}

		// CP_0005 mixes by a recipe: the skills of its two stones, picked in turn from its window,
		// make the recipe's skill, which strikes the enemy and stops it.
		[Fact]
		public void CP0005sSkillsPickedInTurnMakeTheirRecipesSkill()
		{
			BattleCharacter member = JoinAndMeetFirstEnemy("CP_0005");
			UseUntilSeen(member, () =>
			{
				TapEntry(member);
				Assert.Equal(UiBattleWindow.BattleUiState.OriginalCommand, UiManager.instance.uiBattleWindow.nowUiState);
				TapEntry(member, 1);
				TapTarget();
			}, () => BattleManager.instance.battleCharaListEnemy.Exists(x => x.IsDebuffType(ExcelDefine.Debuff.DisableAction)));
		}

		// CP_0005's recipe spends the total its window reached as the stones were picked (the
		// command's energy and each stone's cut cost), which the target step checked.
		[Fact]
		public void CP0005sRecipeSpendsItsWindowsTotal()
		{
			BattleCharacter member = JoinAndTapFirstEntry("CP_0005");
			TapEntry(member, 1);
			int energy = member.charaStatus.nowEnergy, total = UiManager.instance.uiBattleWindow.originalCommandWindow.selectingOriginalCommandTotalCostEn;
			Assert.True(total > member.charaStatus.originalCommandCostEnergy);
			TapTarget();
			Until(() => member.charaStatus.nowEnergy == energy - total);
		}

		// CP_0005's same stone picked twice makes no recipe: its skill plays twice in turn.
		[Fact]
		public void CP0005sPicksThatMakeNoRecipePlayTheirSkillsInTurn()
		{
			BattleCharacter member = JoinAndTapFirstEntry("CP_0005");
			TapEntry(member);
			TapTarget();
			Until(() => member.battlePoint.GetSkillUseCount("SKL_P05_010") == 2);
		}

		// CP_0005's Skill command lists its two stones' skills in one row of two. The second, tapped,
		// is remembered when its target is cancelled by the cancel key: the list opens again with the
		// cursor on a shown entry of that row, not on a hidden row past the list's end.
		[Fact]
		public void CP0005sSkillListOpenedAgainFromItsTargetPutsTheCursorInTheRowOfTheSkillTaken()
		{
			BattleCharacter member = JoinAndMeetFirstEnemy("CP_0005");
			TapCommand(member, "Skill");
			UiBattleWindow window = UiManager.instance.uiBattleWindow;
			UiBattleScrollSelectWindow list = BattleTests.Part("UiBattleScrollSelectWindow").GetComponent<UiBattleScrollSelectWindow>();
			GameBoot.Click(list, "Scroll/Viewport/Content/" + BattleTests.Row(list.transform.Find("Scroll/Viewport/Content")).name + "/Select1");
			Assert.Equal(UiBattleWindow.BattleUiState.SelectTarget, window.nowUiState);
			Player.Press(KeyCode.K);
			Assert.Equal(UiBattleWindow.BattleUiState.SelectSkill, window.nowUiState);
			Assert.True(list.selectingUi.gameObject.activeInHierarchy);
			Assert.Equal(0, list.selectingUi.m_parentScrollItem.index);
			Assert.NotNull(list.selectingSpritnite);
		}

		// CP_0008 deduces: the skills of its two stones, picked in turn from its window within its
		// time and sent by its decide button, play one after the other, each for its energy cut by
		// the deduction's ratio, and as they match the deduction's row its finish follows, which
		// readies CP_0008 to block the next physical hit.
		[Fact]
		public void CP0008sSkillsPickedInTurnPlayAsAComboAndItsDeductionsFinishFollows()
		{
			BattleCharacter member = JoinAndTapFirstEntry("CP_0008");
			MstOriginalCommand0802Data.Param deduction = MasterDataManager.instance.GetOriginalCommand0802Data();
			int energy = member.charaStatus.nowEnergy - member.charaStatus.originalCommandCostEnergy;
			TapEntry(member, 1);
			foreach (string skill in new[] { "SKL_P08_010", "SKL_P08_011" })
			{
				energy -= BattleCommon.GetSkillCostMp(skill, member.charaStatus, deduction.m_skillEnergyCutRatio);
			}
			GameBoot.Click(BattleTests.Part("UiBattleOriginalCommandWindow/UiBattleOriginalCommand08Window"), "m_btnSubmit");
			TapTarget();
			Until(() => member.IsBuffType(ExcelDefine.Buff.PerfectDefence));
			Until(() => member.charaStatus.nowEnergy == energy);
		}

		// CP_0008's deduction that matches its row hands its parts the finish's combo rate from its
		// table: its Keen Thrust hits the enemy harder than the one its Skill command plays while the
		// command cools (hits that miss or are critical not counted).
		[Fact]
		public void CP0008sPartsWithTheFinishsRateHitHarderThanWithout()
		{
			BattleCharacter member = JoinAndMeetFirstEnemy("CP_0008");
			Assert.True(MasterDataManager.instance.GetOriginalCommand0802Data().m_comboBonusRateWithFinish > 1f);
			List<BattleCharacter> enemies = BattleManager.instance.battleCharaListEnemy;
			Text banner = BattleTests.Part("UiBattleSkillNameWindow/m_txtSkillName").GetComponent<Text>();
			var plain = new Dictionary<BattleCharacter, int>();
			var rated = new Dictionary<BattleCharacter, int>();
			while (!rated.Keys.Any(plain.ContainsKey))
			{
				bool deduce = !member.battlePoint.IsCoolTurn(member.charaStatus.originalCommand);
				TapCommand(member, deduce ? "Original" : "Skill");
				if (deduce)
				{
					TapEntry(member, 0);
					TapEntry(member, 1);
					GameBoot.Click(BattleTests.Part("UiBattleOriginalCommandWindow/UiBattleOriginalCommand08Window"), "m_btnSubmit");
				}
				else
				{
					Transform list = BattleTests.Part("UiBattleScrollSelectWindow");
					GameBoot.Click(list, "Scroll/Viewport/Content/" + BattleTests.Row(list.Find("Scroll/Viewport/Content")).name + "/Select0");
				}
				int turn = member.battlePoint.turnCount;
				List<int> damage = enemies.ConvertAll(x => x.battlePoint.totalHpDamage);
				TapTarget();
				Until(() =>
				{
					for (int i = 0; i < enemies.Count; i++)
					{
						int hit = enemies[i].battlePoint.totalHpDamage - damage[i];
						if (hit > 0 && !member.battlePoint.isTurnCriticalAttack && banner.text == MasterDataManager.instance.GetUniqueTextName("SKL_P08_010"))
						{
							(deduce ? rated : plain)[enemies[i]] = hit;
						}
						damage[i] += hit;
					}
					return !BattleManager.instance.isActioningOrStacking && member.battlePoint.turnCount > turn;
				});
			}
			BattleCharacter enemy = rated.Keys.First(plain.ContainsKey);
			Assert.True(rated[enemy] > plain[enemy]);
		}
	}
}
