/*
 * Applies the effects of a battle collision to the character it hit: it adds buffs and debuffs
 * from collision data, pushes or pulls the target, rolls hit and critical chances, and picks the
 * element multiplier used for damage. SplitBuffDebuffParams splits each buff or debuff entry into
 * an id, hit-ratio text, four override values and a funnel cost. GetBuffDebuffHitRatio turns the
 * ratio text into a number. The three debuff entry points all end in ApplyDebuffCore, which rolls
 * against resistance, writes the overrides, extends the duration and hands the result to the
 * target. Every roll compares a computed ratio with Common.RandomRange(1, DEFAULT_HIT_RATIO).
 * Shared state lives on the BattleManager singleton and the user's battlePoint: successes are
 * recorded in globalPoint lists, and funnel costs raise funnelClearNumAtTurnEnd.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Garveto
{
	public static partial class BattleCommon
	{
		/// <summary>
		/// バトル衝突バフ付加
		/// </summary>
		/// <param name="userChara">使用者キャラ</param>
		/// <param name="hitChara">命中キャラ</param>
		/// <param name="paramList">パラメーターリスト</param>
		public static void ApplyBattleCollisionAddBuff(
			BattleCharacter userChara,
			BattleCharacter hitChara,
			List<MstBattleCollisionData.ValueParam> paramList)
		{
			// An enemy that a currently available Setsuna entry marks as ignoring support gets
			// none of the listed buffs, because the method returns before the loop starts.
			if (hitChara.isEnemy && GetIgnoreSupportEnable(SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, hitChara))
			{
				return;
			}

			// The ignore-buff Setsuna check works the same way and also rejects the whole list at
			// once.
			if (hitChara.isEnemy && GetIgnoreBuffEnable(SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, hitChara))
			{
				return;
			}

			// Each entry is handled on its own, and a continue skips only that entry. Some buffs
			// in one list can therefore land while others fail.
			for (int i = 0; i < paramList.Count; i++)
			{
				MstBattleCollisionData.ValueParam valueParam = paramList[i];
				string buffId;
				string buffHitRatioParam;
				string[] overrideValParams;
				int costFunnelNum;
				// m_valueParam layout: [0] buff id, [1] hit-ratio text, [2] to [5] override
				// values, [6] funnel cost.
				SplitBuffDebuffParams(valueParam.m_valueParam, out buffId, out buffHitRatioParam, out overrideValParams, out costFunnelNum);

				if (costFunnelNum > 0)
				{
					// ファンネル消費が必要なので使用可能数
					int funnelNum = userChara.usableFunnelNum;
					// The user needs at least costFunnelNum usable funnels, or the entry is
					// skipped. Funnels are not subtracted here. Instead funnelClearNumAtTurnEnd is
					// raised to the largest cost seen, so entries costing 2 and then 3 leave it at
					// 3, not 5.
					if (funnelNum < costFunnelNum)
					{
						continue;
					}
					if (userChara.battlePoint.funnelClearNumAtTurnEnd < costFunnelNum)
					{
						userChara.battlePoint.funnelClearNumAtTurnEnd = costFunnelNum;
					}
				}

                // A null list means the id has no master data, so the entry is skipped. The funnel
                // clear count raised above stays raised in that case, and also when the roll below
                // fails.
                List<MstBuffData.Param> buffDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetBuffData(buffId);
				if (buffDataList == null)
				{
					continue;
				}

				// The buff lands only when hitRatio is at least the random draw. There is no
				// resistance step here, unlike the debuff path.
				int hitRatio = GetBuffDebuffHitRatio(userChara, hitChara, buffHitRatioParam);
				int randomRatio = Common.RandomRange(1, DEFAULT_HIT_RATIO);

				// 命中率不足
				if (hitRatio < randomRatio)
				{
					continue;
				}

				// The parameter is built from master data, and then the collision entry's override
				// values are written over it. hitChara.isPlayer chooses the player-specific slots
				// where an override defines one.
				BuffDebuffParameter buffParam = new BuffDebuffParameter(buffDataList);
				OverrideBuffDebuffParam(buffParam, overrideValParams, hitChara.isPlayer);

				// For each buff type, Reaction, PowerUp and EnchantAttack take their duration from
				// the entry's m_originalCommandBuffRemoveTurn. m_removeTimeValue is a single
				// field, so when several of these types appear, the last one in the list sets it.
				for (int j = 0; j < buffParam.m_buffTypeList.Count; j++)
				{
					if (buffParam.m_buffTypeList[j] == ExcelDefine.Buff.Reaction)
					{
						buffParam.m_removeTimeValue = valueParam.m_originalCommandBuffRemoveTurn;

						// Reaction slot order: [0] command id, [1] source skill id, [2] trigger as
						// text, [3] trigger parameter. The params row must already hold at least
						// four elements.
						buffParam.m_paramsList[j][0] = valueParam.m_mstOriginalCommand0201Data.m_id;
						buffParam.m_paramsList[j][1] = valueParam.m_mstOriginalCommand0201Data.m_sourceSkillId;
						buffParam.m_paramsList[j][2] = valueParam.m_mstOriginalCommand0201Data.m_trigger.ToString();
						buffParam.m_paramsList[j][3] = valueParam.m_mstOriginalCommand0201Data.m_triggerParam;
					}
					else if (buffParam.m_buffTypeList[j] == ExcelDefine.Buff.PowerUp)
					{
						buffParam.m_removeTimeValue = valueParam.m_originalCommandBuffRemoveTurn;
					}
					else if (buffParam.m_buffTypeList[j] == ExcelDefine.Buff.EnchantAttack)
					{
						buffParam.m_removeTimeValue = valueParam.m_originalCommandBuffRemoveTurn;

						// EnchantAttack slot order: [0] command id, [1] enchant attack id, [2]
						// source skill id.
						buffParam.m_paramsList[j][0] = valueParam.m_mstOriginalCommand0401Data.m_id;
						buffParam.m_paramsList[j][1] = valueParam.m_mstOriginalCommand0401Data.m_enchantAttackId;
						buffParam.m_paramsList[j][2] = valueParam.m_mstOriginalCommand0401Data.m_sourceSkillId;
					}
					else if (buffParam.m_buffTypeList[j] == ExcelDefine.Buff.UpStatus)
					{
						string rate;
						// 戦術 ステータスバフ強化
						if (userChara.battlePoint.IsSlotBonus(ExcelDefine.LotType.UpStatusUp, out rate))
						{
							buffParam.m_paramsList[j][2] = (buffParam.m_paramsList[j][2].ToFloat() + buffParam.m_paramsList[j][2].ToFloat() * (rate.ToFloat() / SETSUNA_STOCK_POINT)).ToString();
							buffParam.m_paramsList[j][3] = (buffParam.m_paramsList[j][3].ToFloat() + buffParam.m_paramsList[j][3].ToFloat() * (rate.ToFloat() / SETSUNA_STOCK_POINT)).ToString();
						}
					}
				}

				// 固定時間は上限以下であった場合に解除遅延の加算を行う
				if (buffParam.m_removeTimeValue > 0 && (!buffParam.IsBuffType(ExcelDefine.Buff.Reraise)))
				{
					// The duration is extended only when it is positive and the buff is not a
					// Reraise. Each GetUpAndDownStatusParam call returns orgRemoveTime adjusted by
					// one status on the target. The two adjustments are applied as separate
					// differences, not multiplied together.
					int orgRemoveTime = buffParam.m_removeTimeValue;
					int buffAddTime = Mathf.CeilToInt(hitChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.BuffDebuffRemoveTime, orgRemoveTime, false));

					// 固有バフ固定時間増減加算
					// 自身・味方全員
					int buffAddPartySelfTime = Mathf.CeilToInt(hitChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.BuffRemoveTime, orgRemoveTime, false));

					// Example: original 3, BuffDebuffRemoveTime giving 4 and BuffRemoveTime giving
					// 5 yields 3 + 1 + 2 = 6. The clamp keeps large reductions from going below 0.
					buffParam.m_removeTimeValue = orgRemoveTime + (buffAddTime - orgRemoveTime) + (buffAddPartySelfTime - orgRemoveTime);
					buffParam.m_removeTimeValue = UnityEngine.Mathf.Clamp(buffParam.m_removeTimeValue, 0, 99999);
				}

				// AddBuffDebuff makes the final decision. On success the target is recorded in the
				// BattleManager's per-turn list of characters that received buffs.
				bool isSuccess = hitChara.AddBuffDebuff(buffParam, userChara);
				if (isSuccess)
				{
					SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaAddBuffList.SafeAdd(hitChara, 64);
				}
			}
		}

		/// <summary>
		/// バトル衝突デバフ付加
		/// </summary>
		/// <param name="userChara">使用者キャラ</param>
		/// <param name="hitChara">命中キャラ</param>
		/// <param name="paramList">パラメーターリスト</param>
		public static bool ApplyBattleCollisionAddDebuff(
			BattleCharacter userChara,
			BattleCharacter hitChara,
			List<MstBattleCollisionData.ValueParam> paramList)
		{
			// Returns true when at least one entry landed. A failed entry does not stop the ones
			// after it.
			bool result = false;
			for (int i = 0; i < paramList.Count; i++)
			{
				string debuffId;
				string debuffHitRatioParam;
				string[] overrideValParams;
				int costFunnelNum;
				SplitBuffDebuffParams(paramList[i].m_valueParam, out debuffId, out debuffHitRatioParam, out overrideValParams, out costFunnelNum);

				// Unlike the buff path, the ignore checks, funnel cost, data lookup and roll all
				// happen in ApplyDebuffCore. This method only splits the entry and computes the
				// raw ratio.
				int hitRatio = GetBuffDebuffHitRatio(userChara, hitChara, debuffHitRatioParam);

				if (ApplyDebuffCore(userChara, hitChara, debuffId, hitRatio, overrideValParams, costFunnelNum))
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// エンチャント付与時のデバフ付加
		/// </summary>
		/// <returns>デバフが付与されたか</returns>
		/// <param name="userChara">User chara.</param>
		/// <param name="hitChara">Hit chara.</param>
		public static bool ApplyEnchantAddDebuff(BattleCharacter userChara, BattleCharacter hitChara)
		{
			// Each EnchantDebuff buff on the user holds a debuff id and hit-ratio text. Each one
			// is tried on the target with no overrides and no funnel cost. The method returns
			// false when the user has none.
			var paramsList = userChara.charaStatus.GetBuffParamsList(ExcelDefine.Buff.EnchantDebuff);
			if (paramsList.IsNullOrEmpty())
			{
				return false;
			}

			bool result = false;
			for (int i = 0; i < paramsList.Count; i++)
			{
				// [0]:デバフ Id [1]:命中率
				string debuffId = paramsList[i][0];
				int hitRatio = GetBuffDebuffHitRatio(userChara, hitChara, paramsList[i][1]);

				if (ApplyDebuffCore(userChara, hitChara, debuffId, hitRatio, null, 0))
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// セツナスキルによるデバフ付加
		/// </summary>
		/// <returns>デバフが付与されたか</returns>
		/// <param name="userChara">User chara.</param>
		/// <param name="hitChara">Hit chara.</param>
		public static bool ApplySetsunaAddDebuff(BattleCharacter userChara, BattleCharacter hitChara, Dictionary<string, string[]> setsunaAddDebuffIdAndParamDic)
		{
			if (setsunaAddDebuffIdAndParamDic == null)
			{
				return false;
			}

			bool result = false;
			foreach (KeyValuePair<string, string[]> data in setsunaAddDebuffIdAndParamDic)
			{
				// The key is the debuff id. The value follows the collision entry layout: [1]
				// hit-ratio text and [2] to [5] override values. It needs at least six elements.
				// Funnel cost is passed as 0.
				int hitRatio = GetBuffDebuffHitRatio(userChara, hitChara, data.Value[1].ToString());
				string[] overrideValParams = new string[4];
				for (int i = 0; i < overrideValParams.Length; i++)
				{
					overrideValParams[i] = data.Value[i + 2];
				}

				if (ApplyDebuffCore(userChara, hitChara, data.Key, hitRatio, overrideValParams, 0))
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// デバフ付与の本体
		/// </summary>
		/// <returns>付与できたか</returns>
		/// <param name="userChara">使用者キャラ</param>
		/// <param name="hitChara">命中キャラ</param>
		/// <param name="debuffId">デバフID</param>
		/// <param name="hitRatio">命中率パラメーター</param>
		/// <param name="overrideValParams">上書きパラメーター</param>
		/// <param name="costFunnelNum">消費ファンネル数</param>
		static bool ApplyDebuffCore(BattleCharacter userChara, BattleCharacter hitChara, string debuffId, int hitRatio, string[] overrideValParams, int costFunnelNum)
		{
			// Checks run in this order: debuff data, ignore-attack and ignore-debuff effects on
			// player targets, funnel cost, sealed-skill availability, and then the roll. Any
			// failure returns false before anything is added.
			var debuffDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetDebuffData(debuffId);
			if (debuffDataList == null)
			{
				// 該当のデバフデータ無し
				return false;
			}

			// プレイヤーに対して除外効果がある場合
			if (hitChara.isPlayer && GetIgnoreAttackEnable(SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, hitChara))
			{
				return false;
			}

			// プレイヤーに対して除外効果がある場合
			if (hitChara.isPlayer && GetIgnoreDebuffEnable(SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, hitChara))
			{
				return false;
			}

			// The funnel rule matches the buff path: a shortage rejects the debuff, and otherwise
			// the clear count is raised to the cost without subtracting funnels.
			if (costFunnelNum > 0)
			{
				// ファンネル消費が必要なので使用可能数
				int funnelNum = userChara.usableFunnelNum;
				if (funnelNum < costFunnelNum)
				{
					return false;
				}
				if (userChara.battlePoint.funnelClearNumAtTurnEnd < costFunnelNum)
				{
					userChara.battlePoint.funnelClearNumAtTurnEnd = costFunnelNum;
				}
			}

			// If any row of the debuff is SealedSkill, the target must report
			// HaveSealedEnableSkillEnemyAi. Otherwise the whole debuff, including its other rows,
			// is rejected.
			if (debuffDataList.FindIndex(x => x.m_debuffType == (byte)ExcelDefine.Debuff.SealedSkill) >= 0)
			{
				// 封印なのでこの時点で場に出せる封印可能スキル持ち敵AIが存在するかを判定
				if (!hitChara.HaveSealedEnableSkillEnemyAi())
				{
					return false;
				}
			}

			// Resistance is read only from the first row's resist category, so debuffDataList must
			// not be empty. A ratio of -2 or lower lands regardless of resistance. A ratio of -1
			// lands unless resistance reaches DEFAULT_HIT_RATIO. A ratio of 0 or more is scaled by
			// (DEFAULT_HIT_RATIO - resist) / SETSUNA_STOCK_POINT, rounded up, and then rolled.
			int basicDebuffResist = hitChara.charaStatus.GetDebuffResist((ExcelDefine.DebuffResist)debuffDataList[0].m_debuffResist);
			// バフ/デバフ耐性を考慮せず必ず発動する。
			if (hitRatio <= -2)
			{
			}
			// 耐性で完全に無効化される場合以外は必ず発動する。
			else if (hitRatio <= -1)
			{
				// バフ/デバフ耐性を確定無効化。
				if (basicDebuffResist >= DEFAULT_HIT_RATIO)
				{
					return false;
				}
			}
			else
			{
				// 命中率の算出。(小数点切り上げ)
				hitRatio = Mathf.CeilToInt((float)(hitRatio *((float)(DEFAULT_HIT_RATIO - basicDebuffResist) / SETSUNA_STOCK_POINT)));

				// Example: a ratio of 80, with DEFAULT_HIT_RATIO minus resist at three quarters of
				// SETSUNA_STOCK_POINT, becomes ceil(60.0) = 60. It is then compared with the draw.
				int randomRatio = Common.RandomRange(1, DEFAULT_HIT_RATIO);
				// 命中率不足
				if (hitRatio < randomRatio)
				{
					return false;
				}
			}

			BuffDebuffParameter debuffParam = new BuffDebuffParameter(debuffDataList);
			// The enchant path passes null, so this step is skipped there and master data values
			// stand.
			if (!overrideValParams.IsNullOrEmpty())
			{
				OverrideBuffDebuffParam(debuffParam, overrideValParams, hitChara.isPlayer);
			}

			// With the ChaseTargetPowerUp bonus, slot 0 of every ChaseTarget row gets the bonus
			// added as an integer. For example, "2" with rate "1" becomes "3".
			for (int i = 0; i < debuffParam.m_debuffTypeList.Count; i++)
			{
				string rate;
				// 戦術 追跡対象デバフ追加値
				if (debuffParam.m_debuffTypeList[i] == ExcelDefine.Debuff.ChaseTarget &&
					userChara.battlePoint.IsSlotBonus(ExcelDefine.LotType.ChaseTargetPowerUp, out rate))
				{
					debuffParam.m_paramsList[i][0] = (debuffParam.m_paramsList[i][0].ToInt() + rate.ToInt()).ToString();
				}
			}

			// 固定時間は上限以下であった場合に解除遅延の加算を行う
			if (debuffParam.m_removeTimeValue > 0)
			{
				// Same duration extension as for buffs, but it uses the DebuffRemoveTime status
				// and has no Reraise exception.
				int orgRemoveTime = debuffParam.m_removeTimeValue;
				int buffAddTime = Mathf.CeilToInt(hitChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.BuffDebuffRemoveTime, orgRemoveTime, false));

				// 固有デバフ固定時間増減加算
				// 自身・敵全員
				int buffAddPartySelfTime = Mathf.CeilToInt(hitChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.DebuffRemoveTime, orgRemoveTime, false));

				debuffParam.m_removeTimeValue = orgRemoveTime + (buffAddTime - orgRemoveTime) + (buffAddPartySelfTime - orgRemoveTime);
				debuffParam.m_removeTimeValue = UnityEngine.Mathf.Clamp(debuffParam.m_removeTimeValue, 0, 99999);
			}

			// On success the target is recorded in the per-turn debuff list, and the acceptance
			// result is returned to the caller.
			bool isSuccess = hitChara.AddBuffDebuff(debuffParam, userChara);
			if (isSuccess)
			{
				SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaAddDebuffList.SafeAdd(hitChara, 64);
			}

			return isSuccess;
		}

		/// <summary>
		/// バフ/デバフパラメーター分割
		/// </summary>
		/// <param name="valueParam">値パラメーター</param>
		/// <param name="buffDebuffId">バフ/デバフID</param>
		/// <param name="hitRatioParam">命中率計算パラメーター</param>
		/// <param name="overrideValParams">上書きパラメーター</param>
		/// <param name="costFunnelNum">消費ファンネル数</param>
		public static void SplitBuffDebuffParams(string[] valueParam, out string buffDebuffId, out string hitRatioParam, out string[] overrideValParams, out int costFunnelNum)
		{
			// valueParam must have at least seven elements. The override array is a new
			// four-element array filled from [2] to [5], and [6] is read as the funnel cost.
			buffDebuffId = valueParam[0];
			hitRatioParam = valueParam[1];
			overrideValParams = new string[4];
			for (int i = 0; i < overrideValParams.Length; i++)
			{
				overrideValParams[i] = valueParam[i + 2];
			}
			costFunnelNum = valueParam[6].ToInt();
		}

		/// <summary>
		/// バフ/デバフの命中率取得
		/// </summary>
		/// <returns>命中率</returns>
		/// <param name="userChara">使用者キャラ</param>
		/// <param name="hitChara">命中キャラ</param>
		/// <param name="hitRatioParam">命中率計算パラメーター</param>
		public static int GetBuffDebuffHitRatio(BattleCharacter userChara, BattleCharacter hitChara, string hitRatioParam)
		{
			int hitRatio = 0;
			// A comma means the ratio depends on gender, given as man, woman and other. Any gender
			// outside Man and Woman uses the third value, so "80,60,40" gives 60 for Woman. Text
			// with fewer than three parts falls back to reading the whole string with ToInt.
			if (hitRatioParam.Contains(","))
			{
				// 性別で命中率が異なる場合 (男性, 女性, その他)
				string[] paramSplit = Common.DelimiterToArray(hitRatioParam);
				if (!paramSplit.IsNullOrEmpty() && paramSplit.Length >= 3)
				{
					switch (hitChara.charaStatus.gender)
					{
						case ExcelDefine.Gender.Man:
							hitRatio = paramSplit[0].ToInt();
							break;
						case ExcelDefine.Gender.Woman:
							hitRatio = paramSplit[1].ToInt();
							break;
						case ExcelDefine.Gender.Other:
						default:
							hitRatio = paramSplit[2].ToInt();
							break;
					}
				}
				else
				{
					hitRatio = hitRatioParam.ToInt();
				}
			}
			else
			{
				hitRatio = hitRatioParam.ToInt();
			}

			// 命中率が0以上の場合
			// 0未満は、必ず命中 or 耐性を無視して命中のため
			if (hitRatio >= 0)
			{
				// デバフ付与確率
				hitRatio =  Mathf.CeilToInt((float)userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.BuffDebuffRatio, hitRatio, false));
			}
			// A ratio of 0 or more is scaled by the user's BuffDebuffRatio status and rounded up.
			// Negative values are returned unchanged, because ApplyDebuffCore reads -1 and -2 as
			// special markers.
			return hitRatio;
		}

		/// <summary>
		/// バフ/デバフのパラメーターを上書きする
		/// </summary>
		/// <param name="buffDebuffParam">バフ/デバフ上書き前パラメーター</param>
		/// <param name="overrideValParam">上書きのパラメーター</param>
		/// <param name="isHitCharaPlayer">命中キャラがプレイヤーかどうか</param>
		public static void OverrideBuffDebuffParam(BuffDebuffParameter buffDebuffParam, string[] overrideValParam, bool isHitCharaPlayer)
		{
			// Override i is written to the target named by m_collisionOverrideList[i], and the
			// loop stops when that list is shorter. Empty or negative override values are skipped,
			// so a negative value is never written. A target of "-1" sets the duration. Otherwise
			// the target is "p-v" or "p-v-w" (dash or comma, spaces removed) with 1-based indices:
			// row p, slot v, and slot w used instead when the target is a player.
			for (int i = 0; i < overrideValParam.Length; i++)
			{
				if (i >= buffDebuffParam.m_collisionOverrideList.Count)
				{
					break;
				}

				string dstParam = buffDebuffParam.m_collisionOverrideList[i];

				// 上書き先・上書き前が空白は不可
				if (dstParam.IsNullOrEmpty() || overrideValParam[i].IsNullOrEmpty())
				{
					continue;
				}

				// 上書き後が0未満は除外
				if (overrideValParam[i].ToFloat() < 0.0f)
				{
					continue;
				}

				if (dstParam == "-1")
				{
					// バフ/デバフ持続時間
					buffDebuffParam.m_removeTimeValue = overrideValParam[i].ToInt();
				}
				else
				{
					// x-y-zで複数の場合がある場合
					string[] dstParamSplit = dstParam.Replace(" ", string.Empty).Split('-', ',');
					if (dstParamSplit.IsNullOrEmpty() || dstParamSplit.Length < 2)
					{
						// 分割できない or パラメーターが足りない
						continue;
					}

					// Example: target "2-3-4" with override "50" writes m_paramsList[1][3] for a
					// player target and m_paramsList[1][2] otherwise. A two-part target such as
					// "2-3" gives playerValIndex -1, so slot [1][2] is used for everyone.
					int paramsIndex = dstParamSplit[0].ToInt() - 1;
					int valIndex = dstParamSplit[1].ToInt() - 1;
					int playerValIndex = (dstParamSplit.Length < 3 ? 0 : dstParamSplit[2].ToInt()) - 1;
					if (playerValIndex >= 0 && isHitCharaPlayer == true)
					{
						if (paramsIndex < 0)
						{
							continue;
						}
						buffDebuffParam.m_paramsList[paramsIndex][playerValIndex] = overrideValParam[i];
					}
					else
					{
						if (paramsIndex < 0 || valIndex < 0)
						{
							continue;
						}
						buffDebuffParam.m_paramsList[paramsIndex][valIndex] = overrideValParam[i];
					}
				}
			}
		}

		/// <summary>
		/// バトル衝突用移動
		/// </summary>
		public static void ApplyBattleCollisionMove(
			BattleCollisionController battleColCtrl,
			BattleCharacter userChara,
			BattleCharacter hitChara,
			MstBattleCollisionData.ValueParam valueParam,
			bool onlyCameraNear = false)
		{
			// m_valueParam layout: [0] move type, [1] base distance, [2] time over which the move
			// runs.
			ExcelDefine.BattleCollisionValueMove moveType = (ExcelDefine.BattleCollisionValueMove)valueParam.m_valueParam[0].ToInt();
			float distance = valueParam.m_valueParam[1].ToFloat();
			float time = valueParam.m_valueParam[2].ToFloat();

			// onlyCameraNear lets a caller apply only a CameraNear move and ignore every other
			// move type.
			if (onlyCameraNear && moveType != ExcelDefine.BattleCollisionValueMove.CameraNear)
			{
				return;
			}

			// 引っ張るの場合
			Vector3 pullPos = Common.VECTOR3_ZERO;

			// The pull point lies at the collision's position, offset toward the target by the
			// target's collision range (at least 1). A pulled character therefore stops at that
			// ring, not at the collision's centre.
			if (moveType == ExcelDefine.BattleCollisionValueMove.Pull)
			{
				float radius = Mathf.Max(1.0f, hitChara.charaStatus.collisionRange);
				pullPos = battleColCtrl.transform.position + battleColCtrl.transform.GetDirectionXZ(hitChara.transform) * radius;
			}

			Vector3 moveVec = Common.VECTOR3_ZERO;
			switch (moveType)
			{
				// Push goes from the collision toward the target. If the two positions give a zero
				// direction, it uses the direction from the user to the target. If that is also
				// zero, it uses the reverse of the target's facing.
				case ExcelDefine.BattleCollisionValueMove.Push:
					moveVec = battleColCtrl.transform.GetDirectionXZ(hitChara.transform);
					if (moveVec.sqrMagnitude.SafeEquals(0.0f))
					{
						moveVec = userChara.transform.GetDirectionXZ(hitChara.transform);
					}
					if (moveVec.sqrMagnitude.SafeEquals(0.0f))
					{
						moveVec = hitChara.transform.forward;
						moveVec = -moveVec.normalized;
					}
					break;

				case ExcelDefine.BattleCollisionValueMove.Pull:
					moveVec = hitChara.transform.position.GetDirectionXZ(pullPos);
					break;

				// Up and Down use the target's own up axis, so they follow any tilt of its
				// transform rather than world up.
				case ExcelDefine.BattleCollisionValueMove.Up:
					moveVec = hitChara.transform.up;
					moveVec = moveVec.normalized;
					break;

				case ExcelDefine.BattleCollisionValueMove.Down:
					moveVec = hitChara.transform.up;
					moveVec = -moveVec.normalized;
					break;

				case ExcelDefine.BattleCollisionValueMove.Forward:
					moveVec = battleColCtrl.transform.forward;
					moveVec = moveVec.normalized;
					break;

				// CameraNear moves along the XZ direction from the battle centre toward the main
				// camera.
				case ExcelDefine.BattleCollisionValueMove.CameraNear:
					moveVec = SingletonMonoBehaviour<BattleManager>.instance.battleCenterPosition.GetDirectionXZ(SingletonMonoBehaviour<MainCameraManager>.instance.transCamera.position);
					break;

				// An unknown move type does nothing.
				default:
					return;
			}

			// 重さに対して補正をかける
			distance = (distance / 3.0f) * (4 - hitChara.charaStatus.weight);

			// 引き寄せの場合は引き寄せ位置を越えないように補正
			if (moveType == ExcelDefine.BattleCollisionValueMove.Pull)
			{
				// 補正後の距離が引き寄せ位置までの距離を越したら、その距離に制限する
				float length = hitChara.transform.position.DistanceXZ(pullPos);
				// After the weight scaling, a pull is capped at the XZ distance to the pull point,
				// so it never overshoots.
				if (distance > length)
				{
					distance = length;
				}
			}

			// The base distance was scaled by (4 - weight) / 3. Weight 1 keeps the base, weight 2
			// gives two thirds, and weight 4 or more gives 0 or less, which skips the move here.
			if (distance > 0.0f)
			{
				// The destination keeps the current height except for Up and Down. It then passes
				// through ClampBattleRange by reference, and speed comes from the final distance
				// and the time.
				Vector3 destPos = hitChara.transform.position + (moveVec * distance);

				if (moveType != ExcelDefine.BattleCollisionValueMove.Up && moveType != ExcelDefine.BattleCollisionValueMove.Down)
				{
					destPos.y = hitChara.transform.position.y;
				}

				ClampBattleRange(ref destPos);

				float speed = Common.GetMoveSpeed(distance, time);

				hitChara.MoveToMoveCollisionParam(speed, destPos);
			}
		}

		/// <summary>
		/// Returns true when the target holds a perfect-avoid buff for this trigger. In that case
		/// it plays the buff's effect and reserves a removal count on globalPoint through
		/// AddBuffDebuffRemoveCountReserve.
		/// </summary>
		static bool CheckBuffPerfectAvoid(BattleCharacter hitChara, ExcelDefine.BuffDebuffTrigger trigger)
		{
			BuffDebuffParameter paramPerfectAvoid = hitChara.charaStatus.GetBuffParamPerfectAvoid(trigger);
			if (paramPerfectAvoid != null)
			{
				// 効果エフェクトあれば
				hitChara.PlayBuffDebuffEffect(paramPerfectAvoid.m_playEffectId);

				// 効果時のバフ減少整理。
				SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddBuffDebuffRemoveCountReserve(hitChara, paramPerfectAvoid);

				return true;
			}
			return false;
		}

		/// <summary>
		/// Same shape as the perfect-avoid check, but it reads the perfect-defence buff for the
		/// trigger.
		/// </summary>
		static bool CheckBuffPerfectDefence(BattleCharacter hitChara, ExcelDefine.BuffDebuffTrigger trigger)
		{
			BuffDebuffParameter paramPerfectDefence = hitChara.charaStatus.GetBuffParamPerfectDefence(trigger);
			if (paramPerfectDefence != null)
			{
				// 効果エフェクトあれば
				hitChara.PlayBuffDebuffEffect(paramPerfectDefence.m_playEffectId);

				// 効果時のバフ減少整理。
				SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddBuffDebuffRemoveCountReserve(hitChara, paramPerfectDefence);

				return true;
			}
			return false;
		}

		/// <summary>
		/// 命中判定
		/// </summary>
		/// <param name="ignoreAllDefence">絶対的カバー</param>
		public static bool JudgeHit(BattleCharacter userChara, BattleCharacter hitChara, MstBattleCollisionData.ValueParam valueParam, out bool ignoreAllDefence)
		{
			// The collision ratio starts at DEFAULT_HIT_RATIO. Damage collisions replace it with
			// m_valueParam[2], adjusted by the HitRatio status. If the user has Sync, it instead
			// takes the highest adjusted value among Sync holders in the party, never less than
			// the unadjusted value. For example, a base of 90 with members adjusting to 95 and 100
			// gives 100.
			ignoreAllDefence = false; // デフォルトは無効。

			// 命中率。(デフォルトは100)
			var collisionHitRatio = DEFAULT_HIT_RATIO;
			if (IsDamageTypeCollision(valueParam))
			{
				collisionHitRatio = valueParam.m_valueParam[2].ToInt();
				if (userChara.IsBuffType(ExcelDefine.Buff.Sync))
				{
					int tmpCollisionHitRatio = collisionHitRatio;
					// パーティ名簿順に見る。
					for (int i = 0; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++)
					{
						BattleCharacter targetchara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
						if (targetchara.IsParty(userChara) &&
							targetchara.IsBuffType(ExcelDefine.Buff.Sync))
						{
							int targetCollisionHitRatio = Mathf.CeilToInt((float)targetchara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.HitRatio, collisionHitRatio, false));

							// 単純に最高命中率を持ってくる。
							if (tmpCollisionHitRatio < targetCollisionHitRatio)
							{
								tmpCollisionHitRatio = targetCollisionHitRatio;
							}
						}
					}
					collisionHitRatio = tmpCollisionHitRatio;
				}
				else
				{
					// 命中上昇を加算する。
					collisionHitRatio = Mathf.CeilToInt((float)userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.HitRatio, collisionHitRatio, false));
				}
			}

			// Collisions that are not damage keep hitRatio at DEFAULT_HIT_RATIO. Ratio damage
			// subtracts ratioResist. Physical, magical, special and fixed damage subtract avoid,
			// plus any Setsuna avoid bonus on players, clamped to 0..99999. For example, 95
			// against avoid 20 gives 75.
			int hitRatio = DEFAULT_HIT_RATIO;
			if (IsRatioDamageCollision(valueParam))
			{
				// 割合は耐性を考慮する。
				hitRatio = collisionHitRatio - hitChara.charaStatus.ratioResist;
			}
			else if (IsPhysicalDamageCollision(valueParam) ||
					 IsMagicalDamageCollision(valueParam) ||
					 IsSpecialDamageCollision(valueParam) ||
					 IsFixDamageCollision(valueParam))
			{
				// 現状、ダメージ計算を伴う攻撃は、回避も考慮する。
				int avoid = hitChara.charaStatus.avoid;

				// 回避上昇セツナ
				if (hitChara.isPlayer)
				{
					int avoidRatio = GetAvoidRatioUpValue(SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, hitChara);
					if (avoidRatio > 0)
					{
						avoid = Mathf.Clamp(avoid + avoidRatio, 0, 99999);
					}
				}

				// 回避も考慮。
				hitRatio = collisionHitRatio - avoid;
			}

			// A negative collision ratio can only come from damage data and forces a full hit. A
			// ratio of -2 or lower also sets ignoreAllDefence, which skips perfect avoid and makes
			// the hit succeed whatever the roll.
			if (collisionHitRatio < 0)
			{
				// 0未満の場合は、必ず命中。
				hitRatio = DEFAULT_HIT_RATIO;
			}

			// -2以下の場合は、防御効果を全て無視する。
			if (collisionHitRatio <= -2)
			{
				ignoreAllDefence = true;
			}

			// 絶対的カバーでないなら
			if (!ignoreAllDefence)
			{
				// ダメージの場合は、パーフェクトガードを考慮する。
				if (IsDamageTypeCollision(valueParam))
				{
					// Perfect-avoid triggers are tried in the order physical, magical, special,
					// ratio, fixed. Once one succeeds, the short-circuit stops later
					// CheckBuffPerfectAvoid calls, so only one buff plays its effect and reserves
					// a removal.
					bool checkPerfectAvoid = false;

					if (IsPhysicalDamageCollision(valueParam) &&
						CheckBuffPerfectAvoid(hitChara, ExcelDefine.BuffDebuffTrigger.Physical))
					{
						checkPerfectAvoid = true;
					}

					if (!checkPerfectAvoid &&
						IsMagicalDamageCollision(valueParam) &&
						CheckBuffPerfectAvoid(hitChara, ExcelDefine.BuffDebuffTrigger.Magical))
					{
						checkPerfectAvoid = true;
					}

					if (!checkPerfectAvoid &&
						IsSpecialDamageCollision(valueParam) &&
						CheckBuffPerfectAvoid(hitChara, ExcelDefine.BuffDebuffTrigger.Special))
					{
						checkPerfectAvoid = true;
					}

					if (!checkPerfectAvoid &&
					IsRatioDamageCollision(valueParam) &&
					CheckBuffPerfectAvoid(hitChara, ExcelDefine.BuffDebuffTrigger.Ratio))
					{
						checkPerfectAvoid = true;
					}

					if (!checkPerfectAvoid &&
						IsFixDamageCollision(valueParam) &&
						CheckBuffPerfectAvoid(hitChara, ExcelDefine.BuffDebuffTrigger.Fix))
					{
						checkPerfectAvoid = true;
					}

					if (checkPerfectAvoid)
					{
						hitRatio = 0;
					}
				}
			}

			// The BATTLE_AVOID_DISABLE artifact flag overrides every earlier result, including
			// perfect avoid, by restoring the full ratio.
			if (SingletonMonoBehaviour<BattleManager>.instance.IsEnableArtifactFlag(EventValue.BATTLE_AVOID_DISABLE))
			{
				hitRatio = DEFAULT_HIT_RATIO;
			}

			// On a miss, the target's turn-avoid flag is set. Player targets also count the avoid
			// in both reserve counters and clear isAfterDamage.
			int randompRatio = Common.RandomRange(1, DEFAULT_HIT_RATIO);
			if (hitRatio >= randompRatio || ignoreAllDefence)
			{
				return true;
			}

			// 回避したとき
			hitChara.battlePoint.isTurnAvoid = true;

			if (hitChara.isPlayer)
			{
				// 回避数加算。
				hitChara.battlePoint.AddPowerManageCountReserve(ExcelDefine.PowerManageType.AvoidCount, true, 1);

				// 中断しない回避数加算。
				SingletonMonoBehaviour<GameManager>.instance.AddAvoidCount();

				hitChara.battlePoint.isAfterDamage = false;
			}

			return false;
		}

		/// <summary>
		/// クリティカル判定
		/// </summary>
		public static bool JudgeCritical(BattleCharacter userChara, float collisionCriticalRatio, bool userIsPlayer)
		{
			// A negative collision ratio means no critical. Otherwise the chance is the user's
			// critical, plus the collision ratio, plus any CriticalUp bonus. For example, 10 + 5 +
			// 5 = 20 against the draw. The BATTLE_CRITICAL_DISABLE flag zeroes the chance.
			if (collisionCriticalRatio < 0)
			{
				// 0未満の場合はクリティカルしない
				return false;
			}

			var criticalRatio = userChara.charaStatus.critical + collisionCriticalRatio;

			string rate;
			if (userChara.battlePoint.IsSlotBonus(ExcelDefine.LotType.CriticalUp, out rate))
			{
				criticalRatio += rate.ToInt();
			}

			// 無効
			if (SingletonMonoBehaviour<BattleManager>.instance.IsEnableArtifactFlag(EventValue.BATTLE_CRITICAL_DISABLE))
			{
				criticalRatio = 0f;
			}

			bool result = (criticalRatio >= Common.RandomRange(1, DEFAULT_HIT_RATIO));
			if (result)
			{
				// The per-turn player critical flag is set only for player users while the game
				// state is STATE_BATTLE.
				if (userIsPlayer && SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState() == MainSceneState.STATE_BATTLE)
				{
					// プレイヤーターン中にクリティカルした
					SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerCritical = true;
				}
			}

			return result;
		}

		/// <summary>
		/// ダメージ計算に使用する一番倍率の高い属性を算出
		/// </summary>
		/// <returns>属性倍率(ダメージ計算に使用)</returns>
		/// <param name="userChara">使用者キャラ</param>
		/// <param name="hitChara">命中キャラ</param>
		/// <param name="mixElement">除外属性との複合属性</param>
		/// <param name="collisionElement">ダメージ属性</param>
		/// <param name="weaponElement">武器属性</param>
		/// <param name="buffElement">バフ/デバフ属性</param>
		/// <param name="setsunaAddElement">継続スキル属性</param>
		/// <param name="setsunaAddElementList">継続スキル属性リスト</param>
		/// <param name="powManageElementPowList">戦術属性リスト</param>
		/// <param name="maxDamageElement">ダメージ属性(修正前)</param>
		static float JudgeMaxDamageElementRate(
			BattleCharacter userChara,
			BattleCharacter hitChara,
			ExcelDefine.Element mixElement,
			ExcelDefine.Element collisionElement,
			ExcelDefine.Element weaponElement,
			ExcelDefine.Element buffElement,
			ExcelDefine.Element setsunaAddElement,
			List<SetsunaAddElementParam> setsunaAddElementList,
			List<SetsunaAddElementParam> powManageElementPowList,
			out ExcelDefine.Element maxDamageElement)
		{
			// When an enemy hits a player with an element other than None or Normal on the
			// collision or buff, BattleManager is told about ReceiveElementDamage before any rate
			// is computed.
			maxDamageElement = ExcelDefine.Element.None;

			// ダメージ判定は属性耐性無効か、耐性を下げる。
			if (userChara.isEnemy && hitChara.isPlayer)
			{
				// 敵が味方に攻撃した場合
				if ((collisionElement != ExcelDefine.Element.None && collisionElement != ExcelDefine.Element.Normal) ||
					(buffElement != ExcelDefine.Element.None && buffElement != ExcelDefine.Element.Normal))
				{
					SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListEnemyTurn(ExcelDefine.SetsunaActionTerms.ReceiveElementDamage);
				}
			}

			// 最大の倍率を持つ属性を取得する。
			Dictionary<ExcelDefine.Element, float> elementRateDict = null;
			// Every element flag other than None and Normal that mixElement contains gets a rate
			// from GetElementDamageRate. The dictionary is created only on the first match, so
			// null means no element applied, and the method returns Normal at 1.0.
			Array elements = Enum.GetValues(typeof(ExcelDefine.Element));
			for (int i = 0; i < elements.Length; i++)
			{
				ExcelDefine.Element element = (ExcelDefine.Element)elements.GetValue(i);
				if (element == ExcelDefine.Element.None || element == ExcelDefine.Element.Normal)
				{
					continue;
				}

				if (mixElement.HasFlag(element))
				{
					float rate = GetElementDamageRate(
						userChara,
						hitChara,
						element,
						collisionElement,
						weaponElement,
						buffElement,
						setsunaAddElement);
					if (elementRateDict == null)
					{
						elementRateDict = new Dictionary<ExcelDefine.Element, float>(8);
					}
					elementRateDict.Add(element, rate);
				}
			}

			// 属性攻撃していない場合
			if (elementRateDict == null)
			{
				maxDamageElement = ExcelDefine.Element.Normal;
				return 1.0f;
			}

			// 攻撃判定がある属性から最高倍率を持つ物を取得する。
			float maxDamageElementRate = float.MinValue;
			foreach (var data in elementRateDict)
			{
				if (maxDamageElementRate < data.Value)
				{
					maxDamageElementRate = data.Value;
				}
			}

			// 最大倍率を持つ属性リストにする。
			List<ExcelDefine.Element> strongElementList = new List<ExcelDefine.Element>(8);
			foreach (var data in elementRateDict)
			{
				if (maxDamageElementRate == data.Value)
				{
					strongElementList.Add(data.Key);
				}
			}

			// 最大属性が複数存在する場合は
			// セツナスキルの属性加算が高い方に寄せる。
			// 同値の場合はセツナスキルの優先度に依存
			int maxSetsunaAddPow = -1;
			if (!strongElementList.IsNullOrEmpty())
			{
				// The first pick is random among the tied elements. With two or more ties, the
				// Setsuna add list and then the power-manage list replace it with the tied element
				// that has the highest m_addPower. Both lists share maxSetsunaAddPow, so a
				// power-manage entry must beat the best Setsuna value.
				maxDamageElement = strongElementList.GetRandom();
				if (strongElementList.Count >= 2)
				{
					// セツナスキル
					if (!setsunaAddElementList.IsNullOrEmpty())
					{
						for (int i = 0; i < strongElementList.Count; i++)
						{
							int index = setsunaAddElementList.FindIndex(x => x.m_element == strongElementList[i]);
							if (index >= 0 && setsunaAddElementList[index].m_addPower > maxSetsunaAddPow)
							{
								maxDamageElement = strongElementList[i];
								maxSetsunaAddPow = setsunaAddElementList[index].m_addPower;
							}
						}
					}

					// 戦術
					if (!powManageElementPowList.IsNullOrEmpty())
					{
						for (int i = 0; i < strongElementList.Count; i++)
						{
							int index = powManageElementPowList.FindIndex(x => x.m_element == strongElementList[i]);
							if (index >= 0 && powManageElementPowList[index].m_addPower > maxSetsunaAddPow)
							{
								maxDamageElement = strongElementList[i];
								maxSetsunaAddPow = powManageElementPowList[index].m_addPower;
							}
						}
					}
				}
			}
			// 攻撃判定がない属性なので、無属性とする。
			if (maxDamageElement == ExcelDefine.Element.None ||
				maxDamageElementRate <= 1.0f && !setsunaAddElementList.IsNullOrEmpty() && setsunaAddElementList.FindIndex(x => x.m_element == ExcelDefine.Element.Normal && x.m_addPower > maxSetsunaAddPow) >= 0 ||
				maxDamageElementRate <= 1.0f && !powManageElementPowList.IsNullOrEmpty() && powManageElementPowList.FindIndex(x => x.m_element == ExcelDefine.Element.Normal && x.m_addPower > maxSetsunaAddPow) >= 0)
			{
				// The result becomes Normal at 1.0 when no element was picked, or when the best
				// rate is at most 1.0 and either list has a Normal entry whose power beats
				// maxSetsunaAddPow. Without ties that value is still -1, so any Normal entry with
				// power 0 or more wins.
				maxDamageElement = ExcelDefine.Element.Normal;
				maxDamageElementRate = 1.0f;
			}

			// After the fallback, a rate of 0 or less on an enemy-to-player hit tells
			// BattleManager about ReceiveResistElement.
			if (userChara.isEnemy && hitChara.isPlayer && maxDamageElementRate <= 0.0f)
			{
				// 敵が味方に攻撃した場合
				SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListEnemyTurn(ExcelDefine.SetsunaActionTerms.ReceiveResistElement);
			}

			return maxDamageElementRate;
		}

		/// <summary>
		/// 属性の使用倍率の計算
		/// </summary>
		/// <returns>The element damage rate.</returns>
		/// <param name="userChara">User chara.</param>
		/// <param name="hitChara">Hit chara.</param>
		/// <param name="useElement">Use element.</param>
		/// <param name="collisionElement">Collision element.</param>
		/// <param name="weaponElement">Weapon element.</param>
		/// <param name="buffElement">Buff element.</param>
		/// <param name="setsunaAddElement">Setsuna add element.</param>
		static float GetElementDamageRate(
			BattleCharacter userChara,
			BattleCharacter hitChara,
			ExcelDefine.Element useElement,
			ExcelDefine.Element collisionElement,
			ExcelDefine.Element weaponElement,
			ExcelDefine.Element buffElement,
			ExcelDefine.Element setsunaAddElement)
		{
			// Normal and None count as 1.0. The overlap ratio from globalBattleData applies only
			// when the element appears on the weapon or collision and also on the buff or Setsuna
			// add element. The resist factor uses the target's element resist, plus the Setsuna
			// resist bonus for players. The product is clamped to 0..SETSUNA_STOCK_POINT, so
			// resist above DEFAULT_HIT_RATIO ends at 0.
			if (useElement == ExcelDefine.Element.Normal || useElement == ExcelDefine.Element.None)
			{
				return 1.0f;
			}

			// 属性被り無し
			float overrapRatio = 1.0f;

			if (weaponElement.HasFlag(useElement) || collisionElement.HasFlag(useElement))
			{
				// 武器(キャラ)やコマンド攻撃属性と同属性指定あり時
				if (buffElement.HasFlag(useElement) || setsunaAddElement.HasFlag(useElement))
				{
					// 属性被り倍率を設定
					overrapRatio = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_elementOverlapRatio / SETSUNA_STOCK_POINT;
				}
			}

			// セツナスキルによる属性耐性上昇チェック
			int setsunaResistUpValue = hitChara.isPlayer ? GetElementResistUpValue(SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, hitChara) : 0;
			float elementResist = (DEFAULT_HIT_RATIO - (hitChara.charaStatus.GetElementResist(useElement) + setsunaResistUpValue)) / SETSUNA_STOCK_POINT;
			float rate = overrapRatio * elementResist;
			return Mathf.Clamp(rate, 0f, SETSUNA_STOCK_POINT);
		}
	}
}
