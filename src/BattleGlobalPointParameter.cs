/*
 * Holds the per-battle and per-turn state of a battle: timers, turn and hit counters, element
 * history, lists of characters affected this turn, and queued follow-up work. During a turn,
 * callers record events through the setters and Add methods, and the HP damage getters summarize
 * the merged damage records on demand. ClearTurn ends a turn: it reports hit and damage figures to
 * GameManager, runs the queued buff/debuff count checks, promotes the reserved last-used elements
 * and empties the per-turn state. Clear resets the whole-battle values and drops pending reserves
 * without running them, then calls ClearTurn(false) so nothing is reported for a battle being
 * reset.
 */
using System.Collections.Generic;
using System.Linq;
using static Garveto.ExcelDefine;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// バトル中に共通して参照するパラメーターファイル
	/// </summary>
	public class BattleGlobalPointParameter
	{
		/// <summary>
		/// Only the property setter wraps this back to 0; Clear writes it directly.
		/// </summary>
		private float m_battleTime; // バトル開始からの経過時間(秒)
		private float m_playerNonActionTime; // プレイヤーが行動していない経過時間(秒)
		private int m_battleTurn; // ターン数
		private int m_nowHitCount; // 現在のヒット数
		/// <summary>
		/// Raised only through the nowHitCount setter and not reset by ClearTurn, so it keeps the
		/// highest hit count of the whole battle until Clear.
		/// </summary>
		private int m_maxHitCount; // ヒット数の最大値
		private int m_setsunaSuccessNum; // 刹那成功回数
		private int m_sublimationSuccessNum; // 昇華成功回数
		/// <summary>
		/// The two last-used fields are read-only from outside and change only when ClearTurn
		/// copies the reserve fields into them, so they always describe the previous turn.
		/// </summary>
		private Element m_lastUsedElementPlayer; // 前ターンでプレイヤーが使用した属性
		private Element m_lastUsedElementEnemy; // 前ターンで敵が使用した属性
		private Element m_reserveLastUsedElementPlayer; // 次回ターン開始前のプレイヤー使用属性(予約記録用)
		private Element m_reserveLastUsedElementEnemy; // 次回ターン開始前の敵使用属性(予約記録用)
		/// <summary>
		/// Replaced by the list returned from SafeAddRange in AddTurnUsedElement rather than
		/// modified in place.
		/// </summary>
		private List<Element> m_turnUsedElementList = new List<Element>(16); // 現ターンで使用された属性一覧
		private List<BattleCharacter> m_turnCharaCollisionHit = new List<BattleCharacter>(16); // コリジョン衝突したキャラクター一覧
		/// <summary>
		/// Holds at most one entry per character, because AddTurnCharacterHpDamage merges repeated
		/// hits into the existing entry.
		/// </summary>
		private List<TurnCharaHpDamageInfo> m_turnCharaHpDamageList = new List<TurnCharaHpDamageInfo>(16); // Hpダメージを受けたキャラクターの一覧と、受けた属性およびダメージ量の情報
		private List<BattleCharacter> m_turnCharaHealList = new List<BattleCharacter>(16); // 回復したキャラクター一覧
		private List<BattleCharacter> m_turnCharaAddBuffList = new List<BattleCharacter>(16); // バフを付与されたキャラクター一覧
		private List<BattleCharacter> m_turnCharaAddDebuffList = new List<BattleCharacter>(16); // デバフを付与されたキャラクター一覧
		private List<BattleCharacter> m_turnCharaRemoveBuffList = new List<BattleCharacter>(16); // バフを解除されたキャラクター一覧
		private List<BattleCharacter> m_turnCharaRemoveDebuffList = new List<BattleCharacter>(16); // デバフを解除されたキャラクター一覧
		/// <summary>
		/// Entries are executed and removed in ClearTurn; Clear discards them without executing.
		/// </summary>
		private List<BuffDebuffRemoveCountReserve> m_turnBuffDebuffRemoveCountReserveList = new List<BuffDebuffRemoveCountReserve>(32); // カウント減算予約実行保留リスト
		/// <summary>
		/// Only grows through its setter within a turn; ClearTurn passes it to GameManager and then
		/// zeroes it.
		/// </summary>
		private int m_turnEnemyReceiveMaxDamage; // 現ターンで敵が受けた単発の最大ダメージ
		private int m_turnEnemyReceiveWeakElementDamageCount; // 現ターンで敵が受けた属性弱点ダメージの回数
		/// <summary>
		/// At turn end this count is subtracted from the EventManager limit before it is reset.
		/// </summary>
		private int m_turnPlayerBombedCount; // 現ターンで爆発した味方の数
		private int m_turnPlayerUsedMp; // 現ターンで使用したプレイヤーのMP
		private int m_turnPlayerUsedEnergy; // 現ターンで使用したプレイヤーのエネルギー
		private int m_turnPlayerUsedMoney; // 現ターンで使用したプレイヤーのお金
		private float m_turnPlayerMoveDistance; // 現ターンのプレイヤーの移動距離の合計
		private bool m_isTurnPlayerAction; // 現ターンプレイヤーのいずれかのキャラクターが行動したか
		private bool m_isTurnPlayerHitCountUp; // 現ターンプレイヤーがヒット数を加算行動したか
		private bool m_isTurnPlayerReaction; // 現ターンプレイヤーのいずれかのキャラクターがリアクションしたか
		private bool m_isTurnPlayerCritical; // 現ターンプレイヤーがクリティカルを出したか
		private bool m_isTurnPlayerDamage; // 現ターンプレイヤーがダメージを受けたか
		private bool m_isTurnPlayerPlayedSetsuna; // 現ターンプレイヤーが刹那を発動したか
		private bool m_isTurnPlayerPlayedOriginalCommand; // 現ターンプレイヤーがオリジナルコマンドをしたか
		private bool m_isTurnPlayerPlayedMachinerySkill; // 現ターンプレイヤーが機械スキルを使用したか
		private bool m_isTurnPlayerMachineryChangeAction; // 現ターンプレイヤーが機械チェンジしたか
		private bool m_isTurnPlayerMemberChangeAction; // 現ターンプレイヤーがメンバーチェンジしたか
		private bool m_isTurnEnemyMiss; // 現ターン敵が攻撃を外したか
		/// <summary>
		/// Filled by AddCounterSkillReserve, replayed by CheckCounterSkill and emptied only by
		/// ClearTurn.
		/// </summary>
		private List<CounterInfo> m_turnCounterReserveList = new List<CounterInfo>(16); // カウンター予約リスト
		private List<BattleCharacter> m_turnCollectCoolTurnTargetList = new List<BattleCharacter>(16); // 現ターンでクールタイムが加算されたキャラクター一覧
		private List<string> m_turnSkillVoicePlayedCharaIdList = new List<string>(16); // 現ターンでスキル時ボイスを再生したキャラクターのID一覧
		private List<BattleCharacter> m_removePassiveFloorCharaReserveList = new List<BattleCharacter>(16); // パッシブ効果を解除するキャラクター一覧(フロア)
		private List<BattleCharacter> m_removePassiveOriginal03CharaReserveList = new List<BattleCharacter>(16); // パッシブ効果を解除するキャラクター一覧(オリジナルコマンド03)


		/// <summary>
		/// Setter wraps past 5940 seconds (99 minutes); for example, 5939.9 plus a 0.2 second step
		/// gives 5940.1, which is stored as 0.
		/// </summary>
		public float battleTime
		{
			get { return m_battleTime; }
			set
			{
				m_battleTime = value;

				// 十分な数値を超えたら0に戻す
				if (m_battleTime > 5940f)
				{
					m_battleTime = 0f;
				}
			}
		}

		/// <summary>
		/// Same wrap rule as battleTime: any assigned value above 5940 is stored as 0.
		/// </summary>
		public float playerNonActionTime
		{
			get { return m_playerNonActionTime; }
			set
			{
				m_playerNonActionTime = value;

				// 十分な数値を超えたら0に戻す
				if (m_playerNonActionTime > 5940f)
				{
					m_playerNonActionTime = 0f;
				}
			}
		}

		public int battleTurn
		{
			get { return m_battleTurn; }
			// Negative turn numbers are stored as 0.
			set { m_battleTurn = Mathf.Clamp(value, 0, 999999999); }
		}

		public int nowHitCount
		{
			get { return m_nowHitCount; }
			// Clamps to 0..999 and pulls maxHitCount up with it; with max 12, setting 15 makes max
			// 15, and a later set of 3 leaves max at 15.
			set
			{
				m_nowHitCount = Mathf.Clamp(value, 0, 999);

				if (m_maxHitCount < m_nowHitCount)
				{
					m_maxHitCount = m_nowHitCount;
				}
			}
		}
		public int maxHitCount { get { return m_maxHitCount; } }

		public int setsunaSuccessNum
		{
			get { return m_setsunaSuccessNum; }
			// Every assignment, even one that does not change the value, reports the clamped count
			// to AchievementManager.
			set
			{
				m_setsunaSuccessNum = Mathf.Clamp(value, 0, 999);
				SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(AchievementManager.CountType.SetsunaSystemCount, m_setsunaSuccessNum);
			}
		}

		public int sublimationSuccessNum
		{
			get { return m_sublimationSuccessNum; }
			// The upper bound is read from BattleManager's per-battle sublimation limit at the
			// time of each assignment, so a lower limit clamps the next write.
			set { m_sublimationSuccessNum = Mathf.Clamp(value, 0, SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_sublimationLimitAtBattle); }
		}


		#region // 属性に関して

		public Element lastUsedElementPlayer { get { return m_lastUsedElementPlayer; } }
		public Element lastUsedElementEnemy { get { return m_lastUsedElementEnemy; } }

		/// <summary>
		/// Write-only; the value becomes visible through lastUsedElementPlayer only after the next
		/// ClearTurn.
		/// </summary>
		public Element reserveLastUsedElementPlayer { set { m_reserveLastUsedElementPlayer = value; } }
		public Element reserveLastUsedElementEnemy { set { m_reserveLastUsedElementEnemy = value; } }

		public List<Element> turnUsedElementList { get { return m_turnUsedElementList; } }

		#endregion


		#region // コリジョンに関して

		/// <summary>
		/// The setter swaps the list reference itself; ClearTurn clears whichever list is current
		/// at that time.
		/// </summary>
		public List<BattleCharacter> turnCharaCollisionHit
		{
			get { return m_turnCharaCollisionHit; }
			set { m_turnCharaCollisionHit = value; }
		}

		#endregion


		#region // 現ターンでHPダメージを受けたキャラクター情報

		public List<BattleCharacter> turnCharaHpDamageList
		{
			get
			{
				// Builds a new list on every read, so changes to the returned list do not touch
				// the damage records.
				return m_turnCharaHpDamageList.Select(x => x.m_battleChara).ToList();
			}
		}

		/// <summary>
		/// Returns null, not an empty list, when no damage was recorded; a non-empty record with no
		/// player characters returns an empty list.
		/// </summary>
		public List<BattleCharacter> turnCharaHpDamageListPlayer
		{
			get
			{
				List<BattleCharacter> charaList = turnCharaHpDamageList;
				if (charaList.IsNullOrEmpty()) { return null; }
				return charaList.FindAll(x => x.isPlayer);
			}
		}

		/// <summary>
		/// Same null-on-empty rule as the player variant, filtered to enemy characters.
		/// </summary>
		public List<BattleCharacter> turnCharaHpDamageListEnemy
		{
			get
			{
				List<BattleCharacter> charaList = turnCharaHpDamageList;
				if (charaList.IsNullOrEmpty()) { return null; }
				return charaList.FindAll(x => x.isEnemy);
			}
		}

		/// <summary>
		/// Sums the merged per-character totals, so a character hit several times counts once with
		/// its combined damage.
		/// </summary>
		public int turnCharaHpDamageTotal
		{
			get
			{
				int total = 0;
				for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
				{
					total += m_turnCharaHpDamageList[i].m_damageValue;
				}
				return total;
			}
		}

		public int turnCharaHpDamageTotalPlayer
		{
			get
			{
				int total = 0;
				for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
				{
					if (!m_turnCharaHpDamageList[i].m_battleChara.isPlayer) { continue; }

					total += m_turnCharaHpDamageList[i].m_damageValue;
				}
				return total;
			}
		}

		public int turnCharaHpDamageTotalEnemy
		{
			get
			{
				int total = 0;
				for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
				{
					if (!m_turnCharaHpDamageList[i].m_battleChara.isEnemy) { continue; }

					total += m_turnCharaHpDamageList[i].m_damageValue;
				}
				return total;
			}
		}

		/// <summary>
		/// Starts from 0, so an empty record gives 0 and values at or below 0 never become the
		/// result.
		/// </summary>
		public int turnCharaHpDamageMax
		{
			get
			{
				int max = 0;
				for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
				{
					if (max < m_turnCharaHpDamageList[i].m_damageValue)
					{
						max = m_turnCharaHpDamageList[i].m_damageValue;
					}
				}
				return max;
			}
		}

		public int turnCharaHpDamageMaxPlayer
		{
			get
			{
				int max = 0;
				for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
				{
					if (!m_turnCharaHpDamageList[i].m_battleChara.isPlayer) { continue; }

					if (max < m_turnCharaHpDamageList[i].m_damageValue)
					{
						max = m_turnCharaHpDamageList[i].m_damageValue;
					}
				}
				return max;
			}
		}

		public int turnCharaHpDamageMaxEnemy
		{
			get
			{
				int max = 0;
				for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
				{
					if (!m_turnCharaHpDamageList[i].m_battleChara.isEnemy) { continue; }

					if (max < m_turnCharaHpDamageList[i].m_damageValue)
					{
						max = m_turnCharaHpDamageList[i].m_damageValue;
					}
				}
				return max;
			}
		}

		/// <summary>
		/// Rounds the mean up; damages of 10 and 15 average 12.5 and return 13. No records returns
		/// 0 instead of dividing by zero.
		/// </summary>
		public int turnCharaHpDamageAverage
		{
			get
			{
				int total = 0;
				for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
				{
					total += m_turnCharaHpDamageList[i].m_damageValue;
				}
				return (m_turnCharaHpDamageList.Count <= 0 ? 0 : Mathf.CeilToInt(total / (float)m_turnCharaHpDamageList.Count));
			}
		}

		/// <summary>
		/// Averages only player entries; count holds how many matched, so the divisor excludes
		/// enemies.
		/// </summary>
		public int turnCharaHpDamageAveragePlayer
		{
			get
			{
				int total = 0;
				int count = 0;
				for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
				{
					if (!m_turnCharaHpDamageList[i].m_battleChara.isPlayer) { continue; }

					total += m_turnCharaHpDamageList[i].m_damageValue;
					count++;
				}
				return (count <= 0 ? 0 : Mathf.CeilToInt(total / (float)count));
			}
		}

		public int turnCharaHpDamageAverageEnemy
		{
			get
			{
				int total = 0;
				int count = 0;
				for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
				{
					if (!m_turnCharaHpDamageList[i].m_battleChara.isEnemy) { continue; }

					total += m_turnCharaHpDamageList[i].m_damageValue;
					count++;
				}
				return (count <= 0 ? 0 : Mathf.CeilToInt(total / (float)count));
			}
		}

		/// <summary>
		/// One record per character for the turn; trigger and element are flag sets that gain bits
		/// with each further hit.
		/// </summary>
		private class TurnCharaHpDamageInfo
		{
			public BattleCharacter m_battleChara;
			public BuffDebuffTrigger m_damageTrigger;
			public Element m_damageElement;
			public int m_damageValue;


			public TurnCharaHpDamageInfo(BattleCharacter battleChara, BuffDebuffTrigger damageTrigger, Element damageElement, int damageValue)
			{
				m_battleChara = battleChara;
				m_damageTrigger = damageTrigger;
				m_damageElement = damageElement;
				m_damageValue = damageValue;
			}

			/// <summary>
			/// Drops the character reference before the owning list is cleared at turn end.
			/// </summary>
			public void Clear()
			{
				m_battleChara = null;
				m_damageTrigger = BuffDebuffTrigger.None;
				m_damageElement = Element.None;
				m_damageValue = 0;
			}
		}

		#endregion


		#region // 現ターンでHPヒールを受けたキャラクター情報

		public List<BattleCharacter> turnCharaHealList
		{
			get { return m_turnCharaHealList; }
		}

		#endregion


		#region // 現ターンで付与されたバフ、デバフの情報

		public List<BattleCharacter> turnCharaAddBuffList
		{
			get { return m_turnCharaAddBuffList; }
		}

		public List<BattleCharacter> turnCharaAddDebuffList
		{
			get { return m_turnCharaAddDebuffList; }
		}

		#endregion


		#region // 現ターンで解除されたバフ、デバフの情報

		public List<BattleCharacter> turnCharaRemoveBuffList
		{
			get { return m_turnCharaRemoveBuffList; }
		}

		public List<BattleCharacter> turnCharaRemoveDebuffList
		{
			get { return m_turnCharaRemoveDebuffList; }
		}

		#endregion


		#region // カウント減算予約された情報

		/// <summary>
		/// Each constructor fills the character and only one of buff type, debuff type or
		/// parameter; ClearTurn tests them in that order to choose which check to run.
		/// </summary>
		private class BuffDebuffRemoveCountReserve
		{
			public BattleCharacter m_battleChara;
			public Buff m_buffType;
			public Debuff m_debuffType;
			public BuffDebuffParameter m_checkParam;


			public BuffDebuffRemoveCountReserve(BattleCharacter battleChara, Buff buffType)
			{
				m_battleChara = battleChara;
				m_buffType = buffType;
			}

			public BuffDebuffRemoveCountReserve(BattleCharacter battleChara, Debuff debuffType)
			{
				m_battleChara = battleChara;
				m_debuffType = debuffType;
			}

			public BuffDebuffRemoveCountReserve(BattleCharacter battleChara, BuffDebuffParameter checkParam)
			{
				m_battleChara = battleChara;
				m_checkParam = checkParam;
			}

			/// <summary>
			/// Resetting the three kinds to None and null also makes later duplicate checks in the
			/// Add methods miss this entry.
			/// </summary>
			public void Clear()
			{
				m_battleChara = null;
				m_buffType = Buff.None;
				m_debuffType = Debuff.None;
				m_checkParam = null;
			}
		}

		#endregion


		#region // カウンター予約された情報

		/// <summary>
		/// A reserved counter: the character that will counter, its target, and the buff and skill
		/// IDs passed on to SetCounterSkill.
		/// </summary>
		private class CounterInfo
		{
			public BattleCharacter m_battleChara;
			public BattleCharacter m_targetChara;
			public string m_buffId;
			public string m_skillId;


			public CounterInfo(BattleCharacter battleChara, BattleCharacter targetChara, string buffId, string skillId)
			{
				m_battleChara = battleChara;
				m_targetChara = targetChara;
				m_buffId = buffId;
				m_skillId = skillId;
			}

			public void Clear()
			{
				m_battleChara = null;
				m_targetChara = null;
				m_buffId = null;
				m_skillId = null;
			}
		}

		#endregion


		#region // ターンごとの情報

		/// <summary>
		/// Assignments only raise the stored value; setting 300 then 120 keeps 300. ClearTurn
		/// resets the field directly, bypassing this rule.
		/// </summary>
		public int turnEnemyReceiveMaxDamage
		{
			get { return m_turnEnemyReceiveMaxDamage; }
			set
			{
				if (m_turnEnemyReceiveMaxDamage < value)
				{
					m_turnEnemyReceiveMaxDamage = value;
				}
			}
		}

		public int turnEnemyReceiveWeakElementDamageCount
		{
			get { return m_turnEnemyReceiveWeakElementDamageCount; }
			set { m_turnEnemyReceiveWeakElementDamageCount = value; }
		}

		public int turnPlayerBombedCount
		{
			get { return m_turnPlayerBombedCount; }
			set { m_turnPlayerBombedCount = value; }
		}

		public int turnPlayerUsedMp
		{
			get { return m_turnPlayerUsedMp; }
			set { m_turnPlayerUsedMp = value; }
		}

		public int turnPlayerUsedEnergy
		{
			get { return m_turnPlayerUsedEnergy; }
			set { m_turnPlayerUsedEnergy = value; }
		}

		public int turnPlayerUsedMoney
		{
			get { return m_turnPlayerUsedMoney; }
			set { m_turnPlayerUsedMoney = value; }
		}

		public float turnPlayerMoveDistance
		{
			get { return m_turnPlayerMoveDistance; }
			set { m_turnPlayerMoveDistance = value; }
		}

		/// <summary>
		/// A movement total of 0.5 or less still counts as not having moved.
		/// </summary>
		public bool isTurnPlayerNotMove
		{
			get { return (m_turnPlayerMoveDistance <= 0.5f); }
		}

		public bool isTurnPlayerAction
		{
			get { return m_isTurnPlayerAction; }
			set { m_isTurnPlayerAction = value; }
		}

		public bool isTurnPlayerHitCountUp
		{
			get { return m_isTurnPlayerHitCountUp; }
			set { m_isTurnPlayerHitCountUp = value; }
		}

		public bool isTurnPlayerReaction
		{
			get { return m_isTurnPlayerReaction; }
			set { m_isTurnPlayerReaction = value; }
		}

		public bool isTurnPlayerCritical
		{
			get { return m_isTurnPlayerCritical; }
			set { m_isTurnPlayerCritical = value; }
		}

		public bool isTurnPlayerDamage
		{
			get { return m_isTurnPlayerDamage; }
			set { m_isTurnPlayerDamage = value; }
		}

		public bool isTurnPlayerPlayedSetsuna
		{
			get { return m_isTurnPlayerPlayedSetsuna; }
			set { m_isTurnPlayerPlayedSetsuna = value; }
		}

		public bool isTurnPlayerPlayedOriginalCommand
		{
			get { return m_isTurnPlayerPlayedOriginalCommand; }
			set { m_isTurnPlayerPlayedOriginalCommand = value; }
		}

		public bool isTurnPlayerPlayedMachinerySkill
		{
			get { return m_isTurnPlayerPlayedMachinerySkill; }
			set { m_isTurnPlayerPlayedMachinerySkill = value; }
		}

		public bool isTurnPlayerMachineryChangeAction
		{
			get { return m_isTurnPlayerMachineryChangeAction; }
			set { m_isTurnPlayerMachineryChangeAction = value; }
		}

		public bool isTurnPlayerMemberChangeAction
		{
			get { return m_isTurnPlayerMemberChangeAction; }
			set { m_isTurnPlayerMemberChangeAction = value; }
		}

		public bool isTurnEnemyMiss
		{
			get { return m_isTurnEnemyMiss; }
			set { m_isTurnEnemyMiss = value; }
		}

		public List<BattleCharacter> turnCollectCoolTurnTargetList
		{
			get { return m_turnCollectCoolTurnTargetList; }
		}

		public List<string> turnSkillVoicePlayedCharaIdList
		{
			get { return m_turnSkillVoicePlayedCharaIdList; }
		}

		public List<BattleCharacter> removePassiveFloorCharaReserveList
		{
			get { return m_removePassiveFloorCharaReserveList; }
		}

		public List<BattleCharacter> removePassiveOriginal03CharaReserveList
		{
			get { return m_removePassiveOriginal03CharaReserveList; }
		}

		#endregion


		/// <summary>
		/// 値を初期化します。
		/// </summary>
		public void Clear()
		{
			// Whole-battle values are reset here because ClearTurn leaves them untouched.
			m_battleTime = 0f;
			m_playerNonActionTime = 0f;
			m_battleTurn = 0;
			m_nowHitCount = 0;
			m_maxHitCount = 0;
			m_setsunaSuccessNum = 0;
			m_sublimationSuccessNum = 0;
			m_lastUsedElementPlayer = Element.None;
			m_lastUsedElementEnemy = Element.None;
			m_reserveLastUsedElementPlayer = Element.None;
			m_reserveLastUsedElementEnemy = Element.None;
			// Zeroed before ClearTurn runs so that the bomb count is not subtracted from the
			// EventManager limit during a reset.
			m_turnPlayerBombedCount = 0;

			// Pending count reserves are dropped here without being run; left in place, ClearTurn
			// would call the buff/debuff checks on characters from the battle being reset.
			if (m_turnBuffDebuffRemoveCountReserveList.Count > 0)
			{
				for (int i = 0; i < m_turnBuffDebuffRemoveCountReserveList.Count; i++)
				{
					m_turnBuffDebuffRemoveCountReserveList[i].Clear();
				}
				m_turnBuffDebuffRemoveCountReserveList.Clear();
			}

			// False skips the GameManager reporting, so reset values are not recorded as turn
			// results.
			ClearTurn(false);
		}

		/// <summary>
		/// ターンごとの値を初期化します。
		/// </summary>
		public void ClearTurn(bool callMaxCount = true)
		{
			if (callMaxCount)
			{
				// Reporting must come before the zeroing below; maxHitCount is the battle-wide
				// peak, while the other two are this turn's values.
				SingletonMonoBehaviour<GameManager>.instance.SetMaxHitCount(m_maxHitCount);
				SingletonMonoBehaviour<GameManager>.instance.SetMaxDamage(m_turnEnemyReceiveMaxDamage);
				SingletonMonoBehaviour<GameManager>.instance.AddWeakAttackCount(m_turnEnemyReceiveWeakElementDamageCount);
			}
			// Only the current hit count resets each turn; maxHitCount carries on.
			m_nowHitCount = 0;
			m_turnEnemyReceiveMaxDamage = 0;
			m_turnEnemyReceiveWeakElementDamageCount = 0;

			if (m_turnPlayerBombedCount > 0)
			{
				SingletonMonoBehaviour<EventManager>.instance.SubCountLimit(m_turnPlayerBombedCount);
			}
			m_turnPlayerBombedCount = 0;
			m_turnPlayerUsedMp = 0;
			m_turnPlayerUsedEnergy = 0;
			m_turnPlayerUsedMoney = 0;
			m_turnPlayerMoveDistance = 0f;
			m_isTurnPlayerAction = false;
			m_isTurnPlayerHitCountUp = false;
			m_isTurnPlayerReaction = false;
			m_isTurnPlayerCritical = false;
			m_isTurnPlayerDamage = false;
			m_isTurnPlayerPlayedSetsuna = false;
			m_isTurnPlayerPlayedOriginalCommand = false;
			m_isTurnPlayerPlayedMachinerySkill = false;
			m_isTurnPlayerMachineryChangeAction = false;
			m_isTurnPlayerMemberChangeAction = false;
			m_isTurnEnemyMiss = false;

			m_turnUsedElementList.Clear();
			m_turnCharaCollisionHit.Clear();

			// Entries are emptied before the list is cleared so they no longer hold character
			// references.
			for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
			{
				m_turnCharaHpDamageList[i].Clear();
			}
			m_turnCharaHpDamageList.Clear();
			m_turnCharaHealList.Clear();
			m_turnCharaAddBuffList.Clear();
			m_turnCharaAddDebuffList.Clear();
			m_turnCharaRemoveBuffList.Clear();
			m_turnCharaRemoveDebuffList.Clear();
			for (int i = 0; i < m_turnCounterReserveList.Count; i++)
			{
				m_turnCounterReserveList[i].Clear();
			}
			m_turnCounterReserveList.Clear();
			m_turnCollectCoolTurnTargetList.Clear();
			m_turnSkillVoicePlayedCharaIdList.Clear();

			// Runs each queued count check once: buff type first, then debuff type, then
			// parameter, taking only the first kind that is set.
			for (int i = 0; i < m_turnBuffDebuffRemoveCountReserveList.Count; i++)
			{
				// nullの場合は先の処理で死亡した場合なので何もしない
				if (m_turnBuffDebuffRemoveCountReserveList[i].m_battleChara != null)
				{
					if (m_turnBuffDebuffRemoveCountReserveList[i].m_buffType != Buff.None)
					{
						m_turnBuffDebuffRemoveCountReserveList[i].m_battleChara.CheckBuffRemoveCount(m_turnBuffDebuffRemoveCountReserveList[i].m_buffType);
					}
					else if (m_turnBuffDebuffRemoveCountReserveList[i].m_debuffType != Debuff.None)
					{
						m_turnBuffDebuffRemoveCountReserveList[i].m_battleChara.CheckDebuffRemoveCount(m_turnBuffDebuffRemoveCountReserveList[i].m_debuffType);
					}
					else if (m_turnBuffDebuffRemoveCountReserveList[i].m_checkParam != null)
					{
						m_turnBuffDebuffRemoveCountReserveList[i].m_battleChara.CheckBuffDebuffRemoveCount(m_turnBuffDebuffRemoveCountReserveList[i].m_checkParam);
					}
				}
				// Every entry is cleared whether or not a check ran, including entries whose
				// character is null.
				m_turnBuffDebuffRemoveCountReserveList[i].Clear();
			}
			m_turnBuffDebuffRemoveCountReserveList.Clear();

			// Promotes this turn's reserved elements to last-used, then blanks the reserves so a
			// turn with no new reservation yields None next time.
			m_lastUsedElementPlayer = m_reserveLastUsedElementPlayer;
			m_lastUsedElementEnemy = m_reserveLastUsedElementEnemy;
			m_reserveLastUsedElementPlayer = Element.None;
			m_reserveLastUsedElementEnemy = Element.None;

			m_removePassiveFloorCharaReserveList.Clear();
			m_removePassiveOriginal03CharaReserveList.Clear();
		}

		/// <summary>
		/// None is ignored; any other value is expanded by BattleCommon.GetElementList and
		/// appended, and the list field is replaced with SafeAddRange's result.
		/// </summary>
		public void AddTurnUsedElement(Element mixElement)
		{
			if (mixElement == Element.None) { return; }
			m_turnUsedElementList = m_turnUsedElementList.SafeAddRange(BattleCommon.GetElementList(mixElement, true), 64);
		}

		#region 現ターンでHPダメージを受けたキャラクター情報

		/// <summary>
		/// Entries are matched by character reference; a character hit for 100 and then 50 ends
		/// with 150 and the union of both triggers and elements.
		/// </summary>
		public void AddTurnCharacterHpDamage(BattleCharacter battleChara, BuffDebuffTrigger damageTrigger, Element damageElement, int damageValue)
		{
			int index = m_turnCharaHpDamageList.FindIndex(x => (x.m_battleChara == battleChara));
			
			if (index >= 0)
			{
				// 既に登録済みなので加算する
				m_turnCharaHpDamageList[index].m_damageTrigger |= damageTrigger;
				m_turnCharaHpDamageList[index].m_damageElement |= damageElement;
				// Merged totals are clamped to 0..999999, so a negative damageValue can lower a
				// total but never below 0; a first entry stores the value as given.
				m_turnCharaHpDamageList[index].m_damageValue = Mathf.Clamp(m_turnCharaHpDamageList[index].m_damageValue + damageValue, 0, 999999);
			}
			else
			{
				m_turnCharaHpDamageList.Add(new TurnCharaHpDamageInfo(battleChara, damageTrigger, damageElement, damageValue));
			}
		}

		/// <summary>
		/// Returns the character's merged damage this turn, or 0 if it was not recorded.
		/// </summary>
		public int GetTurnCharacterHpDamage(BattleCharacter battleChara)
		{
			int index = m_turnCharaHpDamageList.FindIndex(x => (x.m_battleChara == battleChara));
			if (index >= 0)
			{
				return m_turnCharaHpDamageList[index].m_damageValue;
			}
			return 0;
		}

		/// <summary>
		/// Each character in the damage records that is alive and not broken away is checked
		/// against every trigger flag in its merged record, skipping None. When the character's
		/// status supplies a self-buff ID for a trigger and AddBuff succeeds, a count reserve for
		/// SelfBuffOnDamage is queued for turn end.
		/// </summary>
		public void CheckSelfBuffOnHpDamage()
		{
			if (m_turnCharaHpDamageList.IsNullOrEmpty()) { return; }

			// Enumerating every defined trigger value lets one damage record with several flags
			// fire one lookup per flag.
			System.Array allValues = System.Enum.GetValues(typeof(BuffDebuffTrigger));
			for (int i = 0; i < m_turnCharaHpDamageList.Count; i++)
			{
				TurnCharaHpDamageInfo damageInfo = m_turnCharaHpDamageList[i];
				if (!damageInfo.m_battleChara.isLiveAndNotBreakaway)
				{
					continue;
				}

				for (int j = 0; j < allValues.Length; j++)
				{
					BuffDebuffTrigger trigger = (BuffDebuffTrigger)allValues.GetValue(j);
					if (trigger == BuffDebuffTrigger.None || !damageInfo.m_damageTrigger.HasFlag(trigger))
					{
						continue;
					}

					string buffId;
					if (damageInfo.m_battleChara.charaStatus.GetBuffParamSelfBuffOnDamage(trigger, out buffId))
					{
						if (damageInfo.m_battleChara.AddBuff(buffId))
						{
							// The reserve is deduplicated per character and buff type, so several
							// triggers firing still queue a single count check.
							AddBuffRemoveCountReserve(damageInfo.m_battleChara, Buff.SelfBuffOnDamage);
						}
					}
				}
			}
		}

		#endregion


		#region カウント減算予約

		/// <summary>
		/// Skips the add when the same character already has a reserve with this buff type, so each
		/// pair runs at most once per turn.
		/// </summary>
		public void AddBuffRemoveCountReserve(BattleCharacter battleChara, Buff buffType)
		{
			for (int i = 0; i < m_turnBuffDebuffRemoveCountReserveList.Count; i++)
			{
				if (m_turnBuffDebuffRemoveCountReserveList[i].m_battleChara == battleChara &&
					m_turnBuffDebuffRemoveCountReserveList[i].m_buffType == buffType)
				{
					return; 
				}
			}
			m_turnBuffDebuffRemoveCountReserveList.Add(new BuffDebuffRemoveCountReserve(battleChara, buffType));
		}

		/// <summary>
		/// Same deduplication, keyed on character and debuff type.
		/// </summary>
		public void AddDebuffRemoveCountReserve(BattleCharacter battleChara, Debuff debuffType)
		{
			for (int i = 0; i < m_turnBuffDebuffRemoveCountReserveList.Count; i++)
			{
				if (m_turnBuffDebuffRemoveCountReserveList[i].m_battleChara == battleChara &&
					m_turnBuffDebuffRemoveCountReserveList[i].m_debuffType == debuffType)
				{
					return;
				}
			}
			m_turnBuffDebuffRemoveCountReserveList.Add(new BuffDebuffRemoveCountReserve(battleChara, debuffType));
		}

		/// <summary>
		/// Same deduplication, keyed on character and parameter reference.
		/// </summary>
		public void AddBuffDebuffRemoveCountReserve(BattleCharacter battleChara, BuffDebuffParameter checkParam)
		{
			for (int i = 0; i < m_turnBuffDebuffRemoveCountReserveList.Count; i++)
			{
				if (m_turnBuffDebuffRemoveCountReserveList[i].m_battleChara == battleChara &&
					m_turnBuffDebuffRemoveCountReserveList[i].m_checkParam == checkParam)
				{
					return;
				}
			}
			m_turnBuffDebuffRemoveCountReserveList.Add(new BuffDebuffRemoveCountReserve(battleChara, checkParam));
		}

		#endregion


		#region カウンター予約

		/// <summary>
		/// A character gets at most one counter per turn; the first reservation wins and later ones
		/// are ignored.
		/// </summary>
		public void AddCounterSkillReserve(BattleCharacter battleChara, BattleCharacter targetChara, string buffId, string skillId)
		{
			int index = m_turnCounterReserveList.FindIndex(x => x.m_battleChara == battleChara);
			if (index >= 0) { return; }

			m_turnCounterReserveList.Add(new CounterInfo(battleChara, targetChara, buffId, skillId));
		}

		/// <summary>
		/// Replays every reserved counter whose character is still alive and not broken away; the
		/// list is not emptied here, so a second call within the same turn sets the counters again.
		/// </summary>
		public void CheckCounterSkill()
		{
			for (int i = 0; i < m_turnCounterReserveList.Count; i++)
			{
				if (m_turnCounterReserveList[i].m_battleChara != null && m_turnCounterReserveList[i].m_battleChara.isLiveAndNotBreakaway)
				{
					m_turnCounterReserveList[i].m_battleChara.SetCounterSkill(m_turnCounterReserveList[i].m_buffId, m_turnCounterReserveList[i].m_skillId, m_turnCounterReserveList[i].m_targetChara);
				}
			}
		}
		#endregion


		#region クールタイム
		/// <summary>
		/// クールタイム加算対象キャラクターを追加
		/// </summary>
		/// <param name="battleChara"></param>
		public void AddCollectCoolTurnTarget(BattleCharacter battleChara)
		{
			// Contains keeps each character in the list at most once per turn.
			if (!m_turnCollectCoolTurnTargetList.Contains(battleChara))
			{
				m_turnCollectCoolTurnTargetList.Add(battleChara);
			}
		}

		#endregion
	}
}
