/*
 * Extension methods that turn setsuna master data and a list of available setsuna entries into
 * battle values: a collision fast-play check, effect-name counts, support totals, power-manage
 * params, cut defence, power-up, element, debuff, critical and range bonuses, and the replay-skill
 * entry. Most of the list aggregators share one selection rule. With a null subTargetSetsunaData
 * they read each entry's main data, scaled by sublimationSetsunaApplyParamSumRate on a
 * SetsunaApply sublimation player turn. Otherwise they read only entries whose main data equals
 * the given one, taking that entry's sub data when isSubSetsuna, or else its sublimation data on a
 * sublimation enemy turn. A null or empty input list yields zero, None or null. The only shared
 * state is two predicates cached in static fields on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Garveto
{
	public static partial class BattleCommon
	{
		/// <summary>
		/// Built lazily in IsSetsunaCollisionFastPlay on the first collision that has value params.
		/// Later calls reuse it, so the lambda is not wrapped in a new delegate on every call.
		/// </summary>
		private static Predicate<MstBattleCollisionData.ValueParam> s_supportCollisionMatch;
		/// <summary>
		/// Same lazy caching as the support predicate, wrapping IsDamageTypeCollision. It is
		/// assigned only once some collision has passed the support check.
		/// </summary>
		private static Predicate<MstBattleCollisionData.ValueParam> s_damageCollisionMatch;

		/// <summary>
		/// Returns true only for PlaySequence data where at least one listed collision has a damage
		/// entry and no listed collision has a support entry (heal, add or remove buff, add or
		/// remove debuff). Example: with ids "A" and "B" at indices 2 and 3, a damage-only "A" sets
		/// the result to true, but a "B" holding a heal entry then returns false.
		/// </summary>
		public static bool IsSetsunaCollisionFastPlay(this MstSetsunaSystemData.Param self)
		{
			if (self.m_valueType != (int)ExcelDefine.SetsunaSystem.PlaySequence)
			{
				return false;
			}
			bool result = false;
			// Collision ids are read from index 2 onward; indices 0 and 1 are not looked up here.
			for (int i = 2; i < self.m_param.Length; i++)
			{
				if (!self.m_param[i].IsNullOrEmpty())
				{
					MstBattleCollisionData.Param battleCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleCollisionData(self.m_param[i]);
					// A missing collision record or one with no value params is skipped without
					// changing the result.
					if (battleCollisionData != null && !battleCollisionData.m_valueParamList.IsNullOrEmpty<MstBattleCollisionData.ValueParam>())
					{
						List<MstBattleCollisionData.ValueParam> valueParamList = battleCollisionData.m_valueParamList;
						Predicate<MstBattleCollisionData.ValueParam> supportMatch;
						// The assignment inside the condition stores the new predicate in the
						// static field and in the local at the same time.
						if ((supportMatch = BattleCommon.s_supportCollisionMatch) == null)
						{
							supportMatch = (BattleCommon.s_supportCollisionMatch = ((MstBattleCollisionData.ValueParam x) => BattleCommon.IsHealTypeCollision(x) || BattleCommon.IsAddBuffParam(x) || BattleCommon.IsAddDebuffParam(x) || BattleCommon.IsRemoveBuffParam(x) || BattleCommon.IsRemoveDebuffParam(x)));
						}
						// A support entry anywhere decides the answer, so this check has to stay
						// ahead of the damage check and must return rather than just clear the
						// result.
						if (valueParamList.FindIndex(supportMatch) >= 0)
						{
							return false;
						}
						Predicate<MstBattleCollisionData.ValueParam> damageMatch;
						if ((damageMatch = BattleCommon.s_damageCollisionMatch) == null)
						{
							damageMatch = (BattleCommon.s_damageCollisionMatch = new Predicate<MstBattleCollisionData.ValueParam>(BattleCommon.IsDamageTypeCollision));
						}
						// A damage hit does not end the loop, because a later collision can still
						// veto the result through the support check above.
						if (valueParamList.FindIndex(damageMatch) >= 0)
						{
							result = true;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Works in two passes. The first gathers the collision records named from index 2 of every
		/// PlaySequence entry. The second counts effect names: a collision's base effect adds 1,
		/// and each value param's hit effect adds its maxHitNum. Example: base effect "X" plus two
		/// hit entries with effect "Y" and maxHitNum "3" and "0" gives X:1, Y:4. Returns null for a
		/// null or empty list, or when no named effect is found.
		/// </summary>
		public static Dictionary<string, int> GetSetsunaCollisionEffectNameAndCountDic(this List<MstSetsunaSystemData.Param> self)
		{
			Dictionary<string, int> result;
			if (self.IsNullOrEmpty<MstSetsunaSystemData.Param>())
			{
				result = null;
			}
			else
			{
				// Both containers stay null until something is found, so a list with no usable
				// collisions returns null rather than an empty dictionary.
				Dictionary<string, int> effectNameAndCountDic = null;
				List<MstBattleCollisionData.Param> collisionDataList = null;
				for (int i = 0; i < self.Count; i++)
				{
					if (self[i].m_valueType == (int)ExcelDefine.SetsunaSystem.PlaySequence)
					{
						// As in IsSetsunaCollisionFastPlay, only params from index 2 onward are
						// treated as collision ids.
						for (int j = 2; j < self[i].m_param.Length; j++)
						{
							if (!self[i].m_param[j].IsNullOrEmpty())
							{
								MstBattleCollisionData.Param battleCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleCollisionData(self[i].m_param[j]);
								if (battleCollisionData != null)
								{
									// SafeAdd skips a collision already listed, so a
									// collision that two skills share counts its effects once.
									collisionDataList = collisionDataList.SafeAdd(battleCollisionData, 64);
								}
							}
						}
					}
				}
				if (!collisionDataList.IsNullOrEmpty<MstBattleCollisionData.Param>())
				{
					for (int k = 0; k < collisionDataList.Count; k++)
					{
						MstBattleCollisionData.Param collisionData = collisionDataList[k];
						// An empty effect id or an effect record without a name contributes
						// nothing, but the collision's hit effects are still counted below.
						if (!collisionData.m_baseParam.m_effectId.IsNullOrEmpty())
						{
							MstEffectData.Param effectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(collisionData.m_baseParam.m_effectId, true);
							if (effectData != null && !effectData.m_effectName.IsNullOrEmpty())
							{
								if (effectNameAndCountDic == null)
								{
									effectNameAndCountDic = new Dictionary<string, int>(32);
								}
								// Keys are effect names, not ids, so two effect ids sharing a name
								// add into one count.
								if (effectNameAndCountDic.ContainsKey(effectData.m_effectName))
								{
									effectNameAndCountDic[effectData.m_effectName] = effectNameAndCountDic[effectData.m_effectName] + 1;
								}
								else
								{
									effectNameAndCountDic.Add(effectData.m_effectName, 1);
								}
							}
						}
						if (!collisionData.m_valueParamList.IsNullOrEmpty<MstBattleCollisionData.ValueParam>())
						{
							for (int l = 0; l < collisionData.m_valueParamList.Count; l++)
							{
								if (!collisionData.m_valueParamList[l].m_hitEffectId.IsNullOrEmpty())
								{
									MstEffectData.Param hitEffectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(collisionData.m_valueParamList[l].m_hitEffectId, true);
									if (hitEffectData != null && !hitEffectData.m_effectName.IsNullOrEmpty())
									{
										int hitNum = collisionData.m_valueParamList[l].m_maxHitNum.ToInt();
										// A zero or negative maxHitNum still counts the hit effect
										// once.
										if (hitNum <= 0)
										{
											hitNum = 1;
										}
										if (effectNameAndCountDic == null)
										{
											effectNameAndCountDic = new Dictionary<string, int>(32);
										}
										if (effectNameAndCountDic.ContainsKey(hitEffectData.m_effectName))
										{
											effectNameAndCountDic[hitEffectData.m_effectName] = effectNameAndCountDic[hitEffectData.m_effectName] + hitNum;
										}
										else
										{
											effectNameAndCountDic.Add(hitEffectData.m_effectName, hitNum);
										}
									}
								}
							}
						}
					}
				}
				result = effectNameAndCountDic;
			}
			return result;
		}
		/// <summary>
		/// Totals the checkSetsunaValue-typed values that reach checkChara from up to three sources
		/// per entry. The main data is skipped on a sublimation enemy turn; the sub data counts
		/// when isSubSetsuna; the sublimation data counts on an enemy turn. All three can add for
		/// the same entry. Each source must pass IsSetsunaTargetCheck with the target read from
		/// param[1], and its amount is param[0]. Values are summed, except for BuffRemoveTurnUp,
		/// which keeps the largest. Example: a main value of 3 and a sub value of 5 give 8, or 5
		/// for BuffRemoveTurnUp.
		/// </summary>
		public static int GetCommonSupportValue(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara, ExcelDefine.SetsunaSystem checkSetsunaValue)
		{
			int result;
			if (self.IsNullOrEmpty<BattleAvailableSetsuna>())
			{
				result = 0;
			}
			else
			{
				int supportValue = 0;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					// On a sublimation enemy turn the main data is left out, and the sublimation
					// branch further down supplies that entry's value instead.
					if (!battleAvailableSetsuna.isSublimationEnemyTurn)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						if (valueType == checkSetsunaValue)
						{
							ExcelDefine.SetsunaTarget setsunaTarget = battleAvailableSetsuna.m_mainSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
							if (SingletonMonoBehaviour<BattleManager>.instance.IsSetsunaTargetCheck(battleAvailableSetsuna.m_userChara, checkChara, setsunaTarget))
							{
								int mainValue = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
								// Scaling rounds up. Example: 10 with a rate of 1.25 gives
								// CeilToInt(12.5) = 13.
								if (battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
								{
									mainValue = Mathf.CeilToInt(mainValue * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
								}
								if (checkSetsunaValue == ExcelDefine.SetsunaSystem.BuffRemoveTurnUp)
								{
									if (supportValue < mainValue)
									{
										supportValue = mainValue;
									}
								}
								else
								{
									supportValue += mainValue;
								}
							}
						}
					}
					if (battleAvailableSetsuna.isSubSetsuna)
					{
						ExcelDefine.SetsunaSystem subValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
						if (subValueType == checkSetsunaValue)
						{
							ExcelDefine.SetsunaTarget subSetsunaTarget = battleAvailableSetsuna.m_subSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
							if (SingletonMonoBehaviour<BattleManager>.instance.IsSetsunaTargetCheck(battleAvailableSetsuna.m_userChara, checkChara, subSetsunaTarget))
							{
								int subValue = battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToInt();
								// Only sub and sublimation values are quartered for AtbpUp and
								// SpUp, rounding up; the main value is not. Example: 10 becomes
								// CeilToInt(2.5) = 3.
								if (checkSetsunaValue == ExcelDefine.SetsunaSystem.AtbpUp || checkSetsunaValue == ExcelDefine.SetsunaSystem.SpUp)
								{
									subValue = Mathf.CeilToInt(subValue * 0.25f);
								}
								if (checkSetsunaValue == ExcelDefine.SetsunaSystem.BuffRemoveTurnUp)
								{
									if (supportValue < subValue)
									{
										supportValue = subValue;
									}
								}
								else
								{
									supportValue += subValue;
								}
							}
						}
					}
					if (battleAvailableSetsuna.isSublimationEnemyTurn)
					{
						ExcelDefine.SetsunaSystem sublimationValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
						if (sublimationValueType == checkSetsunaValue)
						{
							ExcelDefine.SetsunaTarget sublimationSetsunaTarget = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
							if (SingletonMonoBehaviour<BattleManager>.instance.IsSetsunaTargetCheck(battleAvailableSetsuna.m_userChara, checkChara, sublimationSetsunaTarget))
							{
								int sublimationValue = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToInt();
								// The rate is applied before the quarter cut. Example: 10 with a
								// rate of 1.5 gives 15, then CeilToInt(3.75) = 4 for AtbpUp or
								// SpUp.
								if (BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
								{
									sublimationValue = Mathf.CeilToInt(sublimationValue * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
								}
								if (checkSetsunaValue == ExcelDefine.SetsunaSystem.AtbpUp || checkSetsunaValue == ExcelDefine.SetsunaSystem.SpUp)
								{
									sublimationValue = Mathf.CeilToInt(sublimationValue * 0.25f);
								}
								if (checkSetsunaValue == ExcelDefine.SetsunaSystem.BuffRemoveTurnUp)
								{
									if (supportValue < sublimationValue)
									{
										supportValue = sublimationValue;
									}
								}
								else
								{
									supportValue += sublimationValue;
								}
							}
						}
					}
				}
				result = supportValue;
			}
			return result;
		}
		/// <summary>
		/// Converts PowerManage setsuna data into new PowerManage collision value params, using the
		/// selection rule of the overview. Slot 0 holds the power-manage type in numeric form, and
		/// the remaining slots are copied unchanged from the setsuna params. Returns null when
		/// nothing matches.
		/// </summary>
		public static List<MstBattleCollisionData.ValueParam> GetPowerManageList(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData)
		{
			List<MstBattleCollisionData.ValueParam> result;
			if (self.IsNullOrEmpty<BattleAvailableSetsuna>())
			{
				result = null;
			}
			else
			{
				List<MstBattleCollisionData.ValueParam> valueParamList = null;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					if (subTargetSetsunaData == null)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						if (valueType == ExcelDefine.SetsunaSystem.PowerManage)
						{
							MstBattleCollisionData.ValueParam valueParam = new MstBattleCollisionData.ValueParam();
							valueParam.m_valueType = (int)ExcelDefine.BattleCollisionValue.PowerManage;
							// Param 0 is parsed as a PowerManageType and written back as its
							// integer text. Params from index 1 are copied as strings at the same
							// indices.
							valueParam.m_valueParam[0] = ((int)battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.PowerManageType>()).ToString();
							for (int j = 1; j < battleAvailableSetsuna.m_mainSetsunaData.m_param.Length; j++)
							{
								valueParam.m_valueParam[j] = battleAvailableSetsuna.m_mainSetsunaData.m_param[j];
							}
							// The rate is stored only for SetsunaApply sublimation, but the
							// sublimation flag below follows isSublimationPlayerTurn whatever the
							// sublimation type is.
							if (battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
							{
								valueParam.m_sublimationPowerManageRate = battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate;
							}
							valueParam.m_isSublimationPowerManage = battleAvailableSetsuna.isSublimationPlayerTurn;
							valueParamList = valueParamList.SafeAdd(valueParam, 64);
						}
					}
					else
					{
						if (subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData)
						{
							if (battleAvailableSetsuna.isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem subValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								if (subValueType == ExcelDefine.SetsunaSystem.PowerManage)
								{
									MstBattleCollisionData.ValueParam subValueParam = new MstBattleCollisionData.ValueParam();
									subValueParam.m_valueType = (int)ExcelDefine.BattleCollisionValue.PowerManage;
									subValueParam.m_valueParam[0] = ((int)battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToEnum<ExcelDefine.PowerManageType>()).ToString();
									for (int k = 1; k < battleAvailableSetsuna.m_subSetsunaData.m_param.Length; k++)
									{
										subValueParam.m_valueParam[k] = battleAvailableSetsuna.m_subSetsunaData.m_param[k];
									}
									// Sub data carries neither a rate nor the sublimation flag, so
									// its params keep their default values.
									valueParamList = valueParamList.SafeAdd(subValueParam, 64);
								}
							}
							else
							{
								// The sublimation data is looked at only when the matched entry
								// has no sub setsuna.
								if (battleAvailableSetsuna.isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem sublimationValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									if (sublimationValueType == ExcelDefine.SetsunaSystem.PowerManage)
									{
										MstBattleCollisionData.ValueParam sublimationValueParam = new MstBattleCollisionData.ValueParam();
										sublimationValueParam.m_valueType = (int)ExcelDefine.BattleCollisionValue.PowerManage;
										sublimationValueParam.m_valueParam[0] = ((int)battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToEnum<ExcelDefine.PowerManageType>()).ToString();
										for (int l = 1; l < battleAvailableSetsuna.m_sublimationSetsunaData.m_param.Length; l++)
										{
											sublimationValueParam.m_valueParam[l] = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[l];
										}
										if (BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
										{
											sublimationValueParam.m_sublimationPowerManageRate = battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate;
										}
										// Unlike the main branch, this flag is set
										// unconditionally, since this branch runs only on a
										// sublimation enemy turn.
										sublimationValueParam.m_isSublimationPowerManage = true;
										valueParamList = valueParamList.SafeAdd(sublimationValueParam, 64);
									}
								}
							}
						}
					}
				}
				result = valueParamList;
			}
			return result;
		}
		/// <summary>
		/// Both outputs are reset first, so an empty list leaves None and 0. Matching types are
		/// OR-combined and ratios from param[1] are summed, using the selection rule of the
		/// overview. Example: main entries with ratios 20 and 30 give 50; if the 20 is scaled by a
		/// rate of 1.5 the total is 30 + 30 = 60.
		/// </summary>
		public static void GetCutDefenceValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData, out ExcelDefine.CutDefence cutDefenceType, out int cutRatio)
		{
			cutDefenceType = ExcelDefine.CutDefence.None;
			cutRatio = 0;
			if (!self.IsNullOrEmpty<BattleAvailableSetsuna>())
			{
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					if (subTargetSetsunaData == null)
					{
						int mainCutRatio = 0;
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						if (valueType == ExcelDefine.SetsunaSystem.CutDefence)
						{
							// The |= merges the types of several entries into one CutDefence
							// value, so each entry's type bits are kept.
							cutDefenceType |= battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.CutDefence>();
							mainCutRatio = battleAvailableSetsuna.m_mainSetsunaData.m_param[1].ToInt();
						}
						// This scaling runs even when the type does not match; it is harmless only
						// because mainCutRatio is still 0 there.
						if (battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
						{
							mainCutRatio = Mathf.CeilToInt(mainCutRatio * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
						}
						cutRatio += mainCutRatio;
					}
					else
					{
						if (subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData)
						{
							if (battleAvailableSetsuna.isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem subValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								if (subValueType == ExcelDefine.SetsunaSystem.CutDefence)
								{
									cutDefenceType |= battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToEnum<ExcelDefine.CutDefence>();
									cutRatio += battleAvailableSetsuna.m_subSetsunaData.m_param[1].ToInt();
								}
							}
							else
							{
								if (battleAvailableSetsuna.isSublimationEnemyTurn)
								{
									int sublimationCutRatio = 0;
									ExcelDefine.SetsunaSystem sublimationValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									if (sublimationValueType == ExcelDefine.SetsunaSystem.CutDefence)
									{
										cutDefenceType |= battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToEnum<ExcelDefine.CutDefence>();
										sublimationCutRatio = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[1].ToInt();
									}
									// As in the main branch, this scaling runs even without a
									// CutDefence match and then only multiplies 0.
									if (BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
									{
										sublimationCutRatio = Mathf.CeilToInt(sublimationCutRatio * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
									}
									cutRatio += sublimationCutRatio;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Sums power-up amounts: param[0] for SkillPowerUp and param[1] for AddDebuff, with the
		/// main and sublimation values scaled by the rate and rounded up, and sub values left
		/// unscaled. When maxHitNum is 2 or more, the total is divided by it as a float. Example:
		/// 30 + 15 with maxHitNum 3 gives 15, and 10 with maxHitNum 3 gives about 3.33.
		/// </summary>
		public static float GetPowerUpSumValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData, int maxHitNum)
		{
			float result;
			if (self.IsNullOrEmpty<BattleAvailableSetsuna>())
			{
				result = 0f;
			}
			else
			{
				float powerUpValue = 0f;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					if (subTargetSetsunaData == null)
					{
						int mainValue = 0;
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						if (valueType == ExcelDefine.SetsunaSystem.SkillPowerUp)
						{
							mainValue = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
						}
						else
						{
							if (valueType == ExcelDefine.SetsunaSystem.AddDebuff)
							{
								mainValue = battleAvailableSetsuna.m_mainSetsunaData.m_param[1].ToInt();
							}
						}
						// Entries of any other type leave mainValue at 0, so this scaling and the
						// addition below have no effect for them.
						if (battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
						{
							mainValue = Mathf.CeilToInt(mainValue * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
						}
						powerUpValue += mainValue;
					}
					else
					{
						if (subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData)
						{
							if (battleAvailableSetsuna.isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem subValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								if (subValueType == ExcelDefine.SetsunaSystem.SkillPowerUp)
								{
									powerUpValue += battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToInt();
								}
								else
								{
									if (subValueType == ExcelDefine.SetsunaSystem.AddDebuff)
									{
										powerUpValue += battleAvailableSetsuna.m_subSetsunaData.m_param[1].ToInt();
									}
								}
							}
							else
							{
								if (battleAvailableSetsuna.isSublimationEnemyTurn)
								{
									int sublimationValue = 0;
									ExcelDefine.SetsunaSystem sublimationValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									if (sublimationValueType == ExcelDefine.SetsunaSystem.SkillPowerUp)
									{
										sublimationValue = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToInt();
									}
									else
									{
										if (sublimationValueType == ExcelDefine.SetsunaSystem.AddDebuff)
										{
											sublimationValue = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[1].ToInt();
										}
									}
									if (BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
									{
										sublimationValue = Mathf.CeilToInt(sublimationValue * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
									}
									powerUpValue += sublimationValue;
								}
							}
						}
					}
				}
				// A maxHitNum of 0 or 1 leaves the sum undivided, which also keeps this clear of
				// dividing by zero.
				if (maxHitNum >= 2)
				{
					powerUpValue /= maxHitNum;
				}
				result = powerUpValue;
			}
			return result;
		}
		/// <summary>
		/// Builds one SetsunaAddElementParam per element from AddElement data, with the element in
		/// param[0] and the power in param[1]. Powers of the same element are added together, and
		/// each total is divided by maxHitNum when that is 2 or more. Main and sublimation powers
		/// are scaled by the rate and then passed through the user's SublimationPowManage status;
		/// sub powers are not. Returns null when nothing matches.
		/// </summary>
		public static List<SetsunaAddElementParam> GetAddElementValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData, int maxHitNum)
		{
			List<SetsunaAddElementParam> result;
			if (self.IsNullOrEmpty<BattleAvailableSetsuna>())
			{
				result = null;
			}
			else
			{
				List<SetsunaAddElementParam> addElementList = null;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					ExcelDefine.Element element = ExcelDefine.Element.None;
					// addPower stays -1 only while element is None, and such entries are never added.
					int addPower = -1;
					if (subTargetSetsunaData == null)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						if (valueType == ExcelDefine.SetsunaSystem.AddElement)
						{
							element = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.Element>();
							addPower = battleAvailableSetsuna.m_mainSetsunaData.m_param[1].ToInt();
							if (battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
							{
								// Two roundings in sequence: the power is first scaled by the rate
								// and rounded up, then adjusted by the user character's
								// SublimationPowManage status value and rounded up again.
								addPower = Mathf.CeilToInt(addPower * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
								addPower = Mathf.CeilToInt(battleAvailableSetsuna.m_userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.SublimationPowManage, addPower, false));
							}
						}
					}
					else
					{
						if (subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData)
						{
							if (battleAvailableSetsuna.isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem subValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								if (subValueType == ExcelDefine.SetsunaSystem.AddElement)
								{
									element = battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToEnum<ExcelDefine.Element>();
									addPower = battleAvailableSetsuna.m_subSetsunaData.m_param[1].ToInt();
								}
							}
							else
							{
								if (battleAvailableSetsuna.isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem sublimationValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									if (sublimationValueType == ExcelDefine.SetsunaSystem.AddElement)
									{
										element = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToEnum<ExcelDefine.Element>();
										addPower = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[1].ToInt();
										if (BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
										{
											addPower = Mathf.CeilToInt(addPower * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
											addPower = Mathf.CeilToInt(battleAvailableSetsuna.m_userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.SublimationPowManage, addPower, false));
										}
									}
								}
							}
						}
					}
					if (element != ExcelDefine.Element.None)
					{
						// Searches only when the list already has entries; a null or empty list
						// goes straight to a new entry.
						int index = (!addElementList.IsNullOrEmpty<SetsunaAddElementParam>()) ? addElementList.FindIndex((SetsunaAddElementParam x) => x.m_element == element) : -1;
						if (index >= 0)
						{
							addElementList[index].m_addPower += addPower;
						}
						else
						{
							// SafeAdd is called on a possibly null list, and its return value is
							// kept as the list, so the first call also supplies the list.
							addElementList = addElementList.SafeAdd(new SetsunaAddElementParam(element, addPower), 64);
						}
					}
				}
				// The division runs after all entries are merged, so each element's combined power
				// is divided once.
				if (maxHitNum >= 2 && !addElementList.IsNullOrEmpty<SetsunaAddElementParam>())
				{
					for (int j = 0; j < addElementList.Count; j++)
					{
						addElementList[j].m_addPower /= maxHitNum;
					}
				}
				result = addElementList;
			}
			return result;
		}
		/// <summary>
		/// Maps each AddDebuff debuff id from param[0] to a copy of its params whose slot 1 is
		/// overwritten with a hit ratio: DEFAULT_HIT_RATIO, scaled by the rate and rounded up for
		/// main data on a sublimation player turn and for sublimation data. Sub data keeps the
		/// default. When an id repeats, the first entry in list order wins. Returns null when no id
		/// is found.
		/// </summary>
		public static Dictionary<string, string[]> GetAddDebuffIdAndRatioDic(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData)
		{
			Dictionary<string, string[]> result;
			if (self.IsNullOrEmpty<BattleAvailableSetsuna>())
			{
				result = null;
			}
			else
			{
				Dictionary<string, string[]> debuffIdAndRatioDic = null;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					if (subTargetSetsunaData == null)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						if (valueType == ExcelDefine.SetsunaSystem.AddDebuff)
						{
							// The params are cloned before slot 1 is overwritten, so the master
							// data array keeps its own param[1], which GetPowerUpSumValue reads
							// for AddDebuff.
							string[] mainParams = (string[])battleAvailableSetsuna.m_mainSetsunaData.m_param.Clone();
							string mainDebuffId = mainParams[0];
							int mainHitRatio = BattleCommon.DEFAULT_HIT_RATIO;
							if (battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
							{
								mainHitRatio = Mathf.CeilToInt(mainHitRatio * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
							}
							mainParams[1] = mainHitRatio.ToString();
							// An empty debuff id drops the entry after its params have already
							// been copied and rewritten.
							if (!mainDebuffId.IsNullOrEmpty())
							{
								if (debuffIdAndRatioDic == null)
								{
									debuffIdAndRatioDic = new Dictionary<string, string[]>();
								}
								if (!debuffIdAndRatioDic.ContainsKey(mainDebuffId))
								{
									debuffIdAndRatioDic.Add(mainDebuffId, mainParams);
								}
							}
						}
					}
					else
					{
						if (subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData)
						{
							if (battleAvailableSetsuna.isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem subValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								if (subValueType == ExcelDefine.SetsunaSystem.AddDebuff)
								{
									string[] subParams = (string[])battleAvailableSetsuna.m_subSetsunaData.m_param.Clone();
									string subDebuffId = subParams[0];
									int subHitRatio = BattleCommon.DEFAULT_HIT_RATIO;
									subParams[1] = subHitRatio.ToString();
									if (!subDebuffId.IsNullOrEmpty())
									{
										if (debuffIdAndRatioDic == null)
										{
											debuffIdAndRatioDic = new Dictionary<string, string[]>();
										}
										if (!debuffIdAndRatioDic.ContainsKey(subDebuffId))
										{
											debuffIdAndRatioDic.Add(subDebuffId, subParams);
										}
									}
								}
							}
							else
							{
								if (battleAvailableSetsuna.isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem sublimationValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									if (sublimationValueType == ExcelDefine.SetsunaSystem.AddDebuff)
									{
										string[] sublimationParams = (string[])battleAvailableSetsuna.m_sublimationSetsunaData.m_param.Clone();
										string sublimationDebuffId = sublimationParams[0];
										int sublimationHitRatio = BattleCommon.DEFAULT_HIT_RATIO;
										if (BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
										{
											sublimationHitRatio = Mathf.CeilToInt(sublimationHitRatio * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
										}
										sublimationParams[1] = sublimationHitRatio.ToString();
										if (!sublimationDebuffId.IsNullOrEmpty())
										{
											if (debuffIdAndRatioDic == null)
											{
												debuffIdAndRatioDic = new Dictionary<string, string[]>();
											}
											if (!debuffIdAndRatioDic.ContainsKey(sublimationDebuffId))
											{
												debuffIdAndRatioDic.Add(sublimationDebuffId, sublimationParams);
											}
										}
									}
								}
							}
						}
					}
				}
				result = debuffIdAndRatioDic;
			}
			return result;
		}
		/// <summary>
		/// Sums the CriticalRatioUp amounts in param[0], using the selection rule of the overview.
		/// Main and sublimation amounts are scaled by the rate and rounded up, and sub amounts are
		/// added as read. Example: 10 with a rate of 1.25 becomes 13.
		/// </summary>
		public static int GetCriticalRatioUpSumValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData)
		{
			int result;
			if (self.IsNullOrEmpty<BattleAvailableSetsuna>())
			{
				result = 0;
			}
			else
			{
				int criticalRatioUpValue = 0;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					if (subTargetSetsunaData == null)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						if (valueType == ExcelDefine.SetsunaSystem.CriticalRatioUp)
						{
							int mainValue = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
							if (battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
							{
								mainValue = Mathf.CeilToInt(mainValue * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
							}
							criticalRatioUpValue += mainValue;
						}
					}
					else
					{
						if (subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData)
						{
							if (battleAvailableSetsuna.isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem subValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								if (subValueType == ExcelDefine.SetsunaSystem.CriticalRatioUp)
								{
									criticalRatioUpValue += battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToInt();
								}
							}
							else
							{
								if (battleAvailableSetsuna.isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem sublimationValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									if (sublimationValueType == ExcelDefine.SetsunaSystem.CriticalRatioUp)
									{
										int sublimationValue = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToInt();
										if (BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
										{
											sublimationValue = Mathf.CeilToInt(sublimationValue * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
										}
										criticalRatioUpValue += sublimationValue;
									}
								}
							}
						}
					}
				}
				result = criticalRatioUpValue;
			}
			return result;
		}
		/// <summary>
		/// Sums the RangeUp amounts in param[0] as floats, using the selection rule of the
		/// overview. Rate scaling is not rounded here. Example: 1.5 with a rate of 1.2 adds 1.8.
		/// </summary>
		public static float GetRangeUpSumValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData)
		{
			float result;
			if (self.IsNullOrEmpty<BattleAvailableSetsuna>())
			{
				result = 0f;
			}
			else
			{
				float rangeUpValue = 0f;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					if (subTargetSetsunaData == null)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						if (valueType == ExcelDefine.SetsunaSystem.RangeUp)
						{
							float mainValue = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToFloat();
							if (battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
							{
								mainValue *= battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate;
							}
							rangeUpValue += mainValue;
						}
					}
					else
					{
						if (subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData)
						{
							if (battleAvailableSetsuna.isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem subValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								if (subValueType == ExcelDefine.SetsunaSystem.RangeUp)
								{
									rangeUpValue += battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToFloat();
								}
							}
							else
							{
								if (battleAvailableSetsuna.isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem sublimationValueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									if (sublimationValueType == ExcelDefine.SetsunaSystem.RangeUp)
									{
										float sublimationValue = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToFloat();
										if (BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply))
										{
											sublimationValue *= battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate;
										}
										rangeUpValue += sublimationValue;
									}
								}
							}
						}
					}
				}
				result = rangeUpValue;
			}
			return result;
		}
		/// <summary>
		/// Returns the main data of the first entry, in list order, whose main type is ReplaySkill,
		/// as the list's own object. Sub and sublimation data are not checked, and null means no
		/// entry matched.
		/// </summary>
		public static MstSetsunaSystemData.Param GetReplaySkillSetsunaData(this List<BattleAvailableSetsuna> self)
		{
			MstSetsunaSystemData.Param result;
			if (self.IsNullOrEmpty<BattleAvailableSetsuna>())
			{
				result = null;
			}
			else
			{
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
					if (valueType == ExcelDefine.SetsunaSystem.ReplaySkill)
					{
						result = battleAvailableSetsuna.m_mainSetsunaData;
						return result;
					}
				}
				result = null;
			}
			return result;
		}
	}
}
