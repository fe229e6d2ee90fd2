/*
 * Resolves one collision hit, either damage or healing, plus buff and debuff removal on a target.
 * ApplyBattleCollisionDamage follows a fixed chain: roll a critical, resolve the element parts
 * through GetDamageElements, add up power-up sources, and compute each affected stat with
 * GetDamageValue. It then runs the HP value through perfect defence, drain or heal conversion,
 * cuts, turn caps and reflection before applying it to the target. ApplyBattleCollisionHeal
 * follows the same pattern with GetHealValue. All methods read and write shared battle state
 * through BattleManager.instance, UiManager.instance, GameManager.instance and each character's
 * battlePoint and charaStatus. Many effects are reserved through Add...Reserve calls rather than
 * applied on the spot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace Garveto
{
    /// <summary>
    /// BATTLE共通処理
    /// </summary>
    public static partial class BattleCommon
    {
        /// <summary>
        /// 攻撃処理
        /// </summary>
        public static void ApplyBattleCollisionDamage(BattleCharacter userChara, BattleCharacter hitChara, MstBattleCollisionData.ValueParam valueParam, List<MstBattleCollisionData.ValueParam> powerManageParamList, MstSetsunaSystemData.Param setsunaData, string useSkillId, string counterSetsunaId, ExcelDefine.CutDefence cutDefenceType, int cutDefenceRatio, bool forceCritical, bool forceNotCritical, float powBonusRate, int maxHitNum, float hitDistance, int hitCharaCount, int bombedNum, bool isMissDebuff, ExcelDefine.BattleCollisionValue overrideDamageValue, bool ignoreAllDefence, int weakElementPowUpValue = 0, int limitPow = -1)
        {
            // ダメージタイプでない場合は処理終了
            if (!IsDamageTypeCollision(valueParam)) return;

            // ダメージ影響値を取得
            ExcelDefine.BattleCollisionValueDamage damageValue = (ExcelDefine.BattleCollisionValueDamage)valueParam.m_valueParam[1].ToInt();
            // The value is a bit set, so one collision can damage several stats at once, such as
            // HP and MP together, and each flagged stat gets its own GetDamageValue call.
            bool isAffectedDamageHp   = damageValue.HasFlag(ExcelDefine.BattleCollisionValueDamage.Hp);
            bool isAffectedDamageMp   = damageValue.HasFlag(ExcelDefine.BattleCollisionValueDamage.Mp);
            bool isAffectedDamageSp   = damageValue.HasFlag(ExcelDefine.BattleCollisionValueDamage.Sp);
            bool isAffectedDamageAtbp = damageValue.HasFlag(ExcelDefine.BattleCollisionValueDamage.Atbp);

            // クリティカル判定
            bool isCritical = false;
            // A forced critical is granted only while the attacker has not yet landed a critical
            // this turn. Once isTurnCriticalAttack is set, a forced critical falls into the else
            // branch, which still rolls normally unless forceNotCritical is set.
            if (forceCritical && !userChara.battlePoint.isTurnCriticalAttack)
            {
                isCritical = true;
            }
            else
            {
                // 強制クリティカルなしでない場合かつ通常攻撃系の場合のみクリティカル判定
                if (!forceNotCritical)
                {
                    // ダメージタイプで判定
                    ExcelDefine.BattleCollisionValue customValueType = (ExcelDefine.BattleCollisionValue)valueParam.m_valueType;
                    // Only these three value types roll for a critical; any other damage type
                    // stays non-critical unless forced.
                    if (customValueType == ExcelDefine.BattleCollisionValue.PhysicalDamage ||
                        customValueType == ExcelDefine.BattleCollisionValue.MagicalDamage ||
                        customValueType == ExcelDefine.BattleCollisionValue.SpecialDamage
                    )
                    {
                        // クリティカル判定
                        float criticalRatio = valueParam.m_valueParam[4].ToFloat();
                        // Setsuna critical bonuses (when the attacker is a player) and penalties
                        // (when the target is a player) apply only when a skill id is given and
                        // IsAttackSkillId rejects it; otherwise the roll uses the collision's own
                        // ratio from slot 4 alone.
                        if (!useSkillId.IsNullOrEmpty() && !IsAttackSkillId(useSkillId))
                        {
                            // 必殺技の場合はスキルのパラメータは反映しない
                            criticalRatio += userChara.isPlayer ? GetCriticalRatioUpSumValue(BattleManager.instance.availableSetsunaList, setsunaData) : 0;
                            criticalRatio -= hitChara.isPlayer  ? GetCriticalRatioDownValue(BattleManager.instance.availableSetsunaList) : 0;
                        }

                        // JudgeCritical receives the final ratio, which the target-side penalty
                        // can push below the collision's base value.
                        isCritical = JudgeCritical(userChara, criticalRatio, userChara.isPlayer);
                    }
                }
            }

            // クリティカルの場合
            if (isCritical)
            {
                // The critical is recorded as a reserved power-manage count, not applied at once;
                // the isTurnCriticalAttack flag set below is what stops later forced criticals in
                // the same turn.
                userChara.battlePoint.AddPowerManageCountReserve(ExcelDefine.PowerManageType.CriticalCount, false, 1);

                UiManager.instance.uiBattleWindow.ShowCritical();
                userChara.battlePoint.isTurnCriticalAttack = true;
                if (userChara.isPlayer)
                {
                    // Only player criticals feed the game-wide critical counter.
                    GameManager.instance.AddCriticalCount();
                }
            }

            // 属性取得
            ExcelDefine.Element collisionElement;
            ExcelDefine.Element weaponElement;
            ExcelDefine.Element buffElement;
            ExcelDefine.Element setsunaAddElement;
            ExcelDefine.Element mixElement;
            List<SetsunaAddElementParam> setsunaAddElementList;

            // Fills every element part used below. mixElement is the OR of the collision, weapon,
            // buff and setsuna-add elements, and setsunaAddElementList holds per-element power
            // entries, which are null for non-player attackers.
            GetDamageElements(valueParam, userChara, hitChara, setsunaData, maxHitNum, out mixElement, out collisionElement, out weaponElement, out buffElement, out setsunaAddElement, out setsunaAddElementList);

            // 先制攻撃スキル専用
            if (useSkillId == SKILL_ID_PREEMPT_ATTACK)
            {
                // 所持属性を優先
                mixElement = collisionElement;
                // With the other sources cleared, the preempt attack uses only its collision
                // element, so the after-element-damage test and the per-element slot loop further
                // down see nothing from weapon, buff or setsuna.
                weaponElement = ExcelDefine.Element.None;
                buffElement = ExcelDefine.Element.None;
                setsunaAddElement = ExcelDefine.Element.None;
                setsunaAddElementList = null;
            }

            // 加算対象、乗算対象から参照されるダメージ影響値で参照する攻撃属性を選出
            List<SetsunaAddElementParam> powerManageElementPowParamList = GetPowerManageElementPowParamList(powerManageParamList);
            ExcelDefine.Element attackElement = ExcelDefine.Element.None;
            // Picks attackElement, the single element used for resistance, drain and slot lookups,
            // and returns the rate that GetDamageValue later receives as criticalRatioPow.
            float criticalRatioPow = JudgeMaxDamageElementRate(userChara, hitChara, mixElement, collisionElement, weaponElement, buffElement, setsunaAddElement, setsunaAddElementList, powerManageElementPowParamList, out attackElement);

            // 力アップ計算
            float powerUp  = userChara.isPlayer ? GetPowerUpSumValue(BattleManager.instance.availableSetsunaList, setsunaData, maxHitNum) : 0;
            // Every power-up source adds into one float, which is shared by the HP, MP and SP
            // damage calls but not by the ATBP call.
            powerUp += GetBattleCollisionPowerManageAddValue(powerManageParamList, userChara, hitChara, attackElement, mixElement, useSkillId, counterSetsunaId, maxHitNum, isCritical, isMissDebuff, hitDistance, hitCharaCount);
            // Null setsunaData maps to value type 0, so the counter bonus applies only when
            // setsuna data exists and its type is one of the two counter kinds.
            ExcelDefine.SetsunaSystem setsunaSystemValueType = (ExcelDefine.SetsunaSystem)(setsunaData == null ? 0 : setsunaData.m_valueType);
            if (setsunaSystemValueType == ExcelDefine.SetsunaSystem.PhysicalCounter || setsunaSystemValueType == ExcelDefine.SetsunaSystem.MagicalCounter)
            {
                powerUp += GetPowerManageAddValueCounterPower(userChara, powerManageParamList, false, true);
            }

            ExcelDefine.Element lastHpDamageElementTemp = userChara.battlePoint.lastHpDamageElementTemp;
            // The after-element-damage bonus needs the attacker's stored temporary element to be a
            // real element (neither None nor Normal) that is contained in at least one element
            // part. Each part is tested on its own; mixElement is not used here.
            if (lastHpDamageElementTemp != ExcelDefine.Element.None && lastHpDamageElementTemp != ExcelDefine.Element.Normal && 
                (collisionElement.HasFlag(lastHpDamageElementTemp) ||
                buffElement.HasFlag(lastHpDamageElementTemp) ||
                weaponElement.HasFlag(lastHpDamageElementTemp) ||
                setsunaAddElement.HasFlag(lastHpDamageElementTemp))
                )
            {
                powerUp += GetPowerManageAddValueAfterElementDamage(userChara, powerManageParamList, maxHitNum);
            }

            // クリティカル時専用パワー増加
            int criticalPowUpValue;
            // The buff value counts only on a critical hit, and only when the buff exists and its
            // value is positive.
            if (isCritical && userChara.charaStatus.GetBuffParamCriticalPowUp(out criticalPowUpValue) && criticalPowUpValue > 0)
            {
                powerUp += criticalPowUpValue;
            }

            // スロットのチャンス演出効果考慮
            string slotParam;
            if (userChara.battlePoint.IsSlotBonus(ExcelDefine.LotType.PowerUp, out slotParam))
            {
                // The slot parameter is a string parsed as a float and added straight into
                // powerUp.
                powerUp += slotParam.ToFloat();
            }

            // 弱属性処理考慮
            weakElementPowUpValue += Mathf.CeilToInt(GetPowerManageAddValueWeakElement(userChara, powerManageParamList, maxHitNum));
            int buffWeakPowUpValue;
            if (userChara.charaStatus.GetBuffParamWeakPowUp(out buffWeakPowUpValue) && buffWeakPowUpValue > 0)
            {
                weakElementPowUpValue += buffWeakPowUpValue;
            }

            int elementResist = hitChara.charaStatus.GetElementResist(attackElement);
            // A negative resist value means weakness. The same elementResist later sets the weak
            // and resist turn flags before HP damage is applied.
            if (elementResist < 0)
            {
                powerUp += weakElementPowUpValue;
            }

            // 攻撃属性別のスロット加算値考慮
            int addIndex;
            if (!setsunaAddElementList.IsNullOrEmpty())
            {
                for (addIndex = 0; addIndex < setsunaAddElementList.Count; ++addIndex)
                {
                    // Entries match by equality with attackElement, not by flag test, and every
                    // matching entry adds its power, so duplicate entries stack.
                    if (setsunaAddElementList[addIndex].m_element == attackElement)
                    {
                        powerUp += setsunaAddElementList[addIndex].m_addPower;
                    }
                }
            }

            // isPowerBoostFixed is true only when setsuna data exists with value type 1.
            // isPowerLimitRateBaseValue is true only when there is no setsuna data and the skill
            // id is an attack skill. Both flags pass unchanged to every GetDamageValue call.
            bool isPowerBoostFixed = setsunaData != null ? setsunaData.m_valueType == 1 : false;
            bool isPowerLimitRateBaseValue = setsunaData == null && IsAttackSkillId(useSkillId);
            // ダメージ値
            ExcelDefine.BuffDebuffTrigger attackedEffectTriggerHp = ExcelDefine.BuffDebuffTrigger.None, attackedEffectTriggerMp = ExcelDefine.BuffDebuffTrigger.None, attackedEffectTriggerSp = ExcelDefine.BuffDebuffTrigger.None, attackedEffectTriggerAtbp = ExcelDefine.BuffDebuffTrigger.None;
            // GetDamageValue returns the cut values alongside the damage. For HP, hpCutValue is
            // scaled, capped and cut in step with damageHp, and it feeds drain healing and
            // reflection.
            int hpCutValue = 0, mpCutValue = 0, spCutValue = 0, atbpCutValue = 0;
            int damageHp   = !isAffectedDamageHp   ? 0 : GetDamageValue(userChara, hitChara, valueParam, ExcelDefine.BattleCollisionValueDamage.Hp  , cutDefenceType, cutDefenceRatio, isCritical, criticalRatioPow, powBonusRate, powerUp, limitPow, overrideDamageValue, isPowerBoostFixed, isPowerLimitRateBaseValue, out attackedEffectTriggerHp, out hpCutValue);
            int damageMp   = !isAffectedDamageMp   ? 0 : GetDamageValue(userChara, hitChara, valueParam, ExcelDefine.BattleCollisionValueDamage.Mp  , cutDefenceType, cutDefenceRatio, isCritical, criticalRatioPow, powBonusRate, powerUp, limitPow, overrideDamageValue, isPowerBoostFixed, isPowerLimitRateBaseValue, out attackedEffectTriggerMp, out mpCutValue);
            int damageSp   = !isAffectedDamageSp   ? 0 : GetDamageValue(userChara, hitChara, valueParam, ExcelDefine.BattleCollisionValueDamage.Sp  , cutDefenceType, cutDefenceRatio, isCritical, criticalRatioPow, powBonusRate, powerUp, limitPow, overrideDamageValue, isPowerBoostFixed, isPowerLimitRateBaseValue, out attackedEffectTriggerSp, out spCutValue);
            // ATBP damage uses neutral modifiers: no defence cut, never critical, rate 1, no bonus
            // or power-up, and no limit or override. Criticals and power-ups therefore never raise
            // it.
            int damageAtbp = !isAffectedDamageAtbp ? 0 : GetDamageValue(userChara, hitChara, valueParam, ExcelDefine.BattleCollisionValueDamage.Atbp, ExcelDefine.CutDefence.None, 0, false, 1, 0, 0, -1, ExcelDefine.BattleCollisionValue.None, isPowerBoostFixed, isPowerLimitRateBaseValue, out attackedEffectTriggerAtbp, out atbpCutValue);

            // 被攻撃キャラスキルのダメージ無効を考慮
            if (!ignoreAllDefence)
            {
                // Only a player target can nullify the hit through setsuna. This zeroes all four
                // stats, but the HP handling and the Damage calls below still run with zero.
                if (hitChara.isPlayer && GetIgnoreAttackEnable(BattleManager.instance.availableSetsunaList, hitChara))
                {
                    damageHp = 0;
                    damageMp = 0;
                    damageSp = 0;
                    damageAtbp = 0;
                }
            }

            // HPダメージ
            if (isAffectedDamageHp)
            {
                // Perfect defence is checked against the trigger returned by the HP damage
                // calculation. It zeroes both damageHp and hpCutValue, so any drain or reflection
                // based on either value also becomes zero.
                if (!ignoreAllDefence && CheckBuffPerfectDefence(hitChara, attackedEffectTriggerHp))
                {
                    // 【完全防御】持ちなら0ダメージ
                    damageHp = 0;
                    hpCutValue = 0;
                }

                // チャンス考慮
                string damageUpParam;
                if (userChara.battlePoint.IsSlotBonus(ExcelDefine.LotType.DamageUp, out damageUpParam))
                {
                    // 増加値
                    float addRatio = damageUpParam.ToFloat();
                    // Both values grow by a share of themselves, rounded up. For example, damageHp
                    // 101 with addRatio equal to half of SETSUNA_STOCK_POINT gives 101 +
                    // ceil(50.5) = 152. A zero value stays zero.
                    damageHp += Mathf.CeilToInt(damageHp * (addRatio / SETSUNA_STOCK_POINT));
                    hpCutValue += Mathf.CeilToInt(hpCutValue * (addRatio / SETSUNA_STOCK_POINT));
                }

                // 与えた属性の吸収を考慮
                int elementDrainValue = hitChara.isPlayer ? GetElementDrainValue(BattleManager.instance.availableSetsunaList, hitChara) : 0;
                // The four branches are exclusive. The first three turn the hit into healing and
                // never call DamageHitPoint on the target; only the final else deals HP damage.
                // This first branch needs a player target with setsuna drain and damageHp already
                // at zero or below, and it heals from hpCutValue rather than from damageHp.
                if (!ignoreAllDefence && elementDrainValue > 0 && damageHp <= 0)
                {
                    int healHp = Mathf.CeilToInt(hpCutValue * (elementDrainValue / SETSUNA_STOCK_POINT));
                    hitChara.HealHitPoint(healHp, true, null);
                }
                else if (!ignoreAllDefence && attackElement != ExcelDefine.Element.None && attackElement != ExcelDefine.Element.Normal && hitChara.charaStatus.GetBuffParamDrainElement(out elementDrainValue))
                {
                    // elementDrainValue is reused as the out value of the buff lookup, replacing
                    // the setsuna value. The buff applies only to a real attack element and is
                    // reserved for removal once used.
                    int healHp = Mathf.CeilToInt(damageHp * (elementDrainValue / SETSUNA_STOCK_POINT));
                    // 再生エフェクト
                    hitChara.PlayBuffDebuffEffect(hitChara.charaStatus.GetLastBuffPlayEffectId(ExcelDefine.Buff.DrainElement));
                    hitChara.HealHitPoint(healHp, true, null);
                    // バトルパワーリストから外す
                    BattleManager.instance.globalPoint.AddBuffRemoveCountReserve(hitChara, ExcelDefine.Buff.DrainElement);
                }
                else if (!ignoreAllDefence && hitChara.charaStatus.GetBuffParamDamageToHeal(out elementDrainValue))
                {
                    // 与ダメージをHPに変換
                    int healHp = Mathf.CeilToInt(damageHp * (elementDrainValue / SETSUNA_STOCK_POINT));
                    // 再生エフェクト
                    hitChara.PlayBuffDebuffEffect(hitChara.charaStatus.GetLastBuffPlayEffectId(ExcelDefine.Buff.DamageToHeal));
                    // Works like the element drain but has no element condition; this buff is also
                    // reserved for removal after use.
                    hitChara.HealHitPoint(healHp, true, null);
                    // バトルパワーリストから外す
                    BattleManager.instance.globalPoint.AddBuffRemoveCountReserve(hitChara, ExcelDefine.Buff.DamageToHeal);
                }
                else
                {
                    // ignoreAllDefence skips all target-side reductions, caps and reflection,
                    // leaving only the weak and resist flags and the final DamageHitPoint call.
                    if (!ignoreAllDefence)
                    {
                        // 被攻撃者がプレイヤーなら、ダメージ軽減と上限判定
                        if (hitChara.isPlayer)
                        {
                            // Setsuna damage cut for a player target: both values lose a
                            // rounded-up share and are clamped to the range 0 to 999999.
                            int addValue = GetDamageCutValue(BattleManager.instance.availableSetsunaList, hitChara);
                            if (addValue > 0)
                            {
                                int damageCutValue = Mathf.CeilToInt(damageHp * (addValue / SETSUNA_STOCK_POINT));
                                damageHp = Mathf.Clamp(damageHp - damageCutValue, 0, 999999);
                                damageCutValue = Mathf.CeilToInt(hpCutValue * (addValue / SETSUNA_STOCK_POINT));
                                hpCutValue = Mathf.Clamp(hpCutValue - damageCutValue, 0, 999999);
                            }

                            int resultValue = GetDamageLimitValue(BattleManager.instance.availableSetsunaList, hitChara);
                            if (resultValue > 0)
                            {
                                // Caps the target's total HP loss this turn at a share of its max
                                // HP, counting damage already reserved against it this turn. For
                                // example, maxDamage 300, reserveHp 200 and damageHp 150 give
                                // diffDamage 50 and damageHp 100, so the turn total stops at 300.
                                int maxDamage  = Mathf.CeilToInt(hitChara.charaStatus.maxHitPoint * (resultValue / SETSUNA_STOCK_POINT));
                                // スキル発動による減少値を考慮
                                int reserveHp  = BattleManager.instance.globalPoint.GetTurnCharacterHpDamage(hitChara);
                                if (maxDamage < damageHp + reserveHp)
                                {
                                    int diffDamage = damageHp + reserveHp - maxDamage;
                                    damageHp = Mathf.Clamp(damageHp - diffDamage, 0, 999999);
                                }

                                // hpCutValue gets the same cap separately, using the same
                                // reserveHp. If reserveHp alone already exceeds maxDamage, the
                                // clamp brings the value to 0.
                                if (maxDamage < hpCutValue + reserveHp)
                                {
                                    int diffDamage = hpCutValue + reserveHp - maxDamage;
                                    hpCutValue = Mathf.Clamp(hpCutValue - diffDamage, 0, 999999);
                                }
                            }
                        }
                    }

                    if (!ignoreAllDefence)
                    {
                        int damageCutValue;
                        // The returned list holds every damage-cut buff matching the trigger, and
                        // damageCutValue carries the cut amount. An empty or null list means no
                        // cut is applied.
                        List<BuffDebuffParameter> damageCutList = hitChara.charaStatus.GetBuffParamDamageCut(attackedEffectTriggerHp, out damageCutValue);
                        if (!damageCutList.IsNullOrEmpty())
                        {
                            // ダメージカット計算
                            int cutNum = Mathf.CeilToInt(damageHp * (damageCutValue / SETSUNA_STOCK_POINT));
                            damageHp = Mathf.Clamp(damageHp - cutNum, 0, 999999);
                            cutNum = Mathf.CeilToInt(hpCutValue * (damageCutValue / SETSUNA_STOCK_POINT));
                            hpCutValue = Mathf.Clamp(hpCutValue - cutNum, 0, 999999);

                            // Each matched buff plays its effect and is reserved for removal, so
                            // damage-cut buffs are used up on use.
                            for (int i = 0; i < damageCutList.Count; ++i)
                            {
                                // 再生エフェクト
                                hitChara.PlayBuffDebuffEffect(damageCutList[i].m_playEffectId);
                                // バトルパワーリストから外す
                                BattleManager.instance.globalPoint.AddBuffDebuffRemoveCountReserve(hitChara, damageCutList[i]);
                            }
                        }
                    }

                    if (!ignoreAllDefence)
                    {
                        int    reflectValue;
                        bool   isEffectHpValue, isReflectHpValue;
                        // Returns the reflection buff for the trigger, or null. reflectValue sets
                        // the share reflected, isEffectHpValue makes hpCutValue the base instead
                        // of damageHp, and isReflectHpValue requires a resisted element.
                        BuffDebuffParameter reflectionParam = hitChara.charaStatus.GetBuffParamReflection(attackedEffectTriggerHp, out reflectValue, out isEffectHpValue, out isReflectHpValue);
                        if (reflectionParam != null)
                        {
                            bool executeReflection = true;
                            if (isReflectHpValue)
                            {
                                // 攻撃属性に有効属性があるかの確認
                                List<ExcelDefine.Element> allElementList = GetElementList(mixElement, false);
                                // With isReflectHpValue set, reflection needs at least one element
                                // of mixElement that the target resists (resist above zero); an
                                // empty element list cancels it.
                                if (allElementList.IsNullOrEmpty() || allElementList.FindIndex(x => hitChara.charaStatus.GetElementResist(x) > 0) < 0)
                                {
                                    executeReflection = false;
                                }
                            }

                            // Once reflection runs, the reflection buff plays its effect and is
                            // reserved for removal whether the reflected hit lands or misses.
                            if (executeReflection)
                            {
                                // The base is taken after every cut and cap above; reflection does
                                // not reduce the damage the target itself takes.
                                int damageOriginValue = damageHp;
                                if (isEffectHpValue)
                                {
                                    damageOriginValue = Mathf.CeilToInt(hpCutValue);
                                }

                                int reflectionNum = Mathf.CeilToInt(damageOriginValue * (reflectValue / SETSUNA_STOCK_POINT));
                                List<MstBattleCollisionData.ValueParam> counterParamList = BattleManager.instance.GetPassivePowerManageParamList(hitChara);
                                // パワー増加考慮
                                float appliedCounterRatio = GetPowerManageAddValueCounterPower(hitChara, counterParamList, true, false);
                                // The counter ratio multiplies the reflected amount rather than
                                // adding to it. For example, 40 reflected at ratio 1.5 becomes 60;
                                // a ratio of zero or below leaves the amount unchanged.
                                if (appliedCounterRatio > 0)
                                {
                                    reflectionNum = Mathf.CeilToInt(reflectionNum * appliedCounterRatio);
                                }

                                // If the attacker has perfect avoid for this trigger, the
                                // reflected hit misses and deals nothing; when the target is an
                                // enemy, the turn is also marked as an enemy miss.
                                if (CheckBuffPerfectAvoid(userChara, attackedEffectTriggerHp))
                                {
                                    // ミス
                                    SoundManager.instance.PlaySe(324);
                                    UiManager.instance.uiBattleWindow.ShowPopupTextMiss(userChara);
                                    if (hitChara.isEnemy)
                                    {
                                        BattleManager.instance.globalPoint.isTurnEnemyMiss = true;
                                    }
                                }
                                else
                                {
                                    // 【完全防御】持ちなら0ダメージ
                                    if (CheckBuffPerfectDefence(userChara, attackedEffectTriggerHp))
                                    {
                                        reflectionNum = 0;
                                    }

                                    // The reflected damage is applied to the attacker with no
                                    // source character, trigger None and both elements None.
                                    userChara.DamageHitPoint(reflectionNum, false, false, true, false, null, false, ExcelDefine.BuffDebuffTrigger.None, ExcelDefine.Element.None, ExcelDefine.Element.None, false, false, false);
                                }

                                // 再生エフェクト
                                hitChara.PlayBuffDebuffEffect(reflectionParam.m_playEffectId);
                                // バトルパワーリストから外す
                                BattleManager.instance.globalPoint.AddBuffDebuffRemoveCountReserve(hitChara, reflectionParam);
                            }
                        }
                    }

                    // 弱／耐性結果反映
                    if (elementResist < 0)
                    {
                        // These turn flags are set only on the real damage path, so hits that were
                        // converted or drained leave them untouched.
                        userChara.battlePoint.isTurnWeakAttack = true;
                    }
                    else if (elementResist >= ORIGINAL_05_COST_CUT_RATIO)
                    {
                        // The resist flag needs elementResist at or above
                        // ORIGINAL_05_COST_CUT_RATIO; values from zero up to just below that
                        // constant set neither flag.
                        userChara.battlePoint.isTurnResistAttack = true;
                    }

                    // 結果反映
                    hitChara.DamageHitPoint(damageHp,
                                isCritical,
                                true,
                                true,
                                true,
                                userChara,
                                true,
                                attackedEffectTriggerHp,
                                attackElement,
                                mixElement,
                                ignoreAllDefence,
                                counterSetsunaId == null,
                                false);
                }
            }

            if (isAffectedDamageMp)
            {
                // MP, SP and ATBP damage are applied outside the HP branch, so they land even when
                // the HP hit was turned into healing; ignoreAllDefence is passed on to each call.
                hitChara.DamageMagicPoint(damageMp, true, true, userChara, ignoreAllDefence);
            }

            if (isAffectedDamageSp)
            {
                hitChara.DamageSetsunaPoint(damageSp, true, userChara, ignoreAllDefence);
            }

            if (isAffectedDamageAtbp)
            {
                hitChara.DamageAtbp(damageAtbp, true, userChara, ignoreAllDefence);
            }

            if (hitChara.isPlayer)
            {
                // Set for every player target that reaches this point, even if every value was
                // zeroed.
                BattleManager.instance.globalPoint.isTurnPlayerDamage = true;

                // 爆撃回数が有効な場合かつ現在の値より大きい場合のみ現在回数を設定
                if (bombedNum > 0 && BattleManager.instance.globalPoint.turnPlayerBombedCount < bombedNum)
                {
                    // Keeps the largest bombed count seen this turn; a bombedNum of zero or below
                    // leaves it unchanged.
                    BattleManager.instance.globalPoint.turnPlayerBombedCount = bombedNum;
                }
            }

            // The combined element is recorded even when no damage was dealt.
            userChara.battlePoint.AddPowerManagePlayedElementReserve(mixElement);
            BattleManager.instance.globalPoint.AddTurnUsedElement(mixElement);

            // 最後に使用された属性
            if (userChara.isPlayer)
            {
                // The last-used element is reserved per side; a user that is neither player nor
                // enemy records nothing.
                BattleManager.instance.globalPoint.reserveLastUsedElementPlayer = mixElement;
            }
            else if (userChara.isEnemy)
            {
                BattleManager.instance.globalPoint.reserveLastUsedElementEnemy = mixElement;
            }
        }

        /// <summary>
        /// Resolves the element parts of a hit and their OR. Apart from the random element pick, it
        /// only reads state, and it checks the collision type itself, so it returns a usable result
        /// for any collision.
        /// </summary>
        public static void GetDamageElements(MstBattleCollisionData.ValueParam valueParam, BattleCharacter userChara, BattleCharacter hitChara, MstSetsunaSystemData.Param setsunaData, int maxHitNum, out ExcelDefine.Element mixElement, out ExcelDefine.Element collisionElement, out ExcelDefine.Element weaponElement, out ExcelDefine.Element buffElement, out ExcelDefine.Element setsunaAddElement, out List<SetsunaAddElementParam> setsunaAddElementList)
        {
            // コリジョン属性
            collisionElement = ExcelDefine.Element.None;
            // Ratio-damage and non-damage collisions keep collisionElement at None. Slot 3 holds
            // either one of the two marker strings or an element number.
            if (IsDamageTypeCollision(valueParam) && !IsRatioDamageCollision(valueParam))
            {
                if (valueParam.m_valueParam[3] == BATTLE_COLLISION_ELEMENT_PREVIOUS)
                {
                    // The PREVIOUS marker takes the target's last HP damage element, not the
                    // attacker's.
                    collisionElement = hitChara.battlePoint.lastHpDamageElement;
                }
                else if (valueParam.m_valueParam[3] == BATTLE_COLLISION_ELEMENT_RANDOM)
                {
                    collisionElement = GetRandomElement(false);
                }
                else
                {
                    collisionElement = (ExcelDefine.Element)valueParam.m_valueParam[3].ToInt();
                }
            }
            weaponElement = userChara.charaStatus.weaponElement;
            buffElement = userChara.charaStatus.buffEnchantElement;

            // スロットのチャンス演出効果考慮
            string enchantParam;
            if (userChara.battlePoint.IsSlotBonus(ExcelDefine.LotType.ElementAdd, out enchantParam))
            {
                // The slot string is parsed as an element name and ORed in, so it adds to the
                // existing enchant elements rather than replacing them.
                buffElement |= enchantParam.ToEnum<ExcelDefine.Element>();
            }

            // Setsuna add elements exist only for damage collisions from a player; otherwise the
            // list is null and setsunaAddElement stays None.
            setsunaAddElementList = IsDamageTypeCollision(valueParam) && userChara.isPlayer ? GetAddElementValue(BattleManager.instance.availableSetsunaList, setsunaData, maxHitNum) : null;
            setsunaAddElement = ExcelDefine.Element.None;

            if (!setsunaAddElementList.IsNullOrEmpty())
            {
                for (int addIndex = 0; addIndex < setsunaAddElementList.Count; ++addIndex)
                {
                    setsunaAddElement |= setsunaAddElementList[addIndex].m_element;
                }
            }

            // 攻撃属性
            mixElement = collisionElement | weaponElement | buffElement | setsunaAddElement;
        }

        /// <summary>
        /// 回復処理
        /// </summary>
        public static void ApplyBattleCollisionHeal(BattleCharacter userChara, BattleCharacter hitChara, MstBattleCollisionData.ValueParam valueParam, List<MstBattleCollisionData.ValueParam> healManageParamList, MstSetsunaSystemData.Param setsunaData, float powBonusRate, int maxHitNum, bool isCounterSetsunaOrSublimation)
        {
            // 回復タイプでない場合は処理終了
            if (!IsHealTypeCollision(valueParam)) return;

            // 回復影響値を取得
            ExcelDefine.BattleCollisionValueHeal healValue = (ExcelDefine.BattleCollisionValueHeal)valueParam.m_valueParam[1].ToInt();
            // Six independent flags; each flag that is set gets its own GetHealValue call below.
            bool isAffectedHealHp = healValue.HasFlag(ExcelDefine.BattleCollisionValueHeal.Hp);
            bool isAffectedHealMp = healValue.HasFlag(ExcelDefine.BattleCollisionValueHeal.Mp);
            bool isAffectedHealSp = healValue.HasFlag(ExcelDefine.BattleCollisionValueHeal.Sp);
            bool isAffectedHealCt = healValue.HasFlag(ExcelDefine.BattleCollisionValueHeal.Ct);
            bool isAffectedHealAtbp = healValue.HasFlag(ExcelDefine.BattleCollisionValueHeal.Atbp);
            bool isAffectedHealEn = healValue.HasFlag(ExcelDefine.BattleCollisionValueHeal.En);

            // クリティカル判定
            bool isCritical = false;
            ExcelDefine.BattleCollisionValue customValueType = (ExcelDefine.BattleCollisionValue)valueParam.m_valueType;
            // Only NormalHeal rolls for a critical. The ratio comes from slot 3 here, and the
            // setsuna adjustments apply whenever the healer or target is a player, with no
            // skill-id condition.
            if (customValueType == ExcelDefine.BattleCollisionValue.NormalHeal)
            {                
                float criticalRatio = valueParam.m_valueParam[3].ToFloat();
                criticalRatio += userChara.isPlayer ? GetCriticalRatioUpSumValue(BattleManager.instance.availableSetsunaList, setsunaData) : 0;
                criticalRatio -= hitChara.isPlayer  ? GetCriticalRatioDownValue(BattleManager.instance.availableSetsunaList) : 0;

                isCritical = JudgeCritical(userChara, criticalRatio, userChara.isPlayer);
            }

            // クリティカルの場合
            if (isCritical)
            {
                // Unlike the damage path, a heal critical does not set isTurnCriticalAttack, so it
                // does not block forced criticals later in the turn.
                userChara.battlePoint.AddPowerManageCountReserve(ExcelDefine.PowerManageType.CriticalCount, false, 1);

                UiManager.instance.uiBattleWindow.ShowCritical();
                if (userChara.isPlayer)
                {
                    GameManager.instance.AddCriticalCount();
                }
            }

            // 力アップ計算
            float powerUp  = userChara.isPlayer ? GetPowerUpSumValue(BattleManager.instance.availableSetsunaList, setsunaData, maxHitNum) : 0;
            // The heal power-manage bonus is told only whether setsuna data exists.
            powerUp += GetBattleCollisionHealManageAddValue(healManageParamList, setsunaData != null, maxHitNum);

            // 回復値計算
            int healHp = !isAffectedHealHp ? 0 : GetHealValue(userChara, hitChara, null, null, valueParam, ExcelDefine.BattleCollisionValueHeal.Hp, isCritical, powBonusRate, powerUp, isCounterSetsunaOrSublimation);
            int healMp = !isAffectedHealMp ? 0 : GetHealValue(userChara, hitChara, null, null, valueParam, ExcelDefine.BattleCollisionValueHeal.Mp, isCritical, powBonusRate, powerUp, isCounterSetsunaOrSublimation);
            int healSp = !isAffectedHealSp ? 0 : GetHealValue(userChara, hitChara, null, null, valueParam, ExcelDefine.BattleCollisionValueHeal.Sp, isCritical, powBonusRate, powerUp, isCounterSetsunaOrSublimation);
            int healCt = !isAffectedHealCt ? 0 : GetHealValue(userChara, hitChara, null, null, valueParam, ExcelDefine.BattleCollisionValueHeal.Ct, isCritical, powBonusRate, powerUp, isCounterSetsunaOrSublimation);
            int healAt = !isAffectedHealAtbp ? 0 : GetHealValue(userChara, hitChara, null, null, valueParam, ExcelDefine.BattleCollisionValueHeal.Atbp, isCritical, powBonusRate, powerUp, isCounterSetsunaOrSublimation);
            int healEn = !isAffectedHealEn ? 0 : GetHealValue(userChara, hitChara, null, null, valueParam, ExcelDefine.BattleCollisionValueHeal.En, isCritical, powBonusRate, powerUp, isCounterSetsunaOrSublimation);

            // The target's ReceiveHeal modifier is applied after the heal value is computed, and
            // only to HP.
            healHp = Mathf.CeilToInt(hitChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.ReceiveHeal, healHp, false));
            // An enemy target blocked by setsuna ignore-support gets no HP healing, but its other
            // stats are still healed.
            if (hitChara.isEnemy && GetIgnoreSupportEnable(BattleManager.instance.availableSetsunaList, hitChara))
            {
                healHp = 0;
            }

            // 回復適用
            if (isAffectedHealHp)
            {
                int healResultValue = hitChara.isEnemy ? GetHealCutValue(BattleManager.instance.availableSetsunaList, hitChara) : 0;
                if (healResultValue > 0)
                {
                    // Enemy heal cut removes a rounded-up share of the heal and clamps the result
                    // to the range 0 to 999999.
                    int healCutValue = Mathf.CeilToInt(healHp * (healResultValue / SETSUNA_STOCK_POINT));
                    healHp = Mathf.Clamp(healHp - healCutValue, 0, 999999);
                }

                // A dead target is revived with the HP heal amount instead of being healed.
                if (!hitChara.isLive)
                {
                    hitChara.Resurrection(healHp, true, userChara, false);
                }
                else
                {
                    // Flags overhealing, meaning a heal larger than the missing HP. For example,
                    // max 1000, now 900 and heal 150 give missing HP 100, which is below 150, so
                    // isTurnExtraHeal is set.
                    if (hitChara.charaStatus.maxHitPoint - hitChara.charaStatus.nowHitPoint < healHp)
                    {
                        hitChara.battlePoint.isTurnExtraHeal = true;
                    }

                    hitChara.HealHitPoint(healHp, true, userChara);
                }
            }

            if (isAffectedHealMp)
            {
                // The other stats are healed directly by their computed values, with no cut or
                // ignore checks.
                hitChara.HealMagicPoint(healMp, true);
            }

            if (isAffectedHealSp)
            {
                hitChara.HealSetsunaPoint(healSp, true);
            }

            if (isAffectedHealAtbp)
            {
                hitChara.HealAtbp(healAt, true);
            }

            if (isAffectedHealCt)
            {
                hitChara.HealCoolTurn(healCt, true);
            }

            if (isAffectedHealEn)
            {
                hitChara.HealEnergy(healEn, true);
            }

            // The target joins the turn heal list whenever a heal-type collision reaches this
            // point, even if every value was zero.
            BattleManager.instance.globalPoint.turnCharaHealList.SafeAdd(hitChara, 64);
        }

        /// <summary>
        /// Each param entry names either one buff id or the All marker in slot 0, plus a random
        /// count in slot 1. Only buffs that are removable and not passive count as candidates.
        /// </summary>
        public static void ApplyBattleCollisionRemoveBuff(BattleCharacter hitChara, List<MstBattleCollisionData.ValueParam> paramList)
        {
            for (int i = 0; i < paramList.Count; ++i)
            {
                string removeBuffId = paramList[i].m_valueParam[0];
                int randomNum = paramList[i].m_valueParam[1].ToInt();

                if (removeBuffId == ExcelDefine.BattleCollisionValueRemove.All.ToString())
                {
                    // Removes every buff when the count is negative or at least the number of
                    // candidates. For example, with 3 candidates, randomNum 2 removes two at
                    // random, while 3 or -1 removes all of them.
                    if (randomNum < 0 || hitChara.charaStatus.buffDebuffParamList.Count(x => x.isBuff && x.m_enableRemove && !x.isPassive) <= randomNum)
                    {
                        hitChara.RemoveAllBuff(false, false);
                    }
                    else
                    {
                        for (int loop = 0; loop < randomNum; ++loop)
                        {
                            // The candidate list is rebuilt from the current buff list on every
                            // pass, and a null pick is skipped.
                            BuffDebuffParameter targetBuffDebuff = hitChara.charaStatus.buffDebuffParamList.FindAll(x => x.isBuff && x.m_enableRemove && !x.isPassive).GetRandom();
                            if (targetBuffDebuff != null)
                            {
                                hitChara.RemoveBuff(targetBuffDebuff.m_id);
                            }
                        }
                    }
                }
                else
                {
                    // Any other id removes that single buff by id.
                    hitChara.RemoveBuff(removeBuffId);
                }
            }

            // The target is recorded in the turn removal list regardless of what was removed.
            BattleManager.instance.globalPoint.turnCharaRemoveBuffList.SafeAdd(hitChara, 64);
        }

        /// <summary>
        /// Mirrors buff removal for debuffs, with the count test written the other way round and
        /// userChara passed as the remover.
        /// </summary>
        public static void ApplyBattleCollisionRemoveDebuff(BattleCharacter userChara, BattleCharacter hitChara, List<MstBattleCollisionData.ValueParam> paramList)
        {
            for (int i = 0; i < paramList.Count; ++i)
            {
                string removeDebuffId = paramList[i].m_valueParam[0];
                int randomNum = paramList[i].m_valueParam[1].ToInt();

                if (removeDebuffId == ExcelDefine.BattleCollisionValueRemove.All.ToString())
                {
                    // Random removal happens only when randomNum is from 0 up to one less than the
                    // number of removable, non-passive debuffs. Negative or too-large counts
                    // remove all debuffs, and randomNum 0 with debuffs present removes nothing.
                    if (0 <= randomNum && randomNum < hitChara.charaStatus.buffDebuffParamList.Count(x => x.isDebuff && x.m_enableRemove && !x.isPassive))
                    {
                        for (int loop = 0; loop < randomNum; ++loop)
                        {
                            BuffDebuffParameter targetBuffDebuff = hitChara.charaStatus.buffDebuffParamList.FindAll(x => x.isDebuff && x.m_enableRemove && !x.isPassive).GetRandom();
                            if (targetBuffDebuff != null)
                            {
                                hitChara.RemoveDebuff(targetBuffDebuff.m_id, userChara);
                            }
                        }
                    }
                    else
                    {
                        hitChara.RemoveAllDebuff(false, false, userChara);
                    }
                }
                else
                {
                    hitChara.RemoveDebuff(removeDebuffId, userChara);
                }
            }

            // The target is recorded in the turn debuff-removal list even if nothing was removed.
            BattleManager.instance.globalPoint.turnCharaRemoveDebuffList.SafeAdd(hitChara, 64);
        }
    }
}
