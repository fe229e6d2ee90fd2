/*
 * Extension methods that read battle master data: they classify skills by each skill's collision
 * effect entries, and classify single effect entries by m_valueType and the strings in their
 * m_valueParam slots. They also compute hit-shape values with status scaling and setsuna range
 * bonuses. Skill-level checks fetch the entry list with GetSkillCollisionValueParamList and scan
 * it with the entry-level predicates, so changing a predicate changes every skill check built on
 * it. Passive records are turned into BuffDebuffParameter objects or into heal entries that use
 * the slot layout the predicates expect, and command records are resolved to their derived skills.
 * Master data and the available setsuna list are read through the MasterDataManager and
 * BattleManager singletons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Garveto
{
    /// <summary>バトルの共通処理を扱うクラス</summary>
    public static partial class BattleCommon
    {
#region SP技/EXP技判別
        /// <summary>指定SP技がMP回復効果がある技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealMpSkill(this MstSkillData.Param self)
        {
            // A null or empty entry list means the skill has no effects to inspect, so every
            // skill-level check in this region answers false (or None for the element getter)
            // before scanning.
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            // FindIndex returns -1 when nothing matches, so comparing with 0 turns it into an "any
            // entry matches" test; the entry must be a normal, ratio or fixed heal whose target
            // bits in slot 1 include MP.
            return valueParamList.FindIndex((x) => { return x.IsHealTypeCollision() && x.IsHealTypeMp(); }) >= 0;
        }

        /// <summary>指定SP技がSP回復効果がある技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealSpSkill(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            // Same any-match test against the SP target bit, so an entry that heals both MP and SP
            // makes both this method and IsHealMpSkill return true.
            return valueParamList.FindIndex((x) => { return x.IsHealTypeCollision() && x.IsHealTypeSp(); }) >= 0;
        }

        /// <summary>指定SP技がATBP回復効果がある技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealAtbpSkill(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            // Any-match test against the ATBP heal target bit.
            return valueParamList.FindIndex((x) => { return x.IsHealTypeCollision() && x.IsHealTypeAtbp(); }) >= 0;
        }

        /// <summary>指定SP技がEN回復効果がある技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealEnSkill(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            // Any-match test against the EN heal target bit.
            return valueParamList.FindIndex((x) => { return x.IsHealTypeCollision() && x.IsHealTypeEn(); }) >= 0;
        }
        #endregion

        #region バフ/デバフ/属性判別
        #region バフ/デバフ
        /// <summary>指定SP技がバフを付与する技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsAddBuffSkill(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            // Stops at the first AddBuff entry; the result does not depend on how many such
            // entries exist or which buff they name.
            for (int i = 0; i < valueParamList.Count; i++)
            {
                MstBattleCollisionData.ValueParam valueParam = valueParamList[i];
                if (valueParam.IsAddBuffParam()) return true;
            }
            return false;
        }

        /// <summary>指定SP技がデバフを付与する技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsAddDebuffSkill(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            // Stops at the first AddDebuff entry, mirroring IsAddBuffSkill.
            for (int i = 0; i < valueParamList.Count; i++)
            {
                MstBattleCollisionData.ValueParam valueParam = valueParamList[i];
                if (valueParam.IsAddDebuffParam()) return true;
            }
            return false;
        }

        /// <summary>指定SP技がバフ解除する技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsRemoveBuffSkill(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            // Any RemoveBuff entry counts, including one whose slot 0 holds the All marker, so
            // this overload also returns true for skills that IsRemoveAllBuffSkill accepts.
            for (int i = 0; i < valueParamList.Count; i++)
            {
                MstBattleCollisionData.ValueParam valueParam = valueParamList[i];
                if (valueParam.IsRemoveBuffParam()) return true;
            }
            return false;
        }

        /// <summary>指定SP技がバフ解除する技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        /// <param name="removeBuffIdList">解除するバフIDのList</param>
        public static bool IsRemoveBuffSkill(this MstSkillData.Param self, out List<string> removeBuffIdList)
        {
            // The out list starts as null and is only created when a specific ID is added, so
            // callers must expect null on every false return.
            removeBuffIdList = null;
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            for (int i = 0; i < valueParamList.Count; i++)
            {
                MstBattleCollisionData.ValueParam valueParam = valueParamList[i];
                if (valueParam.IsRemoveBuffParam())
                {
                    // Slot 0 of a RemoveBuff entry holds either a buff ID or the text of
                    // BattleCollisionValueRemove.All, compared as the enum member's ToString
                    // result.
                    string id = valueParam.m_valueParam[0];
                    if (id != ExcelDefine.BattleCollisionValueRemove.All.ToString())
                    {
                        // The list returned by SafeAdd is stored back, so the list created on the
                        // first add is the one later IDs go into.
                        removeBuffIdList = removeBuffIdList.SafeAdd(id);
                    }
                }
            }
            // True only when at least one specific ID was collected: a skill whose only removal
            // entry is the All marker returns false with a null list, although the parameterless
            // overload returns true for it. Example: entries with slot 0 "All" and "B1" give a
            // list holding only "B1" and return true.
            return !removeBuffIdList.IsNullOrEmpty();
        }

        /// <summary>指定SP技がデバフ解除する技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsRemoveDebuffSkill(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            // Any RemoveDebuff entry counts here, including the All marker, as in the buff
            // version.
            if (valueParamList.IsNullOrEmpty()) return false;
            for (int i = 0; i < valueParamList.Count; i++)
            {
                MstBattleCollisionData.ValueParam valueParam = valueParamList[i];
                if (valueParam.IsRemoveDebuffParam()) return true;
            }
            return false;
        }

        /// <summary>指定SP技がデバフ解除する技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        /// <param name="removeDebuffIdList">解除するデバフIDのList</param>
        public static bool IsRemoveDebuffSkill(this MstSkillData.Param self, out List<string> removeDebuffIdList)
        {
            // Null until a specific debuff ID is added, so a false result always comes with a null
            // list.
            removeDebuffIdList = null;
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            for (int i = 0; i < valueParamList.Count; i++)
            {
                MstBattleCollisionData.ValueParam valueParam = valueParamList[i];
                if (valueParam.IsRemoveDebuffParam())
                {
                    string id = valueParam.m_valueParam[0];
                    // The All marker is excluded from the ID list; IsRemoveAllDebuffSkill reports
                    // that case instead.
                    if (id != ExcelDefine.BattleCollisionValueRemove.All.ToString())
                    {
                        removeDebuffIdList = removeDebuffIdList.SafeAdd(id);
                    }
                }
            }
            // Example: a skill whose only RemoveDebuff entry has slot 0 equal to the All text
            // returns false here and true from IsRemoveAllDebuffSkill.
            return !removeDebuffIdList.IsNullOrEmpty();
        }

        /// <summary>指定SP技がバフ全解除する技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsRemoveAllBuffSkill(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            // Matches only a RemoveBuff entry whose slot 0 equals the All marker text; an entry
            // naming one specific buff does not count.
            return valueParamList.FindIndex((x) => { return x.IsRemoveBuffParam() && x.m_valueParam[0] == ExcelDefine.BattleCollisionValueRemove.All.ToString(); }) >= 0;
        }

        /// <summary>指定SP技がデバフ全解除する技か拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static bool IsRemoveAllDebuffSkill(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return false;
            // Matches only a RemoveDebuff entry carrying the All marker in slot 0.
            return valueParamList.FindIndex((x) => { return x.IsRemoveDebuffParam() && x.m_valueParam[0] == ExcelDefine.BattleCollisionValueRemove.All.ToString(); }) >= 0;
        }
        #endregion

        /// <summary>指定SP技がダメージを与える技か属性取得拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static ExcelDefine.Element GetDamageSkillElement(this MstSkillData.Param self)
        {
            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(self);
            if (valueParamList.IsNullOrEmpty()) return ExcelDefine.Element.None;
            // Only physical, magical, special and fixed damage entries contribute an element;
            // RatioDamage entries are left out here even though IsDamageTypeCollision counts them
            // as damage.
            List<MstBattleCollisionData.ValueParam> damageValueParamList = valueParamList.FindAll((x) => { return x.IsPhysicalDamageCollision() || x.IsMagicalDamageCollision() || x.IsSpecialDamageCollision() || x.IsFixDamageCollision(); });
            if (damageValueParamList.IsNullOrEmpty()) return ExcelDefine.Element.None;
            ExcelDefine.Element result = ExcelDefine.Element.None;
            for (int i = 0; i < damageValueParamList.Count; i++)
            {
                // Slot 3 of each damage entry is parsed as an integer and OR-ed into the flags, so
                // entries carrying 2 and 4 yield 6, and an element repeated across entries sets
                // its bit only once.
                result |= (ExcelDefine.Element)damageValueParamList[i].m_valueParam[3].ToInt();
            }
            return result;
        }

        /// <summary>指定SP技がダメージを与える技か属性取得拡張メソッド版</summary>
        /// <param name="self">自分自身</param>
        public static string GetDamageSkillElementText(this MstSkillData.Param self)
        {
            ExcelDefine.Element element = self.GetDamageSkillElement();
            // None, meaning no damage entry or no element bits, maps to null rather than to an
            // empty string.
            if (element == ExcelDefine.Element.None) return null;
            StringBuilder result = new StringBuilder();
            // Enum.GetValues returns the members sorted by value, so names come out in that order
            // regardless of the order of the skill's entries.
            Array elementArray = Enum.GetValues(typeof(ExcelDefine.Element));
            for (int i = 0; i < elementArray.Length; i++)
            {
                ExcelDefine.Element checkElement = (ExcelDefine.Element)elementArray.GetValue(i);
                // None and Normal are never appended, so a skill whose only element is Normal
                // returns an empty string, not null.
                if(checkElement == ExcelDefine.Element.None || checkElement == ExcelDefine.Element.Normal) continue;
                if (element.HasFlag(checkElement))
                {
                    // Each set element is turned into display text through its key in
                    // UiCommon.TEXT_KEY_ELEMENT_DIC and MasterDataManager's static text, and the
                    // names are joined with no separator.
                    result.Append(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(UiCommon.TEXT_KEY_ELEMENT_DIC[checkElement]));
                }
            }
            return result.ToString();
        }
        #endregion

        #region 当たり判定の補正値
        /// <summary>当たり判定の補正値1取得拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        /// <param name="charaStatus">キャラクターステータス</param>
        /// <param name="setsunaData">刹那スキルシステムマスタパラメータ</param>
        /// <param name="isAllTartget">[オプション]全対象かどうか(AllTargetならステータス加算しないけど刹那スキルの補正があるか考慮が必要)</param>
        public static float GetFormParam1(this MstBattleCollisionData.BaseParam self, BattleCharacterStatus charaStatus, MstSetsunaSystemData.Param setsunaData = null, bool isAllTartget = false)
        {
            // For an AllTarget hit both the status scaling and the setsuna bonus are skipped, so
            // the raw value comes back. Otherwise, e.g. with no character status, a raw value of 3
            // and a summed setsuna range bonus of 1 from BattleManager's available list gives 4.
            float result = 0f;
            //AllTargetならステータス加算しない
            if (charaStatus != null && !isAllTartget)
            {
                // With a known character and a non-AllTarget hit, the raw m_formParam1 goes
                // through the CollisionRange up/down status adjustment; without a status the raw
                // value is used as is.
                result = charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.CollisionRange, self.m_formParam1);
            }
            else result = self.m_formParam1;
            // AllTagetでなくて、刹那スキルによる当たり判定変更があるなら加算して、ダメージ処理で反映させるようにする
            if (!isAllTartget) result += GetRangeUpSumValue(SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, setsunaData);
            // The setsuna bonus is added after the status scaling.
            return result;
        }

        /// <summary>当たり判定の補正値2取得拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        /// <param name="charaStatus">キャラクターステータス</param>
        /// <param name="setsunaData">刹那スキルシステムマスタパラメータ</param>
        /// <param name="isAllTartget">[オプション]全対象かどうか(AllTargetならステータス加算しないけど刹那スキルの補正があるか考慮が必要)</param>
        public static float GetFormParam2(this MstBattleCollisionData.BaseParam self, BattleCharacterStatus charaStatus, MstSetsunaSystemData.Param setsunaData = null, bool isAllTartget = false)
        {
            // Example: form 1, m_formParam2 of 0, not AllTarget, summed setsuna bonus 0.5 gives
            // DEFAULT_BATTLE_COLLISION_HEIGHT plus 0.5.
            float result = 0f;
            // For form 1 a zero or negative m_formParam2 is replaced by the default height first,
            // so status scaling never applies to the default; this branch wins even for AllTarget
            // hits, which then return the default with no bonus.
            if (self.m_form == 1 && self.m_formParam2 <= 0)
            {
                result = DEFAULT_BATTLE_COLLISION_HEIGHT;
            }
            //AllTargetならステータス加算しない
            else if (charaStatus != null && !isAllTartget)
            {
                // Positive values, or any value for other forms, are scaled by the CollisionRange
                // status only when a character is given and the hit is not AllTarget.
                result = charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.CollisionRange, self.m_formParam2);
            }
            else result = self.m_formParam2;
            // AllTagetでなくて、刹那スキルによる当たり判定変更があるなら加算して、ダメージ処理で反映させるようにする
            if (!isAllTartget) result += GetRangeUpSumValue(SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, setsunaData);
            // The default height also receives the bonus.
            return result;
        }

        /// <summary>当たり判定の補正値3取得拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        /// <param name="charaStatus">キャラクターステータス</param>
        /// <param name="setsunaData">刹那スキルシステムマスタパラメータ</param>
        /// <param name="isAllTartget">[オプション]全対象かどうか(AllTargetならステータス加算しないけど刹那スキルの補正があるか考慮が必要)</param>
        public static float GetFormParam3(this MstBattleCollisionData.BaseParam self, BattleCharacterStatus charaStatus, MstSetsunaSystemData.Param setsunaData = null, bool isAllTartget = false)
        {
            float result = 0f;
            // Same rule as GetFormParam2 but keyed on form 2 and m_formParam3, so which form value
            // falls back to the default height depends on m_form.
            if (self.m_form == 2 && self.m_formParam3 <= 0)
            {
                result = DEFAULT_BATTLE_COLLISION_HEIGHT;
            }
            //AllTargetならステータス加算しない
            else if (charaStatus != null && !isAllTartget)
            {
                // Status scaling of m_formParam3 follows the same conditions as the other two form
                // values.
                result = charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.CollisionRange, self.m_formParam3);
            }
            else result = self.m_formParam3;
            // AllTagetでなくて、刹那スキルによる当たり判定変更があるなら加算して、ダメージ処理で反映させるようにする
            if (!isAllTartget) result += GetRangeUpSumValue(SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList, setsunaData);
            // The default height also receives the bonus.
            return result;
        }
        #endregion

        #region 当たり判定効果タイプ
        #region ダメージ系
        /// <summary>当たり判定効果タイプダメージ系かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsDamageTypeCollision(this MstBattleCollisionData.ValueParam self)
        {
            // The stored integer is cast to the enum for comparison; heal, manage and any other
            // types return false.
            ExcelDefine.BattleCollisionValue valueType = (ExcelDefine.BattleCollisionValue)self.m_valueType;
            return (valueType == ExcelDefine.BattleCollisionValue.PhysicalDamage
            || valueType == ExcelDefine.BattleCollisionValue.MagicalDamage
            || valueType == ExcelDefine.BattleCollisionValue.SpecialDamage
            || valueType == ExcelDefine.BattleCollisionValue.RatioDamage
            || valueType == ExcelDefine.BattleCollisionValue.FixDamage
            );
        }

        /// <summary>当たり判定効果タイプ物理ダメージかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsPhysicalDamageCollision(this MstBattleCollisionData.ValueParam self)
        {
            // Each single-type predicate in these regions compares m_valueType with one enum
            // member cast to int and reads no other field.
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.PhysicalDamage;
        }

        /// <summary>当たり判定効果タイプ魔法ダメージかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsMagicalDamageCollision(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.MagicalDamage;
        }

        /// <summary>当たり判定効果タイプ特殊ダメージかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsSpecialDamageCollision(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.SpecialDamage;
        }

        /// <summary>当たり判定効果タイプ率ダメージかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsRatioDamageCollision(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.RatioDamage;
        }

        /// <summary>当たり判定効果タイプ率ダメージかつ優先指定があるかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsRatioDamageCollisionAndPriority(this MstBattleCollisionData.ValueParam self)
        {
            // For RatioDamage, slot 3 is read as a boolean priority flag, while
            // GetDamageSkillElement reads slot 3 of other damage kinds as an element, so the
            // slot's meaning depends on the type; && keeps slot 3 unread for non-ratio entries.
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.RatioDamage && self.m_valueParam[3].ToBool();
        }

        /// <summary>当たり判定効果タイプ確定ダメージかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsFixDamageCollision(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.FixDamage;
        }
        #endregion

        #region 回復系
        /// <summary>当たり判定効果タイプ回復系かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealTypeCollision(this MstBattleCollisionData.ValueParam self)
        {
            // Every heal-target check further down calls this first, so an entry of any other type
            // never reports a heal target.
            ExcelDefine.BattleCollisionValue valueType = (ExcelDefine.BattleCollisionValue)self.m_valueType;
            return (valueType == ExcelDefine.BattleCollisionValue.NormalHeal
            || valueType == ExcelDefine.BattleCollisionValue.RatioHeal
            || valueType == ExcelDefine.BattleCollisionValue.FixHeal
            );
        }

        /// <summary>当たり判定効果タイプ蘇生かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsResurrectionTypeCollision(this MstBattleCollisionData.ValueParam self)
        {
            // Resurrection is not a value type of its own: any heal entry whose slot 2 reads as
            // true counts, so such an entry also passes IsHealTypeCollision and the heal target
            // checks.
            return self.IsHealTypeCollision() && self.m_valueParam[2].ToBool();
        }

        /// <summary>当たり判定効果タイプ通常回復かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsNormalHealCollision(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.NormalHeal;
        }

        /// <summary>当たり判定効果タイプ率回復かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsRatioHealCollision(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.RatioHeal;
        }

        /// <summary>当たり判定効果タイプ確定回復かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsFixHealCollision(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.FixHeal;
        }
        #endregion

        #region その他
        /// <summary>当たり判定効果タイプその他かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsOtherCollision(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.Other;
        }
        #endregion

        #region 状態管理
        /// <summary>当たり判定効果タイプ管理系かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsManageTypeCollision(this MstBattleCollisionData.ValueParam self)
        {
            // AddSetsunaSystem and AddSpUpMoveDistance, both checked by IsPassiveActioning, are
            // not in this group, so they are not treated as manage effects by IsChildValueParam.
            ExcelDefine.BattleCollisionValue valueType = (ExcelDefine.BattleCollisionValue)self.m_valueType;
            return (valueType == ExcelDefine.BattleCollisionValue.AddBuff
            || valueType == ExcelDefine.BattleCollisionValue.AddDebuff
            || valueType == ExcelDefine.BattleCollisionValue.RemoveBuff
            || valueType == ExcelDefine.BattleCollisionValue.RemoveDebuff
            || valueType == ExcelDefine.BattleCollisionValue.Move
            || valueType == ExcelDefine.BattleCollisionValue.Drain
            || valueType == ExcelDefine.BattleCollisionValue.CutDefence
            || valueType == ExcelDefine.BattleCollisionValue.CollectCoolTurn
            || valueType == ExcelDefine.BattleCollisionValue.HitNumManage
            || valueType == ExcelDefine.BattleCollisionValue.HealManage
            || valueType == ExcelDefine.BattleCollisionValue.PowerManage
            || valueType == ExcelDefine.BattleCollisionValue.Breakaway
            || valueType == ExcelDefine.BattleCollisionValue.ClearBreakaway
            || valueType == ExcelDefine.BattleCollisionValue.ChangeSubMember
            || valueType == ExcelDefine.BattleCollisionValue.DeleteEnemy
            || valueType == ExcelDefine.BattleCollisionValue.UseSkill
            );
        }

        /// <summary>当たり判定効果タイプバフ付与かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsAddBuffParam(this MstBattleCollisionData.ValueParam self)
        {
            // The add and remove predicates here are the per-entry tests used by the skill-level
            // buff and debuff scans near the top.
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.AddBuff;
        }

        /// <summary>当たり判定効果タイプデバフ付与かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsAddDebuffParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.AddDebuff;
        }

        /// <summary>当たり判定効果タイプバフ解除かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsRemoveBuffParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.RemoveBuff;
        }

        /// <summary>当たり判定効果タイプデバフ解除かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsRemoveDebuffParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.RemoveDebuff;
        }


        /// <summary>当たり判定効果タイプ移動かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsMoveParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.Move;
        }

        /// <summary>当たり判定効果タイプドレインかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsDrainParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.Drain;
        }

        /// <summary>当たり判定効果タイプ防御力を削るかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsCutDefenceParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.CutDefence;
        }

        /// <summary>当たり判定効果タイプ回収クールタイムかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsCollectCoolTurnParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.CollectCoolTurn;
        }

        /// <summary>当たり判定効果回数管理の加算かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHitNumManageParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.HitNumManage;
        }

        /// <summary>当たり判定効果回復量管理の加算かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealManageParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.HealManage;
        }

        /// <summary>当たり判定効果攻撃力管理かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsPowerManageParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.PowerManage;
        }

        /// <summary>当たり判定効果離脱かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsBreakawayParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.Breakaway;
        }

        /// <summary>当たり判定効果離脱解除かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsClearBreakawayParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.ClearBreakaway;
        }

        /// <summary>当たり判定効果パーティー入れ替えかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsChangeSubMemberParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.ChangeSubMember;
        }

        /// <summary>当たり判定効果敵を消滅させるかどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsDeleteEnemyParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.DeleteEnemy;
        }

        /// <summary>当たり判定効果スキル発動かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsUseSkillParam(this MstBattleCollisionData.ValueParam self)
        {
            return self.m_valueType == (int)ExcelDefine.BattleCollisionValue.UseSkill;
        }

        /// <summary>子判定かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsChildValueParam(this MstBattleCollisionData.ValueParam self)
        {
            // && binds tighter than ||, so an entry is a child when it is a manage type, or when
            // m_maxHitNum has no comma and parses to 0 or less, or when m_hitTarget is 0. Example:
            // "0" qualifies, while "1,2" skips the numeric test because of the comma.
            return self.IsManageTypeCollision()
            || !self.m_maxHitNum.Contains(",") && self.m_maxHitNum.ToInt() <= 0
            || self.m_hitTarget == 0;
        }

        /// <summary>子判定かどうか拡張メソッド.ただし状態管理は除く.</summary>
        /// <param name="self">自分自身</param>
        public static bool IsChildValueParamNotManage(this MstBattleCollisionData.ValueParam self)
        {
            // Keeps only entries that are children because of their hit count or hit target, by
            // removing manage types, which IsChildValueParam always accepts.
            return self.IsChildValueParam() && !self.IsManageTypeCollision();
        }
        #endregion
        #endregion

        #region その他の効果の値
        /// <summary>パワーUp(属性別)の当たり判定効果から属性ごとの加算値リストを取得する拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static List<SetsunaAddElementParam> GetPowerManageElementPowParamList(this List<MstBattleCollisionData.ValueParam> self)
        {
            // Null is returned both for null or empty input and when no ElementPower entry exists,
            // so callers get null rather than an empty list when there is no bonus.
            if (self.IsNullOrEmpty()) return null;
            List<SetsunaAddElementParam> result = null;
            for (int i = 0; i < self.Count; i++)
            {
                MstBattleCollisionData.ValueParam valueParam = self[i];
                // An entry qualifies only if it is PowerManage and slot 0 parses to the
                // ElementPower management type; other PowerManage subtypes are ignored.
                if (valueParam.m_valueType == (int)ExcelDefine.BattleCollisionValue.PowerManage
                    && valueParam.m_valueParam[0].ToInt() == (int)ExcelDefine.PowerManageType.ElementPower
                    )
                {
                    // Slot 2 holds the element as an enum name parsed by ToEnum, and slot 1 holds
                    // the integer power to add.
                    ExcelDefine.Element checkElement = valueParam.m_valueParam[2].ToEnum<ExcelDefine.Element>();
                    int addPow = valueParam.m_valueParam[1].ToInt();
                    if (result == null)
                    {
                        // The list is allocated on the first match only; 8 is the initial
                        // capacity, not a limit.
                        result = new List<SetsunaAddElementParam>(8);
                    }
                    // Entries for the same element are merged: two entries for one element adding
                    // 10 and 5 leave one SetsunaAddElementParam holding 15, and the list keeps
                    // first-seen element order.
                    int index = result.FindIndex((x) => { return x.m_element == checkElement; });
                    if (index >= 0)
                    {
                        // The existing entry is updated through the list indexer, so its
                        // m_addPower accumulates across entries.
                        result[index].m_addPower += addPow;
                    }
                    else
                    {
                        result.Add(new SetsunaAddElementParam(checkElement, addPow));
                    }
                }
            }
            return result;
        }
        #endregion

        #region HP/MP/SP/ATBP/CT/EN指定の当たり判定効果タイプ
        #region ダメージ系
        /// <summary>当たり判定効果タイプダメージ系内のHP対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsDamageTypeHp(this MstBattleCollisionData.ValueParam self)
        {
            // Each damage target check first requires a damage-type entry, then reads slot 1 as an
            // integer bit set of BattleCollisionValueDamage targets; HasFlag tests one bit, so one
            // entry can target HP and MP together.
            if (!self.IsDamageTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueDamage valueParam2 = (ExcelDefine.BattleCollisionValueDamage)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueDamage.Hp);
        }

        /// <summary>当たり判定効果タイプダメージ系内のMP対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsDamageTypeMp(this MstBattleCollisionData.ValueParam self)
        {
            // MP bit of the same slot 1 damage target set.
            if (!self.IsDamageTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueDamage valueParam2 = (ExcelDefine.BattleCollisionValueDamage)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueDamage.Mp);
        }

        /// <summary>当たり判定効果タイプダメージ系内のSP対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsDamageTypeSp(this MstBattleCollisionData.ValueParam self)
        {
            // SP bit of the same damage target set.
            if (!self.IsDamageTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueDamage valueParam2 = (ExcelDefine.BattleCollisionValueDamage)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueDamage.Sp);
        }

        /// <summary>当たり判定効果タイプダメージ系内のATBP対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsDamageTypeAtbp(this MstBattleCollisionData.ValueParam self)
        {
            // ATBP bit of the same damage target set.
            if (!self.IsDamageTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueDamage valueParam2 = (ExcelDefine.BattleCollisionValueDamage)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueDamage.Atbp);
        }
        #endregion

        #region 回復系
        /// <summary>当たり判定効果タイプ回復系内のHP対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealTypeHp(this MstBattleCollisionData.ValueParam self)
        {
            // Heal target checks read slot 1 the same way, as BattleCollisionValueHeal bits;
            // entries built by GetHealValueParam store this slot already converted to an integer
            // string so that ToInt can parse it.
            if (!self.IsHealTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueHeal valueParam2 = (ExcelDefine.BattleCollisionValueHeal)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueHeal.Hp);
        }

        /// <summary>当たり判定効果タイプ回復系内のMP対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealTypeMp(this MstBattleCollisionData.ValueParam self)
        {
            if (!self.IsHealTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueHeal valueParam2 = (ExcelDefine.BattleCollisionValueHeal)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueHeal.Mp);
        }

        /// <summary>当たり判定効果タイプ回復系内のSP対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealTypeSp(this MstBattleCollisionData.ValueParam self)
        {
            if (!self.IsHealTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueHeal valueParam2 = (ExcelDefine.BattleCollisionValueHeal)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueHeal.Sp);
        }

        /// <summary>当たり判定効果タイプ回復系内のATBP対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealTypeAtbp(this MstBattleCollisionData.ValueParam self)
        {
            if (!self.IsHealTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueHeal valueParam2 = (ExcelDefine.BattleCollisionValueHeal)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueHeal.Atbp);
        }

        /// <summary>当たり判定効果タイプ回復系内のCT対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealTypeCt(this MstBattleCollisionData.ValueParam self)
        {
            // CT is checked only here; no skill-level CT heal check uses it in this region.
            if (!self.IsHealTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueHeal valueParam2 = (ExcelDefine.BattleCollisionValueHeal)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueHeal.Ct);
        }

        /// <summary>当たり判定効果タイプ回復系内のEN対象かどうか拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static bool IsHealTypeEn(this MstBattleCollisionData.ValueParam self)
        {
            if (!self.IsHealTypeCollision()) return false;
            ExcelDefine.BattleCollisionValueHeal valueParam2 = (ExcelDefine.BattleCollisionValueHeal)self.m_valueParam[1].ToInt();
            return valueParam2.HasFlag(ExcelDefine.BattleCollisionValueHeal.En);
        }
        #endregion
        #endregion

        /// <summary>当たり判定効果タイプバフ/デバフ付与系に対するBuffDebuffParameter作成拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        /// <param name="isPlayer">プレイヤーに作用させるのかどうか</param>
        public static BuffDebuffParameter GetAddBuffDebuffParam(this MstBattlePassiveData.Param self, bool isPlayer)
        {
            // Only AddBuff and AddDebuff passive entries are converted; any other type returns
            // null before the parameters are split.
            ExcelDefine.BattleCollisionValue valueType = (ExcelDefine.BattleCollisionValue)self.m_valueType;
            if (valueType != ExcelDefine.BattleCollisionValue.AddBuff
                && valueType != ExcelDefine.BattleCollisionValue.AddDebuff
                ) return null;
            string id;
            string buffDebuffValue;
            string[] overrideValueList;
            int overrideValueType;
            // SplitBuffDebuffParams breaks the passive's parameter array into the ID, a value, an
            // override value list and an override type; the ID selects the master record and the
            // override list is applied afterwards.
            SplitBuffDebuffParams(self.m_valueParam, out id, out buffDebuffValue, out overrideValueList, out overrideValueType);
            BuffDebuffParameter result = null;
            if (valueType == ExcelDefine.BattleCollisionValue.AddBuff)
            {
                // For AddBuff the ID is looked up in buff master data; a null lookup result
                // returns null, so no override is attempted.
                List<MstBuffData.Param> buffData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBuffData(id);
                if (buffData == null) return null;
                result = new BuffDebuffParameter(buffData);
            }
            else if (valueType == ExcelDefine.BattleCollisionValue.AddDebuff)
            {
                // For AddDebuff the same ID is looked up in debuff master data instead, with the
                // same null handling.
                List<MstDebuffData.Param> buffData = SingletonMonoBehaviour<MasterDataManager>.instance.GetDebuffData(id);
                if (buffData == null) return null;
                result = new BuffDebuffParameter(buffData);
            }
            if (result != null)
            {
                // Overrides are applied only to a parameter that was built, and isPlayer is passed
                // through unchanged.
                OverrideBuffDebuffParam(result, overrideValueList, isPlayer);
            }
            return result;
        }

        /// <summary>パッシブの回復効果から当たり判定効果タイプ回復系を作る拡張メソッド.回復対象はString->Intに変換して格納する</summary>
        /// <param name="self">自分自身</param>
        public static MstBattleCollisionData.ValueParam GetHealValueParam(this MstBattlePassiveData.Param self)
        {
            // Only the normal, ratio and fixed heal types are converted; any other passive type
            // returns null.
            ExcelDefine.BattleCollisionValue valueType = (ExcelDefine.BattleCollisionValue)self.m_valueType;
            if (valueType != ExcelDefine.BattleCollisionValue.NormalHeal
                && valueType != ExcelDefine.BattleCollisionValue.RatioHeal
                && valueType != ExcelDefine.BattleCollisionValue.FixHeal
                ) return null;
            MstBattleCollisionData.ValueParam result = new MstBattleCollisionData.ValueParam();
            result.m_valueType = self.m_valueType;
            result.m_valueParam[0] = self.m_valueParam[0];
            // Passive data stores the heal target in slot 1 as an enum name, while the heal target
            // checks parse slot 1 with ToInt, so the name is parsed and rewritten as its integer
            // value in string form; slots 0, 2 and 3 are copied as they are.
            result.m_valueParam[1] = ((int)self.m_valueParam[1].ToEnum<ExcelDefine.BattleCollisionValueHeal>()).ToString();
            result.m_valueParam[2] = self.m_valueParam[2];
            result.m_valueParam[3] = self.m_valueParam[3];
            return result;
        }

        /// <summary>パッシブ効果が継続中かどうかを取得拡張メソッド(要するに効果中ならば効果エフェクトを出しておきたいなど)</summary>
        /// <param name="self">自分自身</param>
        public static bool IsPassiveActioning(this List<MstBattlePassiveData.Param> self)
        {
            // Returns true at the first matching entry; an empty list returns false.
            for (int i = 0; i < self.Count; i++)
            {
                ExcelDefine.BattleCollisionValue valueType = (ExcelDefine.BattleCollisionValue)self[i].m_valueType;
                // The set covers Drain, CutDefence, the hit, heal and power management types and
                // the two setsuna-related additions; buff, debuff, heal and damage types do not
                // count as ongoing here.
                if (valueType == ExcelDefine.BattleCollisionValue.Drain
                    || valueType == ExcelDefine.BattleCollisionValue.CutDefence
                    || valueType == ExcelDefine.BattleCollisionValue.HitNumManage
                    || valueType == ExcelDefine.BattleCollisionValue.HealManage
                    || valueType == ExcelDefine.BattleCollisionValue.PowerManage
                    || valueType == ExcelDefine.BattleCollisionValue.AddSetsunaSystem
                    || valueType == ExcelDefine.BattleCollisionValue.AddSpUpMoveDistance
                    )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>連携の派生先スキルの取得拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static MstSkillData.Param GetLinkSkillData(this MstOriginalCommand0101Data.Param self)
        {
            // A null command record gives null; otherwise its m_id is looked up in skill master
            // data through MasterDataManager, and the result is whatever that lookup returns for
            // the ID.
            if (self == null) return null;
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(self.m_id);
        }
        /// <summary>スキル連鎖の派生先スキルの取得拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static MstSkillData.Param GetReactionSkillData(this MstOriginalCommand0201Data.Param self)
        {
            // Same null check and m_id lookup as GetLinkSkillData, for the chain command record.
            if (self == null) return null;
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(self.m_id);
        }

        /// <summary>終焉解放の派生先スキルの取得拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static MstSkillData.Param GetPowerUpSkillData(this MstOriginalCommand0301Data.Param self)
        {
            // Same null check and m_id lookup, for the power-up command record.
            if (self == null) return null;
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(self.m_id);
        }

        /// <summary>付加の派生先スキルの取得拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static MstSkillData.Param GetEnchantSkillData(this MstOriginalCommand0401Data.Param self)
        {
            // Same null check and m_id lookup, for the enchant command record.
            if (self == null) return null;
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(self.m_id);
        }

        /// <summary>EATの派生先スキルの取得拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static MstSkillData.Param GetEatSkillData(this MstOriginalCommand0601Data.Param self)
        {
            if (self == null) return null;
            // Same null check and m_id lookup, for the EAT command record.
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(self.m_id);
        }

        /// <summary>スロットの派生先スキルの取得拡張メソッド</summary>
        /// <param name="self">自分自身</param>
        public static MstSkillData.Param GetSlotSkillData(this MstOriginalCommand0701Data.Param self)
        {
            if (self == null) return null;
            // Same null check and m_id lookup, for the slot command record.
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(self.m_id);
        }
    }
}
