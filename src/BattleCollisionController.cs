/*
 * Spawns one trigger collider for a battle action, moves it along the move params of a master
 * collision entry, and applies that entry's value params to each character it touches. Create
 * builds the GameObject and CreateCollision sets up the shape and state, then starts
 * LoopCoroutine. The coroutine calls UpdateMove once per physics step until the lifetime, the move
 * list or the hit cap ends it, and then calls Destroy. Hits arrive from Unity trigger callbacks
 * and from a sweep between frame positions, and all of them go through OnHitCollision.
 * OnHitCollision checks target rules and per-character hit limits, then ApplyValueHitChara applies
 * damage, heal and status effects through BattleCommon and reports events to the
 * BattleSequenceController. The active move and value params come from elapsed time when the base
 * lifetime is positive, and otherwise from progress indices that advance as each move finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Garveto
{
	/// <summary>
	/// 衝突判定の制御.
	/// </summary>
	public class BattleCollisionController : VisualizationObject
	{
		/// <summary>
		/// Hit record for one character under one main value param index. OnHitCollision uses it to
		/// enforce that pair's maximum hit count and minimum interval between hits.
		/// </summary>
		private class HitData
		{
			public BattleCharacter m_battleChara;
			public int	m_valueParamIndex;
			/// <summary>
			/// Number of accepted hits for this character and param. It starts at 1 because a
			/// record is only created on the hit it counts.
			/// </summary>
			public short m_hitCount;
			public int m_maxHitNum;
			/// <summary>
			/// Value of m_timeCount at the last accepted hit. It is compared against the param's
			/// m_hitIntervalTime.
			/// </summary>
			public float m_lastHitTime;

			public HitData( BattleCharacter battleChara, int valueParamIndex, int maxHitNum, float hitTime )
			{
				this.m_battleChara = battleChara;
				this.m_valueParamIndex = valueParamIndex;
				this.m_maxHitNum = maxHitNum;
				// The constructor runs only when a hit creates the record, so the count already
				// includes that hit.
				this.m_hitCount = 1;
				this.m_lastHitTime = hitTime;
			}
		}

		/// <summary>
		/// Cap in seconds on m_timeCount, checked only for progress-driven collisions.
		/// Time-controlled ones stop at the base lifetime instead.
		/// </summary>
		private const float COLLISION_FORCE_KILL_TIME = 10f;

		private BattleSequenceController	m_battleSeqCtrl;
		/// <summary>
		/// Master collision entry. Under a sublimation action it is replaced by a clone, so the
		/// value writes made by the buff, debuff and power manage getters stay on this instance.
		/// </summary>
		private MstBattleCollisionData.Param	m_collisionData;
		private BattleCharacter m_userChara;
		private BattleCharacter m_targetChara;
		private List<BattleCharacter> m_targetCharaList;
		private Transform	m_targetTransform;
		/// <summary>
		/// When set, the main param's hit target type is passed through
		/// ReverseCollisionHitTargetType before target filtering.
		/// </summary>
		private bool		m_isReverseTarget;
		/// <summary>
		/// Damage and heal power bonus. Extra hits from the HitNumUp buff and the ChaseTarget
		/// debuff add their percentage divided by 100 on top of it.
		/// </summary>
		private float		m_powBonusRate;
		private MstSetsunaSystemData.Param m_setsunaData;
		/// <summary>
		/// Passed unchanged to every ApplyBattleCollisionDamage call.
		/// </summary>
		private ExcelDefine.BattleCollisionValue m_overrideDamageValue;
		/// <summary>
		/// True when the base lifetime is positive. In that case active params are found by time
		/// window and scale is eased by UpdateMove. Otherwise the progress indices select the
		/// params and each move type eases scale over its own duration.
		/// </summary>
		private bool m_isTimeControl;
		/// <summary>
		/// Sum of fixedDeltaTime over unpaused physics steps. Lifetime, hit intervals and time
		/// windows are all measured against it.
		/// </summary>
		private float m_timeCount;
		/// <summary>
		/// Accepted hits over all characters. It is compared with m_lifeHitCount both to end the
		/// loop and to refuse further hits.
		/// </summary>
		private int m_hitCount;
		/// <summary>
		/// Used only when not time-controlled. AddProgressIndex advances it, and the loop ends once
		/// it passes the last move param.
		/// </summary>
		private int m_progressMoveIndex;
		/// <summary>
		/// Index of the current main value param in progress mode. It only ever points at a main
		/// entry, never at a child.
		/// </summary>
		private int m_progressValueIndex;
		private ExcelDefine.BattleCollisionForm m_collisionForm;
		private Vector3 m_moveStartPos;
		private Vector3 m_moveStartAngle;
		/// <summary>
		/// Destination of the current move. It is null until the move type computes it and is reset
		/// to null whenever the move index changes.
		/// </summary>
		private Vector3? m_moveEndPos;
		/// <summary>
		/// Position at the end of the previous UpdateMove. It is the start of the segment swept in
		/// HitCheckBetweenPrevFramePosition.
		/// </summary>
		private Vector3 m_prevFramePos;
		/// <summary>
		/// Random point picked once per move switch. Linear and curve moves can use it as their
		/// destination.
		/// </summary>
		private Vector3 m_randomToPos;
		private float m_moveRunningTime;
		/// <summary>
		/// A value of -1 means the current move's duration is not computed yet. Each move type
		/// fills it on its first update.
		/// </summary>
		private float m_moveTotalTime;
		/// <summary>
		/// Starts at -1 so the first UpdateMove sees move index 0 as a change and initialises the
		/// move state. A time-window lookup that returns -1 does not trigger that reset.
		/// </summary>
		private int m_prevFrameMoveParamIndex = -1;
		/// <summary>
		/// Makes sure OnCollisionHitTargetFirst fires at most once for the life of this collision.
		/// </summary>
		private bool m_calledOnCollisionHitTargetFirst;
		private RenderEffectUnit m_sameCreatedEffectUnit;
		private TransformTraceController m_sameCreatedEffectTransTraceCtrl;
		/// <summary>
		/// The effect's angleOffset as it was at creation. Auto-spin adds each new pitch to this
		/// base, so turning does not accumulate across frames.
		/// </summary>
		private Vector3 m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg;
		/// <summary>
		/// Preallocated buffers of 32 entries, reused by every sweep for cast results and overlap
		/// results.
		/// </summary>
		private RaycastHit[] m_hitResults = new RaycastHit[32];
		private Collider[] m_overlapResults = new Collider[32];
		private List<HitData> m_hitDataList = new List<HitData>(64);
		/// <summary>
		/// Child params already scaled by the sublimation rate. HashSet.Add returns false for a
		/// param already in the set, which stops the getters from scaling it again on later hits.
		/// </summary>
		private HashSet<MstBattleCollisionData.ValueParam> m_sublimationScaledParamSet = new HashSet<MstBattleCollisionData.ValueParam>();

		private MstBattleCollisionData.BaseParam baseParam { get { return this.m_collisionData.m_baseParam; } }
		/// <summary>
		/// Returns null when the index is outside the move list. That covers -1 from a time lookup
		/// with no matching window, and a progress index that has run past the end.
		/// </summary>
		private MstBattleCollisionData.MoveParam nowMoveParam
		{
			get
			{
				int index = this.nowMoveParamIndex;
				if (index >= 0 && index < this.m_collisionData.m_moveParamList.Count)
				{
					return this.m_collisionData.m_moveParamList[index];
				}
				return null;
			}
		}
		private MstBattleCollisionData.ValueParam nowValueParam
		{
			get
			{
				int index = this.nowValueParamIndex;
				if (index >= 0 && index < this.m_collisionData.m_valueParamList.Count)
				{
					return this.m_collisionData.m_valueParamList[index];
				}
				return null;
			}
		}
		private int nowMoveParamIndex
		{
			get
			{
				if (this.m_isTimeControl)
				{
					// Both window ends are inclusive. If windows overlap, FindIndex returns the
					// earliest matching entry, and it returns -1 when no window contains the
					// current time.
					return this.m_collisionData.m_moveParamList.FindIndex( x => (x.m_startTime <= this.m_timeCount && this.m_timeCount <= x.m_endTime) );
				}
				else
				{
					return this.m_progressMoveIndex;
				}
			}
		}
		private int nowValueParamIndex
		{
			get
			{
				if (this.m_isTimeControl)
				{
					// Child params are skipped, so the time lookup only ever returns a main param
					// or -1.
					return this.m_collisionData.m_valueParamList.FindIndex( x => ( !BattleCommon.IsChildValueParam(x) && x.m_startTime <= this.m_timeCount && this.m_timeCount <= x.m_endTime ) );
				}
				else
				{
					return this.m_progressValueIndex;
				}
			}
		}

		/// <summary>
		/// Child params outside the manage categories. ApplyValueHitChara runs them alongside the
		/// main param, each with its own hit judgement.
		/// </summary>
		private List<MstBattleCollisionData.ValueParam> nowChildNotManageParamList { get { return this.GetNowChildParamList( BattleCommon.IsChildValueParamNotManage ); } }
		private List<MstBattleCollisionData.ValueParam> nowAddBuffParamList
		{
			get
			{
				List<MstBattleCollisionData.ValueParam> valueParamList = this.GetNowChildParamList( BattleCommon.IsAddBuffParam );
				// Scaling applies only during a sublimation action. In that case m_collisionData
				// is a clone, so the writes below do not reach the master entry.
				if (!valueParamList.IsNullOrEmpty() && this.m_battleSeqCtrl.isSublimationAction)
				{
					for (int i = 0; i < valueParamList.Count; i++)
					{
						// Index 1 holds the amount. Values of 0 or below are left as they are and
						// are not added to the set.
						int value = valueParamList[i].m_valueParam[1].ToInt();
						if (value > 0 && this.m_sublimationScaledParamSet.Add( valueParamList[i] ))
						{
							value = Mathf.CeilToInt( value * this.m_battleSeqCtrl.sublimationPowerManageRate );
							// The scaled value is stored back into the clone. Each param is scaled
							// only once, so later hits reuse the scaled number.
							// With a rate of 1.5, a value of 10 becomes 15 and stays 15.
							valueParamList[i].m_valueParam[1] = value.ToString();
						}
					}
				}
				return valueParamList;
			}
		}
		private List<MstBattleCollisionData.ValueParam> nowAddDebuffParamList
		{
			get
			{
				List<MstBattleCollisionData.ValueParam> valueParamList = this.GetNowChildParamList( BattleCommon.IsAddDebuffParam );
				if (!valueParamList.IsNullOrEmpty() && this.m_battleSeqCtrl.isSublimationAction)
				{
					for (int i = 0; i < valueParamList.Count; i++)
					{
						int value = valueParamList[i].m_valueParam[1].ToInt();
						if (value > 0 && this.m_sublimationScaledParamSet.Add( valueParamList[i] ))
						{
							value = Mathf.CeilToInt( value * this.m_battleSeqCtrl.sublimationPowerManageRate );
							// Stored back into the clone like the buff values, and scaled only
							// once per param.
							valueParamList[i].m_valueParam[1] = value.ToString();
						}
					}
				}
				return valueParamList;
			}
		}
		private List<MstBattleCollisionData.ValueParam> nowRemoveBuffParamList { get { return this.GetNowChildParamList( BattleCommon.IsRemoveBuffParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowRemoveDebuffParamList { get { return this.GetNowChildParamList( BattleCommon.IsRemoveDebuffParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowMoveParamList { get { return this.GetNowChildParamList( BattleCommon.IsMoveParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowDrainParamList { get { return this.GetNowChildParamList( BattleCommon.IsDrainParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowCutDefenceParamList { get { return this.GetNowChildParamList( BattleCommon.IsCutDefenceParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowCollectCoolTurnParamList { get { return this.GetNowChildParamList( BattleCommon.IsCollectCoolTurnParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowHitNumManageParamList { get { return this.GetNowChildParamList( BattleCommon.IsHitNumManageParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowHealManageParamList { get { return this.GetNowChildParamList( BattleCommon.IsHealManageParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowPowerManageParamList { get { return this.GetNowChildParamList( BattleCommon.IsPowerManageParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowBreakawayParamList { get { return this.GetNowChildParamList( BattleCommon.IsBreakawayParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowClearBreakawayParamList { get { return this.GetNowChildParamList( BattleCommon.IsClearBreakawayParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowChangeSubMemberParamList { get { return this.GetNowChildParamList( BattleCommon.IsChangeSubMemberParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowDeleteEnemyParamList { get { return this.GetNowChildParamList( BattleCommon.IsDeleteEnemyParam ); } }
		private List<MstBattleCollisionData.ValueParam> nowUseSkillParamList { get { return this.GetNowChildParamList( BattleCommon.IsUseSkillParam ); } }
		/// <summary>
		/// Collects the child params that belong to the current main param. For each entry it finds
		/// the nearest main entry at or before it and keeps the entry if the predicate accepts it
		/// and that main entry is the current one. Example: for [M0, C1, C2, M3, C4] with current
		/// index 3, only C4 can pass. The method returns null when nothing matches.
		/// </summary>
		private List<MstBattleCollisionData.ValueParam> GetNowChildParamList( System.Func<MstBattleCollisionData.ValueParam, bool> valueCheckMethod )
		{
			List<MstBattleCollisionData.ValueParam> resultList = null;
			for (int i = 0; i < this.m_collisionData.m_valueParamList.Count; i++)
			{
				MstBattleCollisionData.ValueParam valueParam = this.m_collisionData.m_valueParamList[i];
				// FindLastIndex searches backward from i inclusive. A main entry therefore maps to
				// itself, and children placed before any main entry map to -1.
				int lastMainValueParamListIndex = this.m_collisionData.m_valueParamList.FindLastIndex( i, x => !BattleCommon.IsChildValueParam(x) );
				// In time mode nowValueParamIndex repeats its FindIndex on every iteration, so
				// this loop costs time proportional to the list size per entry.
				if (valueCheckMethod(valueParam) && lastMainValueParamListIndex == this.nowValueParamIndex)
				{
					resultList = resultList.SafeAdd( valueParam, 64 );
				}
			}
			return resultList;
		}

		/// <summary>
		/// Runs when a move finishes. It steps the move index by one and moves the value index to
		/// the next main entry, skipping children. If no later main entry exists, the value index
		/// returns to the previous main entry. Example: for [M0, C1, M2, C3], index 0 goes to 2,
		/// and index 2 goes to 4, which is out of range, so it comes back to 2.
		/// </summary>
		private void AddProgressIndex()
		{
			// No bound is applied here. LoopCoroutine stops once this index reaches the move list
			// count.
			this.m_progressMoveIndex++;
			int prevMainValueParamIndex = this.m_progressValueIndex;
			do
			{
				this.m_progressValueIndex++;
			}
			while (this.m_progressValueIndex < this.m_collisionData.m_valueParamList.Count && BattleCommon.IsChildValueParam(this.m_collisionData.m_valueParamList[this.m_progressValueIndex]));
			if (this.m_progressValueIndex >= this.m_collisionData.m_valueParamList.Count)
			{
				this.m_progressValueIndex = prevMainValueParamIndex;
			}
		}

		/// <summary>
		/// Merges the child hit-number params of the current main param with passive effects
		/// available to the user. Each passive becomes a new ValueParam of type HitNumManage. It is
		/// added build-count times, with at least one copy, so a build count of 3 puts the same
		/// object in the list three times.
		/// </summary>
		private List<MstBattleCollisionData.ValueParam> GetNowHitNumManageParamList()
		{
			List<MstBattleCollisionData.ValueParam> valueParamList = this.nowHitNumManageParamList;
			List<MstBattlePassiveData.Param> passiveParamList = SingletonMonoBehaviour<BattleManager>.instance.CheckPassiveAvailableActioning( this.m_userChara, ExcelDefine.BattleCollisionValue.HitNumManage );
			if (!passiveParamList.IsNullOrEmpty())
			{
				for (int i = 0; i < passiveParamList.Count; i++)
				{
					MstBattleCollisionData.ValueParam valueParam = new MstBattleCollisionData.ValueParam();
					valueParam.m_valueType = (int)ExcelDefine.BattleCollisionValue.HitNumManage;
					// Index 0 is read as a HitNumManageType and stored as the enum's integer text.
					// Later indices are copied across as they are.
					valueParam.m_valueParam[0] = ((int)OtherExtension.ToEnum<ExcelDefine.HitNumManageType>( passiveParamList[i].m_valueParam[0] )).ToString();
					for (int j = 1; j < passiveParamList[i].m_valueParam.Length; j++)
					{
						valueParam.m_valueParam[j] = passiveParamList[i].m_valueParam[j];
					}
					int buildNum = SingletonMonoBehaviour<BattleManager>.instance.GetArtifactBuildNum( passiveParamList[i].m_id );
					// A build count of zero or below is treated as 1, so every returned passive
					// contributes at least once.
					if (buildNum <= 0) buildNum = 1;
					// The child getter returns null when no child matches, so the list is created
					// only once a passive needs to be added.
					if (valueParamList == null) valueParamList = new List<MstBattleCollisionData.ValueParam>(16);
					for (int j = 0; j < buildNum; j++)
					{
						valueParamList.Add( valueParam );
					}
				}
			}
			return valueParamList;
		}

		/// <summary>
		/// Same merge as GetNowHitNumManageParamList, for heal-manage params and HealManageType
		/// passives.
		/// </summary>
		private List<MstBattleCollisionData.ValueParam> GetNowHealManageParamList()
		{
			List<MstBattleCollisionData.ValueParam> valueParamList = this.nowHealManageParamList;
			List<MstBattlePassiveData.Param> passiveParamList = SingletonMonoBehaviour<BattleManager>.instance.CheckPassiveAvailableActioning( this.m_userChara, ExcelDefine.BattleCollisionValue.HealManage );
			if (!passiveParamList.IsNullOrEmpty())
			{
				for (int i = 0; i < passiveParamList.Count; i++)
				{
					MstBattleCollisionData.ValueParam valueParam = new MstBattleCollisionData.ValueParam();
					valueParam.m_valueType = (int)ExcelDefine.BattleCollisionValue.HealManage;
					valueParam.m_valueParam[0] = ((int)OtherExtension.ToEnum<ExcelDefine.HealManageType>( passiveParamList[i].m_valueParam[0] )).ToString();
					for (int j = 1; j < passiveParamList[i].m_valueParam.Length; j++)
					{
						valueParam.m_valueParam[j] = passiveParamList[i].m_valueParam[j];
					}
					int buildNum = SingletonMonoBehaviour<BattleManager>.instance.GetArtifactBuildNum( passiveParamList[i].m_id );
					if (buildNum <= 0) buildNum = 1;
					if (valueParamList == null) valueParamList = new List<MstBattleCollisionData.ValueParam>(16);
					for (int j = 0; j < buildNum; j++)
					{
						valueParamList.Add( valueParam );
					}
				}
			}
			return valueParamList;
		}

		/// <summary>
		/// Builds the power manage list from three sources: child params, passive params from
		/// BattleManager, and setsuna entries, which are added only for player users. During a
		/// sublimation action it writes the sublimation flag, rate and damage collision count onto
		/// every entry in the merged list.
		/// </summary>
		private List<MstBattleCollisionData.ValueParam> GetNowPowerManageParamList()
		{
			List<MstBattleCollisionData.ValueParam> valueParamList = this.nowPowerManageParamList;
			valueParamList = valueParamList.SafeAddRange( SingletonMonoBehaviour<BattleManager>.instance.GetPassivePowerManageParamList( this.m_userChara ), 64 );
			if (this.m_userChara.isPlayer)
			{
				valueParamList = valueParamList.SafeAddRange( BattleCommon.GetPowerManageList( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, this.m_setsunaData ), 64 );
			}
			if (!valueParamList.IsNullOrEmpty() && this.m_battleSeqCtrl.isSublimationAction)
			{
				for (int i = 0; i < valueParamList.Count; i++)
				{
					valueParamList[i].m_isSublimationPowerManage = true;
					valueParamList[i].m_sublimationPowerManageRate = this.m_battleSeqCtrl.sublimationPowerManageRate;
					valueParamList[i].m_sublimationDamageCollisionCount = this.m_battleSeqCtrl.sublimationDamageCollisionCount;
				}
			}
			return valueParamList;
		}

		/// <summary>
		/// Sums the defence-cut settings from child params, passives and setsuna data, where
		/// setsuna data counts only for players. The types from each source combine by bitwise OR
		/// and their ratios are added. Example: a child ratio of 10 plus a passive ratio of 5 with
		/// build count 2 gives 20. With a sublimation rate of 1.25 that becomes CeilToInt(25) = 25.
		/// </summary>
		private void GetNowCutDefenceParam( out ExcelDefine.CutDefence cutDefenceType, out int cutDefenceRatio )
		{
			cutDefenceType = ExcelDefine.CutDefence.None;
			cutDefenceRatio = 0;
			List<MstBattleCollisionData.ValueParam> paramList = this.nowCutDefenceParamList;
			if (!paramList.IsNullOrEmpty())
			{
				for (int i = 0; i < paramList.Count; i++)
				{
					cutDefenceType |= (ExcelDefine.CutDefence)paramList[i].m_valueParam[0].ToInt();
					cutDefenceRatio += paramList[i].m_valueParam[1].ToInt();
				}
			}
			List<MstBattlePassiveData.Param> passiveParamList = SingletonMonoBehaviour<BattleManager>.instance.CheckPassiveAvailableActioning( this.m_userChara, ExcelDefine.BattleCollisionValue.CutDefence );
			if (!passiveParamList.IsNullOrEmpty())
			{
				for (int i = 0; i < passiveParamList.Count; i++)
				{
					int buildNum = SingletonMonoBehaviour<BattleManager>.instance.GetArtifactBuildNum( passiveParamList[i].m_id );
					// A build count of zero or below counts as one, so the passive ratio is added
					// at least once.
					if (buildNum <= 0) buildNum = 1;
					cutDefenceType |= passiveParamList[i].m_valueParam[0].ToEnum<ExcelDefine.CutDefence>();
					cutDefenceRatio += passiveParamList[i].m_valueParam[1].ToInt() * buildNum;
				}
			}
			if (this.m_userChara.isPlayer)
			{
				ExcelDefine.CutDefence type;
				int ratio;
				BattleCommon.GetCutDefenceValue( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, this.m_setsunaData, out type, out ratio );
				// Setsuna values are merged only when their type is not None, so a ratio without a
				// type is dropped.
				if (type != ExcelDefine.CutDefence.None)
				{
					cutDefenceType |= type;
					cutDefenceRatio += ratio;
				}
			}
			// The total ratio is scaled only when some cut type is set. The result is rounded up.
			if (cutDefenceType != ExcelDefine.CutDefence.None && this.m_battleSeqCtrl.isSublimationAction)
			{
				cutDefenceRatio = Mathf.CeilToInt( cutDefenceRatio * this.m_battleSeqCtrl.sublimationPowerManageRate );
			}
		}

		/// <summary>
		/// Passes drain settings to the user's battlePoint from three sources in this order: the
		/// user's drain-attack buff, the child drain params, and passive drains whose ratio is
		/// multiplied by the build count. Each source calls SetTurnDrainInfo on its own. It runs
		/// before each damaging param is applied.
		/// </summary>
		private void SetNowTurnDrainParam()
		{
			int drainAttack = 0;
			ExcelDefine.BattleCollisionValueHeal drainAttackType = ExcelDefine.BattleCollisionValueHeal.None;
			if (this.m_userChara.charaStatus.GetBuffParamDrainAttack( out drainAttack, out drainAttackType ))
			{
				// The buff source always uses Total drain work and targets the user.
				ExcelDefine.DrainWork drainWork = ExcelDefine.DrainWork.Total;
				ExcelDefine.PowerManageTarget target = ExcelDefine.PowerManageTarget.User;
				this.m_userChara.battlePoint.SetTurnDrainInfo( drainAttackType, drainAttack, drainWork, target );
			}

			List<MstBattleCollisionData.ValueParam> paramList = this.nowDrainParamList;
			if (!paramList.IsNullOrEmpty())
			{
				for (int i = 0; i < paramList.Count; i++)
				{
					// Layout of a drain param: index 0 is the heal type, 1 the ratio, 2 the drain
					// work and 3 the target.
					var drainType = (ExcelDefine.BattleCollisionValueHeal)paramList[i].m_valueParam[0].ToInt();
					var ratio = paramList[i].m_valueParam[1].ToInt();
					var drainWork = (ExcelDefine.DrainWork)paramList[i].m_valueParam[2].ToInt();
					var target = (ExcelDefine.PowerManageTarget)paramList[i].m_valueParam[3].ToInt();
					this.m_userChara.battlePoint.SetTurnDrainInfo( drainType, ratio, drainWork, target );
				}
			}

			List<MstBattlePassiveData.Param> passiveParamList = SingletonMonoBehaviour<BattleManager>.instance.CheckPassiveAvailableActioning( this.m_userChara, ExcelDefine.BattleCollisionValue.Drain );
			if (!passiveParamList.IsNullOrEmpty())
			{
				for (int i = 0; i < passiveParamList.Count; i++)
				{
					int buildNum = SingletonMonoBehaviour<BattleManager>.instance.GetArtifactBuildNum( passiveParamList[i].m_id );
					if (buildNum <= 0) buildNum = 1;
					var drainType = passiveParamList[i].m_valueParam[0].ToEnum<ExcelDefine.BattleCollisionValueHeal>();
					var ratio = passiveParamList[i].m_valueParam[1].ToInt() * buildNum;
					var drainWork = passiveParamList[i].m_valueParam[2].ToEnum<ExcelDefine.DrainWork>();
					var target = passiveParamList[i].m_valueParam[3].ToEnum<ExcelDefine.PowerManageTarget>();
					this.m_userChara.battlePoint.SetTurnDrainInfo( drainType, ratio, drainWork, target );
				}
			}
		}

		/// <summary>
		/// 生成.
		/// </summary>
		public static void Create( Transform parent, BattleSequenceController battleSeqCtrl, BattleCharacter userChara, BattleCharacter targetChara, List<BattleCharacter> targetCharaList, Transform targetTransform, string collisionId, bool isReverseTarget, float powBonusRate, MstSetsunaSystemData.Param setsunaData, ExcelDefine.BattleCollisionValue overrideDamageValue )
		{
			// SetParent with worldPositionStays false keeps local values, but CreateCollision then
			// overwrites the world position and angles.
			BattleCollisionController collisionCtrl = new GameObject( "BattleCollision" ).AddComponent<BattleCollisionController>();
			collisionCtrl.transform.SetParent( parent, false );
			collisionCtrl.CreateCollision( battleSeqCtrl, userChara, targetChara, targetCharaList, targetTransform, collisionId, isReverseTarget, powBonusRate, setsunaData, overrideDamageValue );
		}

		/// <summary>
		/// 生成.
		/// </summary>
		private void CreateCollision( BattleSequenceController battleSeqCtrl, BattleCharacter userChara, BattleCharacter targetChara, List<BattleCharacter> targetCharaList, Transform targetTransform, string collisionId, bool isReverseTarget, float powBonusRate, MstSetsunaSystemData.Param setsunaData, ExcelDefine.BattleCollisionValue overrideDamageValue )
		{
			// On this early return, and on the two returns below, OnCollisionStart is never called
			// and the coroutine never starts.
			if (userChara == null || targetChara == null) return;

			this.m_battleSeqCtrl = battleSeqCtrl;
			this.m_userChara = userChara;
			this.m_targetChara = targetChara;
			this.m_targetCharaList = targetCharaList;
			this.m_targetTransform = targetTransform;
			this.m_isReverseTarget = isReverseTarget;
			this.m_powBonusRate = powBonusRate;
			this.m_setsunaData = setsunaData;
			this.m_overrideDamageValue = overrideDamageValue;
			this.SetIgnoreAllPauseFlag( true );
			// Returns null for an unknown collision id. The method then stops before any collider
			// is added.
			this.m_collisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleCollisionData( collisionId );
			if (this.m_collisionData == null) return;

			// 昇華アクションなら参照型対策でクローン使う.
			if (this.m_battleSeqCtrl.isSublimationAction)
			{
				this.m_collisionData = this.m_collisionData.Clone();
			}

			// A positive lifetime selects time-window control. A lifetime of zero or less selects
			// progress through the move list.
			this.m_isTimeControl = this.baseParam.m_lifeTime > 0f;

			// Unity only sends trigger messages when one of the two colliders has a Rigidbody.
			// Kinematic keeps physics from moving the object.
			Rigidbody rb = this.gameObject.AddComponent<Rigidbody>();
			rb.isKinematic = true;

			// 開始位置設定.
			this.transform.position = BattleCommon.GetCollisionStartPosition( this.baseParam, this.m_userChara.transform, this.m_targetTransform );
			this.transform.eulerAngles = BattleCommon.GetCollisionStartAngle( this.baseParam, this.m_userChara.transform, this.m_targetTransform );

			// Tells the form-size getters whether the skill targets all characters. They can size
			// the shape from that flag.
			bool isAny = BattleCommon.IsAnyAllTargetSkill( this.m_battleSeqCtrl.selectTarget );
			this.m_collisionForm = (ExcelDefine.BattleCollisionForm)this.baseParam.m_form;
			switch (this.m_collisionForm)
			{
				case ExcelDefine.BattleCollisionForm.Sphere:
					{
						// The sphere form uses a capsule. Form param 1 is its radius and form
						// param 2 its height.
						CapsuleCollider col = this.gameObject.AddComponent<CapsuleCollider>();
						col.radius = BattleCommon.GetFormParam1( this.baseParam, this.m_userChara.charaStatus, this.m_setsunaData, isAny );
						col.height = BattleCommon.GetFormParam2( this.baseParam, this.m_userChara.charaStatus, this.m_setsunaData, isAny );
					}
					break;
				case ExcelDefine.BattleCollisionForm.Box:
					{
						BoxCollider col = this.gameObject.AddComponent<BoxCollider>();
						// For the box form, param 1 sets the x size, param 3 the y size and param
						// 2 the z size.
						Vector3 size = Common.VECTOR3_ZERO;
						size.x = BattleCommon.GetFormParam1( this.baseParam, this.m_userChara.charaStatus, this.m_setsunaData, isAny );
						size.y = BattleCommon.GetFormParam3( this.baseParam, this.m_userChara.charaStatus, this.m_setsunaData, isAny );
						size.z = BattleCommon.GetFormParam2( this.baseParam, this.m_userChara.charaStatus, this.m_setsunaData, isAny );
						col.size = size;
					}
					break;
				default:
					// An unknown form returns before any collider exists, so the isTrigger and
					// enabled lines below are never reached without a collider.
					return;
			}
			// As a trigger it reports OnTriggerEnter and OnTriggerStay and does not push
			// characters physically.
			this.collider.isTrigger = true;
			// 最初はコリジョン判定をOFFにしておく.
			this.collider.enabled = false;

			// The uniform starting scale. It is the easing start for the first move.
			this.transform.SetLocalScale( this.baseParam.m_startScale, this.baseParam.m_startScale, this.baseParam.m_startScale );

			// The sweep in HitCheckBetweenPrevFramePosition casts with
			// LAYER_MASK_BATTLE_COLLISION.
			this.gameObject.ChangeTag( "BattleCollision" );
			this.gameObject.ChangeLayer( "BattleCollision" );

			// This start event fires only after the setup has passed every early return.
			this.m_battleSeqCtrl.OnCollisionStart( this.baseParam.m_id );

			if (!this.baseParam.m_effectId.IsNullOrEmpty())
			{
				// コリジョン生成と同時に出てくるエフェクト.
				this.m_sameCreatedEffectUnit = this.m_battleSeqCtrl.PlayEffectCore( this.baseParam.m_effectId, this.m_userChara, this.m_targetChara, null, this.transform );
				if (this.m_sameCreatedEffectUnit != null)
				{
					this.m_sameCreatedEffectTransTraceCtrl = this.m_sameCreatedEffectUnit.gameObject.GetComponent<TransformTraceController>();
					// If the effect has no TransformTraceController, the stored base offset is
					// zero and auto-spin skips the effect.
					this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg = (this.m_sameCreatedEffectTransTraceCtrl == null ) ? Common.VECTOR3_ZERO : this.m_sameCreatedEffectTransTraceCtrl.angleOffset;
				}
			}

			// The coroutine starts only after the collider, scale and effect are set up, because
			// its first step moves and enables the collider.
			this.StartCoroutine( this.LoopCoroutine() );
		}

		/// <summary>
		/// 破棄.
		/// </summary>
		public void Destroy()
		{
			// コルーチンの停止.
			this.StopAllCoroutines();

			// Clears each record's character reference before the list is cleared.
			for (int i = 0; i < this.m_hitDataList.Count; i++)
			{
				this.m_hitDataList[i].m_battleChara = null;
			}
			this.m_hitDataList.Clear();

			this.m_battleSeqCtrl = null;
			this.m_userChara = null;
			this.m_targetChara = null;
			this.m_targetCharaList = null;
			this.m_targetTransform = null;

			// コリジョン生成と同時に出てくるエフェクトの削除.
			if (this.m_sameCreatedEffectUnit != null)
			{
				// Stops the effect that was started together with the collision, so it ends with
				// the collider.
				SingletonMonoBehaviour<EffectManager>.instance.Stop( this.m_sameCreatedEffectUnit );
				this.m_sameCreatedEffectUnit = null;
			}

			// Destroys the component and then its GameObject.
			Object.Destroy( this );
			Object.Destroy( this.gameObject );
		}

		/// <summary>
		/// ループ.
		/// </summary>
		private IEnumerator LoopCoroutine()
		{
			// The first call places the collider at the start of its first move without sweeping
			// or advancing move time. The collider is enabled only afterwards, so no trigger fires
			// at the spawn point before that.
			this.UpdateMove( true );
			this.collider.enabled = true;
			// The first sweep then starts from the placed position rather than from the spawn
			// position.
			this.m_prevFramePos = this.transform.position;

			bool loop = true;
			while (loop)
			{
				// Time mode ends once m_timeCount is strictly above the lifetime. Progress mode
				// ends when the moves are used up or the force-kill time is reached.
				if (this.m_isTimeControl)
				{
					if (this.m_timeCount > this.baseParam.m_lifeTime)
					{
						loop = false;
					}
				}
				else
				{
					if (this.m_progressMoveIndex >= this.m_collisionData.m_moveParamList.Count)
					{
						loop = false;
					}
					else if (this.m_timeCount >= COLLISION_FORCE_KILL_TIME)
					{
						loop = false;
					}
				}

				// The hit cap applies in both modes. A cap of zero or less means the hit count
				// never ends the loop.
				if (this.baseParam.m_lifeHitCount > 0 && this.m_hitCount >= this.baseParam.m_lifeHitCount)
				{
					loop = false;
				}

				if (loop)
				{
					// While any pause is active the loop waits one frame, and neither moves nor
					// advances m_timeCount.
					if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
					{
						yield return null;
					}
					else
					{
						// The collider moves after each physics step. Move progress uses
						// GameManager deltaTime and m_timeCount uses fixedDeltaTime, so the two
						// clocks can differ.
						yield return new WaitForFixedUpdate();
						this.UpdateMove();
						this.m_timeCount += Time.fixedDeltaTime;
					}
				}
			}

			// Sets the clock to the lifetime before the final sweep. In time mode the value-param
			// lookup then uses the lifetime instant, and hit-interval checks measure from this
			// value.
			this.m_timeCount = this.baseParam.m_lifeTime;

			// m_prevFramePos already equals the current position after the last UpdateMove, so
			// this sweep covers the collider where it is now.
			this.HitCheckBetweenPrevFramePosition();

			// The collider is disabled before OnCollisionEnd, so no trigger callback runs after
			// the end event.
			this.collider.enabled = false;

			this.m_battleSeqCtrl.OnCollisionEnd( this.baseParam.m_id );

			this.Destroy();

			yield break;
		}

		/// <summary>
		/// 移動.
		/// </summary>
		private void UpdateMove( bool initializeMove = false )
		{
			// When the active move changes, the per-move state is reset and the current transform
			// becomes the start of the new move. It is therefore the previous move's endpoint, or
			// the spawn placement for the first move.
			int moveIndex = this.nowMoveParamIndex;
			if (this.m_prevFrameMoveParamIndex != moveIndex)
			{
				this.m_prevFrameMoveParamIndex = moveIndex;
				this.m_moveRunningTime = 0f;
				this.m_moveTotalTime = -1f;
				this.m_moveStartPos = this.transform.position;
				this.m_moveStartAngle = this.transform.eulerAngles;
				this.m_moveEndPos = null;
				this.m_randomToPos = BattleCommon.GetRandomPositionAtBattleRange();
			}

			MstBattleCollisionData.MoveParam moveParam = this.nowMoveParam;
			// A null move param, such as a gap between time windows, returns here without a sweep.
			// m_prevFramePos is not updated and move time does not advance.
			if (moveParam == null) return;

			// The scale eases from the previous move's target scale, or from the base start scale
			// for the first move.
			float fromScale = (moveIndex > 0) ? this.m_collisionData.m_moveParamList[moveIndex - 1].m_changeScale : this.baseParam.m_startScale;
			if (this.m_isTimeControl)
			{
				// In time mode the scale is eased across the move's time window. In progress mode
				// each move method eases over its own computed duration instead.
				this.ChangeScale( fromScale, moveParam.m_changeScale, this.m_moveRunningTime, moveParam.m_endTime - moveParam.m_startTime );
			}
			switch ((ExcelDefine.BattleCollisionMove)moveParam.m_moveType)
			{
				case ExcelDefine.BattleCollisionMove.None:
					break;
				case ExcelDefine.BattleCollisionMove.Linear:
					this.UpdateLinearMove( moveParam, fromScale );
					break;
				case ExcelDefine.BattleCollisionMove.Way:
					this.UpdateWayMove( moveParam, fromScale );
					break;
				case ExcelDefine.BattleCollisionMove.Curve:
					this.UpdateCurveMove( moveParam, fromScale );
					break;
				case ExcelDefine.BattleCollisionMove.Circle:
					this.UpdateCircleMove( moveParam, fromScale );
					break;
				case ExcelDefine.BattleCollisionMove.Wait:
					this.UpdateWait( moveParam );
					break;
			}

			// The initialising call skips the sweep and leaves move time at zero.
			if (!initializeMove)
			{
				this.HitCheckBetweenPrevFramePosition();

				// Move time advances after the position is set, so the first update of each move
				// evaluates at time zero.
				this.m_moveRunningTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			}
			// Recorded after any sweep so the next sweep starts from where this frame ended.
			this.m_prevFramePos = this.transform.position;
		}

		/// <summary>
		/// スケール変更.
		/// </summary>
		private void ChangeScale( float from, float to, float time, float totalTime )
		{
			float scale = Easing.Get( Ease.Linear, time, totalTime, from, to );
			this.transform.SetLocalScale( scale, scale, scale );
		}

		/// <summary>
		/// 線型運動.
		/// </summary>
		private void UpdateLinearMove( MstBattleCollisionData.MoveParam moveParam, float fromScale )
		{
			// Param 2 is the speed used to derive the move's duration.
			float speed = moveParam.m_moveParam2;

			if (this.m_moveEndPos == null)
			{
				// The destination is computed once per move from the user, the target transform,
				// the start position and the random point.
				this.m_moveEndPos = BattleCommon.GetCollisionLinerMoveToPosition( moveParam, this.m_userChara.transformTarget, this.m_targetTransform, this.m_moveStartPos, this.m_randomToPos );
			}
			if (moveParam.m_autoSpinToFront)
			{
				// Positions are compared by their distance from the world origin, so turning is
				// skipped whenever the two distances are equal.
				if (this.m_moveEndPos.Value.magnitude != this.transform.position.magnitude)
				{
					// Only the yaw of the look rotation turns the collider. The pitch is added to
					// the effect's stored base offset when that effect traces the angle.
					var angle = Quaternion.LookRotation( OtherExtension.GetDirection( this.transform.position, this.m_moveEndPos.Value ) ).eulerAngles;
					this.transform.SetEulerAnglesY( angle.y );
					if (this.m_sameCreatedEffectTransTraceCtrl != null && this.m_sameCreatedEffectTransTraceCtrl.traceAngle)
					{
						this.m_sameCreatedEffectTransTraceCtrl.angleOffset = new Vector3( this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.x + angle.x, this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.y, this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.z );
					}
				}
			}

			if (this.m_moveTotalTime < 0f)
			{
				// Copied into a local because a Nullable's Value is a property and cannot be
				// passed by ref.
				Vector3 to = this.m_moveEndPos.Value;
				this.m_moveTotalTime = Common.GetLinearMoveTime( ref this.m_moveStartPos, ref to, speed );
			}
			// A duration of zero or less gives a ratio of 1, which means an instant arrival.
			// Example: a duration of 0.5 with 0.2 elapsed gives a ratio of 0.4 along the line.
			float ratioTime = Mathf.Clamp01( (this.m_moveTotalTime > 0f) ? this.m_moveRunningTime / this.m_moveTotalTime : 1f );

			this.transform.position = Vector3.Lerp( this.m_moveStartPos, this.m_moveEndPos.Value, ratioTime );
			if (!this.m_isTimeControl)
			{
				this.ChangeScale( fromScale, moveParam.m_changeScale, this.m_moveRunningTime, this.m_moveTotalTime );
			}

			// Completion advances both progress indices. The next UpdateMove sees the new move
			// index and resets the move state from the current position.
			if (ratioTime >= 1f || this.m_moveTotalTime <= 0f)
			{
				this.AddProgressIndex();
			}
		}

		/// <summary>
		/// 道型運動.
		/// </summary>
		private void UpdateWayMove( MstBattleCollisionData.MoveParam moveParam, float fromScale )
		{
			// Moves like the linear type, except that the destination comes from the way helper
			// and does not use the random point.
			float speed = moveParam.m_moveParam2;

			if (this.m_moveEndPos == null)
			{
				this.m_moveEndPos = BattleCommon.GetCollisionWayMoveToPosition( moveParam, this.m_userChara.transformTarget, this.m_targetTransform, this.m_moveStartPos );
			}
			if (moveParam.m_autoSpinToFront)
			{
				if (this.m_moveEndPos.Value.magnitude != this.transform.position.magnitude)
				{
					var angle = Quaternion.LookRotation( OtherExtension.GetDirection( this.transform.position, this.m_moveEndPos.Value ) ).eulerAngles;
					this.transform.SetEulerAnglesY( angle.y );
					if (this.m_sameCreatedEffectTransTraceCtrl != null && this.m_sameCreatedEffectTransTraceCtrl.traceAngle)
					{
						this.m_sameCreatedEffectTransTraceCtrl.angleOffset = new Vector3( this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.x + angle.x, this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.y, this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.z );
					}
				}
			}

			if (this.m_moveTotalTime < 0f)
			{
				Vector3 to = this.m_moveEndPos.Value;
				this.m_moveTotalTime = Common.GetLinearMoveTime( ref this.m_moveStartPos, ref to, speed );
			}
			float ratioTime = Mathf.Clamp01( (this.m_moveTotalTime > 0f) ? this.m_moveRunningTime / this.m_moveTotalTime : 1f );

			this.transform.position = Vector3.Lerp( this.m_moveStartPos, this.m_moveEndPos.Value, ratioTime );
			if (!this.m_isTimeControl)
			{
				this.ChangeScale( fromScale, moveParam.m_changeScale, this.m_moveRunningTime, this.m_moveTotalTime );
			}

			if (ratioTime >= 1f || this.m_moveTotalTime <= 0f)
			{
				this.AddProgressIndex();
			}
		}

		/// <summary>
		/// 曲線運動.
		/// </summary>
		private void UpdateCurveMove( MstBattleCollisionData.MoveParam moveParam, float fromScale )
		{
			float speed = moveParam.m_moveParam2;

			if (this.m_moveEndPos == null)
			{
				// The destination is fixed for the whole move. The middle control point below is
				// recomputed every frame from the start and end positions.
				this.m_moveEndPos = BattleCommon.GetCollisionCurveMoveToPosition( moveParam, this.m_userChara.transformTarget, this.m_targetTransform, this.m_randomToPos );
			}
			Vector3 middlePos = BattleCommon.GetCollisionCurveMoveCenterPosition( moveParam, this.m_moveStartPos, this.m_moveEndPos.Value );

			if (this.m_moveTotalTime < 0f)
			{
				// The duration comes from the curve length between start, middle and end, divided
				// out by the move speed.
				float distance = Bezier.GetCurveDistance( this.m_moveStartPos, middlePos, this.m_moveEndPos.Value, 100f );
				this.m_moveTotalTime = Common.GetMoveTime( distance, speed );
			}
			float ratioTime = Mathf.Clamp01( (this.m_moveTotalTime > 0f) ? this.m_moveRunningTime / this.m_moveTotalTime : 1f );

			var prevPos = this.transform.position;
			// The position is the quadratic Bezier point at ratio t, through the start, middle and
			// end positions.
			this.transform.position = Bezier.GetCurvePoint( this.m_moveStartPos, middlePos, this.m_moveEndPos.Value, ratioTime );
			if (moveParam.m_autoSpinToFront)
			{
				// The facing follows the step just taken, from the previous position to the new
				// one, rather than pointing at the destination.
				if (this.transform.position.magnitude != prevPos.magnitude)
				{
					var diffAngle = Quaternion.LookRotation( OtherExtension.GetDirection( prevPos, this.transform.position ) ).eulerAngles;
					this.transform.SetEulerAnglesY( diffAngle.y );
					if (this.m_sameCreatedEffectTransTraceCtrl != null && this.m_sameCreatedEffectTransTraceCtrl.traceAngle)
					{
						this.m_sameCreatedEffectTransTraceCtrl.angleOffset = new Vector3( this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.x + diffAngle.x, this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.y, this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.z );
					}
				}
			}

			if (!this.m_isTimeControl)
			{
				this.ChangeScale( fromScale, moveParam.m_changeScale, this.m_moveRunningTime, this.m_moveTotalTime );
			}

			if (ratioTime >= 1f || this.m_moveTotalTime <= 0f)
			{
				this.AddProgressIndex();
			}
		}

		/// <summary>
		/// 円型運動.
		/// </summary>
		private void UpdateCircleMove( MstBattleCollisionData.MoveParam moveParam, float fromScale )
		{
			// Param 2 is the speed and param 3 the radius. A negative param 4 reverses the turning
			// direction.
			float speed = moveParam.m_moveParam2;
			float radius = moveParam.m_moveParam3;
			bool reverse = moveParam.m_moveParam4 < 0f;

			if (this.m_moveTotalTime < 0f)
			{
				// The duration comes from the circle distance for this radius divided out by the
				// speed. The move makes one full turn in that time.
				float distance = BattleCommon.GetCircleMoveDistance( radius, 100f );
				this.m_moveTotalTime = Common.GetMoveTime( distance, speed );
			}
			float ratioTime = Mathf.Clamp01( (this.m_moveTotalTime > 0f) ? this.m_moveRunningTime / this.m_moveTotalTime : 1f );

			var prevPos = this.transform.position;
			// The angle starts from the collider's yaw at the start of the move and sweeps 360
			// degrees over the duration. Example: a start of 90 at ratio 0.25 gives 180, or 0 when
			// reversed.
			float angle = this.m_moveStartAngle.y + ( 360f * ratioTime * ((!reverse) ? 1f : -1f) );
			// The centre is the position at the start of the move. The move has no separate
			// destination.
			this.transform.position = BattleCommon.GetCollisionCircleMovePosition( this.m_moveStartPos, radius, angle );
			if (moveParam.m_autoSpinToFront)
			{
				if (this.transform.position.magnitude != prevPos.magnitude)
				{
					var diffAngle = Quaternion.LookRotation( OtherExtension.GetDirection( prevPos, this.transform.position ) ).eulerAngles;
					this.transform.SetEulerAnglesY( diffAngle.y );
					if (this.m_sameCreatedEffectTransTraceCtrl != null && this.m_sameCreatedEffectTransTraceCtrl.traceAngle)
					{
						this.m_sameCreatedEffectTransTraceCtrl.angleOffset = new Vector3( this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.x + diffAngle.x, this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.y, this.m_sameCreatedEffectTransTraceCtrlAngleOffsetOrg.z );
					}
				}
			}

			if (!this.m_isTimeControl)
			{
				this.ChangeScale( fromScale, moveParam.m_changeScale, this.m_moveRunningTime, this.m_moveTotalTime );
			}

			if (ratioTime >= 1f || this.m_moveTotalTime <= 0f)
			{
				this.AddProgressIndex();
			}
		}

		/// <summary>
		/// その場待機.
		/// </summary>
		private void UpdateWait( MstBattleCollisionData.MoveParam moveParam )
		{
			// Param 2 is the wait in seconds. Scale is eased only by UpdateMove in time mode,
			// since this method never calls ChangeScale.
			float waitTime = moveParam.m_moveParam2;
			if (this.m_moveRunningTime >= waitTime)
			{
				this.AddProgressIndex();
			}
		}

		/// <summary>
		/// 前のフレーム位置と今のフレーム位置の線を取って、ターゲットとのレイキャスト判定.
		/// </summary>
		private void HitCheckBetweenPrevFramePosition()
		{
			// Sweeps the collider's shape along the segment between the previous and current frame
			// positions. This catches characters the collider passed through within one physics
			// step.
			var direction = OtherExtension.GetDirection( this.transform.position, this.m_prevFramePos );
			var distance = OtherExtension.Distance( this.m_prevFramePos, this.transform.position );
			bool isHit = false;
			switch (this.m_collisionForm)
			{
				case ExcelDefine.BattleCollisionForm.Sphere:
					{
						CapsuleCollider col = this.collider as CapsuleCollider;
						if (col != null)
						{
							isHit = this.transform.HitCheckCapsule( this.m_hitResults, this.m_overlapResults, 0f, col.height, col.radius, 0f, ref direction, distance, BattleCommon.LAYER_MASK_BATTLE_COLLISION );
						}
					}
					break;
				case ExcelDefine.BattleCollisionForm.Box:
					{
						BoxCollider col = this.collider as BoxCollider;
						if (col != null)
						{
							// The box helper takes half extents, so the collider's full size is
							// halved.
							Vector3 boxHalfSize = col.size / 2f;
							isHit = this.transform.HitCheckBox( this.m_hitResults, this.m_overlapResults, 0f, ref boxHalfSize, this.transform.eulerAngles, ref direction, distance, BattleCommon.LAYER_MASK_BATTLE_COLLISION );
						}
					}
					break;
			}

			// Cast hits and overlap hits are both reported. A character found by both calls
			// OnHitCollision twice, and the hit records decide whether the second call counts.
			if (isHit && !this.m_hitResults.IsNullOrEmpty())
			{
				for (int i = 0; i < this.m_hitResults.Length; i++)
				{
					var col = this.m_hitResults[i].collider;
					// The collision's own collider is skipped so it does not report itself.
					if (col != null && col.gameObject != this.gameObject)
					{
						this.OnHitCollision( col.gameObject );
					}
				}
			}

			if (isHit && !this.m_overlapResults.IsNullOrEmpty())
			{
				for (int i = 0; i < this.m_overlapResults.Length; i++)
				{
					var col = this.m_overlapResults[i];
					if (col != null && col.gameObject != this.gameObject)
					{
						this.OnHitCollision( col.gameObject );
					}
				}
			}
		}

		private void OnTriggerEnter( Collider collider )
		{
			this.OnHitCollision( collider.gameObject );
		}

		/// <summary>
		/// Stay fires on every physics step while characters overlap. Repeat hits are limited only
		/// by the per-record maximum count and hit interval.
		/// </summary>
		private void OnTriggerStay( Collider collider )
		{
			this.OnHitCollision( collider.gameObject );
		}

		private void OnHitCollision( GameObject goOther )
		{
			// ポーズ中やメンバー交代中ならヒットしない.
			if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause || SingletonMonoBehaviour<BattleManager>.instance.isMemberChanging) return;

			// ヒット可能回数を超えていたら何もしない.
			if (this.baseParam.m_lifeHitCount > 0 && this.m_hitCount >= this.baseParam.m_lifeHitCount) return;

			// The index is captured now so the hit record and the character count below use the
			// same main param.
			int valueParamIndex = this.nowValueParamIndex;
			MstBattleCollisionData.ValueParam mainValueParam = this.nowValueParam;
			if (mainValueParam == null) return;

			// Looks up the parents as well, so a collider on a child object of a character still
			// resolves to that character.
			BattleCharacter battleChara = goOther.GetComponentInParent<BattleCharacter>();
			if (battleChara == null) return;	// 当たったのはキャラクターじゃないので無視.

			ExcelDefine.BattleCollisionHitTarget hitTarget = (ExcelDefine.BattleCollisionHitTarget)mainValueParam.m_hitTarget;
			if (this.m_isReverseTarget)
			{
				hitTarget = BattleCommon.ReverseCollisionHitTargetType( hitTarget );
			}
			// Anyone accepts every character, and any unlisted target type rejects all of them.
			switch (hitTarget)
			{
				case ExcelDefine.BattleCollisionHitTarget.Party:
					if (!this.m_userChara.IsParty( battleChara )) return;
					break;
				case ExcelDefine.BattleCollisionHitTarget.Rival:
					if (!this.m_userChara.IsRival( battleChara )) return;
					break;
				case ExcelDefine.BattleCollisionHitTarget.Self:
					if (this.m_userChara != battleChara) return;
					break;
				case ExcelDefine.BattleCollisionHitTarget.Target:
					if (this.m_targetChara != battleChara) return;
					break;
				case ExcelDefine.BattleCollisionHitTarget.TargetParty:
					if (this.m_targetChara != battleChara || !this.m_userChara.IsParty( battleChara )) return;
					break;
				case ExcelDefine.BattleCollisionHitTarget.TargetRival:
					if (this.m_targetChara != battleChara || !this.m_userChara.IsRival( battleChara )) return;
					break;
				case ExcelDefine.BattleCollisionHitTarget.Anyone:
					break;
				case ExcelDefine.BattleCollisionHitTarget.RivalWithoutTarget:
					// Excludes every character in the target list, not only the main target.
					if (!this.m_userChara.IsRival( battleChara ) || this.m_targetCharaList.Contains( battleChara )) return;
					break;
				default:
					return;
			}

			// 離反状態なら離反対象スキル以外は当たらない.
			if (battleChara.isBreakaway || battleChara.isSelfBreakaway)
			{
				// Characters that are broken away can only be hit by skills whose selected target
				// is BreakawayRivalOne.
				if (this.m_battleSeqCtrl.selectTarget != ExcelDefine.SkillSelectTarget.BreakawayRivalOne) return;
			}

			// 死んでいたら特定の判定のみ有効.
			if (!BattleCommon.IsResurrectionTypeCollision( mainValueParam ) && !battleChara.isLive)
			{
				List<MstBattleCollisionData.ValueParam> valueParamList = this.nowMoveParamList;
				if (!valueParamList.IsNullOrEmpty())
				{
					BattleCommon.ApplyBattleCollisionMove( this, this.m_userChara, battleChara, valueParamList[0], true );
				}
				return;
			}
			// A user with the RandomTarget debuff does not damage itself unless it is also the
			// chosen target.
			if (this.m_userChara.IsDebuffType( ExcelDefine.Debuff.RandomTarget ) && this.m_userChara == battleChara && this.m_userChara != this.m_targetChara && BattleCommon.IsDamageTypeCollision(mainValueParam))
			{
				return;
			}
			if (this.m_userChara != battleChara && battleChara.isFinalAttacking && battleChara.charaStatus.nowHitPoint <= 0)
			{
				// 最後のダメージを受けてHP0になっているキャラには当たらない.
				return;
			}

			// ヒットデータの作成.
			bool isFirstHit = false;
			int maxHitNum = 0;
			// 同じHITデータを探す.
			int hitDataIndex = this.m_hitDataList.FindIndex( x => (x.m_battleChara == battleChara && x.m_valueParamIndex == valueParamIndex) );
			if (hitDataIndex < 0)
			{
				// 新しく作る.
				string[] hitNumStrArray = Common.DelimiterToArray( mainValueParam.m_maxHitNum );
				if (!hitNumStrArray.IsNullOrEmpty() && hitNumStrArray.Length >= 3)
				{
					// 指定した距離ごとに増減する.
					int fromHitNum = hitNumStrArray[0].ToInt();
					int toHitNum = hitNumStrArray[1].ToInt();
					float distance = hitNumStrArray[2].ToFloat();
					// Each full step of XZ distance between user and target shifts the count by
					// one. Example: parts 2, 5 and 3 at a distance of 7 give floor(7/3) = 2, so 2
					// + 2 = 4, kept within 2 to 5.
					int planusNum = (distance > 0f) ? Mathf.FloorToInt( TransformExtension.DistanceXZ( this.m_userChara.transformTarget, battleChara.transformTarget ) / distance ) : 0;
					// With descending parts the count falls with distance instead. Example: parts
					// 5, 2 and 3 at a distance of 7 give 5 - 2 = 3, kept within 2 to 5.
					if (fromHitNum <= toHitNum)
					{
						maxHitNum = Mathf.Clamp( fromHitNum + planusNum, fromHitNum, toHitNum );
					}
					else
					{
						maxHitNum = Mathf.Clamp( fromHitNum - planusNum, toHitNum, fromHitNum );
					}
				}
				else if (!hitNumStrArray.IsNullOrEmpty() && hitNumStrArray.Length >= 2)
				{
					// ランダム.
					maxHitNum = Common.RandomRange( hitNumStrArray[0].ToInt(), hitNumStrArray[1].ToInt() );
				}
				else
				{
					//固定値.
					maxHitNum = mainValueParam.m_maxHitNum.ToInt();
				}
				// The first hit on a character under a main param is always accepted, whatever its
				// maximum, and it starts the record's count at 1.
				var hitData = new HitData( battleChara, valueParamIndex, maxHitNum, this.m_timeCount );
				this.m_hitDataList.Add( hitData );
				isFirstHit = true;
			}
			else
			{
				// 存在しているなら最大ヒット数と現在のヒット数を更新する.
				var beforeHitData = this.m_hitDataList[hitDataIndex];
				maxHitNum = beforeHitData.m_maxHitNum;
				// Once this character has reached its maximum for this param, further contacts are
				// ignored.
				if (beforeHitData.m_hitCount >= beforeHitData.m_maxHitNum)
				{
					return;
				}
				// Example: an interval of 0.3, a last hit at 1.0 and a current time of 1.2 give a
				// gap of 0.2, which is less than 0.3, so the hit is refused.
				if (mainValueParam.m_hitIntervalTime > this.m_timeCount - beforeHitData.m_lastHitTime)
				{
					return;
				}
				beforeHitData.m_hitCount++;
				beforeHitData.m_lastHitTime = this.m_timeCount;
			}

			// Counts toward the collision-wide m_lifeHitCount, which is checked at the top of this
			// method and in the loop.
			this.m_hitCount++;

			// 同じ判定に当たったキャラ数を数える.
			int existHitCount = 0;
			// There is one record per character per param, so this counts the distinct characters
			// hit under this param, including the current one.
			for (int i = 0; i < this.m_hitDataList.Count; i++)
			{
				if (this.m_hitDataList[i].m_valueParamIndex == valueParamIndex)
				{
					existHitCount++;
				}
			}

			this.ApplyValueHitChara( mainValueParam, battleChara, maxHitNum, isFirstHit, existHitCount );
		}

		/// <summary>
		/// データ適用.
		/// </summary>
		private void ApplyValueHitChara( MstBattleCollisionData.ValueParam mainValueParam, BattleCharacter hitChara, int maxHitNum, bool isFirstHit, int hitCharaCount )
		{
			// isHit becomes true once any param's hit judgement succeeds. After the loop it
			// selects the hit reactions or the miss reactions.
			bool isHit = false;
			List<bool> isAddDebuffSuccessFlags = null;
			bool isAllAddDebuffFailedNow = false;

			List<MstBattleCollisionData.ValueParam> collisionParamList = this.nowChildNotManageParamList;
			// The getter returns null when there are no children, so an empty list is created to
			// hold the main param.
			if (collisionParamList == null) collisionParamList = new List<MstBattleCollisionData.ValueParam>();
			collisionParamList.Insert( 0, mainValueParam );

			// 割合ダメージより先にダメージ計算したい場合は優先.
			int priorityIndex = collisionParamList.FindIndex( BattleCommon.IsRatioDamageCollisionAndPriority );
			if (priorityIndex >= 0)
			{
				MstBattleCollisionData.ValueParam priorityParam = collisionParamList[priorityIndex];
				collisionParamList.RemoveAt( priorityIndex );
				collisionParamList.Insert( 0, priorityParam );
			}

			for (int i = 0; i < collisionParamList.Count; i++)
			{
				MstBattleCollisionData.ValueParam childValueParam = collisionParamList[i];
				bool isAttack;
				// Each param rolls its own hit judgement. isAttack is then passed to the damage
				// calculation.
				if (BattleCommon.JudgeHit( this.m_userChara, hitChara, childValueParam, out isAttack ))
				{
					// 命中したらバフ/デバフの付与、解除.
					if (!isHit)
					{
						List<MstBattleCollisionData.ValueParam> removeBuffValueParamList = this.nowRemoveBuffParamList;
						if (!removeBuffValueParamList.IsNullOrEmpty())
						{
							BattleCommon.ApplyBattleCollisionRemoveBuff( hitChara, removeBuffValueParamList );
						}

						List<MstBattleCollisionData.ValueParam> removeDebuffValueParamList = this.nowRemoveDebuffParamList;
						if (!removeDebuffValueParamList.IsNullOrEmpty())
						{
							BattleCommon.ApplyBattleCollisionRemoveDebuff( this.m_userChara, hitChara, removeDebuffValueParamList );
						}

						List<MstBattleCollisionData.ValueParam> addBuffValueParamList = this.nowAddBuffParamList;
						if (!addBuffValueParamList.IsNullOrEmpty())
						{
							BattleCommon.ApplyBattleCollisionAddBuff( this.m_userChara, hitChara, addBuffValueParamList );
						}

						List<MstBattleCollisionData.ValueParam> addDebuffValueParamList = this.nowAddDebuffParamList;
						if (!addDebuffValueParamList.IsNullOrEmpty())
						{
							bool result = BattleCommon.ApplyBattleCollisionAddDebuff( this.m_userChara, hitChara, addDebuffValueParamList );
							if (isAddDebuffSuccessFlags == null) isAddDebuffSuccessFlags = new List<bool>(8);
							isAddDebuffSuccessFlags.Add( result );
						}
						// The enchant debuff applies only when the main param deals damage and the
						// user holds EnchantDebuff.
						if (BattleCommon.IsDamageTypeCollision( mainValueParam ) && this.m_userChara.IsBuffType( ExcelDefine.Buff.EnchantDebuff ))
						{
							bool result = BattleCommon.ApplyEnchantAddDebuff( this.m_userChara, hitChara );
							if (isAddDebuffSuccessFlags == null) isAddDebuffSuccessFlags = new List<bool>(8);
							isAddDebuffSuccessFlags.Add( result );
						}
						if (this.m_userChara.isPlayer && hitChara.isEnemy)
						{
							Dictionary<string, string[]> addDebuffNameAndRatioDic = BattleCommon.GetAddDebuffIdAndRatioDic( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, this.m_setsunaData );
							if (addDebuffNameAndRatioDic != null)
							{
								bool result = BattleCommon.ApplySetsunaAddDebuff( this.m_userChara, hitChara, addDebuffNameAndRatioDic );
								if (isAddDebuffSuccessFlags == null) isAddDebuffSuccessFlags = new List<bool>(8);
								isAddDebuffSuccessFlags.Add( result );
							}
						}

						// Set only when at least one debuff attempt was made and none of them
						// succeeded. The flag is passed to every damage call in this hit.
						if (!isAddDebuffSuccessFlags.IsNullOrEmpty() && isAddDebuffSuccessFlags.IndexOf( true ) < 0)
						{
							// デバフ付与が全部失敗した.
							isAllAddDebuffFailedNow = true;
						}
					}
					isHit = true;

					// Once the target carries the Death debuff, the remaining params are skipped.
					// isHit stays true, so the hit effects and events still run.
					if (hitChara.IsDebuffType( ExcelDefine.Debuff.Death )) break;

					// ダメージ演算.
					if (BattleCommon.IsDamageTypeCollision( childValueParam ))
					{
						// Power manage, defence cut and drain are rebuilt for every damaging
						// param. This picks up passive and setsuna state as it is at that moment.
						List<MstBattleCollisionData.ValueParam> powerManageList = this.GetNowPowerManageParamList();

						ExcelDefine.CutDefence cutDefenceType;
						int cutDefenceRatio;
						this.GetNowCutDefenceParam( out cutDefenceType, out cutDefenceRatio );

						this.SetNowTurnDrainParam();

						// The unit attack flags apply only to non-setsuna actions, matched by
						// skill id against the attack skill dictionaries.
						bool isUnitCriticalSkill = (this.m_setsunaData == null && BattleCommon.ATTACK_SKILL_ID_DIC_CRITICAL.ContainsValue( this.m_battleSeqCtrl.skillId ));
						bool isUnitAttackSkill = (this.m_setsunaData == null && BattleCommon.ATTACK_SKILL_ID_DIC.ContainsValue( this.m_battleSeqCtrl.skillId ));
						// The distance is measured from the collider's own position, not from the
						// user.
						float distance = TransformExtension.DistanceXZ( this.transform, hitChara.transformTarget );
						// The bombed count goes only to the main damage call. Each extra hit below
						// passes 0.
						int skillBombedNum = BattleCommon.GetSkillBombedNum( this.m_battleSeqCtrl.skillId );
						BattleCommon.ApplyBattleCollisionDamage( this.m_userChara, hitChara, childValueParam, powerManageList, this.m_setsunaData, this.m_battleSeqCtrl.skillId, this.m_battleSeqCtrl.counterSetsunaId, cutDefenceType, cutDefenceRatio, isUnitCriticalSkill, isUnitAttackSkill, this.m_powBonusRate, maxHitNum, distance, hitCharaCount, skillBombedNum, isAllAddDebuffFailedNow, this.m_overrideDamageValue, isAttack, 0, -1 );

						// Extra hits come only on a character's first hit under this param, and
						// never for setsuna or auto actions.
						if (isFirstHit && !this.m_battleSeqCtrl.isSetsunaAction && !this.m_battleSeqCtrl.isAutoAction)
						{
							// ヒット数管理.
							List<MstBattleCollisionData.ValueParam> hitNumManageDataList = this.GetNowHitNumManageParamList();
							// Every extra hit repeats the same damage call with the same inputs,
							// except that the bombed count is 0.
							int hitNumManageAddValue = BattleCommon.GetBattleCollisionHitNumManageAddValue( hitNumManageDataList, this.m_userChara );
							if (hitNumManageAddValue > 0)
							{
								for (int hitIndex = 0; hitIndex < hitNumManageAddValue; hitIndex++)
								{
									BattleCommon.ApplyBattleCollisionDamage( this.m_userChara, hitChara, childValueParam, powerManageList, this.m_setsunaData, this.m_battleSeqCtrl.skillId, this.m_battleSeqCtrl.counterSetsunaId, cutDefenceType, cutDefenceRatio, isUnitCriticalSkill, isUnitAttackSkill, this.m_powBonusRate, maxHitNum, distance, hitCharaCount, 0, isAllAddDebuffFailedNow, this.m_overrideDamageValue, isAttack, 0, -1 );
								}
							}

							string hitNumUpValueParam;
							if (this.m_userChara.battlePoint.IsSlotBonus( ExcelDefine.LotType.HitNumUp, out hitNumUpValueParam ))
							{
								// The slot bonus value is read as a count of extra hits. Zero or
								// negative values add none.
								int addHit = hitNumUpValueParam.ToInt();
								if (addHit > 0)
								{
									for (int hitIndex = 0; hitIndex < addHit; hitIndex++)
									{
										BattleCommon.ApplyBattleCollisionDamage( this.m_userChara, hitChara, childValueParam, powerManageList, this.m_setsunaData, this.m_battleSeqCtrl.skillId, this.m_battleSeqCtrl.counterSetsunaId, cutDefenceType, cutDefenceRatio, isUnitCriticalSkill, isUnitAttackSkill, this.m_powBonusRate, maxHitNum, distance, hitCharaCount, 0, isAllAddDebuffFailedNow, this.m_overrideDamageValue, isAttack, 0, -1 );
									}
								}
							}

							// HIT数UP消去カウント発動予約.
							int hp;
							int rate;
							int effectType;
							// Each of the hp extra hits adds rate/100 to the power bonus, so a
							// rate of 50 adds 0.5. The buff is then reserved for removal.
							if (this.m_userChara.charaStatus.GetBuffParamHitNumUp( out hp, out rate, out effectType ) && (hp > 0))
							{
								for (int hitIndex = 0; hitIndex < hp; hitIndex++)
								{
									BattleCommon.ApplyBattleCollisionDamage( this.m_userChara, hitChara, childValueParam, powerManageList, this.m_setsunaData, this.m_battleSeqCtrl.skillId, this.m_battleSeqCtrl.counterSetsunaId, cutDefenceType, cutDefenceRatio, isUnitCriticalSkill, isUnitAttackSkill, this.m_powBonusRate + rate / 100f, maxHitNum, distance, hitCharaCount, 0, isAllAddDebuffFailedNow, this.m_overrideDamageValue, isAttack, 0, effectType );
								}
								SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddBuffRemoveCountReserve( this.m_userChara, ExcelDefine.Buff.HitNumUp );
							}

							// 追跡.
							int damage;
							int damageBonus;
							// The chase debuff adds one extra hit with damage/100 added to the
							// power bonus and damageBonus passed in. The debuff is then reserved
							// for removal.
							if (hitChara.charaStatus.GetDebuffParamChaseTarget( out damage, out damageBonus ))
							{
								hitChara.PlayBuffDebuffEffect( hitChara.charaStatus.GetLastDebuffPlayEffectId( ExcelDefine.Debuff.ChaseTarget ) );
								BattleCommon.ApplyBattleCollisionDamage( this.m_userChara, hitChara, childValueParam, powerManageList, this.m_setsunaData, this.m_battleSeqCtrl.skillId, this.m_battleSeqCtrl.counterSetsunaId, cutDefenceType, cutDefenceRatio, isUnitCriticalSkill, isUnitAttackSkill, this.m_powBonusRate + damage / 100f, maxHitNum, distance, hitCharaCount, 0, isAllAddDebuffFailedNow, this.m_overrideDamageValue, isAttack, damageBonus, -1 );
								// 追跡効果消去カウント発動予約.
								SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddDebuffRemoveCountReserve( hitChara, ExcelDefine.Debuff.ChaseTarget );
							}
						}
					}

					// 回復処理.
					if (BattleCommon.IsHealTypeCollision( childValueParam ))
					{
						List<MstBattleCollisionData.ValueParam> healManageDataList = this.GetNowHealManageParamList();
						// The heal manage list is rebuilt from the child and passive sources on
						// every heal param.
						BattleCommon.ApplyBattleCollisionHeal( this.m_userChara, hitChara, childValueParam, healManageDataList, this.m_setsunaData, this.m_powBonusRate, maxHitNum, this.m_battleSeqCtrl.isCounterSetsunaOrSublimation );
					}

					// 割合ダメージより先にダメージ計算したい場合はここでループ終了.
					if (BattleCommon.IsRatioDamageCollisionAndPriority( childValueParam ))
					{
						break;
					}
				}
				else if (BattleCommon.IsDamageTypeCollision( childValueParam ))
				{
					ExcelDefine.Element element;
					ExcelDefine.Element guildElement;
					ExcelDefine.Element supportElement;
					ExcelDefine.Element strengthElement;
					ExcelDefine.Element enemyTypeElement;
					List<SetsunaAddElementParam> setunaAddElementParamList;
					BattleCommon.GetDamageElements( childValueParam, this.m_userChara, hitChara, this.m_setsunaData, maxHitNum, out element, out guildElement, out supportElement, out strengthElement, out enemyTypeElement, out setunaAddElementParamList );
					hitChara.battlePoint.AddTurnHpDamageElement( element, ExcelDefine.Element.None ); // 結果ログ用.
					this.m_userChara.battlePoint.AddPowerManagePlayedElementReserve( element ); // 自分のアクション内になにかしらの属性での攻撃発生.
					SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddTurnUsedElement( element ); // 誰かのアクション内になにかしらの属性での攻撃発生.
					if (this.m_userChara.isPlayer)
					{
						SingletonMonoBehaviour<BattleManager>.instance.globalPoint.reserveLastUsedElementPlayer = element;
					}
					else if (this.m_userChara.isEnemy)
					{
						SingletonMonoBehaviour<BattleManager>.instance.globalPoint.reserveLastUsedElementEnemy = element;
					}
				}
			}

			if (isHit)
			{
				// ヒットエフェクト.
				this.m_battleSeqCtrl.PlayEffectCore( mainValueParam.m_hitEffectId, this.m_userChara, this.m_targetChara, hitChara, this.transform );
				this.m_battleSeqCtrl.PlaySeCore( mainValueParam.m_hitSePack, mainValueParam.m_hitSeId );

				// The party and rival events are checked independently of each other and of the
				// target-list check below.
				if (this.m_userChara.IsParty( hitChara ))
				{
					this.m_battleSeqCtrl.OnCollisionHitParty( this.baseParam.m_id );
				}
				if (this.m_userChara.IsRival( hitChara ))
				{
					this.m_battleSeqCtrl.OnCollisionHitRival( this.baseParam.m_id );
				}
				if (this.m_targetCharaList.Contains( hitChara ))
				{
					// ターゲットの場合.
					if (!this.m_calledOnCollisionHitTargetFirst)
					{
						this.m_calledOnCollisionHitTargetFirst = true;
						this.m_battleSeqCtrl.OnCollisionHitTargetFirst( this.baseParam.m_id );
					}
					this.m_battleSeqCtrl.OnCollisionHitTarget( this.baseParam.m_id );
				}
				this.m_battleSeqCtrl.OnCollisionHitAll( this.baseParam.m_id );

				// 移動.
				List<MstBattleCollisionData.ValueParam> valueParamList = this.nowMoveParamList;
				if (!valueParamList.IsNullOrEmpty())
				{
					BattleCommon.ApplyBattleCollisionMove( this, this.m_userChara, hitChara, valueParamList[0], false );
				}

				// クールターン回収サブメンバー.
				List<MstBattleCollisionData.ValueParam> collectParamList = this.nowCollectCoolTurnParamList;
				if (!collectParamList.IsNullOrEmpty())
				{
					SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddCollectCoolTurnTarget( hitChara );
				}

				// 離反、サブメンバー交代、敵削除、スキル使用.
				List<MstBattleCollisionData.ValueParam> breakawayParamList = this.nowBreakawayParamList;
				if (!breakawayParamList.IsNullOrEmpty())
				{
					bool add = (hitChara == this.m_userChara);	// ＊ヒットする味方自身の離反フラグを立てる.
					hitChara.SetBreakaway( add );
				}
				List<MstBattleCollisionData.ValueParam> clearBreakawayParamList = this.nowClearBreakawayParamList;
				if (!clearBreakawayParamList.IsNullOrEmpty())
				{
					hitChara.ClearBreakaway();
				}
				List<MstBattleCollisionData.ValueParam> changeSubMemberParamList = this.nowChangeSubMemberParamList;
				if (!changeSubMemberParamList.IsNullOrEmpty())
				{
					hitChara.RandomChangeSubMember();
				}
				List<MstBattleCollisionData.ValueParam> deleteEnemyParamList = this.nowDeleteEnemyParamList;
				if (!deleteEnemyParamList.IsNullOrEmpty())
				{
					hitChara.DeleteEnemy();
				}
				List<MstBattleCollisionData.ValueParam> useSkillParamList = this.nowUseSkillParamList;
				if (!useSkillParamList.IsNullOrEmpty())
				{
					// Index 0 of the first use-skill child is passed to SetUseSkillEnemy as it is.
					string dir = useSkillParamList[0].m_valueParam[0];
					hitChara.SetUseSkillEnemy( dir );
				}

				// 捕食.
				BattleCommon.ApplyEat( this.m_userChara, hitChara, this.m_battleSeqCtrl.eatType );
			}
			else
			{
				// A miss reports the event, plays a sound effect and shows the miss popup. For
				// enemy users it also marks the turn as an enemy miss.
				this.m_battleSeqCtrl.OnCollisionHitMiss( this.baseParam.m_id );
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe( 324 );
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowPopupTextMiss( hitChara );
				if (this.m_userChara.isEnemy)
				{
					SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnEnemyMiss = true;
				}
			}

			// The hit character is recorded for the turn whether the hit landed or missed.
			SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaCollisionHit = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaCollisionHit.SafeAdd( hitChara, 64 );
		}
	}
}
