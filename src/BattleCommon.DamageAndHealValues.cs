/*
 * Works out how much a battle collision damages or heals a character, and how much power bonus its
 * manage entries add. GetDamageValue picks physical, magical, special, ratio or fixed damage from
 * the collision value type and returns the rounded damage, plus an element-free copy through an
 * out parameter. GetHealValue does the same for normal, ratio and fixed heals. The manage-list
 * helpers sum per-entry bonuses, split them across multiple hits and pass power entries through a
 * reinforcement step. The methods read shared battle settings and UI state from the BattleManager
 * and UiManager singletons; only the funnel helper writes character state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Action = System.Action;
using System.Linq;
using UnityEngine.UI;

namespace Garveto
{
public static partial class BattleCommon
{
    /// <summary>
    /// ダメージ値（小数点切り捨て）の取得
    /// </summary>
    static int GetDamageValue(BattleCharacter userChara, BattleCharacter hitChara, MstBattleCollisionData.ValueParam valueParam, ExcelDefine.BattleCollisionValueDamage damageType,
        ExcelDefine.CutDefence cutDefenceType, int cutDefenceRatio, bool isCritical, float elementRate, float powBonusRate, float powUpValue, int limitPow,
        ExcelDefine.BattleCollisionValue overrideDamageValue, bool isSetsunaCollision, bool isNormalAttackCollision, out ExcelDefine.BuffDebuffTrigger damageTrigger, out int ignoreElementDamage)
    {
        // trueDamage and ignoreElementTrueDamage are fractional accumulators. Every branch below
        // fills them, and they are clamped and rounded up once at the end; a value type matching
        // no case leaves both at 0 and the result is 0.
        float trueDamage = 0;
        float ignoreElementTrueDamage = 0;

        ///==================================================================
        /// 変数定義
        int damage = 0;

        // Out parameters must be assigned on every path, so they start as None and 0; a value type
        // matching no case returns them unchanged.
        damageTrigger = ExcelDefine.BuffDebuffTrigger.None;
        ignoreElementDamage = 0;
        ///==================================================================

        ///==================================================================
        /// オーバーライドされていないか確認して、されている場合はタイプを変更する
        var damageData = (ExcelDefine.BattleCollisionValue)valueParam.m_valueType;
        // Only the five damage kinds are accepted as overrides; any other override value, heal
        // kinds included, is ignored and the collision's own value type is used.
        if (overrideDamageValue == ExcelDefine.BattleCollisionValue.PhysicalDamage ||
            overrideDamageValue == ExcelDefine.BattleCollisionValue.MagicalDamage ||
            overrideDamageValue == ExcelDefine.BattleCollisionValue.SpecialDamage ||
            overrideDamageValue == ExcelDefine.BattleCollisionValue.RatioDamage ||
            overrideDamageValue == ExcelDefine.BattleCollisionValue.FixDamage)
        {
            damageData = overrideDamageValue;
        }
        ///==================================================================

        switch (damageData)
        {
            /// 物理・魔法・特殊
            case ExcelDefine.BattleCollisionValue.PhysicalDamage:
            // The three formula-based kinds share the power calculation up to the
            // 1/SETSUNA_STOCK_POINT scaling; after that they differ only in the stats, hit,
            // critical and random ranges they read.
            case ExcelDefine.BattleCollisionValue.MagicalDamage:
            case ExcelDefine.BattleCollisionValue.SpecialDamage:
                // The base power comes from the first collision parameter. The calls below return
                // adjusted versions of it, and only their differences are added where noted. For
                // example, if power is 100, SkillPower returns 110, the enemy-category bonus
                // returns 5 and a bonus rate of 1.5 is given, then fPow = 110 + 5 + 50 = 165.
                float power = valueParam.m_valueParam[0].ToFloat();
                // Each adjusted value is rounded up to a whole number before it is added, so
                // fractional status bonuses always round toward more power.
                float fPow = Mathf.CeilToInt(userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.SkillPower, power));
                // The category result is added in full and not as a difference, so it is treated
                // as an additive bonus against the hit character's category.
                fPow += Mathf.CeilToInt(userChara.charaStatus.GetUpAndDownPowerToEnemyCategoryAddValue(hitChara.charaStatus.category, power));

                if (isSetsunaCollision)
                {
                    // Only the increase from SetsunaSystemPower is added (result minus power), so
                    // it stacks with SkillPower instead of counting the base power twice.
                    fPow += Mathf.CeilToInt(userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.SetsunaSystemPower, power)) - power;
                }

                if (isNormalAttackCollision)
                {
                    // Same delta rule as the setsuna bonus, applied when the collision belongs to
                    // a normal attack; both can apply to one hit.
                    fPow += Mathf.CeilToInt(userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.NormalAttackPower, power)) - power;
                }

                if (powBonusRate > 0)
                {
                    // powBonusRate is a multiplier on the raw base power, so 1.2 on power 100 adds
                    // 20; a rate of 0 or below adds nothing at all and does not reduce power.
                    fPow += power * powBonusRate - power;
                }

                fPow += powUpValue;

                // A negative limitPow means no cap. With a cap of 150 and fPow of 165, fPow
                // becomes 150; the cap is applied before the lower clamp to 0.
                if (limitPow >= 0 && fPow > limitPow)
                {
                    fPow = limitPow;
                }

                if (fPow < 0)
                {
                    fPow = 0;
                }

                if (damageType == ExcelDefine.BattleCollisionValueDamage.Atbp)
                {
                    // ATB damage discards every bonus, cap and clamp above and uses the raw
                    // collision power, so status effects never change ATB damage.
                    fPow = power;
                }

                //割合計算
                fPow = fPow / BattleCommon.SETSUNA_STOCK_POINT;

                // Defaults are neutral (hit, critical and random factor 1) so a branch that sets
                // no value, such as special damage's hit, leaves the formula unchanged.
                int atk = 0;
                int def = 0;
                float hit = 1f;
                float crit = 1f;
                float randomRangeMin = 1f;
                float randomRangeMax = 1f;

                // Each kind sets the buff/debuff trigger reported to the caller, takes its attack
                // and defence stats, and reads its own critical ratio and random range from
                // globalBattleData.
                if (damageData == ExcelDefine.BattleCollisionValue.PhysicalDamage)
                {
                    damageTrigger = ExcelDefine.BuffDebuffTrigger.Physical;
                    atk = userChara.charaStatus.physicalAttack;
                    def = hitChara.charaStatus.physicalDefence;

                    // カット防御
                    if (cutDefenceType.HasFlag(ExcelDefine.CutDefence.Physical))
                    {
                        // Cut defence removes a share of the defender's stat, rounded up, and
                        // clamps to 0..99999. For example, def 200 with a cut factor of 0.3
                        // removes CeilToInt(60) = 60, leaving 140.
                        def = Mathf.Clamp(def - Mathf.CeilToInt(def * (cutDefenceRatio / BattleCommon.SETSUNA_STOCK_POINT)), 0, 99999);
                    }

                    //命中計算
                    hit = (BattleCommon.DEFAULT_HIT_RATIO - hitChara.charaStatus.physicalResist) / BattleCommon.SETSUNA_STOCK_POINT;

                    //クリティカル計算
                    crit = isCritical
                        ? (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_criticalDamageRatioPhysical / BattleCommon.SETSUNA_STOCK_POINT)
                        : 1f;

                    //ダメージリソースタイプ
                    if (damageType == ExcelDefine.BattleCollisionValueDamage.Hp)
                    {
                        // The random range is chosen by the resource being damaged; for SP or ATB
                        // damage neither branch runs, and the range stays 1..1, giving no
                        // variance.
                        randomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_physicalHpDamageRandomRangeMin;
                        randomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_physicalHpDamageRandomRangeMax;
                    }
                    else if (damageType == ExcelDefine.BattleCollisionValueDamage.Mp)
                    {
                        randomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_physicalMpDamageRandomRangeMin;
                        randomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_physicalMpDamageRandomRangeMax;
                    }
                }
                else if (damageData == ExcelDefine.BattleCollisionValue.MagicalDamage)
                {
                    damageTrigger = ExcelDefine.BuffDebuffTrigger.Magical;
                    atk = userChara.charaStatus.magicalAttack;
                    def = hitChara.charaStatus.magicalDefence;

                    // カット防御
                    if (cutDefenceType.HasFlag(ExcelDefine.CutDefence.Magical))
                    {
                        def = Mathf.Clamp(def - Mathf.CeilToInt(def * (cutDefenceRatio / BattleCommon.SETSUNA_STOCK_POINT)), 0, 99999);
                    }

                    //命中計算
                    hit = (BattleCommon.DEFAULT_HIT_RATIO - hitChara.charaStatus.magicalResist) / BattleCommon.SETSUNA_STOCK_POINT;

                    //クリティカル計算
                    crit = isCritical
                        ? (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_criticalDamageRatioMagical / BattleCommon.SETSUNA_STOCK_POINT)
                        : 1f;

                    //ダメージリソースタイプ
                    if (damageType == ExcelDefine.BattleCollisionValueDamage.Hp)
                    {
                        randomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_magicalHpDamageRandomRangeMin;
                        randomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_magicalHpDamageRandomRangeMax;
                    }
                    else if (damageType == ExcelDefine.BattleCollisionValueDamage.Mp)
                    {
                        randomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_magicalMpDamageRandomRangeMin;
                        randomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_magicalMpDamageRandomRangeMax;
                    }
                }
                else if (damageData == ExcelDefine.BattleCollisionValue.SpecialDamage)
                {
                    damageTrigger = ExcelDefine.BuffDebuffTrigger.Special;
                    // Special damage adds the physical and magical stats on both sides, so both
                    // defences reduce it, and it has no resist-based hit factor.
                    atk = userChara.charaStatus.physicalAttack + userChara.charaStatus.magicalAttack;
                    def = hitChara.charaStatus.physicalDefence + hitChara.charaStatus.magicalDefence;

                    // カット防御
                    if (cutDefenceType.HasFlag(ExcelDefine.CutDefence.Special))
                    {
                        def = Mathf.Clamp(def - Mathf.CeilToInt(def * (cutDefenceRatio / BattleCommon.SETSUNA_STOCK_POINT)), 0, 99999);
                    }

                    //命中は100固定

                    //クリティカル計算
                    crit = isCritical
                        ? (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_criticalDamageRatioSpecial / BattleCommon.SETSUNA_STOCK_POINT)
                        : 1f;

                    //ダメージリソースタイプ
                    if (damageType == ExcelDefine.BattleCollisionValueDamage.Hp)
                    {
                        randomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_specialHpDamageRandomRangeMin;
                        randomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_specialHpDamageRandomRangeMax;
                    }
                    else if (damageType == ExcelDefine.BattleCollisionValueDamage.Mp)
                    {
                        randomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_specialMpDamageRandomRangeMin;
                        randomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_specialMpDamageRandomRangeMax;
                    }
                }


                //敵がにげるモードの時は攻撃力を減らす
                if (userChara.isEnemy && SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.nowUiState == UiBattleWindow.BattleUiState.EscapeMode)
                {
                    // While the UI is in escape mode, an enemy attacker's attack is scaled by the
                    // configured ratio and rounded up. This happens after the kind branches so it
                    // covers all three kinds, but it only changes atk and leaves fPow alone.
                    float escapeModeEnemyAttackRatio =
                        SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_escapeModeEnemyAttackRatio / BattleCommon.SETSUNA_STOCK_POINT;
                    atk = Mathf.CeilToInt(atk * escapeModeEnemyAttackRatio);
                }

                // One random factor is drawn per call, so every hit gets its own roll.
                float randomRange = Common.RandomRange(randomRangeMin, randomRangeMax);

                // 特殊ダメージ計算式は特別
                if (damageData == ExcelDefine.BattleCollisionValue.SpecialDamage)
                {
                    // Both values use (atk - def/2) as the base. For example, atk 300 and def 200
                    // give 200, multiplied by fPow, elementRate, crit and the random factor. The
                    // element-free copy drops only elementRate. A negative base is not clamped
                    // here but becomes 0 at the final clamp.
                    trueDamage = (atk - (def / 2.0f)) * fPow * elementRate * crit * randomRange;
                    ignoreElementTrueDamage = (atk - (def / 2.0f)) * fPow * crit * randomRange;

                    // Special damage has no hit factor, so 0 is logged in its place.
                    ShowDamageLog(damageData, trueDamage, atk, def, fPow, 0, elementRate, crit, randomRange);
                }
                else
                {
                    // Physical and magical damage also multiply by hit, which is derived from the
                    // defender's resist, so higher resist lowers damage proportionally.
                    trueDamage = (atk - (def / 2.0f)) * fPow * hit * elementRate * crit * randomRange;
                    ignoreElementTrueDamage = (atk - (def / 2.0f)) * fPow * hit * crit * randomRange;

                    ShowDamageLog(damageData, trueDamage, atk, def, fPow, hit, elementRate, crit, randomRange);
                }
                break;

            case ExcelDefine.BattleCollisionValue.RatioDamage:
                damageTrigger = ExcelDefine.BuffDebuffTrigger.Ratio;
                float rDamage = valueParam.m_valueParam[0].ToFloat();

                // The percentage is clamped to 0..SETSUNA_STOCK_POINT and scaled to 0..1, so
                // negative or oversized table values become 0% or 100% of the current value.
                float rRatio = Mathf.Clamp(rDamage, 0f, BattleCommon.SETSUNA_STOCK_POINT);
                //0.0f～1.0fへ変換する
                float rate = rRatio / BattleCommon.SETSUNA_STOCK_POINT;

                bool isSonicFin = false;
                int usePoolRatio = 0;
                float nowVal = 0;

                // Ratio damage is a share of the hit character's current HP, MP, setsuna point or
                // ATB point. Any other resource leaves nowVal at 0 and the damage at 0.
                if (damageType == ExcelDefine.BattleCollisionValueDamage.Hp)
                {
                    nowVal = hitChara.charaStatus.nowHitPoint;

                    // The HP-use reduction slot bonus applies only to self-inflicted HP costs (the
                    // user hits itself). Its lot string is parsed as the reduction amount
                    // subtracted from DEFAULT_HIT_RATIO.
                    if (userChara == hitChara)
                    {
                        if (userChara.battlePoint.IsSlotBonus(ExcelDefine.LotType.HpUseDown, out string lotVal))
                        {
                            isSonicFin = true;
                            usePoolRatio = lotVal.ToInt();
                        }
                    }
                }
                else if (damageType == ExcelDefine.BattleCollisionValueDamage.Mp)
                {
                    nowVal = hitChara.charaStatus.nowMagicPoint;
                }
                else if (damageType == ExcelDefine.BattleCollisionValueDamage.Sp)
                {
                    nowVal = hitChara.battlePoint.setsunaPoint;
                }
                else if (damageType == ExcelDefine.BattleCollisionValueDamage.Atbp)
                {
                    nowVal = hitChara.battlePoint.atbPoint;
                }

                if (isSonicFin)
                {
                    trueDamage = nowVal * rate * ((BattleCommon.DEFAULT_HIT_RATIO - usePoolRatio) / BattleCommon.SETSUNA_STOCK_POINT);
                }
                else
                {
                    trueDamage = nowVal * rate;
                }

                // Below 100% the hit may not bring the target under 1. For example, nowVal 50 and
                // trueDamage 49.6 leave 0.4, so trueDamage becomes 49. A full 100% ratio skips
                // this guard and can take the whole value.
                if (rRatio < BattleCommon.SETSUNA_STOCK_POINT)
                {
                    //一割切捨てダメージは残りが1未満になるなら残り1で止める
                    if (nowVal - trueDamage < 1f)
                    {
                        trueDamage = nowVal - 1f;
                    }
                }

                // Ratio damage ignores elements, so both outputs are the same.
                ignoreElementTrueDamage = trueDamage;
                break;

            case ExcelDefine.BattleCollisionValue.FixDamage:
                damageTrigger = ExcelDefine.BuffDebuffTrigger.Fix;
                float fDamage = valueParam.m_valueParam[0].ToFloat();
                // A negative fixed value means "leave this much": the damage is the current value
                // minus the rounded-down magnitude. For example, -1.5 on 100 HP floors to -2, so
                // the damage is 98 and 2 HP remain. If the current value is already lower, the
                // result is negative and clamps to 0.
                if (fDamage < 0)
                {
                    //ダメージリソースタイプ
                    if (damageType == ExcelDefine.BattleCollisionValueDamage.Hp)
                    {
                        trueDamage = hitChara.charaStatus.nowHitPoint - Mathf.Abs(Mathf.FloorToInt(fDamage));
                    }
                    else if (damageType == ExcelDefine.BattleCollisionValueDamage.Mp)
                    {
                        trueDamage = hitChara.charaStatus.nowMagicPoint - Mathf.Abs(Mathf.FloorToInt(fDamage));
                    }
                    else if (damageType == ExcelDefine.BattleCollisionValueDamage.Sp)
                    {
                        trueDamage = hitChara.battlePoint.setsunaPoint - Mathf.Abs(Mathf.FloorToInt(fDamage));
                    }
                    else if (damageType == ExcelDefine.BattleCollisionValueDamage.Atbp)
                    {
                        trueDamage = hitChara.battlePoint.atbPoint - Mathf.Abs(Mathf.FloorToInt(fDamage));
                    }

                    // This "leave this much" form ignores elements, and no status or bonus applies
                    // to it.
                    ignoreElementTrueDamage = trueDamage;
                }
                else
                {
                    // 核印式ダメージ
                    float rawTrueDamage = fDamage;
                    // Positive fixed damage follows the same power pipeline as the formula kinds:
                    // SkillPower adjustment, category bonus, bonus rate, powUpValue, cap, clamp
                    // and the ATB override. It skips the setsuna and normal-attack deltas and the
                    // division by SETSUNA_STOCK_POINT, so the value stays in absolute points.
                    fDamage = Mathf.CeilToInt(userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.SkillPower, rawTrueDamage));
                    fDamage += Mathf.CeilToInt(userChara.charaStatus.GetUpAndDownPowerToEnemyCategoryAddValue(hitChara.charaStatus.category, rawTrueDamage));

                    // 核印式ダメージは威力↑していい
                    if (powBonusRate > 0)
                    {
                        fDamage += rawTrueDamage * powBonusRate - rawTrueDamage;
                    }

                    fDamage += powUpValue;

                    if (limitPow >= 0 && fDamage > limitPow)
                    {
                        fDamage = limitPow;
                    }

                    if (fDamage < 0)
                    {
                        fDamage = 0;
                    }

                    if (damageType == ExcelDefine.BattleCollisionValueDamage.Atbp)
                    {
                        fDamage = rawTrueDamage;
                    }

                    // 固定は属性関係あり
                    trueDamage = fDamage * elementRate;
                    ignoreElementTrueDamage = fDamage;
                }
                break;
        }

        // 小数点切り上げ
        damage = Mathf.CeilToInt(Mathf.Clamp(trueDamage, 0f, 999999f));
        // Both results are clamped to 0..999999 and rounded up, so any positive fraction deals at
        // least 1, and negative results become 0.
        ignoreElementDamage = Mathf.CeilToInt(Mathf.Clamp(ignoreElementTrueDamage, 0f, 999999f));

        return damage;
    }

    /// <summary>
    /// 回復値（小数点切り捨て）の取得
    /// </summary>    
    static int GetHealValue(BattleCharacter userChara, BattleCharacter targetChara, PlayerParameter userFieldParam, PlayerParameter targetFieldParam, MstBattleCollisionData.ValueParam valueParam, ExcelDefine.BattleCollisionValueHeal colHealType,
        bool isCritical = false, float powBonusRate = 0f, float powUpValue = 0f, bool isCounterSetsunaOrSublimation = false)
    {
        // Like the damage accumulator, this stays 0 when the value type is not one of the three
        // heal kinds, and the later multipliers then leave it at 0.
        float trueHealAmount = 0;
        ///==================================================================
        /// 変数定義
        int healAmount = 0;
        ///==================================================================

        //コリジョンに定義された回復タイプを判別
        var healValue = (ExcelDefine.BattleCollisionValue)valueParam.m_valueType;
        switch (healValue)
        {
            //通常回復		
            case ExcelDefine.BattleCollisionValue.NormalHeal:
                // Unlike damage, the bonus rate multiplies the whole percentage and is not added
                // as a difference. For example, 80 with rate 1.5 gives 120, plus powUpValue, and
                // is then floored at 0 before scaling by SETSUNA_STOCK_POINT.
                float parcent = valueParam.m_valueParam[0].ToFloat();

                //今回の回復は威力BONUSとPOWER_UPの影響を受ける
                if (powBonusRate > 0f)
                {
                    parcent *= powBonusRate;
                }

                parcent += powUpValue;

                if (parcent < 0)
                {
                    parcent = 0;
                }

                //割合計算
                parcent = parcent / BattleCommon.SETSUNA_STOCK_POINT;

                // Critical ratio and random range are chosen per healed resource; a heal type
                // matching none of the six branches keeps neutral factors of 1.
                float criticalRatio = 1f;
                float healRandomRangeMin = 1f;
                float healRandomRangeMax = 1f;

                //ダメージリソースタイプ
                if (colHealType == ExcelDefine.BattleCollisionValueHeal.Hp)
                {
                    //クリティカル計算
                    criticalRatio = isCritical
                        ? (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_criticalHealRatioHp / BattleCommon.SETSUNA_STOCK_POINT)
                        : 1f;

                    healRandomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_hpHealRandomRangeMin;
                    healRandomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_hpHealRandomRangeMax;
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.Mp)
                {
                    //クリティカル計算
                    criticalRatio = isCritical
                        ? (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_criticalHealRatioMp / BattleCommon.SETSUNA_STOCK_POINT)
                        : 1f;

                    healRandomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_mpHealRandomRangeMin;
                    healRandomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_mpHealRandomRangeMax;
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.Sp)
                {
                    //クリティカル計算
                    criticalRatio = isCritical
                        ? (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_criticalHealRatioSp / BattleCommon.SETSUNA_STOCK_POINT)
                        : 1f;

                    healRandomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_spHealRandomRangeMin;
                    healRandomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_spHealRandomRangeMax;
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.Atbp)
                {
                    //クリティカル計算
                    criticalRatio = isCritical
                        ? (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_criticalHealRatioAtbp / BattleCommon.SETSUNA_STOCK_POINT)
                        : 1f;

                    healRandomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_atbpHealRandomRangeMin;
                    healRandomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_atbpHealRandomRangeMax;
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.Ct)
                {
                    //クリティカル計算
                    criticalRatio = isCritical
                        ? (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_criticalHealRatioCt / BattleCommon.SETSUNA_STOCK_POINT)
                        : 1f;

                    healRandomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_ctHealRandomRangeMin;
                    healRandomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_ctHealRandomRangeMax;
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.En)
                {
                    //クリティカル計算
                    criticalRatio = isCritical
                        ? (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_criticalHealRatioEn / BattleCommon.SETSUNA_STOCK_POINT)
                        : 1f;

                    healRandomRangeMin = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_enHealRandomRangeMin;
                    healRandomRangeMax = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_enHealRandomRangeMax;
                }

                //ちらつき防止の為にCt/Enも一応ダメージ変更想定
                float healRandomRange = Common.RandomRange(healRandomRangeMin, healRandomRangeMax);

                //回復力計算
                float healPower = userChara == null
                    ? userFieldParam.recovery
                    : userChara.charaStatus.recovery;

                // Normal heal = (configured base value + healer's recovery) × scaled percentage ×
                // critical × random. When no battle character is given, recovery comes from the
                // field parameters, so this path also serves heals outside a battle character.
                trueHealAmount = (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_normalHealBaseValue + healPower) *
                                 parcent *
                                 criticalRatio *
                                 healRandomRange;

                break;

            //割合回復
            case ExcelDefine.BattleCollisionValue.RatioHeal:
                // The percentage is clamped to 0..SETSUNA_STOCK_POINT and scaled to 0..1, then
                // applied to the target's maximum HP or MP, read from the field parameters when no
                // battle character is given.
                float rDamage = Mathf.Clamp(valueParam.m_valueParam[0].ToFloat(), 0f, BattleCommon.SETSUNA_STOCK_POINT);
                float ratio = rDamage / BattleCommon.SETSUNA_STOCK_POINT;

                //ダメージリソースタイプ
                if (colHealType == ExcelDefine.BattleCollisionValueHeal.Hp)
                {
                    trueHealAmount = (targetChara == null
                                          ? targetFieldParam.maxHitPoint
                                          : targetChara.charaStatus.maxHitPoint) * ratio;
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.Mp)
                {
                    trueHealAmount = (targetChara == null
                                          ? targetFieldParam.maxMagicPoint
                                          : targetChara.charaStatus.maxMagicPoint) * ratio;
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.Sp)
                {
                    // SP and ATB heals are shares of fixed maximums, SETSUNA_MAX_POINT and
                    // SETSUNA_STOCK_POINT. They give 0 when there is no battle target, so they
                    // have no effect outside a battle character.
                    trueHealAmount = targetChara == null ? 0 : BattleCommon.SETSUNA_MAX_POINT * ratio;
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.Atbp)
                {
                    trueHealAmount = targetChara == null ? 0 : BattleCommon.SETSUNA_STOCK_POINT * ratio;
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.Ct)
                {
                    // The CT heal floors the 0..1 ratio itself, so it gives 1 only at a full 100%
                    // and 0 for anything less.
                    trueHealAmount = targetChara == null ? 0 : Mathf.FloorToInt(ratio);
                }
                else if (colHealType == ExcelDefine.BattleCollisionValueHeal.En)
                {
                    // The energy heal uses the game-wide machinery energy maximum and is the only
                    // ratio heal that does not depend on the target.
                    trueHealAmount = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergyMax() * ratio;
                }

                break;

            //固定回復
            case ExcelDefine.BattleCollisionValue.FixHeal:
                // A fixed heal uses the table value as-is, with no bonus, critical or random
                // factor.
                trueHealAmount = valueParam.m_valueParam[0].ToFloat();
                break;
        }

        if (isCounterSetsunaOrSublimation)
        {
            // Counter-setsuna or sublimation heals are cut to a quarter. This is applied after the
            // kind switch, so it covers all three heal kinds.
            trueHealAmount *= 0.25f;
        }

        if (SingletonMonoBehaviour<BattleManager>.instance.nowActioningType == BattleActionType.Item)
        {
            // While the current action is an item, the amount passes through the user's ItemPower
            // adjustment; this reads userChara directly, unlike the null-checked recovery lookup
            // above.
            trueHealAmount = userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.ItemPower, trueHealAmount);
        }

        // 小数点切り上げ
        healAmount = Mathf.CeilToInt(Mathf.Clamp(trueHealAmount, 0f, 999999f));
        // The same 0..999999 clamp and round-up as damage, so a positive fractional heal restores
        // at least 1.
        return healAmount;
    }

    /// <summary>
    /// ランダムな属性取得関数
    /// </summary>
    static ExcelDefine.Element GetRandomElement(bool includeNormal)
    {
        // The upper bound passed to Common.RandomRange depends on includeNormal. Results 0–7 map
        // to the eight listed elements, and any other result falls through to Normal.
        switch (Common.RandomRange(0, includeNormal ? 8 : 7))
        {
            case 0:
                return ExcelDefine.Element.Fire;
            case 1:
                return ExcelDefine.Element.Water;
            case 2:
                return ExcelDefine.Element.Wind;
            case 3:
                return ExcelDefine.Element.Earth;
            case 4:
                return ExcelDefine.Element.Thunder;
            case 5:
                return ExcelDefine.Element.Holy;
            case 6:
                return ExcelDefine.Element.Dark;
            case 7:
                return ExcelDefine.Element.Chrono;
            default:
                return ExcelDefine.Element.Normal;
        }
    }

    /// <summary>
    /// マニピュレータヒット数増加値取得
    /// </summary>
    public static int GetBattleCollisionHitNumManageAddValue(List<MstBattleCollisionData.ValueParam> hitNumManageParamList, BattleCharacter userChara)
    {
        // Null or empty lists add no hits. Each entry's first parameter selects the manage type,
        // and types other than FunnelNum are ignored.
        if (hitNumManageParamList.IsNullOrEmpty())
        {
            return 0;
        }

        int addValue = 0;

        foreach (var v in hitNumManageParamList)
        {
            var type = (ExcelDefine.HitNumManageType)v.m_valueParam[0].ToInt();
            switch (type)
            {
                case ExcelDefine.HitNumManageType.FunnelNum:
                {
                    //ファンネル取る前のファンネル数取得
                    int funnelNum = userChara.usableFunnelNum;
                    // Each usable funnel adds one hit, counted before any are removed.
                    if (funnelNum > 0)
                    {
                        addValue += funnelNum;
                        //ファンネル消去アクションなら、ファンネルを消す
                        bool isDestFunnel = v.m_valueParam[1].ToBool();
                        if (isDestFunnel)
                        {
                            //ターン終了時のファンネル消去数予約
                            if (userChara.battlePoint.funnelClearNumAtTurnEnd < funnelNum)
                            {
                                userChara.battlePoint.funnelClearNumAtTurnEnd = funnelNum;
                            }
                        }
                    }

                    break;
                }
            }
        }

        return addValue;
    }

    /// <summary>
    /// 回復力増加倍率取得
    /// </summary>
    private static float GetBattleCollisionHealManageAddValue(List<MstBattleCollisionData.ValueParam> healManageParamList, bool isSetsunaHeal, int maxHitNum)
    {
        // Null or empty lists return 0. Each entry's first parameter selects the type and the
        // second usually holds the value; Command and Setsuna entries add their value only when
        // the heal matches that source.
        if (healManageParamList.IsNullOrEmpty())
        {
            return 0f;
        }

        float healPower = 0f;

        foreach (var v in healManageParamList)
        {
            var type = (ExcelDefine.HealManageType)v.m_valueParam[0].ToInt();
            float addValue = 0f;
            switch (type)
            {
                case ExcelDefine.HealManageType.Command:
                    if (!isSetsunaHeal)
                    {
                        addValue = v.m_valueParam[1].ToFloat();
                    }

                    break;
                case ExcelDefine.HealManageType.Setsuna:
                    if (isSetsunaHeal)
                    {
                        addValue = v.m_valueParam[1].ToFloat();
                    }

                    break;
                case ExcelDefine.HealManageType.MoveDistance:
                {
                    // The move-distance bonus is derived from the turn player's move distance by
                    // the shared two-parameter count helper.
                    addValue = GetPowerManageAddValueCount2(v.m_valueParam, SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnPlayerMoveDistance);
                    break;
                }
            }

            healPower += addValue;
        }

        if (maxHitNum >= 2)
        {
            // With two or more hits the summed bonus is split evenly, so the whole collision
            // totals the configured bonus. For example, 30 over 3 hits gives 10 per hit.
            healPower /= maxHitNum;
        }

        return healPower;
    }

    /// <summary>
    /// 威力増大値取得
    /// </summary>
    private static float GetBattleCollisionPowerManageAddValue(List<MstBattleCollisionData.ValueParam> powerManageParamList,
        BattleCharacter userChara, BattleCharacter hitChara,
        ExcelDefine.Element useElement, ExcelDefine.Element mixElement, string useSkillId, string counterSetsunaId,
        int maxHitNum, bool isCritical, bool isMissDebuff, float hitDistance, int hitCharaCount)
    {
        // Sums every power-manage entry for one hit. Each entry's first parameter selects the
        // type, and most types read their amount from the second parameter or work it out from
        // battle state through a helper.
        if (powerManageParamList.IsNullOrEmpty())
        {
            return 0;
        }

        float powPower = 0;

        foreach (var v in powerManageParamList)
        {
            var type = (ExcelDefine.PowerManageType)v.m_valueParam[0].ToInt();
            float addValue = 0f;
            switch (type)
            {
                case ExcelDefine.PowerManageType.AddPower:
                    addValue = v.m_valueParam[1].ToFloat();
                    break;
                case ExcelDefine.PowerManageType.RemainHp:
                case ExcelDefine.PowerManageType.RemainMp:
                case ExcelDefine.PowerManageType.RemainSp:
                    // A non-null counterSetsunaId marks a counter setsuna; here it switches the
                    // remaining-status helper into counter mode, and below it switches to
                    // per-character move distance and the counter skill id.
                    addValue = GetPowerManageAddValueRemainStatus(type, v.m_valueParam, userChara, counterSetsunaId != null);
                    break;
                case ExcelDefine.PowerManageType.CostEn:
                    addValue = GetPowerManageAddValueCount2(v.m_valueParam, SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnPlayerUsedEnergy);
                    break;
                case ExcelDefine.PowerManageType.NearCenter:
                    addValue = GetPowerManageAddValueNearCenter(v.m_valueParam, hitDistance);
                    break;
                case ExcelDefine.PowerManageType.DirectDriver:
                    addValue = GetPowerManageAddValueCount2(v.m_valueParam, hitCharaCount);
                    break;
                case ExcelDefine.PowerManageType.MoveDistance:
                    addValue = GetPowerManageAddValueCount2(v.m_valueParam, counterSetsunaId == null
                        ? SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnPlayerMoveDistance
                        : userChara.battlePoint.lastMoveDistance);
                    break;
                case ExcelDefine.PowerManageType.PartyDistance:
                    addValue = GetPowerManageAddValuePartyDistance(v.m_valueParam, userChara);
                    break;
                case ExcelDefine.PowerManageType.TargetDistance:
                    addValue = GetPowerManageAddValueTargetDistance(v.m_valueParam, userChara, hitChara);
                    break;
                case ExcelDefine.PowerManageType.SameSkillCount:
                    addValue = GetPowerManageAddValueSameSkillCount(v.m_valueParam, userChara, counterSetsunaId == null ? useSkillId : counterSetsunaId);
                    break;
                case ExcelDefine.PowerManageType.CtCount:
                    addValue = GetPowerManageAddValueCtCount(v.m_valueParam, userChara);
                    break;
                case ExcelDefine.PowerManageType.SacrificeHp:
                    addValue = GetPowerManageAddValueSacrificeHp(v.m_valueParam, userChara);
                    break;
                case ExcelDefine.PowerManageType.MachineryOnOff:
                    addValue = GetPowerManageAddValueMachineryOnOff(v.m_valueParam, userChara);
                    break;
                case ExcelDefine.PowerManageType.LinkMemberNum:
                    addValue = GetPowerManageAddValueCount2(v.m_valueParam,
                        SingletonMonoBehaviour<BattleManager>.instance.actioningLinkMember.IsNullOrEmpty() ? 0 : SingletonMonoBehaviour<BattleManager>.instance.actioningLinkMember.Count);
                    break;
                case ExcelDefine.PowerManageType.ElementPower:
                    addValue = GetPowerManageAddValueElementPower(v.m_valueParam, useElement);
                    break;
                case ExcelDefine.PowerManageType.SameElement:
                    addValue = GetPowerManageAddValueSameElement(v.m_valueParam, userChara, mixElement);
                    break;
                case ExcelDefine.PowerManageType.OtherElement:
                    addValue = GetPowerManageAddValueOtherElement(v.m_valueParam, userChara, mixElement);
                    break;
                case ExcelDefine.PowerManageType.ElementNum:
                    addValue = GetPowerManageAddValueElementNum(v.m_valueParam, mixElement);
                    break;
                case ExcelDefine.PowerManageType.NotDebuff:
                    //命中したプレイヤーがデバフを受けていなかったら
                    addValue = isMissDebuff
                        ? v.m_valueParam[1].ToFloat()
                        : 0f;
                    break;
                case ExcelDefine.PowerManageType.FunnelNum:
                    addValue = GetPowerManageAddValueFunnelNum(v.m_valueParam, userChara);
                    break;
                case ExcelDefine.PowerManageType.AfterDamage:
                    addValue = userChara.battlePoint.isAfterDamage
                        ? v.m_valueParam[1].ToFloat()
                        : 0;
                    break;
                case ExcelDefine.PowerManageType.CriticalPower:
                    addValue = isCritical
                        ? v.m_valueParam[1].ToFloat()
                        : 0f;
                    break;
                case ExcelDefine.PowerManageType.BuffDebuffCount:
                    addValue = GetPowerManageAddValueBuffDebuffCount(v.m_valueParam, userChara);
                    break;
                case ExcelDefine.PowerManageType.HitCount:
                    addValue = GetPowerManageAddValueCount2(v.m_valueParam, SingletonMonoBehaviour<BattleManager>.instance.globalPoint.nowHitCount);
                    break;
                case ExcelDefine.PowerManageType.CostMoney:
                    addValue = GetPowerManageAddValueCount2(v.m_valueParam, SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnPlayerUsedMoney);
                    break;
                case ExcelDefine.PowerManageType.FloorPassiveCount:
                    addValue = GetPowerManageAddValueCount2(v.m_valueParam, SingletonMonoBehaviour<BattleManager>.instance.availableFloorPassiveCount);
                    break;

                //回数方式	
                case ExcelDefine.PowerManageType.ActionCount:
                case ExcelDefine.PowerManageType.SupportCount:
                case ExcelDefine.PowerManageType.ActionTypeCount:
                case ExcelDefine.PowerManageType.MachineryActionCount:
                case ExcelDefine.PowerManageType.OriginalCommandCount:
                case ExcelDefine.PowerManageType.PlaySetsunaCount:
                case ExcelDefine.PowerManageType.UnplaySetsunaCount:
                case ExcelDefine.PowerManageType.CounterCount:
                case ExcelDefine.PowerManageType.UncounterCount:
                case ExcelDefine.PowerManageType.ElementAttackCount:
                case ExcelDefine.PowerManageType.PlayElementCount:
                case ExcelDefine.PowerManageType.ReceiveDamageCount:
                case ExcelDefine.PowerManageType.AvoidCount:
                case ExcelDefine.PowerManageType.CriticalCount:
                case ExcelDefine.PowerManageType.TotalHitCount:
                case ExcelDefine.PowerManageType.GiveDamage:
                case ExcelDefine.PowerManageType.GiveHeal:
                    // All count-based types share one helper, which gets the type so it can pick
                    // the matching counter on the user.
                    addValue = GetPowerManageAddValueCount1(type, v.m_valueParam, userChara, true);
                    break;
                default:
                    //WeekElement, BuffDebuffDamage, CounterPower, AfterElementDamage
                    break;
            }

            // Reinforcement is applied per entry before summing, so each entry's rate and status
            // adjustment affects only that entry.
            addValue = ApplyPowManageReinforcement(userChara, addValue, v);
            powPower += addValue;
        }

        if (maxHitNum >= 2)
        {
            // As with heals, the total is split across hits when the collision hits two or more
            // times.
            powPower /= maxHitNum;
        }

        return powPower;
    }

    /// <summary>
    /// Applies the entry's sublimation rate multiplier, then one status adjustment:
    /// SublimationPowManage for sublimation entries, PowManage for all others.
    /// </summary>
    private static float ApplyPowManageReinforcement(BattleCharacter userChara, float addValue, MstBattleCollisionData.ValueParam powManageValue)
    {
        if (powManageValue.m_sublimationPowerManageRate > 0)
        {
            // A rate of 0 or below is treated as unset and leaves the value unchanged.
            addValue *= powManageValue.m_sublimationPowerManageRate;
        }

        if (powManageValue.m_isSublimationPowerManage)
        {
            float v = userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.SublimationPowManage, addValue);

            // 幅判定かつ効果があればダメージコリジョン数分割る
            if (v > addValue && powManageValue.m_sublimationDamageCollisionCount >= 2)
            {
                // When sublimation raises the value and the collision has several damage hits,
                // only the gain is divided. For example, 10 raised to 16 over 3 collisions gives
                // 10 + 6/3 = 12, so the gain is not applied in full on every hit.
                v = addValue + (v - addValue) / powManageValue.m_sublimationDamageCollisionCount;
            }

            addValue = v;
        }
        else
        {
            addValue = userChara.charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.PowManage, addValue);
        }

        return addValue;
    }
}
}
