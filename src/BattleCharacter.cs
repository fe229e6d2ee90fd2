/*
 * Keeps one combatant's battle state and turns its gauge, buffs and hits into actions queued on
 * BattleManager. InitializePlayer or InitializeEnemy must run first: they build the status, the
 * gauges, the voice, the status-UI nodes and the hit capsule, and Uninitialize undoes them. Each
 * frame UpdateBattle fills the ATB gauge and runs timed buffs and debuffs. A full gauge makes an
 * enemy reserve a turn, or leaves a player active until a command is stacked. The shared
 * m_isStacked flag holds the gauge still from stacking until FinishAction, death, breakaway or
 * deletion clears it. The damage and heal methods change the points and record the turn, and
 * CheckDead and CheckReraise settle characters that fell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// One combatant, added to its field character's object for the length of a battle: its
	/// status and gauges, its buffs and debuffs, the damage and heal it takes, and the actions it
	/// hands to BattleManager.
	/// </summary>
	public class BattleCharacter : BaseMonoBehaviour
	{
		/// <summary>
		/// Name of the model node that transformTarget resolves through GetNodeTransform; when the
		/// node is absent the character's own transform is used.
		/// </summary>
		private const string NODE_TARGET = "PG_TARGET_01";
		/// <summary>
		/// Seconds a hit reaction lasts: DamageHitPoint sets m_damageAnimTime to this value and
		/// Update counts it down, so playingDamageAnim stays true for this long after a hit.
		/// </summary>
		private const float DAMAGE_ANIM_TIME = 0.3f;
		/// <summary>
		/// Half-period, in seconds, of the white-to-gray ping-pong played while the character is
		/// picked as a target.
		/// </summary>
		private const float SELECT_FLASH_TIME = 0.5f;

		/// <summary>
		/// Set only by InitializeEnemy, so a null value marks a player; GetActionEnemy and
		/// HaveSealedEnableSkillEnemyAi return nothing without it.
		/// </summary>
		private BattleCharacterAi m_ai;
		/// <summary>
		/// True from StackAction until FinishAction, CheckDead, SetBreakaway, DeleteEnemy or
		/// Resurrection clears it. While it is set the gauge stops filling and isActive is false,
		/// so one character never has two turns queued.
		/// </summary>
		private bool m_isStacked;
		private bool m_isDeleted;
		/// <summary>
		/// Makes CheckDead act once per fall; Resurrection clears it so that a later death is
		/// handled again.
		/// </summary>
		private bool m_isDeadChecked;
		/// <summary>
		/// Guards the target blink so repeated SetSelectColorFlash calls do not restart the
		/// ping-pong, and ClearSelectColorFlash only stops a blink this class started.
		/// </summary>
		private bool m_isSelectFlash;
		/// <summary>
		/// Seconds of hit reaction still to play. Update lowers it outside pauses, and
		/// DamageHitPoint resets it on each hit that deals damage.
		/// </summary>
		private float m_damageAnimTime;
		/// <summary>
		/// When set, this motion and m_overrideIdleSpeed replace the default idle loop in
		/// PlayBattleIdleLoopAnimation, and ClearOverrideBattleIdleAnimation restores the default.
		/// </summary>
		private string m_overrideIdleMotion;
		private float m_overrideIdleSpeed = 1f;
		/// <summary>
		/// Skill forced onto the enemy's next action by SetUseSkillEnemy. GetActionEnemy consumes
		/// it on the next call whether or not it could be used.
		/// </summary>
		private string m_useSkillDir;
		/// <summary>
		/// Decided by DamageHitPoint at the killing hit and read by CheckDead for the kill popup
		/// and kill counts; Resurrection puts it back to None.
		/// </summary>
		private ExcelDefine.DropType m_dropType;
		/// <summary>
		/// Empty child nodes made by InitializeCommon, one at the collider's top and one at the
		/// feet; they are exposed so that UI can follow the character.
		/// </summary>
		private Transform m_transStatusTop;
		private Transform m_transStatusBottom;
		private BattleCollisionCharacter m_battleCollision;

		public FieldCharacter fieldChara { get; private set; }
		public BattleCharacterStatus charaStatus { get; private set; }
		public BattleCharacterPointParameter battlePoint { get; private set; }
		public BattleCharacterVoiceParameter battleVoice { get; private set; }
		public AnimationController animCtrl { get { return fieldChara != null ? fieldChara.animCtrl : null; } }
		public CharacterColorController colorCtrl { get { return fieldChara.colorController; } }
		public TransformMoveController transMoveCtrl { get { return fieldChara.transMoveCtrl; } }
		public GameObject prefabModel { get { return fieldChara.prefabModel; } }
		public Transform transformTarget { get { return GetNodeTransform(NODE_TARGET); } }
		public Transform transformStatusTop { get { return m_transStatusTop; } }
		public Transform transformStatusBottom { get { return m_transStatusBottom; } }
		public ExcelDefine.DropType dropType { get { return m_dropType; } }
		public bool isDeleted { get { return m_isDeleted; } }
		public EnemyModeChangeType modeChangeType { get; private set; }

		public bool isPlayer { get { return charaStatus != null && charaStatus.isPlayer; } }
		public bool isEnemy { get { return charaStatus != null && charaStatus.isEnemy; } }
		/// <summary>
		/// A deleted enemy counts as not alive even when it still has HP, so it drops out of
		/// damage, healing and targeting.
		/// </summary>
		public bool isLive { get { return !m_isDeleted && charaStatus != null && charaStatus.nowHitPoint > 0; } }
		public bool isBreakaway { get; private set; }
		public bool isSelfBreakaway { get; private set; }
		public bool isLiveAndNotBreakaway { get { return isLive && !isBreakaway && !isSelfBreakaway; } }
		public bool isMachinery { get { return charaStatus != null && charaStatus.isMachinery; } }
		/// <summary>
		/// True when any held buff or debuff carries the stop-motion flag; it also stops the gauge
		/// through isAtbpStop and blocks free running.
		/// </summary>
		public bool isStopMotion { get { return charaStatus.buffDebuffParamList.Exists(x => x.m_stopMotion); } }
		/// <summary>
		/// True when the gauge must not fill: fallen, broken away in either way, frozen in motion,
		/// or under an action-disabling debuff.
		/// </summary>
		public bool isAtbpStop { get { return !isLiveAndNotBreakaway || isStopMotion || IsDebuffType(ExcelDefine.Debuff.DisableAction); } }
		/// <summary>Able to act at all: alive, in the battle and not held by a disabling debuff.</summary>
		public bool isAction { get { return isLiveAndNotBreakaway && !IsDebuffType(ExcelDefine.Debuff.DisableAction); } }
		/// <summary>A player whose gauge is full and whose command is still to be chosen.</summary>
		public bool isActive { get { return isPlayer && !m_isStacked && !isAtbpStop && battlePoint.atbPoint >= 100f; } }
		/// <summary>
		/// Link skills are open to enemies and to members on their machine, and only while they can
		/// act.
		/// </summary>
		public bool isEnableLinkSkill { get { return isAction && (isMachinery || isEnemy); } }
		public bool isFinalAttacking { get { return SingletonMonoBehaviour<BattleManager>.instance.IsFinalAttacking(this); } }
		public bool enableFreeRun { get { return isPlayer && isAction && !isStopMotion; } }
		public bool isFreeRunning { get; private set; }
		public int usableFunnelNum { get { return charaStatus.GetBuffFunnelNum(); } }
		/// <summary>
		/// True when no voice should play: no voice data, a character with no situation voices, or
		/// one that has fallen.
		/// </summary>
		public bool disableVoice { get { return battleVoice == null || battleVoice.noSituationVoice || !isLive; } }
		/// <summary>
		/// Also false while the component or its object is disabled, so a disabled character never
		/// reports a running hit reaction.
		/// </summary>
		public bool playingDamageAnim { get { return m_damageAnimTime > 0f && isActiveAndEnabled; } }

		//--------------------------------------------------------------------------------
		// 初期化・終了

		public void InitializePlayer(FieldCharacter chara, PlayerParameter playerParam)
		{
			// Player setup; the field character and status must be set before InitializeCommon,
			// which reads both.
			fieldChara = chara;
			charaStatus = new BattleCharacterStatus(this, playerParam);
			battlePoint = new BattleCharacterPointParameter(playerParam);
			InitializeCommon();
		}

		public void InitializeEnemy(FieldCharacter chara, EnemyParameter enemyParam)
		{
			fieldChara = chara;
			charaStatus = new BattleCharacterStatus(this, enemyParam);
			battlePoint = new BattleCharacterPointParameter(enemyParam);
			m_ai = new BattleCharacterAi();
			// Only the one enemy whose id matches the mode-change id starts in Mode1;
			// CheckModeChange moves it on from there.
			modeChangeType = charaStatus.characterId == BattleCommon.MODE_CHANGE_ENEMY_ID ? EnemyModeChangeType.Mode1 : EnemyModeChangeType.None;
			InitializeCommon();
			// The AI is initialized after InitializeCommon so that it sees computed stats, the
			// voice and the collision.
			m_ai.Initialize(this);
		}

		private void InitializeCommon()
		{
			// The true flag marks the first full calculation, made before anything reads the
			// stats.
			charaStatus.CalculateAllStatus(true);
			battleVoice = new BattleCharacterVoiceParameter(charaStatus.characterId, isPlayer);
			// A character without a capsule collider gets a default height of 2 units for its top
			// status node.
			float height = fieldChara.capsuleCollider != null ? fieldChara.capsuleCollider.height : 2f;
			m_transStatusTop = CreateNode("StatusTop", height);
			m_transStatusBottom = CreateNode("StatusBottom", 0f);
			// The capsule the skills' collisions hit.
			m_battleCollision = BattleCollisionCharacter.Create(transform, charaStatus.collisionRange);
			isBreakaway = false;
			isSelfBreakaway = false;
			// Breakaway flags are cleared and the idle loop starts, so a component reused for a
			// new battle begins upright and in the fight.
			PlayBattleIdleLoopAnimation();
		}

		private Transform CreateNode(string nodeName, float height)
		{
			// The node is parented without keeping world position, so localPosition puts it
			// straight above the root at the given height.
			Transform node = new GameObject(nodeName).transform;
			node.SetParent(transform, false);
			node.localPosition = new Vector3(0f, height, 0f);
			return node;
		}

		/// <summary>
		/// Releases the per-battle data and the nodes this component made, then removes only this
		/// component; the field character and its object remain.
		/// </summary>
		public void Uninitialize()
		{
			if (battleVoice != null)
			{
				battleVoice.Clear();
			}
			if (m_ai != null)
			{
				m_ai.Uninitialize();
			}
			if (battlePoint != null)
			{
				battlePoint.Clear();
			}
			// The top node stands in for all three objects that InitializeCommon makes together,
			// so they are destroyed together.
			if (m_transStatusTop != null)
			{
				Destroy(m_transStatusTop.gameObject);
				Destroy(m_transStatusBottom.gameObject);
				m_battleCollision.Destroy();
			}
			// Runs before Destroy so a character that was free running goes back to its idle loop.
			ClearEscapeFreeRun();
			Destroy(this);
		}

		//--------------------------------------------------------------------------------
		// 更新

		/// <summary>
		/// One frame of battle time: the gauge fills and the timed buffs and debuffs run. An enemy
		/// whose gauge fills reserves its action; a player waits for a command.
		/// </summary>
		public void UpdateBattle(float deltaTime)
		{
			// Fallen or broken-away characters neither fill the gauge nor run timed buffs, so
			// their timers stay where they were.
			if (!isLiveAndNotBreakaway)
			{
				return;
			}
			// Timed buffs and debuffs keep running while the gauge is stopped or an action is
			// stacked; only gauge filling waits.
			UpdateTimeBuffDebuff(deltaTime);
			if (isAtbpStop || m_isStacked)
			{
				return;
			}
			if (battlePoint.atbPoint < 100f)
			{
				int slowRatio;
				bool isLastReset;
				// A SlowAtbp debuff scales the fill speed by (100 − ratio)%. For example, ratio 30
				// gives 0.7, and ratio 100 or more clamps to 0, which stops the gauge. Without the
				// debuff the rate is 1.
				float rate = charaStatus.GetDebuffParamSlow(ExcelDefine.Debuff.SlowAtbp, out slowRatio, out isLastReset) ? Mathf.Clamp01(1f - slowRatio / 100f) : 1f;
				// The ATB speed is the time in seconds the gauge takes to fill; equipment lowers it.
				battlePoint.atbPoint += 100f / charaStatus.atbpSpeed * rate * deltaTime;
				if (battlePoint.atbPoint >= 100f)
				{
					// Runs once per fill, because from then on isActive (player) or m_isStacked
					// (enemy) holds the gauge until FinishAction sets its new value.
					StartTurn();
				}
			}
		}

		/// <summary>The reaction to a hit lasts its time even while an action plays.</summary>
		private void Update()
		{
			// Counts down with the game's own time step and freezes under any pause, so a paused
			// hit reaction resumes with its remaining time.
			if (m_damageAnimTime > 0f && !SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
			{
				m_damageAnimTime -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			}
		}

		private void StartTurn()
		{
			// Buffs and debuffs that expire after a number of turn starts count one here, before
			// the enemy reserves its action.
			CheckRemoveTime(ExcelDefine.BuffDebuffTime.TurnStart);
			if (isEnemy)
			{
				// The enemy's skill is chosen when its turn comes to be played (GetActionEnemy).
				StackAction(new BattleActionParameter(this, null, BattleActionType.Reserve, null, null, null, null));
			}
		}

		private void UpdateTimeBuffDebuff(float deltaTime)
		{
			List<BuffDebuffParameter> list = charaStatus.buffDebuffParamList;
			// Walks the list backwards so that an entry removed on expiry does not shift the
			// entries still to be visited.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				BuffDebuffParameter param = list[i];
				// A negative removeTimeValue means the entry never expires by time. A value of 0
				// expires on the first frame, because the counter is at least 0 after any step.
				if (param.m_removeTimeType == ExcelDefine.BuffDebuffTime.Sec && param.m_removeTimeValue >= 0)
				{
					param.removeTimeCount += deltaTime;
					if (param.removeTimeCount >= param.m_removeTimeValue)
					{
						RemoveBuffDebuffParam(param, null);
						continue;
					}
				}
				int count = param.isBuff ? param.m_buffTypeList.Count : param.m_debuffTypeList.Count;
				// One interval timer per buff or debuff type in the entry. The array is rebuilt,
				// with every timer at zero, when it is missing or its length no longer matches the
				// type list.
				if (param.appearTimeCountList == null || param.appearTimeCountList.Length != count)
				{
					param.appearTimeCountList = new float[count];
				}
				for (int j = 0; j < count; j++)
				{
					bool isHeal = param.isBuff && (param.m_buffTypeList[j] == ExcelDefine.Buff.TimeHpHeal || param.m_buffTypeList[j] == ExcelDefine.Buff.TimeMpHeal);
					bool isDamage = param.isDebuff && (param.m_debuffTypeList[j] == ExcelDefine.Debuff.TimeHpDamage || param.m_debuffTypeList[j] == ExcelDefine.Debuff.TimeMpDamage);
					string[] values = param.m_paramsList[j];
					if ((!isHeal && !isDamage) || values.IsNullOrEmpty() || values.Length < 3)
					{
						continue;
					}
					// params: interval in seconds, percent of the maximum, cap.
					param.appearTimeCountList[j] += deltaTime;
					// The timer only resets when the interval is reached, so any time beyond the
					// interval is dropped rather than carried into the next one.
					if (param.appearTimeCountList[j] < values[0].ToFloat())
					{
						continue;
					}
					param.appearTimeCountList[j] = 0f;
					bool isHp = isHeal ? param.m_buffTypeList[j] == ExcelDefine.Buff.TimeHpHeal : param.m_debuffTypeList[j] == ExcelDefine.Debuff.TimeHpDamage;
					int max = isHp ? charaStatus.maxHitPoint : charaStatus.maxMagicPoint;
					// The amount is the percent of the maximum, rounded up, and never less than 1;
					// a positive third param caps it. For example, max HP 1200 at 5% gives 60, and
					// a cap of 50 makes it 50.
					int value = Mathf.Clamp(Mathf.CeilToInt(max * (values[1].ToFloat() / 100f)), 1, values[2].ToInt() > 0 ? values[2].ToInt() : int.MaxValue);
					if (isHeal)
					{
						if (isHp) HealHitPoint(value, true); else HealMagicPoint(value, true);
					}
					else
					{
						// Timed HP damage is recorded for the turn and shown, but plays no
						// reaction and has no attacker, so a kill from it counts as a normal kill.
						if (isHp) DamageHitPoint(value, false, true, true, false); else DamageMagicPoint(value, true);
					}
				}
			}
		}

		//--------------------------------------------------------------------------------
		// 判定

		public bool IsParty(BattleCharacter other) { return other != null && isPlayer == other.isPlayer; }
		public bool IsRival(BattleCharacter other) { return other != null && isPlayer != other.isPlayer; }
		public bool IsBuff(string buffId) { return charaStatus.IsBuff(buffId); }
		public bool IsDebuff(string debuffId) { return charaStatus.IsDebuff(debuffId); }
		public bool IsBuffType(ExcelDefine.Buff buffType) { return charaStatus.IsBuffType(buffType); }
		public bool IsDebuffType(ExcelDefine.Debuff debuffType) { return charaStatus.IsDebuffType(debuffType); }
		public bool IsDebuffDisableAction(ExcelDefine.DebuffDisableAction disableAction) { return charaStatus.IsDebuffDisableAction(disableAction); }

		public bool HaveSealedEnableSkillEnemyAi()
		{
			// Players have no AI and always get false.
			return m_ai != null && m_ai.HaveSealedEnableSkill();
		}

		public Transform GetNodeTransform(string nodeName)
		{
			// Never returns null: an empty name, a missing field character or a missing node all
			// fall back to this component's transform.
			Transform node = nodeName.IsNullOrEmpty() || fieldChara == null ? null : fieldChara.GetNodeTransform(nodeName);
			return node != null ? node : transform;
		}

		//--------------------------------------------------------------------------------
		// バフ・デバフ

		public bool AddBuff(string buffId)
		{
			List<MstBuffData.Param> buffDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetBuffData(buffId);
			// The buff is applied by the character to itself; an unknown id, which gives no master
			// rows, returns false before any parameter is built.
			return !buffDataList.IsNullOrEmpty() && AddBuffDebuff(new BuffDebuffParameter(buffDataList), this);
		}

		public bool AddBuffDebuff(BuffDebuffParameter param, BattleCharacter userChara)
		{
			if (param == null || !isLive)
			{
				return false;
			}
			// A debuff whose id is blocked for this turn shows an invalid popup and is not added.
			if (param.isDebuff && battlePoint.IsDebuffInvalidTurn(param.m_id))
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupTextInvalid(this, param.showName);
				return false;
			}
			// charaStatus decides whether the entry is accepted; on refusal none of the effects,
			// sounds or popups that follow are played.
			if (!charaStatus.AddBuffDebuff(param))
			{
				return false;
			}
			// Only a power-up changes stats at once, so the full recalculation is kept to that
			// case.
			if (param.IsBuffType(ExcelDefine.Buff.PowerUp))
			{
				charaStatus.CalculateAllStatus(false);
			}
			PlayBuffDebuffEffect(param.m_playEffectId);
			if (!param.m_addSeId.IsNullOrEmpty())
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(param.m_addSeId.ToInt());
			}
			SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupText(this, param.showName, param.isBuff ? UiBattlePopupTextType.AddBuff : UiBattlePopupTextType.AddDebuff);
			if (param.isDebuff && isPlayer)
			{
				battleVoice.PlayDebuffVoicePlayer();
			}
			if (param.isDebuff)
			{
				param.m_debuffTypeList.ForEach(x => SingletonMonoBehaviour<AchievementManager>.instance.OpenDebuff(x, null));
			}
			// Alpha and color flash are recalculated from the whole list, because the new entry
			// may take over either one.
			SetBuffDebuffCharaAlpha();
			SetBuffDebuffColorFlash();
			return true;
		}

		public void AddBuffRemoveTime(int addValue)
		{
			List<BuffDebuffParameter> list = charaStatus.buffDebuffParamList;
			for (int i = 0; i < list.Count; i++)
			{
				// Each qualifying buff is lengthened once: isRemoveTimeUpAdded blocks later calls.
				// Passive buffs and those with no positive remaining value are skipped. For
				// example, 3 turns plus 2 become 5.
				if (list[i].isBuff && !list[i].isPassive && list[i].m_removeTimeValue > 0 && !list[i].isRemoveTimeUpAdded)
				{
					list[i].m_removeTimeValue += addValue;
					list[i].isRemoveTimeUpAdded = true;
				}
			}
		}

		public void RemoveBuff(string buffId)
		{
			// The power-up state is read before and after the removal, so the recalculation runs
			// only when the last power-up is gone and not when another one remains.
			bool isPowerUp = IsBuffType(ExcelDefine.Buff.PowerUp);
			charaStatus.RemoveBuff(buffId);
			if (isPowerUp && !IsBuffType(ExcelDefine.Buff.PowerUp))
			{
				charaStatus.CalculateAllStatus(false);
			}
			SetBuffDebuffCharaAlpha();
		}

		public void RemoveDebuff(string debuffId, BattleCharacter userChara)
		{
			charaStatus.RemoveDebuff(debuffId);
			SetBuffDebuffCharaAlpha();
		}

		public void RemoveAllBuff(bool removePassive, bool ignoreRemoveEnableFlag)
		{
			charaStatus.RemoveAllBuff(removePassive, ignoreRemoveEnableFlag);
			SetBuffDebuffCharaAlpha();
		}

		public void RemoveAllDebuff(bool removePassive, bool ignoreRemoveEnableFlag, BattleCharacter userChara = null)
		{
			charaStatus.RemoveAllDebuff(removePassive, ignoreRemoveEnableFlag);
			SetBuffDebuffCharaAlpha();
		}

		private void RemoveBuffDebuffParam(BuffDebuffParameter param, BattleCharacter userChara)
		{
			if (param.isBuff) RemoveBuff(param.m_id); else RemoveDebuff(param.m_id, userChara);
		}

		/// <summary>A use of every buff of the type that ends after a number of uses.</summary>
		public void CheckBuffRemoveCount(ExcelDefine.Buff buffType)
		{
			charaStatus.GetBuffList(buffType).ForEach(CheckBuffDebuffRemoveCount);
		}

		public void CheckDebuffRemoveCount(ExcelDefine.Debuff debuffType)
		{
			charaStatus.GetDebuffList(debuffType).ForEach(CheckBuffDebuffRemoveCount);
		}

		/// <summary>
		/// Only entries that expire by use count are affected; time-based and turn-based ones
		/// ignore this call.
		/// </summary>
		public void CheckBuffDebuffRemoveCount(BuffDebuffParameter param)
		{
			if (param != null && param.m_removeTimeType == ExcelDefine.BuffDebuffTime.Count)
			{
				CountRemoveTime(param);
			}
		}

		private void CountRemoveTime(BuffDebuffParameter param)
		{
			// A negative limit never expires. Otherwise each call adds one, and removal happens
			// when the count reaches the limit: with a limit of 3, on the third call.
			if (param.m_removeTimeValue < 0)
			{
				return;
			}
			param.removeTimeCount += 1f;
			if (param.removeTimeCount >= param.m_removeTimeValue)
			{
				RemoveBuffDebuffParam(param, null);
			}
		}

		private void CheckRemoveTime(ExcelDefine.BuffDebuffTime timeType)
		{
			// FindAll copies the matching entries first, so removals made by CountRemoveTime do
			// not disturb the loop. Passive entries never count down on turn events.
			List<BuffDebuffParameter> list = charaStatus.buffDebuffParamList.FindAll(x => x.m_removeTimeType == timeType && !x.isPassive);
			list.ForEach(CountRemoveTime);
		}

		public void SetBuffDebuffCharaAlpha()
		{
			// The lowest positive alpha among the entries wins, and non-positive values are
			// ignored. For example, entries of 0.5 and 0.3 give 0.3; with none the character is
			// drawn fully opaque.
			float alpha = 1f;
			List<BuffDebuffParameter> list = charaStatus.buffDebuffParamList;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].m_charaAlpha > 0f && list[i].m_charaAlpha < alpha)
				{
					alpha = list[i].m_charaAlpha;
				}
			}
			colorCtrl.SetAlpha(alpha);
		}

		public void SetBuffDebuffColorFlash()
		{
			// Only the last entry with both a color and a positive time flashes; with none, the
			// current ping-pong is left as it is.
			BuffDebuffParameter flash = charaStatus.buffDebuffParamList.FindLast(x => x.m_flashColor != null && x.m_flashTime > 0f);
			if (flash == null)
			{
				return;
			}
			Color from = Color.white;
			Color to = flash.m_flashColor.Value;
			colorCtrl.SetPingPong(ref from, ref to, flash.m_flashTime);
		}

		/// <summary>A character picked as a target blinks until the choice moves on.</summary>
		public void SetSelectColorFlash()
		{
			if (!m_isSelectFlash)
			{
				m_isSelectFlash = true;
				Color from = Color.white;
				Color to = Color.gray;
				colorCtrl.SetPingPong(ref from, ref to, SELECT_FLASH_TIME);
			}
		}

		public void ClearSelectColorFlash()
		{
			if (m_isSelectFlash)
			{
				m_isSelectFlash = false;
				// Stopping the blink also stops any buff flash, so SetBuffDebuffColorFlash starts
				// it again from the list.
				colorCtrl.Stop();
				SetBuffDebuffColorFlash();
			}
		}

		public void PlayBuffDebuffEffect(string effectId)
		{
			PlayEffectData(effectId);
		}

		public void PlayEffectData(string effectId)
		{
			// No effect plays for an empty id or one the master data does not return; the effect
			// is placed at its start node plus the data's offset.
			MstEffectData.Param data = effectId.IsNullOrEmpty() ? null : SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(effectId, true);
			if (data != null)
			{
				SingletonMonoBehaviour<EffectManager>.instance.Play(data.m_effectName, GetNodeTransform(data.m_startPositionNode), new Vector3(data.m_posX, data.m_posY, data.m_posZ));
			}
		}

		//--------------------------------------------------------------------------------
		// ダメージ

		/// <summary>
		/// Takes HP damage. Endure and the survive setsuna keep a hit from being lethal; the hit is
		/// recorded for the turn, shown, voiced, and fills the player's setsuna gauge.
		/// </summary>
		public void DamageHitPoint(int damage, bool isCritical = false, bool isRecordTurnDamage = true, bool showPopup = true, bool playReaction = true, BattleCharacter attacker = null, bool addSetsunaPoint = true, ExcelDefine.BuffDebuffTrigger trigger = ExcelDefine.BuffDebuffTrigger.None, ExcelDefine.Element attackElement = ExcelDefine.Element.None, ExcelDefine.Element mixElement = ExcelDefine.Element.None, bool ignoreAllDefence = false, bool checkSetsuna = true, bool isSetsunaDamage = false)
		{
			// Dead characters and negative amounts are ignored; zero damage still records the hit
			// and can start counters and setsuna gain.
			if (!isLive || damage < 0)
			{
				return;
			}
			BattleManager manager = SingletonMonoBehaviour<BattleManager>.instance;
			int nowHp = charaStatus.nowHitPoint;
			int remainHp;
			// Endure lowers a lethal hit so that max(1, remainHp) HP is left, and its use count is
			// reserved. For example, with 50 HP, an 80 hit and remainHp 1, the damage becomes 49;
			// if remainHp is at least 50, the damage becomes 0.
			if (!ignoreAllDefence && damage >= nowHp && charaStatus.GetBuffParamEndure(out remainHp))
			{
				damage = Mathf.Max(0, nowHp - Mathf.Max(1, remainHp));
				manager.globalPoint.AddBuffRemoveCountReserve(this, ExcelDefine.Buff.Endure);
			}
			// A survive setsuna then leaves exactly 1 HP. ignoreAllDefence skips endure but not
			// this check, which only checkSetsuna turns off.
			if (checkSetsuna && damage >= nowHp && manager.availableSetsunaList.GetSurviveValue(this) > 0)
			{
				damage = nowHp - 1;
			}
			charaStatus.nowHitPoint = nowHp - damage;
			battlePoint.totalHpDamage += damage;
			battlePoint.isTurnHpDamage = true;
			battlePoint.isAfterDamage = true;
			battlePoint.AddTurnHpDamageElement(mixElement, attackElement);
			if (isRecordTurnDamage)
			{
				manager.globalPoint.AddTurnCharacterHpDamage(this, trigger, attackElement, damage);
				if (attacker != null)
				{
					attacker.battlePoint.turnGiveDamage += damage;
				}
				if (isEnemy && manager.globalPoint.turnEnemyReceiveMaxDamage < damage)
				{
					manager.globalPoint.turnEnemyReceiveMaxDamage = damage;
				}
				if (isEnemy && attacker != null && attacker.isPlayer)
				{
					manager.globalPoint.nowHitCount++;
					SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowHitCount();
				}
			}
			// Entries that expire after a number of hits count one for every call that gets this
			// far, whatever the damage amount and including passive entries.
			charaStatus.buffDebuffParamList.FindAll(x => x.m_removeTimeType == ExcelDefine.BuffDebuffTime.Damage).ForEach(CountRemoveTime);
			if (showPopup)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupText(this, damage, isCritical ? UiBattlePopupTextType.DamageHpCritical : UiBattlePopupTextType.DamageHpNormal);
			}
			if (addSetsunaPoint && isPlayer && !manager.disableSp && charaStatus.maxHitPoint > 0)
			{
				// Gain is the share of max HP lost times the global ratio, plus the flat per-hit
				// bonus. For example, 200 damage on 1000 max HP at ratio 50 adds 10 plus
				// spAddDamage.
				battlePoint.setsunaPoint += (float)damage / charaStatus.maxHitPoint * manager.globalBattleData.m_damageSpRatio + charaStatus.spAddDamage;
			}
			if (playReaction && damage > 0)
			{
				m_damageAnimTime = DAMAGE_ANIM_TIME;
				// The damage motion only plays if the hit left the character alive, so it does not
				// cover the death motion that CheckDead starts.
				if (isLive)
				{
					fieldChara.PlayAnimation(AnimatorStateName.CharacterPlayer._b_damage);
				}
				if (isPlayer)
				{
					battleVoice.PlayDamageVoicePlayer(BattleCommon.GetDamageReactionType(damage, charaStatus.maxHitPoint));
				}
				else
				{
					battleVoice.PlayDamageVoiceEnemy(charaStatus.nowHitPointRatio);
				}
			}
			// Counters are only reserved by survivors hit by the other side, and they are stacked
			// later through the global point data.
			if (attacker != null && isLive && IsRival(attacker))
			{
				CheckCounter(attacker, trigger);
			}
			if (!isLive)
			{
				// SetsunaKill wins whenever a player played a setsuna this turn; otherwise the
				// attacker's machinery state picks MachineKill or NormalKill. Kills with no
				// attacker are always normal.
				m_dropType = attacker == null ? ExcelDefine.DropType.NormalKill
					: manager.globalPoint.isTurnPlayerPlayedSetsuna ? ExcelDefine.DropType.SetsunaKill
					: attacker.isMachinery ? ExcelDefine.DropType.MachineKill : ExcelDefine.DropType.NormalKill;
			}
		}

		private void CheckCounter(BattleCharacter attacker, ExcelDefine.BuffDebuffTrigger trigger)
		{
			// Physical takes precedence when both flags are set; a trigger with neither flag looks
			// only for counters that react to everything.
			ExcelDefine.CounterTrigger counterTrigger = trigger.HasFlag(ExcelDefine.BuffDebuffTrigger.Physical) ? ExcelDefine.CounterTrigger.Physical
				: trigger.HasFlag(ExcelDefine.BuffDebuffTrigger.Magical) ? ExcelDefine.CounterTrigger.Magical : ExcelDefine.CounterTrigger.All;
			string skillId;
			BuffDebuffParameter counter = charaStatus.GetBuffParamCounter(counterTrigger, out skillId);
			// A typed hit with no counter for its type falls back to a counter that answers every
			// hit.
			if (counter == null && counterTrigger != ExcelDefine.CounterTrigger.All)
			{
				counter = charaStatus.GetBuffParamCounter(ExcelDefine.CounterTrigger.All, out skillId);
			}
			if (counter != null)
			{
				SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddCounterSkillReserve(this, attacker, counter.m_id, skillId);
			}
		}

		public void DamageMagicPoint(int damage, bool showPopup = false, bool isRecordTurnDamage = false, BattleCharacter attacker = null, bool ignoreAllDefence = false)
		{
			// Unlike HP damage, this has no life or sign check and no turn record; the popup is
			// shown only for positive amounts.
			charaStatus.nowMagicPoint -= damage;
			if (showPopup && damage > 0)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupText(this, damage, UiBattlePopupTextType.DamageMp);
			}
		}

		public void DamageEnergy(int damage, bool showPopup = false)
		{
			charaStatus.nowEnergy -= damage;
			if (showPopup && damage > 0)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupText(this, damage, UiBattlePopupTextType.DamageEn);
			}
		}

		public void DamageSetsunaPoint(int damage, bool showPopup = false, BattleCharacter attacker = null, bool ignoreAllDefence = false)
		{
			battlePoint.setsunaPoint -= damage;
			if (showPopup && damage > 0)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupText(this, damage, UiBattlePopupTextType.DamageSp);
			}
		}

		public void DamageAtbp(int damage, bool showPopup = false, BattleCharacter attacker = null, bool ignoreAllDefence = false)
		{
			battlePoint.atbPoint -= damage;
			if (showPopup && damage > 0)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupText(this, damage, UiBattlePopupTextType.DamageAtbp);
			}
		}

		//--------------------------------------------------------------------------------
		// 回復

		public void HealHitPoint(int value, bool showPopup = false, BattleCharacter userChara = null)
		{
			if (!isLive || value < 0)
			{
				return;
			}
			// Only living characters heal HP; a fallen one must come back through Resurrection.
			charaStatus.nowHitPoint += value;
			if (showPopup)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupText(this, value, UiBattlePopupTextType.HealHp);
			}
		}

		public void HealMagicPoint(int value, bool showPopup = false)
		{
			charaStatus.nowMagicPoint += value;
			ShowHealPopup(value, showPopup, UiBattlePopupTextType.HealMp);
		}

		public void HealEnergy(int value, bool showPopup = false)
		{
			charaStatus.nowEnergy += value;
			ShowHealPopup(value, showPopup, UiBattlePopupTextType.HealEn);
		}

		public void HealSetsunaPoint(float value, bool showPopup = false)
		{
			battlePoint.setsunaPoint += value;
			// The popup rounds the float up, so 2.3 points show as 3.
			ShowHealPopup(Mathf.CeilToInt(value), showPopup, UiBattlePopupTextType.HealSp);
		}

		public void HealAtbp(int value, bool showPopup = false)
		{
			battlePoint.atbPoint += value;
			ShowHealPopup(value, showPopup, UiBattlePopupTextType.HealAtbp);
		}

		public void HealCoolTurn(int value, bool showPopup = false)
		{
			battlePoint.ConsumCoolTurn(value);
			ShowHealPopup(value, showPopup, UiBattlePopupTextType.HealCt);
		}

		private void ShowHealPopup(int value, bool showPopup, UiBattlePopupTextType textType)
		{
			// Heal popups appear only for a positive amount on a living character, even though the
			// points are added in every case.
			if (showPopup && value > 0 && isLive)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupText(this, value, textType);
			}
		}

		/// <summary>Brings a fallen character back with the given HP (at least 1).</summary>
		public void Resurrection(int healHp, bool showPopup, BattleCharacter userChara, bool isReraise)
		{
			// Works only on a fallen character that was not deleted, so a living one is never
			// healed through it.
			if (m_isDeleted || isLive)
			{
				return;
			}
			// Any amount below 1, 0 included, brings the character back with 1 HP.
			charaStatus.nowHitPoint = Mathf.Max(1, healHp);
			m_isDeadChecked = false;
			m_dropType = ExcelDefine.DropType.None;
			m_isStacked = false;
			// The gauge restarts from empty and the stacked and death-check flags are cleared, so
			// the character rejoins as on a fresh turn.
			battlePoint.atbPoint = 0f;
			PlayEffectData(BattleCommon.EFFECT_ID_RESURRECTION);
			PlayBattleIdleLoopAnimation();
			if (showPopup)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupText(this, charaStatus.nowHitPoint, UiBattlePopupTextType.HealHp);
			}
		}

		/// <summary>Marks a newly fallen character once; BattleManager plays its death.</summary>
		public bool CheckDead()
		{
			// Returns true only on the first call after a fall, which lets the caller run the
			// death sequence exactly once.
			if (m_isDeleted || isLive || m_isDeadChecked)
			{
				return false;
			}
			m_isDeadChecked = true;
			m_isStacked = false;
			battlePoint.atbPoint = 0f;
			// The false flags keep passive entries and those not marked removable. Alpha and flash
			// are not recalculated here.
			charaStatus.RemoveAllBuff(false, false);
			charaStatus.RemoveAllDebuff(false, false);
			// The queued action of the fallen character is dropped along with its stacked flag.
			SingletonMonoBehaviour<BattleManager>.instance.RemoveStackedAction(this);
			if (isPlayer)
			{
				fieldChara.PlayAnimation(AnimatorStateName.CharacterPlayer._b_deathStart);
			}
			else
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupKillName(this, m_dropType);
				SingletonMonoBehaviour<AchievementManager>.instance.OpenEnemyKill(charaStatus.characterId);
				fieldChara.EnemyCommonDeadActing(null, 0.25f, charaStatus.deathType);
				if (m_dropType == ExcelDefine.DropType.MachineKill)
				{
					SingletonMonoBehaviour<SaveDataManager>.instance.SetEnemyMachineryKill(charaStatus.characterId);
					SingletonMonoBehaviour<GameManager>.instance.AddMachineryKillCount();
				}
				else if (m_dropType == ExcelDefine.DropType.SetsunaKill)
				{
					SingletonMonoBehaviour<SaveDataManager>.instance.SetEnemySetsunaKill(charaStatus.characterId);
					SingletonMonoBehaviour<GameManager>.instance.AddSetsunaKillCount();
				}
				// Any enemy with a machinery scan level adds one to the scan kill count, on top of
				// the drop-type counts.
				if (fieldChara.GetParameter<EnemyParameter>().machineryScanLevel != ExcelDefine.MachineryScanLevel.None)
				{
					SingletonMonoBehaviour<GameManager>.instance.AddScanKillCount(1);
				}
			}
			return true;
		}

		/// <summary>A fallen character with a Reraise buff gets up again.</summary>
		public bool CheckReraise()
		{
			int healHpRatio;
			string playEffectId;
			if (m_isDeleted || isLive || !charaStatus.GetBuffParamReraise(out healHpRatio, out playEffectId))
			{
				return false;
			}
			// HP comes back as a ratio of max HP, rounded up. For example, max HP 999 at 30 gives
			// 299.7, which becomes 300.
			Resurrection(Mathf.CeilToInt(charaStatus.maxHitPoint * healHpRatio / 100f), true, this, true);
			PlayEffectData(playEffectId);
			SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddBuffRemoveCountReserve(this, ExcelDefine.Buff.Reraise);
			return true;
		}

		//--------------------------------------------------------------------------------
		// 行動

		private BattleActionParameter CreateSkillAction(BattleActionType actionType, string skillId, List<BattleCharacter> targetCharaList, BattleSpritniteParameter spritnite = null, string itemId = null)
		{
			string showName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(skillId);
			// Items cost no MP; other actions take the skill's MP cost with no reduction.
			int costMp = actionType == BattleActionType.Item ? 0 : BattleCommon.GetSkillCostMp(skillId, charaStatus, 0);
			var param = new BattleActionParameter(this, targetCharaList, actionType, spritnite, skillId, showName, BattleCommon.GetSkillSequenceId(skillId, isMachinery), itemId, costMp);
			// The random-target state is fixed when the action is built, so a debuff gained or
			// lost before it plays does not change it.
			param.m_isRandomTarget = IsDebuffType(ExcelDefine.Debuff.RandomTarget);
			return param;
		}

		private void StackPlayerAction(BattleActionParameter param)
		{
			// Player actions get their move-to data before queuing; enemy reserves and the member
			// and machinery changes skip this step.
			param.SetMoveToParam();
			StackAction(param);
		}

		private void StackAction(BattleActionParameter param)
		{
			// Chase, counter and reaction actions call BattleManager directly instead, so they
			// never mark the character as stacked or hold its gauge.
			m_isStacked = true;
			SingletonMonoBehaviour<BattleManager>.instance.StackAction(param);
		}

		public void SetActionAttackPlayer(List<BattleCharacter> targetCharaList)
		{
			StackPlayerAction(CreateSkillAction(BattleActionType.Attack, charaStatus.attackSkillId, targetCharaList));
		}

		public void SetActionSkillPlayer(BattleSpritniteParameter spritnite, List<BattleCharacter> targetCharaList)
		{
			BattleActionParameter param = CreateSkillAction(BattleActionType.Skill, spritnite.baseSkillId, targetCharaList, spritnite);
			// Skills listed among the money-input ids take the amount typed in the battle window
			// as their money cost.
			if (System.Array.IndexOf(BattleCommon.MONEY_INPUT_SKILL_IDS, spritnite.baseSkillId) >= 0)
			{
				param.m_costMoney = SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.inputMoney;
			}
			StackPlayerAction(param);
		}

		public void SetActionItemPlayer(string itemId, List<BattleCharacter> targetCharaList, BattleSpritniteParameter spritnite)
		{
			string skillId = BattleCommon.GetItemSkillId(itemId);
			BattleActionParameter param = CreateSkillAction(BattleActionType.Item, skillId, targetCharaList, spritnite, itemId);
			param.m_itemUseSkillId = skillId;
			param.m_showSkillName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(itemId);
			StackPlayerAction(param);
		}

		/// <summary>An original command is played as its skill; an item picked through it is carried along.</summary>
		public void SetOriginalCommandPlayer(OriginalCommandActionParam commandParam, List<BattleCharacter> targetCharaList, string itemId)
		{
			UiBattleWindow window = SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow;
			var command03 = commandParam as OriginalCommand03ActionParam;
			var command05 = commandParam as OriginalCommand05ActionParam;
			var command08 = commandParam as OriginalCommand08ActionParam;
			string skillId = command05 != null ? command05.m_mixSkillId : command08 != null ? command08.m_finishSkillId : window.selectedSkillId;
			// The skills picked for a deduction play in turn before its finish; those of a recipe with
			// no mix, or of a deduction with no finish, play in turn and the last of them ends it.
			List<BattleSpritniteParameter> picks = command05 != null ? command05.m_spritniteList : command08 != null ? command08.m_spritniteList : null;
			// combo is the number of picked skills chained before param. With a deduction and a
			// finish, all picks come first. With no mix or finish, the last pick becomes param and
			// the others come first. With a mix skill, none are chained.
			int combo = picks == null ? 0 : skillId.IsNullOrEmpty() ? picks.Count - 1 : command08 != null ? picks.Count : 0;
			if (picks != null && skillId.IsNullOrEmpty())
			{
				skillId = picks[combo].baseSkillId;
			}
			if (skillId.IsNullOrEmpty())
			{
				skillId = charaStatus.attackSkillId;
			}
			BattleActionParameter param = CreateSkillAction(BattleActionType.Skill, skillId, targetCharaList, null, itemId);
			BattleActionParameter finish = param;
			param.m_isMachineOriginalCommand = true;
			// The action carries the command's whole selected cost; the loop below moves each
			// chained pick's share off it.
			param.m_costMp = window.originalCommandWindow.selectingOriginalCommandTotalCostEn;
			param.m_overrideAfterAtbp = charaStatus.originalCommandAfterAtbpRatio;
			// A power-up skill picked while charged, or a strike under the enchant, leaves the command's cool turn as it was.
			if ((command03 == null || command03.isAvailableSkill) && !IsBuffType(ExcelDefine.Buff.EnchantAttack))
			{
				param.m_overrideCoolTurnSkillId = charaStatus.originalCommand.ToString();
				param.m_overrideCoolTurnValue = charaStatus.originalCommandCoolTurn;
			}
			// The deduction's combo rate goes with each picked skill that plays, the last one too when no finish follows.
			float comboRate = command08 == null ? 0f : command08.m_comboBonusRate;
			// A null list makes the comparison false, so the rate is 0. With a finish, combo
			// equals the count and the finish gets no rate. With no finish, the last pick, now
			// param, gets it.
			param.m_powBonusRate = combo < picks?.Count ? comboRate : 0f;
			var command01 = commandParam as OriginalCommand01ActionParam;
			if (command01 != null)
			{
				param.m_overrideCollisionId = command01.m_overrideCollisionId;
				param.m_linkMemberCharaList = command01.m_memberList;
				param.AddOriginalSourceSkillSetsunaAndSublimation(command01.m_sourceSkillId);
				if (!command01.m_memberList.IsNullOrEmpty())
				{
					// The count includes this character along with the listed members; for
					// example, two members give 3.
					SingletonMonoBehaviour<GameManager>.instance.SetSimultaneousAttackCount(command01.m_memberList.Count + 1);
				}
			}
			var command06 = commandParam as OriginalCommand06ActionParam;
			if (command06 != null)
			{
				param.m_eatType = command06.m_eatType;
			}
			var command07 = commandParam as OriginalCommand07ActionParam;
			if (command07 != null)
			{
				battlePoint.slotBonusParamList = new List<MstOriginalCommand0702Data.Param>(command07.m_bonusParamList);
			}
			// The chain is built from the back, so the action queued first is picks[0], each
			// part's m_chainAction leads to the next, and the finish comes last.
			for (int i = combo - 1; i >= 0; i--)
			{
				BattleSpritniteParameter spritnite = picks[i];
				BattleActionParameter part = CreateSkillAction(BattleActionType.Skill, spritnite.baseSkillId, targetCharaList, spritnite);
				part.m_isMachineOriginalCommand = true;
				part.m_costMp = command08 == null ? 0 : BattleCommon.GetSkillCostMp(spritnite.baseSkillId, charaStatus, command08.m_costCutRatio);
				part.m_powBonusRate = comboRate;
				// For example, with a total cost of 30 and chained picks of 8 and 10, the finish
				// keeps 12, so the chain still costs 30 in all.
				finish.m_costMp -= part.m_costMp;
				part.m_chainAction = param;
				param = part;
			}
			StackPlayerAction(param);
		}

		public void SetActionMemberChangePlayer(string changeCharacterId)
		{
			var param = new BattleActionParameter(this, null, BattleActionType.Member, null, null, null, null);
			param.m_changeCharacterId = changeCharacterId;
			StackAction(param);
		}

		public void SetActionMachineryChangePlayer()
		{
			var param = new BattleActionParameter(this, null, BattleActionType.Machinery, null, null, null, null);
			// The gauge after the change is the global machinery-change value, not what
			// FinishAction's caller would usually pass.
			param.m_overrideAfterAtbp = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_machineryChangeAfterAtbp;
			StackAction(param);
		}

		/// <summary>The skill an enemy plays when its reserved turn comes, chosen by its AI.</summary>
		public BattleActionParameter GetActionEnemy()
		{
			if (m_ai == null || !isAction)
			{
				return null;
			}
			string skillId;
			List<BattleCharacter> targetList;
			List<BattleCharacter> linkMemberList;
			bool isReverseTarget;
			// A forced skill is used only if this enemy's AI has it; if no target can be found for
			// it, no action is made and the normal AI choice is not tried.
			if (!m_useSkillDir.IsNullOrEmpty() && m_ai.HasSkill(m_useSkillDir))
			{
				skillId = m_useSkillDir;
				isReverseTarget = false;
				if (!m_ai.GetForceUseSkillTarget(skillId, out targetList, out linkMemberList))
				{
					skillId = null;
				}
			}
			else if (!m_ai.GetUseSkillAndTarget(out skillId, out targetList, out linkMemberList, out isReverseTarget, battlePoint.turnCount <= 0, false))
			{
				skillId = null;
			}
			// The forced skill is cleared whether or not it was used, so it affects one turn at
			// most.
			m_useSkillDir = null;
			if (skillId.IsNullOrEmpty())
			{
				return null;
			}
			BattleActionParameter param = CreateSkillAction(BattleActionType.Skill, skillId, targetList);
			param.m_linkMemberCharaList = linkMemberList;
			param.m_isReverseTarget = isReverseTarget;
			param.m_isFinalAttack = m_ai.IsFinalAttackSkill(skillId);
			return param;
		}

		/// <summary>The next action of this enemy uses the skill a collision hands it.</summary>
		public void SetUseSkillEnemy(string skillId)
		{
			if (isEnemy)
			{
				m_useSkillDir = skillId;
			}
		}

		public void SetChaseAttack(string buffId, string skillId, List<BattleCharacter> targetCharaList, ExcelDefine.BattleCollisionValue calcDamageType)
		{
			BattleActionParameter param = CreateSkillAction(BattleActionType.Skill, skillId, targetCharaList);
			param.m_chaseAttackBuffId = buffId;
			param.m_overrideCollisionDamageValue = calcDamageType;
			param.m_costMp = 0;
			SingletonMonoBehaviour<BattleManager>.instance.StackAction(param, true);
		}

		public void SetCounterSkill(string buffId, string skillId, BattleCharacter targetChara)
		{
			// A counter against a target that has since fallen is dropped.
			if (targetChara == null || !targetChara.isLive)
			{
				return;
			}
			BattleActionParameter param = CreateSkillAction(BattleActionType.Skill, skillId, new List<BattleCharacter> { targetChara });
			param.m_counterSkillBuffId = buffId;
			param.m_costMp = 0;
			SingletonMonoBehaviour<BattleManager>.instance.StackAction(param, true);
			if (isPlayer)
			{
				// Only player counters add to the game's counter count.
				SingletonMonoBehaviour<GameManager>.instance.AddCounterCount();
			}
		}

		/// <summary>
		/// At the end of a turn that was no reaction, a member in a reaction stance strikes with its
		/// reaction skill when the turn met the stance's trigger.
		/// </summary>
		public void CheckReaction(BattleCharacter actor)
		{
			string skillId, sourceSkillId, param;
			ExcelDefine.ReactionTrigger trigger;
			BattleGlobalPointParameter point = SingletonMonoBehaviour<BattleManager>.instance.globalPoint;
			// Nothing happens while another reaction is playing this turn, or while the character
			// cannot act or has no reaction stance.
			if (!isAction || point.isTurnPlayerReaction || !charaStatus.GetBuffParamReaction(out skillId, out sourceSkillId, out trigger, out param))
			{
				return;
			}
			int value = param.ToInt();
			// Party-action triggers only fire on a turn taken by another party member; the
			// character's own turn never sets them off.
			bool allyAction = actor != this && IsParty(actor) && point.isTurnPlayerAction;
			bool met = trigger == ExcelDefine.ReactionTrigger.PartyActionElement ? allyAction && point.turnUsedElementList.Contains((ExcelDefine.Element)value)
				: trigger == ExcelDefine.ReactionTrigger.PartyActionCritical ? allyAction && point.isTurnPlayerCritical
				: trigger == ExcelDefine.ReactionTrigger.PartyActionSetsuna ? allyAction && point.isTurnPlayerPlayedSetsuna
				: trigger == ExcelDefine.ReactionTrigger.PartyActionHitCountUpper ? allyAction && point.nowHitCount >= value
				: trigger == ExcelDefine.ReactionTrigger.PartyActionEnRatioLower ? allyAction && actor.charaStatus.nowEnergyRatio <= value
				: trigger == ExcelDefine.ReactionTrigger.PartyDamageHpRatioUpper ? point.turnCharaHpDamageList.Exists(x => IsParty(x) && point.GetTurnCharacterHpDamage(x) * 100 >= x.charaStatus.maxHitPoint * value)
				: trigger == ExcelDefine.ReactionTrigger.PartyDamageHpRatioLower ? point.turnCharaHpDamageList.Exists(x => IsParty(x) && point.GetTurnCharacterHpDamage(x) * 100 <= x.charaStatus.maxHitPoint * value)
				: trigger == ExcelDefine.ReactionTrigger.RivalAttackMiss && point.isTurnEnemyMiss;
			MstSkillData.Param skill = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(skillId);
			// Targets are the nearest characters that fit the skill's select target; an unmet
			// trigger, an unknown skill or no target at all stacks nothing.
			List<BattleCharacter> targetCharaList = met && skill != null ? BattleCommon.GetDefaultTargetCharaListAtNear(this, (ExcelDefine.SkillSelectTarget)skill.m_selectTarget) : null;
			if (!targetCharaList.IsNullOrEmpty())
			{
				BattleActionParameter action = CreateSkillAction(BattleActionType.Skill, skillId, targetCharaList);
				action.m_isReactionAttack = true;
				action.m_costMp = 0;
				action.AddOriginalSourceSkillSetsunaAndSublimation(sourceSkillId);
				SingletonMonoBehaviour<BattleManager>.instance.StackAction(action, true);
			}
		}

		public void CancelAction()
		{
			// A skip empties the gauge and adds no setsuna or cool turn; −1 is the value that
			// means no setsuna gain.
			FinishAction(BattleActionType.Skip, 0, -1, null, 0, 0);
		}

		/// <summary>
		/// The end of this character's action: the gauge drops to what the action leaves, setsuna
		/// points and cool turns are added, and its turn counts.
		/// </summary>
		public void FinishAction(BattleActionType actionType, int afterAtbpValue, int addSpValue, string coolTurnSkillId, int coolTurn, int costMp, bool isMachineryAction = false, bool isAutoAction = false, bool isFinalAttack = false, bool isSendEnemyAi = false)
		{
			// Auto actions, such as chained parts, do not end the character's turn, so the gauge,
			// turn count, stacked flag and turn-end timers are left alone.
			if (!isAutoAction)
			{
				m_isStacked = false;
				// The gauge is set rather than lowered, so the action decides how far the next
				// turn is from coming.
				battlePoint.atbPoint = afterAtbpValue;
				battlePoint.AddTurn();
				if (coolTurn > 0)
				{
					battlePoint.AddCoolTurn(coolTurnSkillId, coolTurn);
				}
				// Turn-end timers count after the cool turn is added and before the AI hears that
				// the action finished.
				CheckRemoveTime(ExcelDefine.BuffDebuffTime.TurnEnd);
				if (m_ai != null)
				{
					m_ai.FinishAction();
				}
				// A member's own attack, skill or item counts as its action, on foot or on its machine.
				if (isPlayer && (actionType == BattleActionType.Attack || actionType == BattleActionType.Skill || actionType == BattleActionType.Item))
				{
					if (isMachineryAction)
					{
						SingletonMonoBehaviour<GameManager>.instance.AddMachineryBattleActionCount();
					}
					else
					{
						SingletonMonoBehaviour<GameManager>.instance.AddHumanBattleActionCount();
					}
				}
			}
			// Any value of 0 or more adds the per-action bonus, even a value of 0; a negative
			// value adds nothing.
			if (addSpValue >= 0 && isPlayer && !SingletonMonoBehaviour<BattleManager>.instance.disableSp)
			{
				battlePoint.setsunaPoint += addSpValue + charaStatus.spAddAction;
			}
			if (isFinalAttack && isEnemy)
			{
				// An enemy's final attack ends its life; CheckDead then sees it as fallen on its
				// next call.
				charaStatus.nowHitPoint = 0;
			}
			if (isSendEnemyAi)
			{
				SingletonMonoBehaviour<BattleManager>.instance.FinishAction(this);
			}
		}

		/// <summary>The mode-changing enemy moves to its next mode when it plays a mode-change skill.</summary>
		public void CheckModeChange(string skillId)
		{
			if (charaStatus.characterId != BattleCommon.MODE_CHANGE_ENEMY_ID)
			{
				return;
			}
			// Each skill sets its mode directly, whatever the current mode is.
			if (skillId == BattleCommon.MODE_CHANGE_SKILL_ID_1)
			{
				modeChangeType = EnemyModeChangeType.Mode2;
			}
			else if (skillId == BattleCommon.MODE_CHANGE_SKILL_ID_2)
			{
				modeChangeType = EnemyModeChangeType.Mode3;
			}
		}

		public void ChangeMachinery(bool playEffect)
		{
			// Toggles between on foot and machine, then recalculates stats and replays the idle
			// loop for the model now in use.
			fieldChara.SetMachinery(!isMachinery, playEffect, true);
			charaStatus.CalculateAllStatus(false);
			PlayBattleIdleLoopAnimation();
		}

		//--------------------------------------------------------------------------------
		// 離脱・交代・消滅

		public void SetBreakaway(bool isSelf)
		{
			// Self and forced breakaway are separate flags; either one takes the character out of
			// the battle.
			if (isSelf) isSelfBreakaway = true; else isBreakaway = true;
			m_isStacked = false;
			SingletonMonoBehaviour<BattleManager>.instance.RemoveStackedAction(this);
		}

		public void ClearBreakaway()
		{
			isBreakaway = false;
			isSelfBreakaway = false;
		}

		public void RandomChangeSubMember()
		{
			List<PlayerParameter> subList = SingletonMonoBehaviour<BattleManager>.instance.subPlayerParamList;
			if (isPlayer && !subList.IsNullOrEmpty() && BattleCommon.CheckMemberChangeUsable(this))
			{
				// Runs the change coroutine on this component with a random sub member, only if
				// member change is usable right now.
				StartCoroutine(SingletonMonoBehaviour<BattleManager>.instance.MemberChangePlayerCoroutine(this, subList.GetRandom().characterId, null));
			}
		}

		/// <summary>An enemy that leaves the battle: it neither fights on nor counts as defeated.</summary>
		public void DeleteEnemy()
		{
			if (!isEnemy || m_isDeleted)
			{
				return;
			}
			// Setting the flag makes isLive false, and CheckDead never handles deleted characters,
			// so no kill popup or kill count follows.
			m_isDeleted = true;
			m_isStacked = false;
			SingletonMonoBehaviour<BattleManager>.instance.RemoveStackedAction(this);
			// The body fades out over the member-change fade time, and only then is its object
			// deactivated.
			colorCtrl.SetFade(1f, 0f, BattleCommon.MEMBER_CHANGE_CHARA_FADE_TIME, () => fieldChara.gameObject.SetActive(false));
		}

		public void ClearFunnelEffect()
		{
			battlePoint.funnelClearNumAtTurnEnd = 0;
		}

		//--------------------------------------------------------------------------------
		// 移動・モーション

		public void MoveToPosition(float speed, Vector3 position, bool autoSpinToMovePos, string nodeName, System.Action onComplete)
		{
			// The offset is the node's horizontal distance from the root, so the node and not the
			// root lands on the position. For example, with a hand node 1 unit ahead, the root
			// stops 1 unit short.
			Vector3 offset = nodeName.IsNullOrEmpty() ? Vector3.zero : GetNodeTransform(nodeName).position - transform.position;
			offset.y = 0f;
			transMoveCtrl.MoveToPos(speed, position - offset, null, null, autoSpinToMovePos, false, onComplete, onComplete);
		}

		public void MoveToMoveCollisionParam(float speed, Vector3 position)
		{
			transMoveCtrl.MoveToPos(speed, position, null, null, false);
		}

		public void SpinToAngle(float speed, float angleY, string nodeName, System.Action onComplete)
		{
			transMoveCtrl.SpinToAngle(speed, angleY, onComplete, onComplete);
		}

		public void SpinToPosition(float speed, Vector3 position, string nodeName, System.Action onComplete)
		{
			// The turn pivots on the named node's position, or on the root when the node is
			// missing, toward the given x and z.
			transMoveCtrl.SpinToPos(speed, GetNodeTransform(nodeName).position, position.x, position.z, true, false, true, onComplete, onComplete);
		}

		public void PlayBattleIdleLoopAnimation()
		{
			if (fieldChara == null)
			{
				return;
			}
			if (!m_overrideIdleMotion.IsNullOrEmpty())
			{
				// The override blends in over 0.1 s at its own speed.
				fieldChara.PlayAnimation(m_overrideIdleMotion, true, 0.1f, m_overrideIdleSpeed);
			}
			else
			{
				fieldChara.PlayAnimation(AnimatorStateName.CharacterPlayer._b_idleLoop);
			}
		}

		public void PlayBattleRunLoopAnimation(float animSpeed)
		{
			fieldChara.PlayAnimation(AnimatorStateName.CharacterPlayer._b_runLoop, true, 0.1f, animSpeed);
		}

		public void SetOverrideBattleIdleAnimation(string motionName, float animSpeed)
		{
			m_overrideIdleMotion = motionName;
			m_overrideIdleSpeed = animSpeed;
			PlayBattleIdleLoopAnimation();
		}

		public void ClearOverrideBattleIdleAnimation()
		{
			m_overrideIdleMotion = null;
			m_overrideIdleSpeed = 1f;
			PlayBattleIdleLoopAnimation();
		}

		/// <summary>
		/// Escape mode: the escaping character runs where the stick points, the others follow it.
		/// </summary>
		public void UpdateEscapeFreeRun(bool isControl, BattleCharacter escapeChara)
		{
			if (!enableFreeRun)
			{
				ClearEscapeFreeRun();
				return;
			}
			MstGlobalBattleData.Param data = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData;
			float deltaTime = SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			Vector3 move = Vector3.zero;
			float speed = data.m_escapeRunMoveSpeed;
			if (isControl)
			{
				// Any stick tilt is normalized below, so the controlled character runs at full
				// speed whatever the tilt.
				Vector2 axis = SingletonMonoBehaviour<UiManager>.instance.GetStickInputDeviceOrVirtual(true);
				move = new Vector3(axis.x, 0f, axis.y);
			}
			else if (escapeChara != null && transform.position.DistanceXZ(escapeChara.transform.position) > data.m_escapeChaseStartDistance)
			{
				move = escapeChara.transform.position - transform.position;
				move.y = 0f;
				speed = data.m_escapeChaseMoveSpeed;
			}
			// With no movement, the idle loop plays only when the character was running, so a
			// character standing still is not restarted every frame.
			if (move.sqrMagnitude <= 0f)
			{
				if (isFreeRunning)
				{
					PlayBattleIdleLoopAnimation();
				}
				isFreeRunning = false;
				return;
			}
			if (!isFreeRunning)
			{
				PlayBattleRunLoopAnimation(data.m_freeRunMotionSpeed);
			}
			isFreeRunning = true;
			Vector3 position = transform.position + move.normalized * speed * deltaTime;
			// The new position is clamped to the battle range before it is applied, so running
			// never leaves the field.
			BattleCommon.ClampBattleRange(ref position);
			transform.position = position;
			transform.rotation = Quaternion.LookRotation(move.normalized);
		}

		public void ClearEscapeFreeRun()
		{
			// A fallen character is not put back into the idle loop, so its death motion stays.
			if (isFreeRunning && isLive)
			{
				PlayBattleIdleLoopAnimation();
			}
			isFreeRunning = false;
		}
	}
}
