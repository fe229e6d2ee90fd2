using System;
using System.Collections.Generic;
using UnityEngine;
namespace Garveto
{
	public static partial class BattleCommon
	{
		private static Predicate<MstBattleCollisionData.ValueParam> ath;
		private static Predicate<MstBattleCollisionData.ValueParam> atg;

		/// <summary>
		/// Returns true only for a skill whose value type is 1 and whose listed collisions include
		/// at least one damage collision and no support collision. Any heal, add or remove buff, or
		/// add or remove debuff entry in any collision returns false at once, even if an earlier
		/// collision already set the result to true.
		/// </summary>
		public static bool IsSetsunaCollisionFastPlay(this MstSetsunaSystemData.Param self)
		{
			bool flag = self.m_valueType != 1;
			if (flag)
			{
				return false;
			}
			bool result = false;
			// Collision ids are read from index 2 onward; indices 0 and 1 are never looked up as
			// collisions here.
			for (int i = 2; i < self.m_param.Length; i++)
			{
				bool flag2 = self.m_param[i].IsNullOrEmpty();
				if (!flag2)
				{
					MstBattleCollisionData.Param battleCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleCollisionData(self.m_param[i]);
					// Both null tests name the same object; a missing collision record or one with
					// no value params is skipped without changing the result.
					bool flag3 = battleCollisionData == null || battleCollisionData == null || battleCollisionData.m_valueParamList.IsNullOrEmpty<MstBattleCollisionData.ValueParam>();
					if (!flag3)
					{
						List<MstBattleCollisionData.ValueParam> valueParamList = battleCollisionData.m_valueParamList;
						Predicate<MstBattleCollisionData.ValueParam> supportMatch;
						// The predicate is built once and cached in a static field, so later calls
						// reuse the same delegate instead of allocating a new one.
						if ((supportMatch = BattleCommon.ath) == null)
						{
							supportMatch = (BattleCommon.ath = ((MstBattleCollisionData.ValueParam x) => BattleCommon.IsHealTypeCollision(x) || BattleCommon.IsAddBuffParam(x) || BattleCommon.IsAddDebuffParam(x) || BattleCommon.IsRemoveBuffParam(x) || BattleCommon.IsRemoveDebuffParam(x)));
						}
						// A support entry anywhere decides the answer, so this check has to stay
						// ahead of the damage check and must return rather than just clear the
						// flag.
						bool flag4 = valueParamList.FindIndex(supportMatch) >= 0;
						if (flag4)
						{
							bool result2 = false;
							return result2;
						}
						List<MstBattleCollisionData.ValueParam> valueParamList2 = battleCollisionData.m_valueParamList;
						Predicate<MstBattleCollisionData.ValueParam> match;
						if ((match = BattleCommon.atg) == null)
						{
							match = (BattleCommon.atg = new Predicate<MstBattleCollisionData.ValueParam>(BattleCommon.IsDamageTypeCollision));
						}
						bool flag5 = valueParamList2.FindIndex(match) >= 0;
						if (flag5)
						{
							result = true;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Counts how many instances of each effect name the given skills may spawn, so they can be
		/// preloaded. Returns null for a null or empty list, and also when no usable effect name is
		/// found.
		/// </summary>
		public static Dictionary<string, int> GetSetsunaCollisionEffectNameAndCountDic(this List<MstSetsunaSystemData.Param> self)
		{
			bool flag = self.IsNullOrEmpty<MstSetsunaSystemData.Param>();
			Dictionary<string, int> result;
			if (flag)
			{
				result = null;
			}
			else
			{
				Dictionary<string, int> dictionary = null;
				List<MstBattleCollisionData.Param> list = null;
				for (int i = 0; i < self.Count; i++)
				{
					// Only skills of value type 1 list collision ids, read from index 2 onward, as
					// in IsSetsunaCollisionFastPlay.
					bool flag2 = self[i].m_valueType != 1;
					if (!flag2)
					{
						for (int j = 2; j < self[i].m_param.Length; j++)
						{
							bool flag3 = self[i].m_param[j].IsNullOrEmpty();
							if (!flag3)
							{
								MstBattleCollisionData.Param battleCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleCollisionData(self[i].m_param[j]);
								bool flag4 = battleCollisionData != null;
								if (flag4)
								{
									// Duplicate collisions are kept, so a collision that two
									// skills share counts its effects twice.
									list = list.SafeAdd(battleCollisionData, 64);
								}
							}
						}
					}
				}
				bool flag5 = !list.IsNullOrEmpty<MstBattleCollisionData.Param>();
				if (flag5)
				{
					for (int k = 0; k < list.Count; k++)
					{
						MstBattleCollisionData.Param param = list[k];
						// Each collision's base effect counts once, whatever its hit count.
						bool flag6 = !param.m_baseParam.m_effectId.IsNullOrEmpty();
						if (flag6)
						{
							MstEffectData.Param effectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(param.m_baseParam.m_effectId, true);
							bool flag7 = effectData != null && !effectData.m_effectName.IsNullOrEmpty();
							if (flag7)
							{
								bool flag8 = dictionary == null;
								if (flag8)
								{
									// The dictionary is created only when the first name is found,
									// so a caller gets null, never an empty dictionary.
									dictionary = new Dictionary<string, int>(32);
								}
								bool flag9 = dictionary.ContainsKey(effectData.m_effectName);
								if (flag9)
								{
									dictionary[effectData.m_effectName] = dictionary[effectData.m_effectName] + 1;
								}
								else
								{
									dictionary.Add(effectData.m_effectName, 1);
								}
							}
						}
						bool flag10 = !param.m_valueParamList.IsNullOrEmpty<MstBattleCollisionData.ValueParam>();
						if (flag10)
						{
							for (int l = 0; l < param.m_valueParamList.Count; l++)
							{
								bool flag11 = !param.m_valueParamList[l].m_hitEffectId.IsNullOrEmpty();
								if (flag11)
								{
									MstEffectData.Param effectData2 = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(param.m_valueParamList[l].m_hitEffectId, true);
									bool flag12 = effectData2 != null && !effectData2.m_effectName.IsNullOrEmpty();
									if (flag12)
									{
										// A hit effect counts once per hit. A max hit number of
										// zero or below still counts as 1; for example, 0 adds 1
										// and 3 adds 3.
										int num = param.m_valueParamList[l].m_maxHitNum.ToInt();
										bool flag13 = num <= 0;
										if (flag13)
										{
											num = 1;
										}
										bool flag14 = dictionary == null;
										if (flag14)
										{
											dictionary = new Dictionary<string, int>(32);
										}
										bool flag15 = dictionary.ContainsKey(effectData2.m_effectName);
										if (flag15)
										{
											dictionary[effectData2.m_effectName] = dictionary[effectData2.m_effectName] + num;
										}
										else
										{
											dictionary.Add(effectData2.m_effectName, num);
										}
									}
								}
							}
						}
					}
				}
				result = dictionary;
			}
			return result;
		}
		/// <summary>
		/// Sums the value of every skill part of the given type that reaches the checked character.
		/// The main part is skipped on the enemy turn of sublimation, and there the sublimation
		/// part takes its place. The sub part adds alongside whichever of them applies.
		/// BuffRemoveTurnUp keeps the largest single value instead of adding. Returns 0 for a null
		/// or empty list.
		/// </summary>
		public static int GetCommonSupportValue(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara, ExcelDefine.SetsunaSystem checkSetsunaValue)
		{
			bool flag = self.IsNullOrEmpty<BattleAvailableSetsuna>();
			int result;
			if (flag)
			{
				result = 0;
			}
			else
			{
				int num = 0;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					bool flag2 = !battleAvailableSetsuna.isSublimationEnemyTurn;
					if (flag2)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						bool flag3 = valueType == checkSetsunaValue;
						if (flag3)
						{
							// Index 1 holds the target kind and index 0 the amount, for all three
							// parts.
							ExcelDefine.SetsunaTarget setsunaTarget = battleAvailableSetsuna.m_mainSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
							bool flag4 = SingletonMonoBehaviour<BattleManager>.instance.IsSetsunaTargetCheck(battleAvailableSetsuna.m_userChara, checkChara, setsunaTarget);
							if (flag4)
							{
								int num2 = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
								bool flag5 = battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
								if (flag5)
								{
									// The sublimation rate rounds up; for example, 10 at a rate of
									// 1.25 gives 12.5, which becomes 13.
									num2 = Mathf.CeilToInt((float)num2 * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
								}
								bool flag6 = checkSetsunaValue == ExcelDefine.SetsunaSystem.BuffRemoveTurnUp;
								if (flag6)
								{
									// Turn extensions do not stack; for example, parts giving 2
									// and 3 yield 3, not 5.
									bool flag7 = num < num2;
									if (flag7)
									{
										num = num2;
									}
								}
								else
								{
									num += num2;
								}
							}
						}
					}
					bool isSubSetsuna = battleAvailableSetsuna.isSubSetsuna;
					if (isSubSetsuna)
					{
						ExcelDefine.SetsunaSystem valueType2 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
						bool flag8 = valueType2 == checkSetsunaValue;
						if (flag8)
						{
							ExcelDefine.SetsunaTarget setsunaTarget2 = battleAvailableSetsuna.m_subSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
							bool flag9 = SingletonMonoBehaviour<BattleManager>.instance.IsSetsunaTargetCheck(battleAvailableSetsuna.m_userChara, checkChara, setsunaTarget2);
							if (flag9)
							{
								int num3 = battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToInt();
								// ATB and SP gains from a sub part count at a quarter, rounded up;
								// for example, 10 becomes 3 and 1 becomes 1.
								bool flag10 = checkSetsunaValue == ExcelDefine.SetsunaSystem.AtbpUp || checkSetsunaValue == ExcelDefine.SetsunaSystem.SpUp;
								if (flag10)
								{
									num3 = Mathf.CeilToInt((float)num3 * 0.25f);
								}
								bool flag11 = checkSetsunaValue == ExcelDefine.SetsunaSystem.BuffRemoveTurnUp;
								if (flag11)
								{
									bool flag12 = num < num3;
									if (flag12)
									{
										num = num3;
									}
								}
								else
								{
									num += num3;
								}
							}
						}
					}
					bool isSublimationEnemyTurn = battleAvailableSetsuna.isSublimationEnemyTurn;
					if (isSublimationEnemyTurn)
					{
						ExcelDefine.SetsunaSystem valueType3 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
						bool flag13 = valueType3 == checkSetsunaValue;
						if (flag13)
						{
							ExcelDefine.SetsunaTarget setsunaTarget3 = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
							bool flag14 = SingletonMonoBehaviour<BattleManager>.instance.IsSetsunaTargetCheck(battleAvailableSetsuna.m_userChara, checkChara, setsunaTarget3);
							if (flag14)
							{
								int num4 = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToInt();
								bool flag15 = BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
								if (flag15)
								{
									// The sublimation rate is applied before the quarter cut; for
									// example, 10 at a rate of 1.5 gives 15, then 4.
									num4 = Mathf.CeilToInt((float)num4 * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
								}
								bool flag16 = checkSetsunaValue == ExcelDefine.SetsunaSystem.AtbpUp || checkSetsunaValue == ExcelDefine.SetsunaSystem.SpUp;
								if (flag16)
								{
									num4 = Mathf.CeilToInt((float)num4 * 0.25f);
								}
								bool flag17 = checkSetsunaValue == ExcelDefine.SetsunaSystem.BuffRemoveTurnUp;
								if (flag17)
								{
									bool flag18 = num < num4;
									if (flag18)
									{
										num = num4;
									}
								}
								else
								{
									num += num4;
								}
							}
						}
					}
				}
				result = num;
			}
			return result;
		}
		/// <summary>
		/// Builds power manage value params (value type 17) from the skills. With no sub target,
		/// each main part of that type gives one entry. With a sub target, only entries whose main
		/// data is that same object count, and their sub part or, failing that, their sublimation
		/// part is used. Returns null when nothing matches.
		/// </summary>
		public static List<MstBattleCollisionData.ValueParam> GetPowerManageList(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData)
		{
			bool flag = self.IsNullOrEmpty<BattleAvailableSetsuna>();
			List<MstBattleCollisionData.ValueParam> result;
			if (flag)
			{
				result = null;
			}
			else
			{
				List<MstBattleCollisionData.ValueParam> list = null;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					bool flag2 = subTargetSetsunaData == null;
					if (flag2)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						bool flag3 = valueType == ExcelDefine.SetsunaSystem.PowerManage;
						if (flag3)
						{
							MstBattleCollisionData.ValueParam valueParam = new MstBattleCollisionData.ValueParam();
							valueParam.m_valueType = 17;
							// Index 0 is normalized through the enum to its numeric form; the rest
							// of the params are copied as they stand.
							valueParam.m_valueParam[0] = ((int)battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.PowerManageType>()).ToString();
							for (int j = 1; j < battleAvailableSetsuna.m_mainSetsunaData.m_param.Length; j++)
							{
								valueParam.m_valueParam[j] = battleAvailableSetsuna.m_mainSetsunaData.m_param[j];
							}
							bool flag4 = battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
							if (flag4)
							{
								valueParam.m_sublimationPowerManageRate = battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate;
							}
							// The flag follows the player sublimation turn even when the rate is
							// not set, so the rate stays at its default unless SetsunaApply is
							// active.
							valueParam.m_isSublimationPowerManage = battleAvailableSetsuna.isSublimationPlayerTurn;
							list = list.SafeAdd(valueParam, 64);
						}
					}
					else
					{
						// Matching is by reference to the same data object, not by equal content.
						bool flag5 = subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData;
						if (flag5)
						{
							bool isSubSetsuna = battleAvailableSetsuna.isSubSetsuna;
							if (isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem valueType2 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								bool flag6 = valueType2 == ExcelDefine.SetsunaSystem.PowerManage;
								if (flag6)
								{
									MstBattleCollisionData.ValueParam valueParam2 = new MstBattleCollisionData.ValueParam();
									valueParam2.m_valueType = 17;
									valueParam2.m_valueParam[0] = ((int)battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToEnum<ExcelDefine.PowerManageType>()).ToString();
									for (int k = 1; k < battleAvailableSetsuna.m_subSetsunaData.m_param.Length; k++)
									{
										valueParam2.m_valueParam[k] = battleAvailableSetsuna.m_subSetsunaData.m_param[k];
									}
									list = list.SafeAdd(valueParam2, 64);
								}
							}
							else
							{
								bool isSublimationEnemyTurn = battleAvailableSetsuna.isSublimationEnemyTurn;
								if (isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem valueType3 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									bool flag7 = valueType3 == ExcelDefine.SetsunaSystem.PowerManage;
									if (flag7)
									{
										MstBattleCollisionData.ValueParam valueParam3 = new MstBattleCollisionData.ValueParam();
										valueParam3.m_valueType = 17;
										valueParam3.m_valueParam[0] = ((int)battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToEnum<ExcelDefine.PowerManageType>()).ToString();
										for (int l = 1; l < battleAvailableSetsuna.m_sublimationSetsunaData.m_param.Length; l++)
										{
											valueParam3.m_valueParam[l] = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[l];
										}
										bool flag8 = BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
										if (flag8)
										{
											valueParam3.m_sublimationPowerManageRate = battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate;
										}
										valueParam3.m_isSublimationPowerManage = true;
										list = list.SafeAdd(valueParam3, 64);
									}
								}
							}
						}
					}
				}
				result = list;
			}
			return result;
		}
		/// <summary>
		/// ORs together the cut defence types and sums the ratios of the matching parts. Both
		/// outputs start at None and 0, so an empty list yields those values.
		/// </summary>
		public static void GetCutDefenceValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData, out ExcelDefine.CutDefence cutDefenceType, out int cutRatio)
		{
			cutDefenceType = ExcelDefine.CutDefence.None;
			cutRatio = 0;
			bool flag = self.IsNullOrEmpty<BattleAvailableSetsuna>();
			if (!flag)
			{
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					bool flag2 = subTargetSetsunaData == null;
					if (flag2)
					{
						int num = 0;
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						bool flag3 = valueType == ExcelDefine.SetsunaSystem.CutDefence;
						if (flag3)
						{
							cutDefenceType |= battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.CutDefence>();
							num = battleAvailableSetsuna.m_mainSetsunaData.m_param[1].ToInt();
						}
						// This scaling runs even when the type does not match; it is harmless only
						// because num is still 0 there.
						bool flag4 = battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
						if (flag4)
						{
							num = Mathf.CeilToInt((float)num * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
						}
						cutRatio += num;
					}
					else
					{
						bool flag5 = subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData;
						if (flag5)
						{
							bool isSubSetsuna = battleAvailableSetsuna.isSubSetsuna;
							if (isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem valueType2 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								bool flag6 = valueType2 == ExcelDefine.SetsunaSystem.CutDefence;
								if (flag6)
								{
									cutDefenceType |= battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToEnum<ExcelDefine.CutDefence>();
									// Sub parts add their ratio with no sublimation scaling.
									cutRatio += battleAvailableSetsuna.m_subSetsunaData.m_param[1].ToInt();
								}
							}
							else
							{
								bool isSublimationEnemyTurn = battleAvailableSetsuna.isSublimationEnemyTurn;
								if (isSublimationEnemyTurn)
								{
									int num2 = 0;
									ExcelDefine.SetsunaSystem valueType3 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									bool flag7 = valueType3 == ExcelDefine.SetsunaSystem.CutDefence;
									if (flag7)
									{
										cutDefenceType |= battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToEnum<ExcelDefine.CutDefence>();
										num2 = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[1].ToInt();
									}
									bool flag8 = BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
									if (flag8)
									{
										num2 = Mathf.CeilToInt((float)num2 * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
									}
									cutRatio += num2;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Sums the skill power gain. SkillPowerUp reads index 0 and AddDebuff reads index 1. The
		/// total is spread evenly over the hits; for example, 30 over 3 hits gives 10 per hit. A
		/// hit count below 2 leaves the total as is. Returns 0 for a null or empty list.
		/// </summary>
		public static float GetPowerUpSumValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData, int maxHitNum)
		{
			bool flag = self.IsNullOrEmpty<BattleAvailableSetsuna>();
			float result;
			if (flag)
			{
				result = 0f;
			}
			else
			{
				float num = 0f;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					bool flag2 = subTargetSetsunaData == null;
					if (flag2)
					{
						int num2 = 0;
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						bool flag3 = valueType == ExcelDefine.SetsunaSystem.SkillPowerUp;
						if (flag3)
						{
							num2 = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
						}
						else
						{
							bool flag4 = valueType == ExcelDefine.SetsunaSystem.AddDebuff;
							if (flag4)
							{
								num2 = battleAvailableSetsuna.m_mainSetsunaData.m_param[1].ToInt();
							}
						}
						bool flag5 = battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
						if (flag5)
						{
							// Each part is rounded up to an integer after scaling, before it is
							// summed as a float.
							num2 = Mathf.CeilToInt((float)num2 * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
						}
						num += (float)num2;
					}
					else
					{
						bool flag6 = subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData;
						if (flag6)
						{
							bool isSubSetsuna = battleAvailableSetsuna.isSubSetsuna;
							if (isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem valueType2 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								bool flag7 = valueType2 == ExcelDefine.SetsunaSystem.SkillPowerUp;
								if (flag7)
								{
									num += (float)battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToInt();
								}
								else
								{
									bool flag8 = valueType2 == ExcelDefine.SetsunaSystem.AddDebuff;
									if (flag8)
									{
										num += (float)battleAvailableSetsuna.m_subSetsunaData.m_param[1].ToInt();
									}
								}
							}
							else
							{
								bool isSublimationEnemyTurn = battleAvailableSetsuna.isSublimationEnemyTurn;
								if (isSublimationEnemyTurn)
								{
									int num3 = 0;
									ExcelDefine.SetsunaSystem valueType3 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									bool flag9 = valueType3 == ExcelDefine.SetsunaSystem.SkillPowerUp;
									if (flag9)
									{
										num3 = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToInt();
									}
									else
									{
										bool flag10 = valueType3 == ExcelDefine.SetsunaSystem.AddDebuff;
										if (flag10)
										{
											num3 = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[1].ToInt();
										}
									}
									bool flag11 = BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
									if (flag11)
									{
										num3 = Mathf.CeilToInt((float)num3 * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
									}
									num += (float)num3;
								}
							}
						}
					}
				}
				bool flag12 = maxHitNum >= 2;
				if (flag12)
				{
					num /= (float)maxHitNum;
				}
				result = num;
			}
			return result;
		}
		/// <summary>
		/// Collects the extra element damage, merging the parts by element so that each element
		/// appears once with a summed power. Power is split per hit with integer division, which
		/// drops remainders; for example, 10 over 3 hits gives 3. Returns null when nothing
		/// matches.
		/// </summary>
		public static List<SetsunaAddElementParam> GetAddElementValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData, int maxHitNum)
		{
			bool flag = self.IsNullOrEmpty<BattleAvailableSetsuna>();
			List<SetsunaAddElementParam> result;
			if (flag)
			{
				result = null;
			}
			else
			{
				List<SetsunaAddElementParam> list = null;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					ExcelDefine.Element element = ExcelDefine.Element.None;
					// num stays -1 only while element is None, and such entries are never added.
					int num = -1;
					bool flag2 = subTargetSetsunaData == null;
					if (flag2)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						bool flag3 = valueType == ExcelDefine.SetsunaSystem.AddElement;
						if (flag3)
						{
							element = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.Element>();
							num = battleAvailableSetsuna.m_mainSetsunaData.m_param[1].ToInt();
							bool flag4 = battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
							if (flag4)
							{
								num = Mathf.CeilToInt((float)num * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
								// After the rate, the value passes through the user's
								// SublimationPowManage status modifier and is rounded up again.
								num = Mathf.CeilToInt(battleAvailableSetsuna.m_userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.SublimationPowManage, (float)num, false));
							}
						}
					}
					else
					{
						bool flag5 = subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData;
						if (flag5)
						{
							bool isSubSetsuna = battleAvailableSetsuna.isSubSetsuna;
							if (isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem valueType2 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								bool flag6 = valueType2 == ExcelDefine.SetsunaSystem.AddElement;
								if (flag6)
								{
									element = battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToEnum<ExcelDefine.Element>();
									num = battleAvailableSetsuna.m_subSetsunaData.m_param[1].ToInt();
								}
							}
							else
							{
								bool isSublimationEnemyTurn = battleAvailableSetsuna.isSublimationEnemyTurn;
								if (isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem valueType3 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									bool flag7 = valueType3 == ExcelDefine.SetsunaSystem.AddElement;
									if (flag7)
									{
										element = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToEnum<ExcelDefine.Element>();
										num = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[1].ToInt();
										bool flag8 = BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
										if (flag8)
										{
											num = Mathf.CeilToInt((float)num * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
											num = Mathf.CeilToInt(battleAvailableSetsuna.m_userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.SublimationPowManage, (float)num, false));
										}
									}
								}
							}
						}
					}
					bool flag9 = element != ExcelDefine.Element.None;
					if (flag9)
					{
						// The lambda captures element, which is declared inside the loop, so each
						// pass compares against that pass's own element.
						int index = (!list.IsNullOrEmpty<SetsunaAddElementParam>()) ? list.FindIndex((SetsunaAddElementParam x) => x.m_element == element) : -1;
						bool flag10 = index >= 0;
						if (flag10)
						{
							list[index].m_addPower += num;
						}
						else
						{
							list = list.SafeAdd(new SetsunaAddElementParam(element, num), 64);
						}
					}
				}
				bool flag11 = maxHitNum >= 2 && !list.IsNullOrEmpty<SetsunaAddElementParam>();
				if (flag11)
				{
					for (int j = 0; j < list.Count; j++)
					{
						list[j].m_addPower /= maxHitNum;
					}
				}
				result = list;
			}
			return result;
		}
		/// <summary>
		/// Maps each debuff id to a clone of its skill params, with index 1 overwritten by the hit
		/// ratio. The ratio starts from DEFAULT_HIT_RATIO and is scaled only under sublimation. The
		/// first skill found for an id wins, and later duplicates are ignored. Blank ids are
		/// skipped. Returns null when nothing is added.
		/// </summary>
		public static Dictionary<string, string[]> GetAddDebuffIdAndRatioDic(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData)
		{
			bool flag = self.IsNullOrEmpty<BattleAvailableSetsuna>();
			Dictionary<string, string[]> result;
			if (flag)
			{
				result = null;
			}
			else
			{
				Dictionary<string, string[]> dictionary = null;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					bool flag2 = subTargetSetsunaData == null;
					if (flag2)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						bool flag3 = valueType == ExcelDefine.SetsunaSystem.AddDebuff;
						if (flag3)
						{
							// The param array is cloned so that overwriting index 1 does not
							// change the shared master data.
							string[] array = (string[])battleAvailableSetsuna.m_mainSetsunaData.m_param.Clone();
							string text = array[0];
							int num = BattleCommon.DEFAULT_HIT_RATIO;
							bool flag4 = battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
							if (flag4)
							{
								num = Mathf.CeilToInt((float)num * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
							}
							array[1] = num.ToString();
							bool flag5 = !text.IsNullOrEmpty();
							if (flag5)
							{
								bool flag6 = dictionary == null;
								if (flag6)
								{
									dictionary = new Dictionary<string, string[]>();
								}
								bool flag7 = !dictionary.ContainsKey(text);
								if (flag7)
								{
									dictionary.Add(text, array);
								}
							}
						}
					}
					else
					{
						bool flag8 = subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData;
						if (flag8)
						{
							bool isSubSetsuna = battleAvailableSetsuna.isSubSetsuna;
							if (isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem valueType2 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								bool flag9 = valueType2 == ExcelDefine.SetsunaSystem.AddDebuff;
								if (flag9)
								{
									string[] array2 = (string[])battleAvailableSetsuna.m_subSetsunaData.m_param.Clone();
									string text2 = array2[0];
									int num2 = BattleCommon.DEFAULT_HIT_RATIO;
									// Sub parts always use the default ratio, with no sublimation
									// scaling.
									array2[1] = num2.ToString();
									bool flag10 = !text2.IsNullOrEmpty();
									if (flag10)
									{
										bool flag11 = dictionary == null;
										if (flag11)
										{
											dictionary = new Dictionary<string, string[]>();
										}
										bool flag12 = !dictionary.ContainsKey(text2);
										if (flag12)
										{
											dictionary.Add(text2, array2);
										}
									}
								}
							}
							else
							{
								bool isSublimationEnemyTurn = battleAvailableSetsuna.isSublimationEnemyTurn;
								if (isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem valueType3 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									bool flag13 = valueType3 == ExcelDefine.SetsunaSystem.AddDebuff;
									if (flag13)
									{
										string[] array3 = (string[])battleAvailableSetsuna.m_sublimationSetsunaData.m_param.Clone();
										string text3 = array3[0];
										int num3 = BattleCommon.DEFAULT_HIT_RATIO;
										bool flag14 = BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
										if (flag14)
										{
											num3 = Mathf.CeilToInt((float)num3 * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
										}
										array3[1] = num3.ToString();
										bool flag15 = !text3.IsNullOrEmpty();
										if (flag15)
										{
											bool flag16 = dictionary == null;
											if (flag16)
											{
												dictionary = new Dictionary<string, string[]>();
											}
											bool flag17 = !dictionary.ContainsKey(text3);
											if (flag17)
											{
												dictionary.Add(text3, array3);
											}
										}
									}
								}
							}
						}
					}
				}
				result = dictionary;
			}
			return result;
		}
		/// <summary>
		/// Sums the critical rate gain of the matching parts. Sublimation scaling rounds up each
		/// part and is applied to main and sublimation parts only, never to sub parts. Returns 0
		/// for a null or empty list.
		/// </summary>
		public static int GetCriticalRatioUpSumValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData)
		{
			bool flag = self.IsNullOrEmpty<BattleAvailableSetsuna>();
			int result;
			if (flag)
			{
				result = 0;
			}
			else
			{
				int num = 0;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					bool flag2 = subTargetSetsunaData == null;
					if (flag2)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						bool flag3 = valueType == ExcelDefine.SetsunaSystem.CriticalRatioUp;
						if (flag3)
						{
							int num2 = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
							bool flag4 = battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
							if (flag4)
							{
								num2 = Mathf.CeilToInt((float)num2 * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
							}
							num += num2;
						}
					}
					else
					{
						bool flag5 = subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData;
						if (flag5)
						{
							bool isSubSetsuna = battleAvailableSetsuna.isSubSetsuna;
							if (isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem valueType2 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								bool flag6 = valueType2 == ExcelDefine.SetsunaSystem.CriticalRatioUp;
								if (flag6)
								{
									num += battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToInt();
								}
							}
							else
							{
								bool isSublimationEnemyTurn = battleAvailableSetsuna.isSublimationEnemyTurn;
								if (isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem valueType3 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									bool flag7 = valueType3 == ExcelDefine.SetsunaSystem.CriticalRatioUp;
									if (flag7)
									{
										int num3 = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToInt();
										bool flag8 = BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
										if (flag8)
										{
											num3 = Mathf.CeilToInt((float)num3 * battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate);
										}
										num += num3;
									}
								}
							}
						}
					}
				}
				result = num;
			}
			return result;
		}
		/// <summary>
		/// Sums the range gain as floats. Unlike the integer sums, the sublimation rate is applied
		/// with no rounding; for example, 1.5 at a rate of 1.2 gives 1.8.
		/// </summary>
		public static float GetRangeUpSumValue(this List<BattleAvailableSetsuna> self, MstSetsunaSystemData.Param subTargetSetsunaData)
		{
			bool flag = self.IsNullOrEmpty<BattleAvailableSetsuna>();
			float result;
			if (flag)
			{
				result = 0f;
			}
			else
			{
				float num = 0f;
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					bool flag2 = subTargetSetsunaData == null;
					if (flag2)
					{
						ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
						bool flag3 = valueType == ExcelDefine.SetsunaSystem.RangeUp;
						if (flag3)
						{
							float num2 = battleAvailableSetsuna.m_mainSetsunaData.m_param[0].ToFloat();
							bool flag4 = battleAvailableSetsuna.isSublimationPlayerTurn && BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
							if (flag4)
							{
								num2 *= battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate;
							}
							num += num2;
						}
					}
					else
					{
						bool flag5 = subTargetSetsunaData != null && subTargetSetsunaData == battleAvailableSetsuna.m_mainSetsunaData;
						if (flag5)
						{
							bool isSubSetsuna = battleAvailableSetsuna.isSubSetsuna;
							if (isSubSetsuna)
							{
								ExcelDefine.SetsunaSystem valueType2 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_subSetsunaData.m_valueType;
								bool flag6 = valueType2 == ExcelDefine.SetsunaSystem.RangeUp;
								if (flag6)
								{
									num += battleAvailableSetsuna.m_subSetsunaData.m_param[0].ToFloat();
								}
							}
							else
							{
								bool isSublimationEnemyTurn = battleAvailableSetsuna.isSublimationEnemyTurn;
								if (isSublimationEnemyTurn)
								{
									ExcelDefine.SetsunaSystem valueType3 = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_sublimationSetsunaData.m_valueType;
									bool flag7 = valueType3 == ExcelDefine.SetsunaSystem.RangeUp;
									if (flag7)
									{
										float num3 = battleAvailableSetsuna.m_sublimationSetsunaData.m_param[0].ToFloat();
										bool flag8 = BattleCommon.IsSublimationType(battleAvailableSetsuna.m_sublimationData, ExcelDefine.Sublimation.SetsunaApply);
										if (flag8)
										{
											num3 *= battleAvailableSetsuna.sublimationSetsunaApplyParamSumRate;
										}
										num += num3;
									}
								}
							}
						}
					}
				}
				result = num;
			}
			return result;
		}
		/// <summary>
		/// Returns the main data of the first skill, in list order, whose main part is ReplaySkill.
		/// Sub and sublimation parts are not checked. Returns null when none is found or the list
		/// is null or empty.
		/// </summary>
		public static MstSetsunaSystemData.Param GetReplaySkillSetsunaData(this List<BattleAvailableSetsuna> self)
		{
			bool flag = self.IsNullOrEmpty<BattleAvailableSetsuna>();
			MstSetsunaSystemData.Param result;
			if (flag)
			{
				result = null;
			}
			else
			{
				for (int i = 0; i < self.Count; i++)
				{
					BattleAvailableSetsuna battleAvailableSetsuna = self[i];
					ExcelDefine.SetsunaSystem valueType = (ExcelDefine.SetsunaSystem)battleAvailableSetsuna.m_mainSetsunaData.m_valueType;
					bool flag2 = valueType == ExcelDefine.SetsunaSystem.ReplaySkill;
					if (flag2)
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
