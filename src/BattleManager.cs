/*
 * Owns one battle as a singleton component whose Update drives the loop. SetEncountEnemy comes
 * before StartEncount, whose coroutine waits for the field party, adds BattleCharacter components
 * to the field objects, snapshots artifact flags and floor passives, and only then sets
 * BattleActive. Update does nothing outside BattleActive and BattleWait. Actions wait in
 * m_actionStack and start one at a time through the child BattleActionController, and FinishAction
 * closes each turn. The ending coroutines set Result, then Finish, and Uninitialize detaches every
 * character and returns the state to None.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// Runs a battle: the encounter sets it up from the field's party and enemy group, the gauges
	/// fill while it is active, the stacked actions play one at a time through the action
	/// controller, each action ends a turn, and the battle ends in a result (experience, money,
	/// drops), an escape or a game over.
	/// </summary>
	public class BattleManager : SingletonMonoBehaviour<BattleManager>
	{
		/// <summary>
		/// None while fighting. CheckBattleEnd sets Win or Lose itself. Nothing in this class sets
		/// Escape; it arrives through the public setter and is checked first, so an escape beats a
		/// simultaneous win or wipe.
		/// </summary>
		public enum ResultType
		{
			None,
			Win,
			Lose,
			Escape,
		}

		/// <summary>
		/// One started voice line. It keeps its channel from GetVoiceIndex plus the pack and name
		/// that SoundManager is asked about, so an entry can be tested for still playing and
		/// stopped by channel.
		/// </summary>
		private class VoiceInfo
		{
			public string m_characterId;
			public int m_playIndex;
			public string m_packName;
			public string m_voiceName;
			public ExcelDefine.BattleVoiceSituation m_situation;
		}

		/// <summary>
		/// Seconds each ending coroutine waits, after closing the battle window, before rewards,
		/// game over or Finish.
		/// </summary>
		private const float RESULT_WAIT_TIME = 1f;

		/// <summary>
		/// Created as a child in Initialize. Every action popped from m_actionStack is played
		/// through it, and its isActioning flag gates the gauges, the dequeuing and the end check.
		/// </summary>
		private BattleActionController m_actionCtrl;
		/// <summary>
		/// Index 0 serves the visible shadow model and index 1 the invisible one; see
		/// GetBattleCharaSimulator.
		/// </summary>
		private BattleCharacterSimulator[] m_charaSimulators = new BattleCharacterSimulator[2];
		/// <summary>
		/// Same visible and invisible split as the character simulators.
		/// </summary>
		private BattleCollisionSimulator[] m_collisionSimulators = new BattleCollisionSimulator[2];
		/// <summary>
		/// Pending actions. Update takes from index 0 while StackAction appends, or inserts at 0
		/// for priority, so ordinary actions run first come, first served.
		/// </summary>
		private List<BattleActionParameter> m_actionStack = new List<BattleActionParameter>(16);
		/// <summary>
		/// Set by SetEncountEnemy and cleared in Uninitialize. A null param leaves the range to the
		/// default circle and every disable flag false.
		/// </summary>
		private FieldCharacter m_encountEnemy;
		private EnemyParameter m_encountParam;
		/// <summary>
		/// Voices started through PlayVoice. Entries whose channel is reused or which have finished
		/// are pruned on each new play.
		/// </summary>
		private List<VoiceInfo> m_voiceList = new List<VoiceInfo>(16);
		/// <summary>
		/// Last-chosen menu entries per character id. No method here clears them, so they carry
		/// over from one battle to the next.
		/// </summary>
		private Dictionary<string, string> m_lastSkillIdDic = new Dictionary<string, string>();
		private Dictionary<string, string> m_lastItemIdDic = new Dictionary<string, string>();
		private Dictionary<string, string> m_lastOriginalSkillIdDic = new Dictionary<string, string>();
		private Dictionary<string, BattleActionType> m_lastCommandDic = new Dictionary<string, BattleActionType>();
		/// <summary>
		/// Gauges for party-in members who are not on the field, keyed by their parameter. Rebuilt
		/// in CreateBattleCharacters and swapped on a member change.
		/// </summary>
		private Dictionary<PlayerParameter, BattleCharacterPointParameter> m_subBattlePointDic = new Dictionary<PlayerParameter, BattleCharacterPointParameter>();
		/// <summary>
		/// Maps each passive id to the artifact that last supplied it; the next dictionary maps it
		/// to how many artifacts supplied it. Both are filled by AddFloorPassive.
		/// </summary>
		private Dictionary<string, string> m_passiveArtifactIdDic = new Dictionary<string, string>();
		private Dictionary<string, int> m_passiveBuildNumDic = new Dictionary<string, int>();
		/// <summary>
		/// Artifact battle flags that were on when the battle started. IsEnableArtifactFlag reads
		/// this snapshot by default.
		/// </summary>
		private HashSet<EventValue> m_enableArtifactFlagSet = new HashSet<EventValue>();
		/// <summary>
		/// One entry per distinct floor passive id, each holding the master rows for that id. The
		/// Original03 list is used instead for a character under the PowerUp buff.
		/// </summary>
		private List<List<MstBattlePassiveData.Param>> m_floorPassiveDataList = new List<List<MstBattlePassiveData.Param>>();
		private List<List<MstBattlePassiveData.Param>> m_floorPassiveDataListForOriginal03 = new List<List<MstBattlePassiveData.Param>>();
		/// <summary>
		/// Every combatant, players and enemies, in creation order. Member changes and costume
		/// swaps replace entries in place so indexes stay put, and deleted enemies remain flagged
		/// isDeleted.
		/// </summary>
		private List<BattleCharacter> m_battleCharaList = new List<BattleCharacter>(16);
		/// <summary>
		/// Setsunas that may be set off now, deduplicated in AddAvailableSetsuna.
		/// </summary>
		private List<BattleAvailableSetsuna> m_availableSetsunaList = new List<BattleAvailableSetsuna>(8);

		//--------------------------------------------------------------------------------
		// プロパティ

		public BattleState nowState { get; private set; }
		/// <summary>
		/// The public setter lets outside code ask for an escape; CheckBattleEnd reads it every
		/// frame between actions.
		/// </summary>
		public ResultType resultType { get; set; }
		public ExcelDefine.BattleEncount encountType { get; private set; }
		public string encountGroupName { get; private set; }
		public bool rareFlag { get; private set; }
		public bool disableEscape { get; private set; }
		public bool disableEncountMove { get; private set; }
		public bool disableSp { get; private set; }
		public BattleForceTutorial forceTutorial { get; private set; }
		public Common.RangeCollision battleRangeCollision { get; private set; }
		public Vector3 battleCenterPosition { get; private set; }
		/// <summary>
		/// Half the sphere's diameter, or half the larger of a box's x and z sizes; see
		/// SetBattleRange.
		/// </summary>
		public float battleRadius { get; private set; }

		/// <summary>
		/// Read from the master data on every access rather than cached.
		/// </summary>
		public MstGlobalBattleData.Param globalBattleData { get { return SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalBattleData(); } }
		public MstGlobalArtifactData.Param globalArtifactData { get; private set; }
		public BattleGlobalPointParameter globalPoint { get; private set; }
		public BattleTutorialController battleTutorialController { get; private set; }

		public List<BattleCharacter> battleCharaList { get { return m_battleCharaList; } }
		/// <summary>
		/// battleCharaListPlayer keeps the dead. battleCharaListEnemy drops deleted enemies but
		/// keeps the dead. Each access builds a new list.
		/// </summary>
		public List<BattleCharacter> battleCharaListPlayer { get { return m_battleCharaList.FindAll(x => x.isPlayer); } }
		public List<BattleCharacter> battleCharaListEnemy { get { return m_battleCharaList.FindAll(x => x.isEnemy && !x.isDeleted); } }
		public List<PlayerParameter> allPlayerParamList { get; private set; }
		public List<PlayerParameter> subPlayerParamList { get; private set; }
		public List<Item> battleItemList { get; private set; }
		public List<BattleAvailableSetsuna> availableSetsunaList { get { return m_availableSetsunaList; } }
		public List<BattleSublimationStock> sublimationResultList { get; private set; }
		public List<string> spritniteSlotUpCharaNameList { get; private set; }
		public List<BuffDebuffParameter> foodBuffParamListMaxHpMpUp { get; private set; }
		public Dictionary<int, string> flagArtifactIdDic { get; private set; }
		public List<List<MstBattlePassiveData.Param>> floorPassiveDataList { get { return m_floorPassiveDataList; } }
		public List<List<MstBattlePassiveData.Param>> floorPassiveDataListForOriginal03 { get { return m_floorPassiveDataListForOriginal03; } }
		/// <summary>
		/// Counts floor passive groups whose IsPassiveActioning holds, from the normal list only,
		/// not the Original03 one.
		/// </summary>
		public int availableFloorPassiveCount { get { return m_floorPassiveDataList.FindAll(x => x.IsPassiveActioning()).Count; } }

		public int getExp { get; private set; }
		public int getExpSubMember { get; private set; }
		public int getMoney { get; private set; }
		public int playerAverageLv { get; private set; }
		public int enemyAverageLv { get; private set; }
		/// <summary>
		/// Floored percent of summed current HP over summed max HP; see GetRatio.
		/// </summary>
		public int playerPartyHpRatio { get { return GetHpRatio(battleCharaListPlayer); } }
		public int enemyPartyHpRatio { get { return GetHpRatio(battleCharaListEnemy); } }
		public int allHpRatio { get { return GetHpRatio(m_battleCharaList.FindAll(x => !x.isDeleted)); } }
		public int playerPartyMpRatio { get { return GetRatio(battleCharaListPlayer, x => x.charaStatus.nowMagicPoint, x => x.charaStatus.maxMagicPoint); } }
		/// <summary>
		/// Setsuna points are floored before summing, and every character adds
		/// BattleCommon.SETSUNA_MAX_POINT to the max.
		/// </summary>
		public int playerPartySpRatio { get { return GetRatio(battleCharaListPlayer, x => Mathf.FloorToInt(x.battlePoint.setsunaPoint), x => (int)BattleCommon.SETSUNA_MAX_POINT); } }

		public ExcelDefine.BattleCursor saveBattleCursor { get { return SingletonMonoBehaviour<SaveDataManager>.instance.GetBattleCursor(); } }
		public bool isTutorial { get { return battleTutorialController.isTutorial; } }
		public bool isBattleEffectSkipCore { get; set; }
		/// <summary>
		/// An effect skip chosen by the player is ignored while a forced tutorial runs.
		/// </summary>
		public bool isBattleEffectSkip { get { return isBattleEffectSkipCore && forceTutorial == BattleForceTutorial.None; } }
		public bool isMemberChanging { get; set; }
		public bool escapePositionRunning { get; set; }
		public bool isFreeRunning { get { return m_battleCharaList.Exists(x => x.isFreeRunning); } }
		public bool isCharacterReactioning { get { return m_battleCharaList.Exists(x => x.playingDamageAnim); } }
		/// <summary>
		/// Counts every character whose isActive holds, on either side.
		/// </summary>
		public int activePlayerCount { get { return m_battleCharaList.FindAll(x => x.isActive).Count; } }
		/// <summary>
		/// True while an action plays or any action waits in the stack.
		/// </summary>
		public bool isActioningOrStacking { get { return m_actionCtrl.isActioning || m_actionStack.Count > 0; } }
		public List<BattleCharacter> actioningLinkMember { get { return m_actionCtrl.actioningLinkMember; } }
		public bool actioningParamHaveChainAction { get { return m_actionCtrl.actioningParam != null && m_actionCtrl.actioningParam.haveChainAction; } }
		public BattleActionType nowActioningType { get { return m_actionCtrl.nowActioningType; } }

		//--------------------------------------------------------------------------------
		// 初期化・終了

		public void Initialize()
		{
			// Every helper lives on a child GameObject under this manager. Initialize must run
			// before StartEncount, which uses globalPoint and the lists made here.
			m_actionCtrl = CreateChild<BattleActionController>();
			m_actionCtrl.Initialize();
			battleTutorialController = CreateChild<BattleTutorialController>();
			battleTutorialController.Initialize();
			// Two of each simulator: index 0 is visible, index 1 invisible.
			for (int i = 0; i < 2; i++)
			{
				m_charaSimulators[i] = CreateChild<BattleCharacterSimulator>();
				m_charaSimulators[i].Initialize();
				m_collisionSimulators[i] = CreateChild<BattleCollisionSimulator>();
				m_collisionSimulators[i].Initialize();
			}
			globalPoint = new BattleGlobalPointParameter();
			sublimationResultList = new List<BattleSublimationStock>();
			spritniteSlotUpCharaNameList = new List<string>();
			foodBuffParamListMaxHpMpUp = new List<BuffDebuffParameter>();
			flagArtifactIdDic = new Dictionary<int, string>();
			allPlayerParamList = new List<PlayerParameter>();
			subPlayerParamList = new List<PlayerParameter>();
			nowState = BattleState.None;
		}

		/// <summary>
		/// Makes an empty GameObject named after the component type and parents it here with
		/// worldPositionStays false, so it keeps local coordinates. Returns the added component.
		/// </summary>
		private T CreateChild<T>() where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.transform.SetParent(transform, false);
			return go.AddComponent<T>();
		}

		/// <summary>The field enemy the party ran into; its group becomes the enemy side.</summary>
		public void SetEncountEnemy(FieldCharacter enemy, EnemyParameter param, ExcelDefine.BattleEncount encount)
		{
			// Every flag is derived from param, so a null param leaves the group name null and the
			// rare, escape and move flags false.
			m_encountEnemy = enemy;
			m_encountParam = param;
			encountType = encount;
			encountGroupName = param != null ? param.groupName : null;
			// Rare if either the enemy's own parameter or its enemy set row says so.
			rareFlag = param != null && (param.rareFlag || (param.enemySetData != null && param.enemySetData.m_rareFlag));
			disableEscape = param != null && param.disableEscape;
			disableEncountMove = param != null && param.disableEncountMove;
		}

		public void StartEncount()
		{
			StartCoroutine(StartEncountCoroutine());
		}

		/// <summary>
		/// The battle is made from the field party, so it waits for the members still being made
		/// (one who joined at an event's end) before its characters are made.
		/// </summary>
		private IEnumerator StartEncountCoroutine()
		{
			globalArtifactData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalArtifactData();
			// The state moves to Start before the wait, so Update stays idle while the party
			// finishes being created.
			nowState = BattleState.Start;
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldPartyManager>.instance.creatingCount > 0);
			// Resets what a previous battle may have left behind; the last-select dictionaries are
			// kept.
			resultType = ResultType.None;
			getExp = getExpSubMember = getMoney = 0;
			m_actionStack.Clear();
			m_availableSetsunaList.Clear();
			sublimationResultList.Clear();
			spritniteSlotUpCharaNameList.Clear();
			globalPoint.Clear();
			forceTutorial = BattleForceTutorial.None;
			// A group listed in FORCE_TUTORIAL_DIC makes this a forced tutorial. Tutorial1 also
			// disables setsuna points.
			if (!encountGroupName.IsNullOrEmpty() && BattleCommon.FORCE_TUTORIAL_DIC.ContainsKey(encountGroupName))
			{
				forceTutorial = BattleCommon.FORCE_TUTORIAL_DIC[encountGroupName];
			}
			disableSp = forceTutorial == BattleForceTutorial.Tutorial1;
			// The range and the artifact snapshot are set before characters are made.
			// SetStartPositions and the start-buff loop read the character list, so they follow
			// CreateBattleCharacters.
			SetBattleRange();
			SetEnableArtifactFlags();
			CreateBattleCharacters();
			SingletonMonoBehaviour<GameManager>.instance.AddBattleCount();
			SetStartPositions();
			SetFloorPassives();
			RefreshBattleItemList();
			// Start-of-battle buff and debuff ids from each character's status are applied once
			// every combatant exists.
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				BattleCharacter chara = m_battleCharaList[i];
				if (!chara.charaStatus.startAddBuffId.IsNullOrEmpty()) chara.AddBuff(chara.charaStatus.startAddBuffId);
				if (!chara.charaStatus.startAddDebuffId.IsNullOrEmpty()) AddDebuffById(chara, chara.charaStatus.startAddDebuffId);
			}
			SingletonMonoBehaviour<UiManager>.instance.uiEncountWindow.Open(encountType);
			SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.Open();
			// One random party member speaks the common start line. notSamePartyPlay is true, so
			// nobody speaks if a member is already talking.
			PlaySituationVoicePartyRandom(ExcelDefine.BattleVoiceSituation.StartCommon, false, true, false, null, ExcelDefine.BattleVoiceSituation.None);
			// Only from here does Update run the battle loop.
			nowState = BattleState.BattleActive;
		}

		/// <summary>
		/// Empty or unknown debuff ids are skipped silently. The character is passed as its own
		/// source.
		/// </summary>
		private void AddDebuffById(BattleCharacter chara, string debuffId)
		{
			List<MstDebuffData.Param> debuffDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetDebuffData(debuffId);
			if (!debuffDataList.IsNullOrEmpty())
			{
				chara.AddBuffDebuff(new BuffDebuffParameter(debuffDataList), chara);
			}
		}

		private void SetBattleRange()
		{
			// Without an encounter param a new RangeCollision is used and judged by its type like
			// any other below.
			Common.RangeCollision range = m_encountParam != null ? m_encountParam.battleRangeCollision : new Common.RangeCollision();
			// With no battle area in the data, the battle takes place in a circle of the default
			// radius around the enemy that was met.
			if (range.type != ExcelDefine.CollisionType.Sphere && range.type != ExcelDefine.CollisionType.Box)
			{
				range.type = ExcelDefine.CollisionType.Sphere;
				range.position = m_encountEnemy != null ? m_encountEnemy.transform.position : Vector3.zero;
				// Size is a diameter: radius R gives 2R on each axis, and the radius line below
				// halves x back to R.
				range.size = Vector3.one * BattleCommon.DEFAULT_BATTLE_RADIUS * 2f;
			}
			battleRangeCollision = range;
			battleCenterPosition = range.position;
			// Example: a box 10 wide on x and 6 on z gives a radius of 5; the box's y size is
			// ignored.
			battleRadius = range.type == ExcelDefine.CollisionType.Sphere ? range.size.x / 2f : Mathf.Max(range.size.x, range.size.z) / 2f;
		}

		private void CreateBattleCharacters()
		{
			// Party members come from the field party. They must have a PlayerParameter and be
			// active in the hierarchy, and the BattleCharacter is added to their own field object.
			m_battleCharaList.Clear();
			allPlayerParamList.Clear();
			subPlayerParamList.Clear();
			m_subBattlePointDic.Clear();
			List<FieldCharacter> partyList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
			for (int i = 0; i < partyList.Count; i++)
			{
				PlayerParameter playerParam = partyList[i].GetParameter<PlayerParameter>();
				if (playerParam != null && partyList[i].gameObject.activeInHierarchy)
				{
					BattleCharacter chara = partyList[i].gameObject.AddComponent<BattleCharacter>();
					chara.InitializePlayer(partyList[i], playerParam);
					m_battleCharaList.Add(chara);
				}
			}
			// Every party-in member not already fighting becomes a sub member with its own gauge
			// parameter. allPlayerParamList keeps both kinds.
			List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
			for (int i = 0; i < playerList.Count; i++)
			{
				if (!playerList[i].isPartyIn)
				{
					continue;
				}
				allPlayerParamList.Add(playerList[i]);
				if (!m_battleCharaList.Exists(x => x.charaStatus.playerParam == playerList[i]))
				{
					subPlayerParamList.Add(playerList[i]);
					m_subBattlePointDic.Add(playerList[i], new BattleCharacterPointParameter(playerList[i]));
				}
			}
			List<FieldCharacter> enemyList = SingletonMonoBehaviour<FieldEnemyManager>.instance.GetGroup(m_encountEnemy);
			// With no group, the encountered enemy fights alone. With neither, the enemy side is
			// empty, and CheckBattleEnd will call the battle a win.
			if (enemyList.IsNullOrEmpty())
			{
				enemyList = new List<FieldCharacter>();
				if (m_encountEnemy != null) enemyList.Add(m_encountEnemy);
			}
			for (int i = 0; i < enemyList.Count; i++)
			{
				EnemyParameter enemyParam = enemyList[i].GetParameter<EnemyParameter>();
				if (enemyParam != null && enemyList[i].gameObject.activeInHierarchy)
				{
					AddEnemy(enemyList[i], enemyParam);
				}
			}
			// Averages are taken once here. An empty side averages 1, and enemyAverageLv later
			// feeds the sublimation chance.
			playerAverageLv = GetAverageLevel(battleCharaListPlayer);
			enemyAverageLv = GetAverageLevel(battleCharaListEnemy);
		}

		private BattleCharacter AddEnemy(FieldCharacter fieldChara, EnemyParameter enemyParam)
		{
			// The field enemy stops wandering and moving before it becomes a combatant, and the
			// save data records it as met.
			fieldChara.DisableWandering();
			fieldChara.StopMove();
			BattleCharacter chara = fieldChara.gameObject.AddComponent<BattleCharacter>();
			chara.InitializeEnemy(fieldChara, enemyParam);
			m_battleCharaList.Add(chara);
			SingletonMonoBehaviour<SaveDataManager>.instance.SetEnemyBattled(chara.charaStatus.characterId);
			return chara;
		}

		private void SetStartPositions()
		{
			List<BattleCharacter> playerList = battleCharaListPlayer;
			List<BattleCharacter> enemyList = battleCharaListEnemy;
			// Enemy spots are computed first because the player spots are placed against them.
			Vector3[] enemyPos = BattleCommon.GetBattleStartPositionEnemy(enemyList);
			Vector3[] playerPos = BattleCommon.GetBattleStartPositionPlayer(SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter, playerList, enemyList, enemyPos);
			for (int i = 0; i < enemyList.Count; i++)
			{
				enemyList[i].transform.position = enemyPos[i];
			}
			// The player loop stops at whichever is shorter, the party list or the returned
			// positions.
			for (int i = 0; i < playerList.Count && i < playerPos.Length; i++)
			{
				playerList[i].fieldChara.StopMove();
				playerList[i].transform.position = playerPos[i];
			}
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				BattleCharacter chara = m_battleCharaList[i];
				// Each character faces the first rival in list order. y is flattened so it turns
				// only about the vertical axis, and a zero offset is skipped because LookRotation
				// has no direction to use.
				BattleCharacter rival = m_battleCharaList.Find(x => x.IsRival(chara));
				if (rival != null)
				{
					Vector3 dir = rival.transform.position - chara.transform.position;
					dir.y = 0f;
					if (dir.sqrMagnitude > 0f) chara.transform.rotation = Quaternion.LookRotation(dir);
				}
			}
		}

		/// <summary>
		/// Leaves the battle: the battle characters come off their field objects, the defeated and
		/// departed enemies leave the field, and the survivors go back to wandering.
		/// </summary>
		public void Uninitialize()
		{
			// Coroutines on this component stop first, so an ending or member-change coroutine
			// does not carry on while the battle is taken apart.
			StopAllCoroutines();
			m_actionCtrl.Uninitialize(true);
			battleTutorialController.Uninitialize();
			HideBattleCharaShadowModel(false);
			HideBattleCharaShadowModel(true);
			HideBattleCollisionRange(false);
			HideBattleCollisionRange(true);
			SingletonMonoBehaviour<SoundManager>.instance.StopVoice();
			m_voiceList.Clear();
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				BattleCharacter chara = m_battleCharaList[i];
				FieldCharacter fieldChara = chara.fieldChara;
				// Read before chara.Uninitialize takes the component down.
				bool isDefeated = chara.isEnemy && !chara.isLive;
				chara.Uninitialize();
				// Defeated enemies are removed from the field; players and living enemies keep
				// their field objects.
				if (isDefeated)
				{
					SingletonMonoBehaviour<FieldEnemyManager>.instance.Delete(fieldChara);
				}
				else if (fieldChara != null && chara.isEnemy)
				{
					// Enemies left behind do not start another battle at once; they blink until then.
					fieldChara.GetParameter<EnemyParameter>().disableEncountTime = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_disableEncountTime;
					fieldChara.colorController.SetPingPong(1f, 0.5f, 0.5f);
					fieldChara.EnableWandering();
				}
			}
			m_battleCharaList.Clear();
			// The battle's buffs and debuffs end with it; those that carry to the field stay.
			allPlayerParamList.ForEach(x => x.RemoveBattleBuffDebuff());
			m_actionStack.Clear();
			m_availableSetsunaList.Clear();
			m_encountEnemy = null;
			m_encountParam = null;
			SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.Close();
			nowState = BattleState.None;
		}

		//--------------------------------------------------------------------------------
		// 更新

		private void Update()
		{
			// Idle outside BattleActive and BattleWait. This also stops a second end check once an
			// ending coroutine has set Result.
			if (nowState != BattleState.BattleActive && nowState != BattleState.BattleWait)
			{
				return;
			}
			// The battle window keeps updating during a pause; everything after it, the battle
			// clock included, stops.
			SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.UpdateBattleLoop();
			if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
			{
				return;
			}
			float deltaTime = SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			globalPoint.battleTime += deltaTime;
			// The end is only checked between actions, so a battle ends after the killing action
			// has finished playing.
			if (!m_actionCtrl.isActioning && CheckBattleEnd())
			{
				return;
			}
			CheckTutorial();
			// Gauges fill only in BattleActive, with no action playing and no member change in
			// progress. BattleWait still lets stacked actions start below.
			if (nowState == BattleState.BattleActive && !m_actionCtrl.isActioning && !isMemberChanging)
			{
				globalPoint.playerNonActionTime += deltaTime;
				for (int i = 0; i < m_battleCharaList.Count; i++)
				{
					m_battleCharaList[i].UpdateBattle(deltaTime);
				}
			}
			// At most one stacked action starts per frame, and only when the controller is neither
			// acting nor unloading resources.
			if (!m_actionCtrl.isActioning && !m_actionCtrl.isUnloadingResources && m_actionStack.Count > 0)
			{
				BattleActionParameter param = m_actionStack[0];
				m_actionStack.RemoveAt(0);
				// A strike made under the enchant uses one of its count.
				if (param.m_isMachineOriginalCommand && param.m_userChara.IsBuffType(ExcelDefine.Buff.EnchantAttack))
				{
					globalPoint.AddBuffRemoveCountReserve(param.m_userChara, ExcelDefine.Buff.EnchantAttack);
				}
				m_actionCtrl.PlayBattleAction(param);
			}
		}

		/// <summary>
		/// The battle's tutorials open the first time their moment comes: a command to choose, an
		/// artifact at work, an original command, the setsuna of the second forced tutorial.
		/// </summary>
		private void CheckTutorial()
		{
			// Nothing opens without an active character, during an action, or while a tutorial is
			// already showing.
			BattleCharacter active = m_battleCharaList.Find(x => x.isActive);
			if (active == null || m_actionCtrl.isActioning || isTutorial)
			{
				return;
			}
			// The checks run in order and the first that returns true ends this frame's check. The
			// artifact check is tried only if some artifact flag was on at start.
			if (battleTutorialController.CheckBaseTutorial(0)
				|| (m_enableArtifactFlagSet.Count > 0 && battleTutorialController.CheckArtifactTutorial())
				|| (active.charaStatus.usableOriginalCommand && battleTutorialController.CheckOriginalCommandTutorial()))
			{
				return;
			}
			// The setsuna tutorial is tried only in the second forced tutorial, once the active
			// character holds a setsuna stock.
			if (forceTutorial == BattleForceTutorial.Tutorial2 && active.battlePoint.setsunaStock > 0)
			{
				battleTutorialController.CheckSetsunaTutorial(0);
			}
		}

		/// <summary>The battle waits while the battle mode set in the options is at least this patient.</summary>
		public void ChangeBattleStateWait(ExcelDefine.BattleMode mode)
		{
			if (nowState != BattleState.BattleActive && nowState != BattleState.BattleWait)
			{
				return;
			}
			// The saved and requested modes are compared as integers, and a saved value at or
			// above mode waits. Example: saved 2 with requested 1 gives BattleWait; saved 0 with
			// requested 1 gives BattleActive.
			nowState = (int)SingletonMonoBehaviour<SaveDataManager>.instance.GetBattleMode() >= (int)mode ? BattleState.BattleWait : BattleState.BattleActive;
		}

		public void ChangeBattleStateActive()
		{
			// Only a waiting battle switches back; Start, Result and the other states are left
			// alone.
			if (nowState == BattleState.BattleWait)
			{
				nowState = BattleState.BattleActive;
			}
		}

		/// <summary>Queues an action; counters and chase attacks go before the waiting ones.</summary>
		public void StackAction(BattleActionParameter param, bool isPriority = false)
		{
			// A player's original command records its skill id at stack time, for
			// GetPlayerLastSelectOriginalCommandSkillId.
			if (param.m_isMachineOriginalCommand && param.m_userChara.isPlayer)
			{
				m_lastOriginalSkillIdDic[param.m_userChara.charaStatus.characterId] = param.m_skillId;
			}
			if (isPriority)
			{
				m_actionStack.Insert(0, param);
			}
			else
			{
				m_actionStack.Add(param);
			}
		}

		public void RemoveStackedAction(BattleCharacter chara)
		{
			// Drops every pending action of that character. An action already playing is not
			// touched.
			m_actionStack.RemoveAll(x => x.m_userChara == chara);
		}

		public bool IsFinalAttacking(BattleCharacter chara)
		{
			return m_actionCtrl.isFinalAttacking && m_actionCtrl.actioningChara == chara;
		}

		/// <summary>
		/// The end of a turn: buffs that react to damage, counters and reactions are checked, drains
		/// heal, and the turn's records are cleared.
		/// </summary>
		public void FinishAction(BattleCharacter chara)
		{
			// Reactions to the turn are gathered before CheckCharacterDead, while this turn's
			// records still exist. ClearTurn wipes them only afterwards.
			globalPoint.CheckSelfBuffOnHpDamage();
			globalPoint.CheckCounterSkill();
			m_battleCharaList.ForEach(x => x.CheckReaction(chara));
			// A null character skips the drain heal and the base tutorial step.
			if (chara != null && chara.battlePoint != null)
			{
				BattleCommon.PlayDrainHeal(chara);
				if (chara.isPlayer)
				{
					battleTutorialController.CheckBaseTutorial(1);
				}
			}
			CheckCharacterDead();
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				m_battleCharaList[i].battlePoint.ClearTurn();
			}
			globalPoint.ClearTurn();
			// battleTurn counts finished actions.
			globalPoint.battleTurn++;
			isMemberChanging = false;
			// NavMesh obstacles and agents are switched back on for every combatant after each
			// turn.
			SetEnableAllNavMeshObstacle(true);
			SetEnableAllNavMeshAgent(true);
		}

		private bool CheckBattleEnd()
		{
			// Escape is checked before win and lose. Each branch starts a coroutine whose first
			// step sets Result before yielding, so Update goes idle from the next frame and the
			// end is handled once.
			if (resultType == ResultType.Escape)
			{
				StartCoroutine(EscapeCoroutine());
				return true;
			}
			// Dead enemies count as gone, so a side with none alive, including an empty one, is a
			// win.
			if (!m_battleCharaList.Exists(x => x.isEnemy && x.isLive))
			{
				resultType = ResultType.Win;
				StartCoroutine(ResultCoroutine());
				return true;
			}
			// Likewise, the battle is lost once no player is alive.
			if (!m_battleCharaList.Exists(x => x.isPlayer && x.isLive))
			{
				resultType = ResultType.Lose;
				StartCoroutine(GameoverCoroutine());
				return true;
			}
			return false;
		}

		public bool IsEscapeSuccess()
		{
			return resultType == ResultType.Escape;
		}

		public bool IsGameover()
		{
			return resultType == ResultType.Lose;
		}

		private IEnumerator EscapeCoroutine()
		{
			// No rewards: the window closes, and after RESULT_WAIT_TIME the state becomes Finish.
			nowState = BattleState.Result;
			SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.Close();
			yield return new WaitForSeconds(RESULT_WAIT_TIME);
			nowState = BattleState.Finish;
		}

		private IEnumerator GameoverCoroutine()
		{
			nowState = BattleState.Result;
			SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.Close();
			yield return new WaitForSeconds(RESULT_WAIT_TIME);
			// In the colosseum a lost fight goes on to its battle-end events instead.
			if (!ColosseumDataManager.IsColosseum())
			{
				SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver(true, true));
			}
			nowState = BattleState.Finish;
		}

		/// <summary>
		/// Victory: the defeated enemies' experience, money and drops are counted and given, and
		/// the result window shows them until it is closed.
		/// </summary>
		private IEnumerator ResultCoroutine()
		{
			nowState = BattleState.Result;
			SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.Close();
			yield return new WaitForSeconds(RESULT_WAIT_TIME);
			// Rewards and sublimation stocks are computed, and the money and experience given,
			// before the window opens.
			SetResultReward();
			SetSublimationResult();
			UiBattleResultWindow resultWindow = SingletonMonoBehaviour<UiManager>.instance.uiBattleResultWindow;
			List<MstPresentData.Param> dropList = GetDropList();
			// Drops go to the item manager with the result window's success and failure callbacks.
			SingletonMonoBehaviour<ItemManager>.instance.AddItem(dropList, resultWindow.OnAddItemSuccess, resultWindow.OnAddItemFailed, true);
			SingletonMonoBehaviour<GameManager>.instance.AddMoney(getMoney);
			SingletonMonoBehaviour<GameManager>.instance.AddTotalExperience(getExp);
			resultWindow.Open();
			// Holds until the result window stops showing.
			yield return new WaitWhile(() => resultWindow.showing);
			if (!sublimationResultList.IsNullOrEmpty())
			{
				// Sublimations are offered only when some stock was rolled. The sublimation
				// tutorial finishes before the choice window opens.
				battleTutorialController.CheckSublimationTutorial();
				yield return new WaitWhile(() => isTutorial);
				SingletonMonoBehaviour<UiManager>.instance.uiBattleSublimationWindow.Open();
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiBattleSublimationWindow.showing);
				// Each stock the player left on gives its stone the sublimation.
				for (int i = 0; i < sublimationResultList.Count; i++)
				{
					if (sublimationResultList[i].m_isOn)
					{
						sublimationResultList[i].baseSpritniteParam.AddSublimationId(sublimationResultList[i].m_sublimationId);
					}
				}
			}
			nowState = BattleState.Finish;
		}

		/// <summary>
		/// Each member's command stone that may take its sub stone's sublimation is offered it at the
		/// battle data's chance: the base ratio, raised by the rate for the enemies' average level,
		/// times the success rate, held between the min and max ratios; no more a battle than its limit.
		/// </summary>
		private void SetSublimationResult()
		{
			MstGlobalBattleData.Param data = globalBattleData;
			// Example: base 5, enemy average level 10, level rate 0.5 and success rate 1 give (5 +
			// 0.5 × 10) × 1 = 10. The result is then clamped to the min and max ratios.
			float ratio = Mathf.Clamp((data.m_sublimationBaseRatio + enemyAverageLv * data.m_sublimationEnemyLvRate) * data.m_sublimationSuccessRate, data.m_sublimationMinRatio, data.m_sublimationMaxRatio);
			List<BattleCharacter> players = battleCharaListPlayer;
			for (int i = 0; i < players.Count; i++)
			{
				List<BattleSpritniteParameter> spritnites = players[i].charaStatus.commandSpritniteList;
				for (int j = 0; spritnites != null && j < spritnites.Count; j++)
				{
					// Each stone gets its own roll, Common.RandomRange(1, 100) against the ratio.
					// Once the list reaches m_sublimationLimitAtBattle, nothing more is added.
					if (sublimationResultList.Count < data.m_sublimationLimitAtBattle && spritnites[j].sublimationEnable && Common.RandomRange(1, 100) <= ratio)
					{
						sublimationResultList.Add(new BattleSublimationStock(players[i].charaStatus.playerParam, spritnites[j].m_baseSpritnite, spritnites[j].subMstSublimationData.m_id));
					}
				}
			}
		}

		private void SetResultReward()
		{
			// Every enemy not deleted counts, so defeated enemies give their experience and money.
			int exp = 0;
			int money = 0;
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				BattleCharacter chara = m_battleCharaList[i];
				if (chara.isEnemy && !chara.isDeleted)
				{
					exp += chara.charaStatus.getExp;
					money += chara.charaStatus.getMoney;
				}
			}
			// Difficulty is applied to the total first; the artifact raise is then rounded up.
			exp = SingletonMonoBehaviour<GameManager>.instance.GetDifficultyExperience(exp);
			if (IsEnableArtifactFlag(EventValue.BATTLE_FINISH_KILL_EXPERIENCE_UP))
			{
				exp = Mathf.CeilToInt(exp * (1f + globalArtifactData.m_finishKillExpUpRatio / BattleCommon.SETSUNA_STOCK_POINT));
			}
			getExp = exp;
			// Sub members get a share computed from the final experience and the battle data's
			// ratio.
			getExpSubMember = BattleCommon.GetSubMemberExp(exp, globalBattleData.m_subMemberExpRatio);
			// Money passes through GetBonusApplyGetMoney with difficulty applied.
			getMoney = GetBonusApplyGetMoney(money);
		}

		private List<MstPresentData.Param> GetDropList()
		{
			List<MstPresentData.Param> dropList = new List<MstPresentData.Param>();
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				BattleCharacter chara = m_battleCharaList[i];
				if (!chara.isEnemy || chara.isDeleted)
				{
					continue;
				}
				// Each enemy rolls its own drop table, using its own drop type.
				List<MstPresentData.Param> list = ItemCommon.GetDropItemList(chara.charaStatus.getPresentId, new List<ExcelDefine.DropType> { chara.dropType });
				if (!list.IsNullOrEmpty())
				{
					dropList.AddRange(list);
					// The records learn each drop had from the enemy by its row's record bit (1 is the first).
					list.ForEach(x => SingletonMonoBehaviour<SaveDataManager>.instance.OrEnemyDropItem(chara.charaStatus.characterId, x.m_recordId > 0 ? 1u << (x.m_recordId - 1) : 0u));
				}
			}
			// The extra dungeon's floor gives its own drop once for the battle won.
			List<MstPresentData.Param> exDrop = ExDungeonDataManager.IsExDungeon() ? ExDungeonDataManager.GetDropItemList(ExDungeonDataManager.GetId(), ExDungeonDataManager.GetFloor()) : null;
			if (!exDrop.IsNullOrEmpty())
			{
				dropList.AddRange(exDrop);
			}
			return dropList;
		}

		/// <summary>Money as the difficulty and the finishing artifact raise it.</summary>
		public int GetBonusApplyGetMoney(int money, bool applyDifficulty = true)
		{
			// applyDifficulty false skips GameManager's difficulty step. The artifact raise also
			// needs globalArtifactData, which is set when the battle starts.
			int value = applyDifficulty ? SingletonMonoBehaviour<GameManager>.instance.GetDifficultyMoney(money) : money;
			if (IsEnableArtifactFlag(EventValue.BATTLE_FINISH_KILL_MONEY_UP) && globalArtifactData != null)
			{
				value = Mathf.CeilToInt(value * (1f + globalArtifactData.m_finishKillMoneyUpRatio / BattleCommon.SETSUNA_STOCK_POINT));
			}
			return value;
		}

		//--------------------------------------------------------------------------------
		// 戦闘不能

		/// <summary>The characters that have fallen since the last check; each plays its death once.</summary>
		public List<BattleCharacter> CheckCharacterDead()
		{
			// Stays null until a death is found, so callers get null, not an empty list, when
			// nobody fell.
			List<BattleCharacter> deadList = null;
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				if (m_battleCharaList[i].CheckDead())
				{
					deadList = deadList.SafeAdd(m_battleCharaList[i]);
				}
			}
			if (!deadList.IsNullOrEmpty())
			{
				// Only the first of this check's dead picks the setsuna terms: a player gives
				// ReceiveDeadSelf, an enemy ReceiveDeadAnyone.
				BattleCharacter deadChara = deadList[0];
				SetAvailableSetsunaListEnemyTurn(deadChara.isPlayer ? ExcelDefine.SetsunaActionTerms.ReceiveDeadSelf : ExcelDefine.SetsunaActionTerms.ReceiveDeadAnyone);
			}
			return deadList;
		}

		public void CheckCharacterReraise()
		{
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				// Each character runs its own reraise check.
				m_battleCharaList[i].CheckReraise();
			}
		}

		/// <summary>Characters held by a buff or debuff that stops motion stand frozen; the others move again.</summary>
		public void CheckCharacterBuffDebuffMotionAndFacialPause()
		{
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				BattleCharacter chara = m_battleCharaList[i];
				// Characters with no animation controller, or not alive, are left as they are.
				if (chara.animCtrl == null || !chara.isLive)
				{
					continue;
				}
				if (chara.isStopMotion)
				{
					chara.fieldChara.AnimationPause();
				}
				else
				{
					chara.fieldChara.AnimationResume();
				}
			}
		}

		//--------------------------------------------------------------------------------
		// セツナ

		public void SetAvailableSetsunaListPlayerTurn()
		{
			// Each Set method asks the playing action's parameter for its list. With no action
			// playing, nothing is added.
			AddAvailableSetsuna(m_actionCtrl.actioningParam != null ? m_actionCtrl.actioningParam.GetAvailableSetsunaListPlayerTurn() : null);
		}

		public void SetAvailableSublimationSetsunaListPlayerTurn()
		{
			AddAvailableSetsuna(m_actionCtrl.actioningParam != null ? m_actionCtrl.actioningParam.GetAvailableSublimationSetsunaListPlayerTurn() : null);
		}

		public void SetAvailableSetsunaListEnemyTurn(ExcelDefine.SetsunaActionTerms actionTerms)
		{
			AddAvailableSetsuna(m_actionCtrl.actioningParam != null ? m_actionCtrl.actioningParam.GetAvailableSetsunaListEnemyTurn(actionTerms) : null);
		}

		private void AddAvailableSetsuna(List<BattleAvailableSetsuna> addList)
		{
			// A null or empty list adds nothing.
			if (addList.IsNullOrEmpty())
			{
				return;
			}
			for (int i = 0; i < addList.Count; i++)
			{
				BattleAvailableSetsuna add = addList[i];
				// An entry is a duplicate when user, main setsuna data and sublimation data all
				// match. Duplicates are dropped, so a sublimation is counted in GameManager only
				// the first time it becomes available.
				if (!m_availableSetsunaList.Exists(x => x.m_userChara == add.m_userChara && x.m_mainSetsunaData == add.m_mainSetsunaData && x.m_sublimationData == add.m_sublimationData))
				{
					m_availableSetsunaList.Add(add);
					if (add.isSublimation)
					{
						SingletonMonoBehaviour<GameManager>.instance.AddSublimationCount();
					}
				}
			}
		}

		public void ClearAvailableSetsunaList()
		{
			m_availableSetsunaList.Clear();
		}

		public void ClearAvailableSetsunaListIgnoreSublimation()
		{
			// Keeps sublimations and removes everything else.
			m_availableSetsunaList.RemoveAll(x => !x.isSublimation);
		}

		/// <summary>Each character pays the setsuna points of the setsuna it set off; a sublimation is free.</summary>
		public void PaySetsunaCostSp(bool isEnemyTurn)
		{
			for (int i = 0; i < m_availableSetsunaList.Count; i++)
			{
				BattleAvailableSetsuna setsuna = m_availableSetsunaList[i];
				// Sublimations, entries with no user, and enemies pay nothing.
				if (setsuna.isSublimation || setsuna.m_userChara == null || setsuna.m_userChara.isEnemy)
				{
					continue;
				}
				// A negative cost in the data means one full stock. Example: cost 30 takes 30
				// points, while cost -1 takes SETSUNA_STOCK_POINT.
				int cost = setsuna.m_mainSetsunaData.m_costSp >= 0 ? setsuna.m_mainSetsunaData.m_costSp : (int)BattleCommon.SETSUNA_STOCK_POINT;
				setsuna.m_userChara.battlePoint.setsunaPoint -= cost;
				// The play count for power management is reserved only on the player's own turn.
				if (!isEnemyTurn)
				{
					setsuna.m_userChara.battlePoint.AddPowerManageCountReserve(ExcelDefine.PowerManageType.PlaySetsunaCount, false);
				}
			}
		}

		public bool IsSetsunaTargetCheck(BattleCharacter userChara, BattleCharacter checkChara, ExcelDefine.SetsunaTarget target)
		{
			// A null user or a null checked character always fails.
			if (userChara == null || checkChara == null)
			{
				return false;
			}
			switch (target)
			{
			case ExcelDefine.SetsunaTarget.User:
				return userChara == checkChara;
			case ExcelDefine.SetsunaTarget.Target:
				// Checks against the targets of the action now playing. With no action or no
				// targets, the result is false.
				BattleActionParameter param = m_actionCtrl.actioningParam;
				return param != null && !param.m_targetCharaList.IsNullOrEmpty() && param.m_targetCharaList.Contains(checkChara);
			case ExcelDefine.SetsunaTarget.PartyAll:
				return checkChara.IsParty(userChara);
			case ExcelDefine.SetsunaTarget.RivalAll:
				return checkChara.IsRival(userChara);
			case ExcelDefine.SetsunaTarget.All:
				return true;
			}
			// Any target value not listed gives false.
			return false;
		}

		public List<MstSetsunaSystemData.Param> GetSetsunaDataFromSublimationId(string sublimationId)
		{
			return SingletonMonoBehaviour<MasterDataManager>.instance.GetSetsunaSystemData(sublimationId);
		}

		//--------------------------------------------------------------------------------
		// パッシブ・発生物

		private void SetEnableArtifactFlags()
		{
			m_enableArtifactFlagSet.Clear();
			// Flags are tested over a half-open range: ARTIFACT_BATTLE_MIN up to, but not
			// including, ARTIFACT_BATTLE_MAX.
			for (EventValue flag = EventValue.ARTIFACT_BATTLE_MIN; flag < EventValue.ARTIFACT_BATTLE_MAX; flag++)
			{
				if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(flag))
				{
					m_enableArtifactFlagSet.Add(flag);
				}
			}
		}

		/// <summary>Whether an artifact's battle effect is on: as it stood when the battle began, or now.</summary>
		public bool IsEnableArtifactFlag(EventValue flag, bool atBattleStart = true)
		{
			// With atBattleStart false, the generate system is asked for the current state instead
			// of the snapshot.
			return atBattleStart ? m_enableArtifactFlagSet.Contains(flag) : SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(flag);
		}

		/// <summary>The floor passives of the artifacts built where they reach this battle's floor.</summary>
		private void SetFloorPassives()
		{
			m_floorPassiveDataList.Clear();
			m_floorPassiveDataListForOriginal03.Clear();
			m_passiveArtifactIdDic.Clear();
			m_passiveBuildNumDic.Clear();
			flagArtifactIdDic.Clear();
			MasterDataManager master = SingletonMonoBehaviour<MasterDataManager>.instance;
			// Each lost point's artifact is looked up, and points with no artifact row are
			// skipped.
			List<SaveDataManager.LostPoint> lostPointList = SingletonMonoBehaviour<SaveDataManager>.instance.GetLostPointList(false);
			for (int i = 0; i < lostPointList.Count; i++)
			{
				MstArtifactData.Param artifact = master.GetArtifactData(lostPointList[i].m_artifactId);
				if (artifact == null)
				{
					continue;
				}
				EventValue flag;
				// An artifact whose startup flag parses to a battle flag is recorded in
				// flagArtifactIdDic even when its floor passive does not reach this floor, since
				// this step comes before the placement check.
				if (System.Enum.TryParse(artifact.m_startupFlag, out flag) && flag >= EventValue.ARTIFACT_BATTLE_MIN && flag < EventValue.ARTIFACT_BATTLE_MAX)
				{
					flagArtifactIdDic[(int)flag] = artifact.m_id;
				}
				MstLostPointPlacementData.Param placement = master.GetLostPointPlacementDataFromId(lostPointList[i].m_placementId);
				// The floor passive must be enabled for the placement's area under the current
				// extra dungeon and colosseum state.
				if (placement == null || !SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableFloorPassive(placement.m_areaId, ExDungeonDataManager.IsExDungeon(), ColosseumDataManager.IsColosseum(), false))
				{
					continue;
				}
				// Both variants come from the same artifact. An empty variant is skipped inside
				// AddFloorPassive.
				AddFloorPassive(m_floorPassiveDataList, artifact.m_floorPassiveId, artifact.m_id);
				AddFloorPassive(m_floorPassiveDataListForOriginal03, artifact.m_floorPassiveIdForOriginal03, artifact.m_id);
			}
		}

		private void AddFloorPassive(List<List<MstBattlePassiveData.Param>> passiveList, string passiveId, string artifactId)
		{
			// An empty id, or one with no master rows, adds nothing and leaves no build count.
			List<MstBattlePassiveData.Param> dataList = passiveId.IsNullOrEmpty() ? null : SingletonMonoBehaviour<MasterDataManager>.instance.GetBattlePassiveData(passiveId);
			if (dataList.IsNullOrEmpty())
			{
				return;
			}
			m_passiveArtifactIdDic[passiveId] = artifactId;
			// A repeated passive id raises its build count instead of adding its rows again, and
			// the artifact map keeps the latest artifact. Example: three built artifacts sharing
			// one passive give one list entry with a build count of 3.
			if (m_passiveBuildNumDic.ContainsKey(passiveId))
			{
				m_passiveBuildNumDic[passiveId]++;
				return;
			}
			m_passiveBuildNumDic.Add(passiveId, 1);
			passiveList.Add(dataList);
		}

		public string GetArtifactIdFromPassiveId(string passiveId)
		{
			string artifactId;
			// Null when no artifact supplied the passive.
			return m_passiveArtifactIdDic.TryGetValue(passiveId, out artifactId) ? artifactId : null;
		}

		public int GetArtifactBuildNum(string passiveId)
		{
			int num;
			// 0 for an unknown passive id.
			return m_passiveBuildNumDic.TryGetValue(passiveId, out num) ? num : 0;
		}

		/// <summary>
		/// The floor passive rows of the given kind that work for the character now: their terms
		/// hold and the character is among those they reach.
		/// </summary>
		public List<MstBattlePassiveData.Param> CheckPassiveAvailableActioning(BattleCharacter chara, ExcelDefine.BattleCollisionValue valueType)
		{
			// The PowerUp buff swaps in both the Original03 passive list and the Original03
			// passive type.
			bool isOriginal03 = chara.IsBuffType(ExcelDefine.Buff.PowerUp);
			List<List<MstBattlePassiveData.Param>> passiveList = isOriginal03 ? m_floorPassiveDataListForOriginal03 : m_floorPassiveDataList;
			List<MstBattlePassiveData.Param> result = null;
			for (int i = 0; i < passiveList.Count; i++)
			{
				for (int j = 0; j < passiveList[i].Count; j++)
				{
					MstBattlePassiveData.Param param = passiveList[i][j];
					if (param.m_valueType != (int)valueType)
					{
						continue;
					}
					ExcelDefine.PassiveTarget termsTarget = (ExcelDefine.PassiveTarget)param.m_termsTarget;
					ExcelDefine.PassiveTerms terms = (ExcelDefine.PassiveTerms)param.m_termsValue;
					// Target kinds that cover a whole side or everyone use the party terms check;
					// the rest use the personal check, with the character on both sides. None
					// terms always pass.
					bool isParty = termsTarget == ExcelDefine.PassiveTarget.PlayerAll || termsTarget == ExcelDefine.PassiveTarget.EnemyAll || termsTarget == ExcelDefine.PassiveTarget.All;
					bool termsOk = terms == ExcelDefine.PassiveTerms.None
						|| (isParty ? BattleCommon.CheckPassiveTermsParty(termsTarget, terms, param.m_termsParam) : BattleCommon.CheckPassiveTermsParsonal(chara, chara, termsTarget, terms, param.m_termsParam, false));
					List<BattleCharacter> charaList = termsOk ? BattleCommon.GetPassiveAvailableCharaList(param, isOriginal03 ? PassiveType.Original03 : PassiveType.Floor, chara) : null;
					// A row counts only when the character itself is among those the passive
					// reaches. result stays null if no row qualifies.
					if (!charaList.IsNullOrEmpty() && charaList.Contains(chara))
					{
						result = result.SafeAdd(param);
					}
				}
			}
			return result;
		}

		public List<MstBattleCollisionData.ValueParam> GetPassivePowerManageParamList(BattleCharacter chara)
		{
			List<MstBattlePassiveData.Param> passiveList = CheckPassiveAvailableActioning(chara, ExcelDefine.BattleCollisionValue.PowerManage);
			if (passiveList.IsNullOrEmpty())
			{
				return null;
			}
			List<MstBattleCollisionData.ValueParam> result = new List<MstBattleCollisionData.ValueParam>();
			for (int i = 0; i < passiveList.Count; i++)
			{
				var valueParam = new MstBattleCollisionData.ValueParam();
				valueParam.m_valueType = (int)ExcelDefine.BattleCollisionValue.PowerManage;
				// The power manage type is stored by name in the passive row; here it is rewritten
				// as its integer value in text. The remaining parameters are copied as far as both
				// arrays reach.
				valueParam.m_valueParam[0] = ((int)passiveList[i].m_valueParam[0].ToEnum<ExcelDefine.PowerManageType>()).ToString();
				for (int j = 1; j < passiveList[i].m_valueParam.Length && j < valueParam.m_valueParam.Length; j++)
				{
					valueParam.m_valueParam[j] = passiveList[i].m_valueParam[j];
				}
				// The same value object is added once per build of the passive, and at least once.
				// Example: a passive built twice gives two entries.
				int buildNum = Mathf.Max(1, GetArtifactBuildNum(passiveList[i].m_id));
				for (int j = 0; j < buildNum; j++)
				{
					result.Add(valueParam);
				}
			}
			return result;
		}

		//--------------------------------------------------------------------------------
		// パーティ

		public BattleCharacterPointParameter GetBattlePoint(PlayerParameter playerParam)
		{
			BattleCharacterPointParameter point;
			// Only sub members have entries, so a member on the field gives null.
			return m_subBattlePointDic.TryGetValue(playerParam, out point) ? point : null;
		}

		public int GetPartyFunnelNum(BattleCharacter chara)
		{
			int num = 0;
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				// Sums the usable funnels of every living, not broken-away character that IsParty
				// places on chara's side.
				if (m_battleCharaList[i].IsParty(chara) && m_battleCharaList[i].isLiveAndNotBreakaway)
				{
					num += m_battleCharaList[i].usableFunnelNum;
				}
			}
			return num;
		}

		public void RefreshBattleItemList()
		{
			// Rebuilt at battle start and whenever this is called.
			battleItemList = BattleCommon.GetBattleItemList();
		}

		/// <summary>
		/// A sub member takes the place of a party character: the new battle character stands
		/// where the old one stood and keeps its place in the list.
		/// </summary>
		public IEnumerator MemberChangePlayerCoroutine(BattleCharacter removeBattleChara, string addCharaId, System.Action<BattleCharacter> callback)
		{
			// isMemberChanging holds the gauges still in Update until the change finishes or
			// fails.
			isMemberChanging = true;
			PlayerParameter addParam = subPlayerParamList.Find(x => x.characterId == addCharaId);
			int index = m_battleCharaList.IndexOf(removeBattleChara);
			// An unknown sub member, or a character not in the list, ends the change at once and
			// passes the old character to the callback.
			if (addParam == null || index < 0)
			{
				isMemberChanging = false;
				callback.Call(removeBattleChara);
				yield break;
			}
			FieldPartyManager partyManager = SingletonMonoBehaviour<FieldPartyManager>.instance;
			// Position and rotation are taken before the party is reorganised, so the newcomer
			// stands exactly where the old character stood.
			Vector3 position = removeBattleChara.transform.position;
			Quaternion rotation = removeBattleChara.transform.rotation;
			PlayerParameter removeParam = removeBattleChara.charaStatus.playerParam;
			yield return partyManager.Organization(removeParam.characterId, addCharaId, false);
			FieldCharacter addFieldChara = partyManager.FindFromCharacterId(addCharaId);
			removeBattleChara.Uninitialize();
			BattleCharacter addChara = addFieldChara.gameObject.AddComponent<BattleCharacter>();
			addChara.InitializePlayer(addFieldChara, addParam);
			addChara.transform.position = position;
			addChara.transform.rotation = rotation;
			// The newcomer's gauge starts at 100 with the party-change artifact; otherwise it
			// starts at the battle data's value.
			addChara.battlePoint.atbPoint = IsEnableArtifactFlag(EventValue.BATTLE_PARTY_CHANGE_ATB_MAX) ? 100f : globalBattleData.m_memberChangeAfterAtbp;
			addChara.PlayEffectData(BattleCommon.EFFECT_ID_MEMBER_CHANGE);
			// The newcomer takes the same list index. The one who left becomes a sub member with a
			// fresh gauge parameter.
			m_battleCharaList[index] = addChara;
			subPlayerParamList.Remove(addParam);
			subPlayerParamList.Add(removeParam);
			m_subBattlePointDic.Remove(addParam);
			m_subBattlePointDic[removeParam] = new BattleCharacterPointParameter(removeParam);
			isMemberChanging = false;
			callback.Call(addChara);
		}

		/// <summary>An enemy called in by a skill joins the battle where the sequence puts it.</summary>
		public IEnumerator SummonEnemyCoroutine(MstEnemyData.Param enemyData, Vector3 position, Vector3 angle, int level)
		{
			FieldEnemyManager.CreateParam createParam = new FieldEnemyManager.CreateParam();
			// The summoned enemy is created with this battle's group placement and enemy set,
			// grouped on the battle centre.
			createParam.placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyPlacementDataFromId(encountGroupName);
			createParam.enemySetData = m_encountParam.enemySetData;
			createParam.groupPosition = battleCenterPosition;
			createParam.position = position;
			createParam.rotation = angle;
			createParam.level = level;
			FieldCharacter created = null;
			yield return SingletonMonoBehaviour<FieldEnemyManager>.instance.Create(enemyData, createParam, false, x => created = x);
			if (created != null)
			{
				// Position and angle are set again after creation, and then the enemy joins
				// through AddEnemy like any other.
				created.transform.position = position;
				created.transform.eulerAngles = angle;
				AddEnemy(created, created.GetParameter<EnemyParameter>());
			}
		}

		/// <summary>
		/// An enemy changes into another for a while: the new one takes its place, and the original
		/// is kept hidden to come back when the costume is cleared.
		/// </summary>
		public IEnumerator CostumeEnemyCoroutine(BattleCharacter costumeChara, string enemyId, int level, int clearTurn, int clearDamageCount, bool isReturn, string reflectCharaId)
		{
			MstEnemyData.Param enemyData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData(enemyId);
			if (enemyData == null || costumeChara == null)
			{
				yield break;
			}
			// The index is taken before the summon appends the new enemy to the end of the list.
			int index = m_battleCharaList.IndexOf(costumeChara);
			yield return SummonEnemyCoroutine(enemyData, costumeChara.transform.position, costumeChara.transform.eulerAngles, level);
			BattleCharacter newChara = m_battleCharaList[m_battleCharaList.Count - 1];
			// The swap is skipped when the last entry is the costumed character itself, or when
			// that character was not in the list.
			if (newChara == costumeChara || index < 0)
			{
				yield break;
			}
			// The newcomer moves from the end into the original's slot. The original, now out of
			// the list, is remembered under the newcomer's key and hidden.
			m_battleCharaList.RemoveAt(m_battleCharaList.Count - 1);
			m_battleCharaList[index] = newChara;
			m_costumeDic[newChara] = new CostumeParam(costumeChara, clearTurn, clearDamageCount, isReturn, reflectCharaId);
			costumeChara.fieldChara.gameObject.SetActive(false);
		}

		private Dictionary<BattleCharacter, CostumeParam> m_costumeDic = new Dictionary<BattleCharacter, CostumeParam>();

		public void CostumeEnemyClear(BattleCharacter costumeChara)
		{
			CostumeParam param;
			if (costumeChara == null || !m_costumeDic.TryGetValue(costumeChara, out param))
			{
				return;
			}
			m_costumeDic.Remove(costumeChara);
			BattleCharacter original = param.m_originalCharacter;
			int index = m_battleCharaList.IndexOf(costumeChara);
			original.transform.position = costumeChara.transform.position;
			original.fieldChara.gameObject.SetActive(true);
			if (!param.m_isReturn)
			{
				original.charaStatus.nowHitPoint = costumeChara.charaStatus.nowHitPoint;
			}
			costumeChara.DeleteEnemy();
			if (index >= 0)
			{
				m_battleCharaList[index] = original;
				m_battleCharaList.Add(costumeChara);
			}
			param.Clear();
		}

		/// <summary>Turns the battle back: every combatant's gauge returns to the start of this turn.</summary>
		public void TimeRewind(BattleCharacter userChara)
		{
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				BattleCharacter chara = m_battleCharaList[i];
				// The user and the dead are skipped.
				if (chara == userChara || !chara.isLive)
				{
					continue;
				}
				// HP, MP and setsuna points return to the values recorded at the start of the
				// turn.
				chara.charaStatus.nowHitPoint = chara.battlePoint.turnStartNowHp;
				chara.charaStatus.nowMagicPoint = chara.battlePoint.turnStartNowMp;
				chara.battlePoint.setsunaPoint = chara.battlePoint.turnStartNowSp;
			}
		}

		//--------------------------------------------------------------------------------
		// 前回選択

		public void SetPlayerLastSelectSkillId(string characterId, string skillId) { m_lastSkillIdDic[characterId] = skillId; }
		public void SetPlayerLastSelectItemId(string characterId, string itemId) { m_lastItemIdDic[characterId] = itemId; }
		public void SetPlayerLastSelectCommandAction(string characterId, BattleActionType actionType) { m_lastCommandDic[characterId] = actionType; }
		public string GetPlayerLastSelectSkillId(string characterId) { return GetValue(m_lastSkillIdDic, characterId); }
		public string GetPlayerLastSelectItemId(string characterId) { return GetValue(m_lastItemIdDic, characterId); }
		public string GetPlayerLastSelectOriginalCommandSkillId(string characterId) { return GetValue(m_lastOriginalSkillIdDic, characterId); }

		public BattleActionType GetPlayerLastSelectCommandAction(string characterId)
		{
			BattleActionType actionType;
			// An empty id, or one never set, gives Attack.
			return !characterId.IsNullOrEmpty() && m_lastCommandDic.TryGetValue(characterId, out actionType) ? actionType : BattleActionType.Attack;
		}

		private static string GetValue(Dictionary<string, string> dic, string key)
		{
			string value;
			// A null or empty key, or an unknown id, gives null.
			return !key.IsNullOrEmpty() && dic.TryGetValue(key, out value) ? value : null;
		}

		//--------------------------------------------------------------------------------
		// ボイス

		private int GetVoiceIndex(string characterId)
		{
			// A party member's channel is its index in allPlayerParamList. Anyone else gets
			// allPlayerParamList.Count plus their battle list index plus 1. Example: 4 party
			// members and an enemy at battle index 5 give channel 10.
			int index = allPlayerParamList.FindIndex(x => x.characterId == characterId);
			return index >= 0 ? index : allPlayerParamList.Count + m_battleCharaList.FindIndex(x => x.charaStatus.characterId == characterId) + 1;
		}

		public void PlayVoice(string characterId, string packName, string voiceName, List<BattleCharacter> linkMemberCharaList, ExcelDefine.BattleVoiceSituation situation, ExcelDefine.BattleVoiceSituation waitSituation)
		{
			// A voice given a waitSituation is dropped while a voice of that situation is playing.
			if (waitSituation != ExcelDefine.BattleVoiceSituation.None && IsPlayingSituationVoice(waitSituation))
			{
				return;
			}
			var info = new VoiceInfo { m_characterId = characterId, m_playIndex = GetVoiceIndex(characterId), m_packName = packName, m_voiceName = voiceName, m_situation = situation };
			// Entries on the same channel, or already finished, are removed first, so after the
			// add the list holds at most one entry per channel.
			m_voiceList.RemoveAll(x => x.m_playIndex == info.m_playIndex || !IsPlaying(x));
			SingletonMonoBehaviour<SoundManager>.instance.PlayVoice(info.m_playIndex, packName, voiceName);
			// Every voice played here is marked as heard in the records.
			SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordVoicePlayed(characterId, voiceName);
			m_voiceList.Add(info);
		}

		private bool IsPlaying(VoiceInfo info)
		{
			return SingletonMonoBehaviour<SoundManager>.instance.IsPlayingVoice(info.m_playIndex, info.m_packName, info.m_voiceName);
		}

		public bool IsPlayingCharacterVoice(string characterId)
		{
			return m_voiceList.Exists(x => x.m_characterId == characterId && IsPlaying(x));
		}

		public bool IsPlayingCharacterSituationVoice(string characterId, ExcelDefine.BattleVoiceSituation situation)
		{
			return m_voiceList.Exists(x => x.m_characterId == characterId && x.m_situation == situation && IsPlaying(x));
		}

		public bool IsPlayingSituationVoice(ExcelDefine.BattleVoiceSituation situation)
		{
			return m_voiceList.Exists(x => x.m_situation == situation && IsPlaying(x));
		}

		public void StopCharacterSituationVoice(string characterId, ExcelDefine.BattleVoiceSituation situation)
		{
			// Stops only the first matching voice that is still playing.
			VoiceInfo info = m_voiceList.Find(x => x.m_characterId == characterId && x.m_situation == situation && IsPlaying(x));
			if (info != null)
			{
				SingletonMonoBehaviour<SoundManager>.instance.StopVoice(info.m_playIndex);
				m_voiceList.Remove(info);
			}
		}

		/// <summary>The user's line for a skill; the first of the skill's lines when none is the user's.</summary>
		public void PlaySkillVoice(string characterId, string voiceId, List<BattleCharacter> linkMemberCharaList = null)
		{
			List<MstVoiceBattleSkillData.Param> voiceList = voiceId.IsNullOrEmpty() ? null : SingletonMonoBehaviour<MasterDataManager>.instance.GetVoiceBattleSkillData(voiceId);
			// No skill voice plays while battle effects are skipped.
			if (voiceList.IsNullOrEmpty() || isBattleEffectSkip)
			{
				return;
			}
			// Falls back to the first row when the user has no line of their own.
			MstVoiceBattleSkillData.Param voice = voiceList.Find(x => x.m_charaId == characterId) ?? voiceList[0];
			PlayVoice(characterId, voice.m_packName, voice.m_voiceName, linkMemberCharaList, ExcelDefine.BattleVoiceSituation.None, ExcelDefine.BattleVoiceSituation.None);
			globalPoint.turnSkillVoicePlayedCharaIdList.SafeAdd(characterId);
		}

		public void StopSkillVoice(string voiceId)
		{
			List<MstVoiceBattleSkillData.Param> voiceList = voiceId.IsNullOrEmpty() ? null : SingletonMonoBehaviour<MasterDataManager>.instance.GetVoiceBattleSkillData(voiceId);
			if (voiceList.IsNullOrEmpty())
			{
				return;
			}
			// Matches by voice name only, on any channel.
			List<VoiceInfo> stopList = m_voiceList.FindAll(x => voiceList.Exists(y => y.m_voiceName == x.m_voiceName));
			for (int i = 0; i < stopList.Count; i++)
			{
				SingletonMonoBehaviour<SoundManager>.instance.StopVoice(stopList[i].m_playIndex);
				m_voiceList.Remove(stopList[i]);
			}
		}

		/// <summary>One living party member, picked at random among those with a line for it, speaks.</summary>
		public void PlaySituationVoicePartyRandom(ExcelDefine.BattleVoiceSituation situation, bool alsoExceptBattleChara, bool notSamePartyPlay, bool alsoLinkMember, BattleCharacter exceptChara, ExcelDefine.BattleVoiceSituation waitSituation)
		{
			// Candidates are living, not broken-away players, other than exceptChara, who have a
			// line for the situation.
			List<BattleCharacter> candidates = m_battleCharaList.FindAll(x => x.isPlayer && x.isLiveAndNotBreakaway && x != exceptChara && x.battleVoice.HasSituationVoice(situation));
			// With notSamePartyPlay, one candidate already talking silences the whole call.
			if (notSamePartyPlay && candidates.Exists(x => IsPlayingCharacterVoice(x.charaStatus.characterId)))
			{
				return;
			}
			if (!candidates.IsNullOrEmpty())
			{
				candidates.GetRandom().battleVoice.PlaySituationVoice(situation, false, !notSamePartyPlay, waitSituation);
			}
		}

		public BattleCharacterVoiceParameter GetBattleCharaVoice(PlayerParameter playerParam)
		{
			BattleCharacter chara = m_battleCharaList.Find(x => x.charaStatus.playerParam == playerParam);
			return chara != null ? chara.battleVoice : null;
		}

		//--------------------------------------------------------------------------------
		// シミュレーター・移動

		public BattleCharacterSimulator GetBattleCharaSimulator(bool isInvisible = false)
		{
			// true picks the invisible simulator at index 1.
			return m_charaSimulators[isInvisible ? 1 : 0];
		}

		public BattleCollisionSimulator GetBattleCollitionSimulator(bool isInvisible = false)
		{
			return m_collisionSimulators[isInvisible ? 1 : 0];
		}

		public void ShowBattleCharaShadowModel(BattleCharacter battleChara, List<BattleCharacter> obstacleCharaList, Vector3 position, Vector3 angle, bool isInvisible = false)
		{
			GetBattleCharaSimulator(isInvisible).Show(battleChara, obstacleCharaList, position, angle, isInvisible);
		}

		public void HideBattleCharaShadowModel(bool isInvisible = false)
		{
			GetBattleCharaSimulator(isInvisible).Hide();
		}

		public void ShowBattleCollisionRange(BattleCharacter userChara, BattleCharacter targetChara, Transform targetTransform, string skillId, bool selectToAll, bool isReverseTarget = false, bool isInvisible = false)
		{
			GetBattleCollitionSimulator(isInvisible).ShowCollisionRange(userChara, targetChara, targetTransform, skillId, selectToAll, isReverseTarget, isInvisible);
		}

		public void HideBattleCollisionRange(bool isInvisible = false)
		{
			GetBattleCollitionSimulator(isInvisible).HideCollisionRange();
		}

		public void PauseWandering()
		{
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				m_battleCharaList[i].fieldChara.PauseWandering();
			}
		}

		public void SetEnableAllNavMeshObstacle(bool enable)
		{
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				m_battleCharaList[i].fieldChara.navMeshCtrl.SetObstacleEnable(enable);
			}
		}

		public void SetEnableAllNavMeshAgent(bool enable)
		{
			for (int i = 0; i < m_battleCharaList.Count; i++)
			{
				m_battleCharaList[i].fieldChara.navMeshCtrl.SetAgentEnable(enable);
			}
		}

		/// <summary>Characters left overlapping after an action are pushed apart, one step a frame.</summary>
		public IEnumerator ClearOverlapAllNavMeshCoroutine()
		{
			// Each living character in turn is pushed by the offset CheckOverlapOtherChara
			// returns, for up to 100 steps, then clamped into the battle range. The whole pass
			// runs before the single yield.
			List<BattleCharacter> liveList = m_battleCharaList.FindAll(x => x.isLiveAndNotBreakaway);
			for (int i = 0; i < liveList.Count; i++)
			{
				Vector3 moveOffset;
				Vector3 position = liveList[i].transform.position;
				int loopCount = 0;
				while (BattleCommon.CheckOverlapOtherChara(liveList[i], liveList, position, out moveOffset, false) && ++loopCount <= 100)
				{
					position += moveOffset;
				}
				BattleCommon.ClampBattleRange(ref position);
				liveList[i].transform.position = position;
			}
			yield return null;
		}

		//--------------------------------------------------------------------------------
		// 集計

		private static int GetAverageLevel(List<BattleCharacter> list)
		{
			// A null or empty side averages 1. The division is integer, so levels 10 and 11 give
			// 10.
			if (list.IsNullOrEmpty())
			{
				return 1;
			}
			int sum = 0;
			for (int i = 0; i < list.Count; i++)
			{
				sum += list[i].charaStatus.level;
			}
			return sum / list.Count;
		}

		private static int GetHpRatio(List<BattleCharacter> list)
		{
			return GetRatio(list, x => x.charaStatus.nowHitPoint, x => x.charaStatus.maxHitPoint);
		}

		private static int GetRatio(List<BattleCharacter> list, System.Func<BattleCharacter, int> now, System.Func<BattleCharacter, int> max)
		{
			int nowSum = 0;
			int maxSum = 0;
			for (int i = 0; i < list.Count; i++)
			{
				nowSum += now(list[i]);
				maxSum += max(list[i]);
			}
			// Floored percent of the sums. A zero total max, including an empty list, gives 0.
			// Example: 150 of 400 gives 37.
			return maxSum <= 0 ? 0 : Mathf.FloorToInt((float)nowSum / maxSum * 100f);
		}
	}
}
