using System;
using System.Collections.Generic;
using System.Reflection;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The shared boot, a new game's data, and the battle windows that the UI scenes would hold; all
	// taken away again after the battle tests, so the tests after them find the world as it was.
	public sealed class BattleWorld : IDisposable
	{
		readonly GameObject m_uiRoot;
		readonly Dictionary<PropertyInfo, object> m_made = new Dictionary<PropertyInfo, object>();

		public BattleWorld()
		{
			// From a fresh title, as the other tests that run the game's scenes start.
			Assert.NotNull(GameBoot.Title());
			FieldPartyManager.instance.DeleteAll();
			FieldEnemyManager.instance.DeleteAll();
			MasterDataManager master = MasterDataManager.instance;
			if (!MasterDataManager.isInitialized)
			{
				master.StartCoroutine(master.Initialize());
				GameBoot.StepUntil(() => MasterDataManager.isInitialized);
			}
			SaveDataManager.instance.Initialize();
			// The battle tutorials count as seen.
			for (EventValue tutorial = EventValue.TUTORIAL_BATTLE_MIN; tutorial < EventValue.TUTORIAL_BATTLE_MAX; tutorial++)
			{
				GameManager.instance.SetTutorialValue(tutorial, 9);
			}

			m_uiRoot = new GameObject("UiRoot");
			m_uiRoot.AddComponent<RectTransform>();
			m_uiRoot.AddComponent<Camera>();
			m_uiRoot.AddComponent<UiRootController>().Initialize(UiRootType.Back);
			// The windows wake once UiManager holds them all, as their rows look them up there.
			m_uiRoot.SetActive(false);
			string[] windows = { "uiBattleWindow", "uiBattleResultWindow", "uiButtonHelpWindow", "uiVirtualPad", "uiAnalogStick", "uiEnergyWindow", "uiResident" };
			foreach (string name in windows)
			{
				PropertyInfo property = typeof(UiManager).GetProperty(name);
				// The test scenes' battle windows hold only what closing them needs; the battles take their own.
				object held = property.GetValue(UiManager.instance);
				if (held == null || name.StartsWith("uiBattle"))
				{
					property.SetValue(UiManager.instance, BattleTests.BuildUi(property.PropertyType, m_uiRoot));
					m_made.Add(property, held);
				}
			}
			m_uiRoot.SetActive(true);
			UiManager.instance.uiBattleWindow.Initialize();
		}

		public void Dispose()
		{
			PauseManager.instance.Resume(PauseFlag.Battle);
			// The states the battles left (the event check after each) go with them.
			GameStateManager.instance.DeleteAll();
			FieldPartyManager.instance.DeleteAll();
			FieldEnemyManager.instance.DeleteAll();
			foreach (KeyValuePair<PropertyInfo, object> made in m_made)
			{
				made.Key.SetValue(UiManager.instance, made.Value);
			}
			UnityEngine.Object.Destroy(m_uiRoot);
			PlayerLoop.Step();
		}
	}

	public class BattleTests : IClassFixture<BattleWorld>
	{
		// A window as its scene would hold it: every serialized part it names is made under it.
		internal static Component BuildUi(Type type, GameObject parent)
		{
			var go = new GameObject(type.Name);
			go.SetActive(false);
			go.AddComponent<RectTransform>();
			go.transform.SetParent(parent.transform, false);
			Component window = go.AddComponent(type);
			Fill(window, 0);
			go.SetActive(true);
			return window;
		}

		// The templates that a window copies its repeated parts from.
		static readonly Dictionary<string, Type> s_templates = new Dictionary<string, Type>
		{
			{ "m_goCursorOrg", typeof(UiBattleTargetCursorController) },
			{ "m_orgGoPopupTxt", typeof(UiBattlePopupTextController) },
			{ "m_orgGoPopupKillName", typeof(UiBattlePopupKillNameController) },
			{ "m_orgGoPopupLvUp", typeof(UiBattlePopupLvUpController) },
		};

		// The rows of the windows that show a scroll list; the other windows hold none.
		static readonly Dictionary<Type, Type> s_rows = new Dictionary<Type, Type>
		{
			{ typeof(UiBattleResultWindow), typeof(UiBattleResultScrollItem) },
			{ typeof(UiBattleMemberChangeWindow), typeof(UiBattleMemberChangeItem) },
			{ typeof(UiBattleScrollSelectWindow), typeof(UiBattleScrollSelectItem) },
			{ typeof(UiBattleOriginalCommand01Window), typeof(UiBattleScrollSelectItem) },
			{ typeof(UiBattleOriginalCommand02Window), typeof(UiBattleScrollSelectItem) },
			{ typeof(UiBattleOriginalCommand03Window), typeof(UiBattleScrollSelectItem) },
			{ typeof(UiBattleOriginalCommand04Window), typeof(UiBattleScrollSelectItem) },
			{ typeof(UiBattleOriginalCommand05Window), typeof(UiBattleScrollSelectItem) },
			{ typeof(UiBattleOriginalCommand06Window), typeof(UiBattleScrollSelectItem) },
			{ typeof(UiBattleOriginalCommand07Window), typeof(UiBattleScrollSelectItem) },
			{ typeof(UiBattleOriginalCommand08Window), typeof(UiBattleScrollSelectItem) },
		};

		static void Fill(Component owner, int depth)
		{
			for (Type type = owner.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((field.IsPublic || field.GetCustomAttribute<SerializeField>() != null) && field.GetValue(owner) == null
						&& (field.FieldType != typeof(UiInfiniteScrollView) || s_rows.ContainsKey(owner.GetType())))
					{
						Type template;
						field.SetValue(owner, s_templates.TryGetValue(field.Name, out template) ? MakePart(template, owner, depth).gameObject : Make(field.FieldType, owner, depth));
					}
				}
			}
		}

		static object Make(Type type, Component owner, int depth)
		{
			if (type == typeof(GameObject))
			{
				return MakePart(typeof(RectTransform), owner, depth).gameObject;
			}
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				// A window's parts point back at the window that holds them.
				for (Transform t = owner.transform; t != null && typeof(UiBaseWindow).IsAssignableFrom(type); t = t.parent)
				{
					if (t.GetComponent(type) != null)
					{
						return t.GetComponent(type);
					}
				}
				// Four levels of parts are as deep as the battle windows reach, and a slot reel's symbols one more.
				return depth < 4 || owner is UiBattleSlotReelController ? MakePart(type, owner, depth) : null;
			}
			if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				// An asset the prefab refers to (an animation clip, a sprite): a blank one.
				return Activator.CreateInstance(type, true);
			}
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element == null || !typeof(UnityEngine.Object).IsAssignableFrom(element))
			{
				return null;
			}
			// Ten of a window's own repeated parts (party members, commands), fewer further down: the
			// windows stay a few thousand objects, and each frame stays short.
			var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
			for (int i = 0; i < (depth == 0 ? 10 : 4); i++)
			{
				list.Add(Make(element, owner, depth));
			}
			if (!type.IsArray)
			{
				return list;
			}
			Array array = Array.CreateInstance(element, list.Count);
			list.CopyTo(array, 0);
			return array;
		}

		static Component MakePart(Type type, Component owner, int depth)
		{
			var go = new GameObject(type.Name);
			go.AddComponent<RectTransform>();
			go.transform.SetParent(owner.transform, false);
			// The engine parts a prefab puts beside the game's own.
			if (typeof(UiSelectableController).IsAssignableFrom(type))
			{
				go.AddComponent<UnityEngine.UI.Selectable>();
			}
			if (typeof(UiInfiniteScrollView).IsAssignableFrom(type))
			{
				go.AddComponent<UnityEngine.UI.ScrollRect>();
			}
			if (typeof(AnimationController).IsAssignableFrom(type))
			{
				go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
			}
			Component part = type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
			if (part is UiInfiniteScrollView)
			{
				typeof(UiInfiniteScrollView).GetField("m_rectTransItemBase", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(part, MakePart(s_rows[owner.GetType()], part, depth).transform);
			}
			Fill(part, depth + 1);
			return part;
		}

		// The party's first member and the two enemies of the shipped encounter, as the field holds them.
		static FieldCharacter CreatePlayer(string characterId)
		{
			var chara = new GameObject(characterId).AddComponent<FieldCharacter>();
			var param = new FieldCharacter.InitializePlayerParam { navMeshAreaMask = FieldCharacter.GetNavMeshAreaMask(true, true) };
			chara.InitializePlayer(characterId, ref param);
			FieldPartyManager.instance.Add(chara);
			return chara;
		}

		static List<FieldCharacter> CreateEnemies(string placementId)
		{
			MasterDataManager master = MasterDataManager.instance;
			MstEnemyPlacementData.Param placement = master.GetEnemyPlacementData(placementId)[0];
			MstEnemySetData.Param enemySet = master.GetEnemySetData(placement.m_enemySetId)[0];
			var list = new List<FieldCharacter>();
			for (int i = 0; i < enemySet.m_enemyId.Length; i++)
			{
				var chara = new GameObject(enemySet.m_enemyId[i]).AddComponent<FieldCharacter>();
				var param = new FieldCharacter.InitializeEnemyParam { placementData = placement, enemySetData = enemySet, enemyIndex = i, navMeshAreaMask = FieldCharacter.GetNavMeshAreaMask() };
				chara.InitializeEnemy(enemySet.m_enemyId[i], ref param);
				chara.GetParameter<EnemyParameter>().SetLevel(1, true);
				chara.transform.position = new Vector3(i * 2f, 0f, 3f);
				FieldEnemyManager.instance.Add(chara);
				list.Add(chara);
			}
			return list;
		}

		static BattleManager StartBattle(ExcelDefine.BattleEncount encount)
		{
			FieldPartyManager.instance.DeleteAll();
			FieldEnemyManager.instance.DeleteAll();
			CreatePlayer("CP_0001");
			List<FieldCharacter> enemies = CreateEnemies("ma_0105_01");
			BattleManager manager = BattleManager.instance;
			manager.SetEncountEnemy(enemies[0], enemies[0].GetParameter<EnemyParameter>(), encount);
			GameStateManager.instance.Add(new MainSceneStateBattle());
			Assert.Equal(BattleState.BattleActive, manager.nowState);
			return manager;
		}

		static void StepUntil(Func<bool> condition, int maxFrames = 3000)
		{
			// MainScene runs the state machine once a frame.
			Assert.True(GameBoot.StepUntil(() =>
			{
				GameStateManager.instance.Run();
				return condition();
			}, maxFrames));
		}

		[Fact]
		public void BattleRunsFromEncounterThroughAttacksToTheResult()
		{
			BattleManager manager = StartBattle(ExcelDefine.BattleEncount.Preempt);
			BattleCharacter player = manager.battleCharaListPlayer[0];
			Assert.Equal(2, manager.battleCharaListEnemy.Count);
			int money = SaveDataManager.instance.money;
			PlayerParameter playerParam = player.charaStatus.playerParam;
			int exp = playerParam.experiencePoint;

			// The player attacks whenever a command is wanted, until no enemy stands.
			StepUntil(() =>
			{
				if (player.isActive)
				{
					player.SetActionAttackPlayer(new List<BattleCharacter> { manager.battleCharaListEnemy.Find(x => x.isLive) });
				}
				return manager.nowState == BattleState.Result;
			}, 3000);
			Assert.True(manager.battleCharaListEnemy.TrueForAll(x => !x.isLive));

			StepUntil(() => UiManager.instance.uiBattleResultWindow.showing);
			Assert.True(manager.getExp > 0);
			Assert.Equal(money + manager.getMoney, SaveDataManager.instance.money);
			// The result window counts the experience up; closing it ends the battle.
			StepUntil(() => playerParam.experiencePoint >= exp + manager.getExp, 2000);
			UiManager.instance.uiBattleResultWindow.Close();
			StepUntil(() => manager.nowState == BattleState.None);
			Assert.Empty(manager.battleCharaList);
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

		static void EndBattle(BattleManager manager)
		{
			PauseManager.instance.Resume(PauseFlag.Battle);
			manager.resultType = BattleManager.ResultType.Escape;
			StepUntil(() => manager.nowState == BattleState.None);
		}

		[Fact]
		public void BuffsAndDebuffsHoldUntilTheirCountOrTimeIsSpent()
		{
			BattleManager manager = StartBattle(ExcelDefine.BattleEncount.Preempt);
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
			EndBattle(manager);
		}

		[Fact]
		public void EscapeEndsTheBattleWithoutRewardsAndTheEnemiesHoldOff()
		{
			BattleManager manager = StartBattle(ExcelDefine.BattleEncount.Sound);
			int money = SaveDataManager.instance.money;
			List<FieldCharacter> enemies = manager.battleCharaListEnemy.ConvertAll(x => x.fieldChara);
			// As the escape window does once its gauge is full.
			manager.resultType = BattleManager.ResultType.Escape;
			StepUntil(() => manager.nowState == BattleState.None);
			Assert.Equal(0, manager.getExp);
			Assert.Equal(money, SaveDataManager.instance.money);
			Assert.True(enemies.TrueForAll(x => x != null && x.GetParameter<EnemyParameter>().disableEncount));
		}
	}
}
