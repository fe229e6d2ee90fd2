/*
 * Answers battle questions from the list of active setsuna entries, places positions inside the
 * battle area, and picks start and preview positions for characters. Each setsuna query scans the
 * list, keeps only entries whose main data value type matches, and for most types checks the
 * entry's target against the character being asked about through
 * BattleManager.instance.IsSetsunaTargetCheck. Flag queries stop at the first match, and numeric
 * queries combine the matching values. The Item helpers read an ItemSpritniteParameter and look up
 * master data through MasterDataManager.instance. The position helpers read the sphere or box in
 * BattleManager.instance.battleRangeCollision, and the start-position and preview code build on
 * them through clamping, inside tests and overlap pushes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    public static partial class BattleCommon
    {
        /// <summary>
        /// アイテム非消費の効果を取得
        /// </summary>
        /// <param name="self"></param>
        /// <returns>効果を発動するならtrue</returns>
        public static bool GetItemNotConsumeEnable(this List<BattleAvailableSetsuna> self)
        {
            // A null or empty list means no effect. The same guard opens every setsuna query
            // below, each returning false, 0 or null.
            if (self.IsNullOrEmpty()) return false;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                // The value type is stored as an int and cast to the enum. Every query below reads
                // it the same way from m_mainSetsunaData.
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    // Any ItemNotConsume entry turns the effect on, whoever its user is, because
                    // no target check is made here.
                    case ExcelDefine.SetsunaSystem.ItemNotConsume:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the largest damage cut among DamageCut entries whose target (m_param[1]) covers
        /// checkChara, or 0 when none applies. For example, matching values 30 and 50 give 50.
        /// </summary>
        public static int GetDamageCutValue(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return 0;
            int value = 0;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.DamageCut:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            int cutValue = availableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
                            // Keeps the running maximum, so the order of entries does not change
                            // the result.
                            value = (value >= cutValue) ? value : cutValue;
                        }
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Returns the cap of DamageLimit entries whose target covers checkChara, taking the
        /// smallest positive value, or 0 when none applies.
        /// </summary>
        public static int GetDamageLimitValue(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return 0;
            int value = 0;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.DamageLimit:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            int cutValue = availableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
                            // The first matching value is taken as it is. After that, only a
                            // positive, smaller value replaces it. For example, 500 then 300 gives
                            // 300, and 300 then 500 stays 300.
                            if (value == 0 || (cutValue > 0 && cutValue < value))
                            {
                                value = cutValue;
                            }
                        }
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Largest avoid-ratio increase among AvoidRatioUp entries whose m_param[1] target covers
        /// checkChara, with the amount in m_param[0]. Returns 0 when none applies.
        /// </summary>
        public static int GetAvoidRatioUpValue(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return 0;
            int value = 0;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.AvoidRatioUp:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            int up = availableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
                            value = (value >= up) ? value : up;
                        }
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Largest critical-ratio decrease among CriticalRatioDown entries. Unlike the other
        /// numeric queries, it has no target check and no character argument, so every such entry
        /// counts.
        /// </summary>
        public static float GetCriticalRatioDownValue(this List<BattleAvailableSetsuna> self)
        {
            if (self.IsNullOrEmpty()) return 0;
            float value = 0;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.CriticalRatioDown:
                        int down = availableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
                        // The int read from m_param[0] is widened to float for the running
                        // maximum. The result is therefore a whole number.
                        value = (value >= down) ? value : down;
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Largest turn count among Survive entries whose target covers checkChara. For example,
        /// entries of 1 and 3 turns give 3, and no matching entry gives 0.
        /// </summary>
        public static int GetSurviveValue(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return 0;
            int value = 0;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.Survive:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            int turn = availableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
                            value = (value >= turn) ? value : turn;
                        }
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// True when checkChara itself owns a DamageSplit entry.
        /// </summary>
        public static bool GetDamageSplitEnable(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return false;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                // Ownership is tested by reference against m_userChara instead of through
                // IsSetsunaTargetCheck. Entries used by other characters never count here.
                if (availableSetsuna.m_userChara != checkChara) continue;
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.DamageSplit:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the user of the first DamageCollect entry in list order, or null. When several
        /// exist, only the earliest one is reported.
        /// </summary>
        public static BattleCharacter GetDamageCollectCharacter(this List<BattleAvailableSetsuna> self)
        {
            if (self.IsNullOrEmpty()) return null;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.DamageCollect:
                        return availableSetsuna.m_userChara;
                }
            }

            return null;
        }

        /// <summary>
        /// Largest element resistance increase among ElementResistUp entries whose target covers
        /// checkChara, or 0 when none applies.
        /// </summary>
        public static int GetElementResistUpValue(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return 0;
            int value = 0;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.ElementResistUp:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            int up = availableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
                            value = (value >= up) ? value : up;
                        }
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Largest element drain value among ElementDrain entries whose target covers checkChara,
        /// or 0 when none applies.
        /// </summary>
        public static int GetElementDrainValue(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return 0;
            int value = 0;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.ElementDrain:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            int drain = availableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
                            value = (value >= drain) ? value : drain;
                        }
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// True when any IgnoreDebuff entry's target covers checkChara.
        /// </summary>
        public static bool GetIgnoreDebuffEnable(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return false;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.IgnoreDebuff:
                        // For the Ignore* types the target sits in m_param[0], not in m_param[1]
                        // as for the numeric types. Keep this index when adding similar queries.
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// True when any IgnoreAttack entry's target (m_param[0]) covers checkChara.
        /// </summary>
        public static bool GetIgnoreAttackEnable(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return false;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.IgnoreAttack:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Largest heal cut among HealCut entries whose m_param[1] target covers checkChara, with
        /// the amount in m_param[0]. Returns 0 when none applies.
        /// </summary>
        public static int GetHealCutValue(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return 0;
            int value = 0;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.HealCut:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[1].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            int cutValue = availableSetsuna.m_mainSetsunaData.m_param[0].ToInt();
                            value = (value >= cutValue) ? value : cutValue;
                        }
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// True when any IgnoreBuff entry's target (m_param[0]) covers checkChara.
        /// </summary>
        public static bool GetIgnoreBuffEnable(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return false;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.IgnoreBuff:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// True when any IgnoreSupport entry's target (m_param[0]) covers checkChara.
        /// </summary>
        public static bool GetIgnoreSupportEnable(this List<BattleAvailableSetsuna> self, BattleCharacter checkChara)
        {
            if (self.IsNullOrEmpty()) return false;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.IgnoreSupport:
                        ExcelDefine.SetsunaTarget target = availableSetsuna.m_mainSetsunaData.m_param[0].ToEnum<ExcelDefine.SetsunaTarget>();
                        if (BattleManager.instance.IsSetsunaTargetCheck(availableSetsuna.m_userChara, checkChara, target))
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the list holds any FinalAttack entry, with no user or target check.
        /// </summary>
        public static bool GetFinalAttackEnable(this List<BattleAvailableSetsuna> self)
        {
            if (self.IsNullOrEmpty()) return false;
            List<BattleAvailableSetsuna> list = self;
            for (int i = 0; i < list.Count; i++)
            {
                BattleAvailableSetsuna availableSetsuna = list[i];
                ExcelDefine.SetsunaSystem type = (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType;
                switch (type)
                {
                    case ExcelDefine.SetsunaSystem.FinalAttack:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the stored int value type with the enum's int value.
        /// </summary>
        public static bool IsSublimationType(this MstSublimationData.Param self, ExcelDefine.Sublimation checkType)
        {
            return self.m_valueType == (int)checkType;
        }

        /// <summary>
        /// スプリテレーパーツ名を取得
        /// </summary>
        public static string GetSpritniteName(this Item self)
        {
            // A null item or an item without a spritnite parameter falls through to return null.
            if (self != null)
            {
                ItemSpritniteParameter param = self.GetParameter<ItemSpritniteParameter>();
                if (param != null)
                {
                    string name = param.name;
                    // Falls back in order: the parameter's own name, then the unique text name for
                    // its item id, then the raw skill id from master data. This gives a non-empty
                    // string whenever any of the three is set.
                    if (name.IsNullOrEmpty()) name = MasterDataManager.instance.GetUniqueTextName(param.itemId);
                    if (name.IsNullOrEmpty()) name = param.masterData.m_skillId;
                    return name;
                }
            }

            return default;
        }

        /// <summary>
        /// スプリテレーパーツ分類を取得
        /// </summary>
        public static ExcelDefine.SpritniteCategory GetSpritniteCategory(this Item self)
        {
            // A null item or a missing parameter gives SpritniteCategory.None.
            if (self != null)
            {
                ItemSpritniteParameter param = self.GetParameter<ItemSpritniteParameter>();
                if (param != null)
                {
                    return param.GetSpritniteCategory();
                }
            }

            return ExcelDefine.SpritniteCategory.None;
        }

        /// <summary>
        /// Usable only for Command-category parts whose skill id resolves to skill data that
        /// IsUsableBattleSkill accepts. Every other case returns false.
        /// </summary>
        public static bool IsUsableBattleSpritnite(this Item self)
        {
            if (self != null && self.GetSpritniteCategory() == ExcelDefine.SpritniteCategory.Command)
            {
                ItemSpritniteParameter param = self.GetParameter<ItemSpritniteParameter>();
                if (param != null)
                {
                    MstSkillData.Param skillData = MasterDataManager.instance.GetSkillData(param.masterData.m_skillId);
                    if (skillData != null && IsUsableBattleSkill(skillData)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the setsuna id from the part's master data, or null when the item or its
        /// parameter is missing.
        /// </summary>
        public static string GetSpritniteSetsunaId(this Item self)
        {
            if (self != null)
            {
                ItemSpritniteParameter param = self.GetParameter<ItemSpritniteParameter>();
                if (param != null)
                {
                    return param.masterData.m_setsunaId;
                }
            }

            return default;
        }

        /// <summary>
        /// Same lookup as GetSpritniteSetsunaId, but for the counter setsuna id.
        /// </summary>
        public static string GetSpritniteCounterSetsunaId(this Item self)
        {
            if (self != null)
            {
                ItemSpritniteParameter param = self.GetParameter<ItemSpritniteParameter>();
                if (param != null)
                {
                    return param.masterData.m_counterSetsunaId;
                }
            }

            return default;
        }

        /// <summary>
        /// Resolves the part's setsuna id to its master data list. A null item, an empty id or a
        /// failed lookup gives null.
        /// </summary>
        public static List<MstSetsunaSystemData.Param> GetSpritniteSetsunaData(this Item self)
        {
            string setsunaId = self.GetSpritniteSetsunaId();
            if (!setsunaId.IsNullOrEmpty())
            {
                var setsunaDataList = MasterDataManager.instance.GetSetsunaSystemData(setsunaId);
                if (setsunaDataList != null) return setsunaDataList;
            }

            return default;
        }

        /// <summary>
        /// Resolves the counter setsuna id to its master data list, with the same null results as
        /// GetSpritniteSetsunaData.
        /// </summary>
        public static List<MstSetsunaSystemData.Param> GetSpritniteCounterSetsunaData(this Item self)
        {
            string setsunaId = self.GetSpritniteCounterSetsunaId();
            if (!setsunaId.IsNullOrEmpty())
            {
                var setsunaDataList = MasterDataManager.instance.GetSetsunaSystemData(setsunaId);
                if (setsunaDataList != null) return setsunaDataList;
            }

            return default;
        }

        /// <summary>
        /// エレメントリストを取得
        /// </summary>
        /// <param name="self"></param>
        /// <param name="includeNormal">ノーエレメントを含むか</param>
        /// <returns>エレメントリスト</returns>
        public static List<ExcelDefine.Element> GetElementList(this ExcelDefine.Element self, bool includeNormal = false)
        {
            // The list is created only when the first flag matches, so the result stays null when
            // self has none of the listed flags.
            List<ExcelDefine.Element> elementList = null;
            var array = System.Enum.GetValues(typeof(ExcelDefine.Element));
            // Enum.GetValues returns the values in ascending order, so the list comes out in that
            // order too.
            for (int i = 0; i < array.Length; i++)
            {
                var element = (ExcelDefine.Element)array.GetValue(i);
                // The zero value is skipped because a flag test against zero would match every
                // input.
                if ((int)element == 0) continue;
                if (!includeNormal && element == ExcelDefine.Element.Normal) continue;
                if (OtherExtension.HasFlag(self, element)) elementList = elementList.SafeAdd(element, 64);
            }

            return elementList;
        }

        /// <summary>
        /// 戦闘可能範囲内に補正したポジションを取得
        /// </summary>
        /// <param name="position">対象ポジション</param>
        public static void ClampBattleRange(ref Vector3 position)
        {
            Common.RangeCollision battleRangeCollision = BattleManager.instance.battleRangeCollision;
            switch (battleRangeCollision.type)
            {
                case ExcelDefine.CollisionType.Sphere:
                    {
                        // The sphere case clamps against battleRadius, not against the collision's
                        // size.
                        Common.ClampPosRangeXZ(ref position, battleRangeCollision.position, BattleManager.instance.battleRadius);
                        break;
                    }
                case ExcelDefine.CollisionType.Box:
                    {
                        float halfW = battleRangeCollision.size.x / 2.0f;
                        float halfD = battleRangeCollision.size.z / 2.0f;
                        // Moves the point into the box's own frame, with the center subtracted and
                        // the Y rotation undone, so the clamp can work on plain axis-aligned X/Z
                        // limits.
                        position -= battleRangeCollision.position;
                        position = Quaternion.Euler(0.0f, -battleRangeCollision.rotY, 0.0f) * position;
                        // Zeroing local Y puts the result at the box center's height once the
                        // point is moved back.
                        position.y = 0.0f;
                        position.x = Mathf.Clamp(position.x, -halfW, halfW);
                        position.z = Mathf.Clamp(position.z, -halfD, halfD);
                        // Moves the clamped point back to world space. For example, a box of size
                        // 10 by 6 at the origin with rotY 0 turns (8, 2, -5) into (5, 0, -3).
                        position = Quaternion.Euler(0.0f, battleRangeCollision.rotY, 0.0f) * position;
                        position += battleRangeCollision.position;
                        break;
                    }
            }
        }

        /// <summary>
        /// 戦闘可能範囲内かどうか
        /// </summary>
        /// <param name="position">対象ポジション</param>
        /// <returns></returns>
        public static bool IsInsideBattleRange(Vector3 position)
        {
            Common.RangeCollision battleRangeCollision = BattleManager.instance.battleRangeCollision;
            switch (battleRangeCollision.type)
            {
                case ExcelDefine.CollisionType.Sphere:
                    {
                        // The sphere test measures XZ distance only and counts the boundary as
                        // inside. Collision types other than Sphere and Box are never inside.
                        return position.DistanceXZ(battleRangeCollision.position) <= BattleManager.instance.battleRadius;
                    }
                case ExcelDefine.CollisionType.Box:
                    {
                        // A position is inside the box when, in the box's own frame, it lies within
                        // half the size on X and Z. Height is ignored.
                        Vector3 calcPosition = position - battleRangeCollision.position;
                        calcPosition = Quaternion.Euler(0.0f, -battleRangeCollision.rotY, 0.0f) * calcPosition;
                        return Mathf.Abs(calcPosition.x) <= battleRangeCollision.size.x / 2.0f && Mathf.Abs(calcPosition.z) <= battleRangeCollision.size.z / 2.0f;
                    }
            }

            return false;
        }

        /// <summary>
        /// 戦闘可能範囲内の中でランダムなポジションを取得
        /// </summary>
        /// <returns></returns>
        public static Vector3 GetRandomPositionAtBattleRange()
        {
            Vector3 position;
            Common.RangeCollision battleRangeCollision = BattleManager.instance.battleRangeCollision;
            switch (battleRangeCollision.type)
            {
                case ExcelDefine.CollisionType.Sphere:
                    {
                        // Picks a uniform point in the circle of battleRadius and places it at the
                        // center's height.
                        Vector2 offset = UnityEngine.Random.insideUnitCircle * BattleManager.instance.battleRadius;
                        position = new Vector3(offset.x, 0.0f, offset.y);
                        position += battleRangeCollision.position;
                        break;
                    }
                case ExcelDefine.CollisionType.Box:
                    {
                        // Picks a uniform point in the box's local X/Z rectangle, from -size/2 to
                        // +size/2 on each axis, then rotates and moves it into world space.
                        float x = battleRangeCollision.size.x * UnityEngine.Random.value - battleRangeCollision.size.x / 2.0f;
                        float z = battleRangeCollision.size.z * UnityEngine.Random.value - battleRangeCollision.size.z / 2.0f;
                        position = new Vector3(x, 0.0f, z);
                        position = Quaternion.Euler(0.0f, battleRangeCollision.rotY, 0.0f) * position;
                        position += battleRangeCollision.position;
                        break;
                    }
                default:
                    // Other collision types give the area center.
                    position = battleRangeCollision.position;
                    break;
            }

            return position;
        }

        /// <summary>
        /// Each enemy starts where it stands, clamped into the battle area. The array index matches
        /// enemyCharaList, and GetBattleStartPositionPlayer relies on that order.
        /// </summary>
        public static Vector3[] GetBattleStartPositionEnemy(List<BattleCharacter> enemyCharaList)
        {
            Vector3[] enemyPos = new Vector3[enemyCharaList.Count];
            for (int i = 0; i < enemyPos.Length; ++i)
            {
                enemyPos[i] = enemyCharaList[i].transform.position;
                ClampBattleRange(ref enemyPos[i]);
            }

            return enemyPos;
        }

        public static Vector3[] GetBattleStartPositionPlayer(FieldCharacter controlChara, List<BattleCharacter> playerCharaList, List<BattleCharacter> enemyCharaList, Vector3[] enemyPos)
        {
            // The spacing of the candidate grid, also used as the minimum gap to the first player
            // and to enemies. A value of 0 or less is replaced by 1.
            float interval = BattleManager.instance.globalBattleData.m_encountCharaDistance;
            if (interval <= 0.0f) interval = 1.0f;
            List<Vector3> effectivePosList = new List<Vector3>(128);

            Vector3 centerPos = BattleManager.instance.battleCenterPosition;
            // The grid half-width is the radius rounded down to a whole number of steps. For
            // example, radius 7.5 and interval 2 give 6, so each axis runs from -6 to +6 around
            // the center in 7 steps, for 49 points before the inside test.
            float halfValue = Mathf.Floor(BattleManager.instance.battleRadius / interval) * interval;
            float minX = centerPos.x - halfValue;
            float maxX = centerPos.x + halfValue;
            float minZ = centerPos.z - halfValue;
            float maxZ = centerPos.z + halfValue;
            for (float x = minX; x <= maxX; x += interval)
            {
                for (float z = minZ; z <= maxZ; z += interval)
                {
                    var calcPosition = new Vector3(x, centerPos.y, z);
                    // Only grid points that pass the battle-area test, which may be a box, stay as
                    // candidates.
                    if (IsInsideBattleRange(calcPosition))
                    {
                        effectivePosList.Add(calcPosition);
                    }
                }
            }

            // The array has four slots. Slots past playerCharaList.Count stay at Vector3.zero.
            Vector3[] playerPos = new Vector3[4];
            for (int i = 0; i < playerCharaList.Count; ++i)
            {
                // Every player starts from its current position clamped into the area. Player 0
                // keeps this position, and the others keep it when no free candidate is found.
                playerPos[i] = playerCharaList[i].transform.position;
                ClampBattleRange(ref playerPos[i]);
            }

            // With encounter movement disabled, the clamped current positions are returned as they
            // are.
            if (!BattleManager.instance.disableEncountMove)
            {
                for (int i = 1; i < playerCharaList.Count; ++i)
                {
                    // Candidates are re-sorted for each player by 3D distance to the previous
                    // player's current transform position, not its assigned slot, so the search
                    // tries the closest points first.
                    effectivePosList.Sort((a, b) =>
                    {
                        // Points whose X and Z truncate to the same integers compare as equal, so
                        // their order is not fixed.
                        if ((int)a.x == (int)b.x && (int)a.z == (int)b.z) return 0;
                        Vector3 calcPos = playerCharaList[i - 1].transform.position;
                        float aResult = Vector3.Distance(a, calcPos);
                        float bResult = Vector3.Distance(b, calcPos);
                        return aResult.CompareTo(bResult);
                    });

                    for (int j = 0; j < effectivePosList.Count; ++j)
                    {
                        float newPosCollision = playerCharaList[i].charaStatus.collisionRange;
                        bool isOverlapping = false;
                        for (int k = 0; k < i; k++)
                        {
                            // A candidate is rejected if it overlaps any player already placed, or
                            // if it lies closer than interval to player 0. The spacing rule
                            // applies to player 0 only.
                            if (effectivePosList[j].IsOverlapXZ(newPosCollision, playerPos[k], playerCharaList[k].charaStatus.collisionRange) ||
                                (k == 0 && effectivePosList[j].DistanceXZ(playerPos[k]) < interval))
                            {
                                isOverlapping = true;
                                break;
                            }
                        }

                        if (!isOverlapping)
                        {
                            for (int k = 0; k < enemyCharaList.Count; ++k)
                            {
                                // Enemies reject a candidate both on collision overlap and on
                                // being closer than interval, using the clamped positions from
                                // enemyPos.
                                if (effectivePosList[j].IsOverlapXZ(newPosCollision, enemyPos[k], enemyCharaList[k].charaStatus.collisionRange) || effectivePosList[j].DistanceXZ(enemyPos[k]) < interval)
                                {
                                    isOverlapping = true;
                                    break;
                                }
                            }
                        }

                        MstGroundData.Param groundData;
                        // Candidates on a damage floor are rejected as well. The ground data it
                        // returns is not used here.
                        if (!isOverlapping && CheckDamageFloor(effectivePosList[j], out groundData))
                        {
                            isOverlapping = true;
                        }

                        if (isOverlapping) continue;

                        // The first candidate that passes every check wins and is clamped again
                        // before the search moves to the next player.
                        playerPos[i] = effectivePosList[j];
                        ClampBattleRange(ref playerPos[i]);
                        break;
                    }
                }
            }

            return playerPos;
        }

        public static void GetShadowCharaPlanAndObstacleCharaList(BattleCharacter userChara, MstSkillData.Param skillData, out List<BattleCharacter> planCharaList, out List<BattleCharacter> obstacleCharaList)
        {
            // 攻撃・妨害スキルの場合、予測対象・障害対象・敵キャラのみ
            if (skillData != null && (skillData.IsDamageSkill() || skillData.IsAddDebuffSkill()))
            {
                // For damage or debuff skills, both lists hold live rivals that have not broken
                // away. They are the same list instance, so changing one changes the other.
                planCharaList = BattleManager.instance.battleCharaList.FindAll((x) => { return x.IsRival(userChara) && x.isLiveAndNotBreakaway; });
                obstacleCharaList = planCharaList;
            }
            else
            {
                // 回復・補助・その他スキルの場合、予測対象・障害対象・活動状態中の自分とパーティメンバのみ
                planCharaList = BattleManager.instance.battleCharaList.FindAll((x) => { return x.IsParty(userChara) && x.isLiveAndNotBreakaway; });
                // Obstacles here are players that are not broken away (by either flag), even if
                // not alive, plus live enemies that have not broken away.
                obstacleCharaList = BattleManager.instance.battleCharaList.FindAll((x) => { return (x.isPlayer && !x.isBreakaway && !x.isSelfBreakaway) || (x.isEnemy && x.isLiveAndNotBreakaway); });
            }
        }

        public static void GetShadowCharaDefaultPosition(BattleCharacter userChara, List<BattleCharacter> planCharaList, List<BattleCharacter> obstacleCharaList, MstSkillData.Param skillData, out Vector3 defaultPosition, out Vector3 defaultAngle)
        {
            // Skills without the RangeOnly target type, or no skill at all, keep the user's
            // current position and angles.
            if (skillData == null || !skillData.IsTargetSkill(ExcelDefine.SkillSelectTarget.RangeOnly))
            {
                defaultPosition = userChara.transform.position;
                defaultAngle = userChara.transform.eulerAngles;
            }
            else
            {
                // A RangeOnly skill with no default target falls back to the user's own position
                // and angles.
                var target = GetDefaultTargetCharaFromPlanList(planCharaList, skillData, userChara.transformTarget);
                if (target == null)
                {
                    defaultPosition = userChara.transform.position;
                    defaultAngle = userChara.transform.eulerAngles;
                    return;
                }

                MstBattleCollisionData.Param battleCollisionData = skillData.m_collisionId[0].IsNullOrEmpty() ? null : MasterDataManager.instance.GetBattleCollisionData(skillData.m_collisionId[0]);
                // The offset is the negated base position of the skill's first collision entry.
                // When there is no collision id or no data, it is zero.
                var offset = battleCollisionData == null ? Common.VECTOR3_ZERO : new Vector3(-battleCollisionData.m_baseParam.m_posX, -battleCollisionData.m_baseParam.m_posY, -battleCollisionData.m_baseParam.m_posZ);
                // The offset is turned to face the XZ direction from the user toward the target
                // and added to the target's position. For example, a base posZ of 2 places the
                // point 2 units from the target back along that direction.
                defaultPosition = target.transformTarget.position + Quaternion.LookRotation(userChara.transform.GetDirectionXZ(target.transformTarget, false)) * offset;

                int loopCount = 0;
                Vector3 moveOffset;
                // Pushes the point out of obstacles one overlap at a time. Each push can create a
                // new overlap, so the loop is capped and stops after 1001 pushes.
                while (CheckOverlapOtherChara(userChara, obstacleCharaList, defaultPosition, out moveOffset, true))
                {
                    defaultPosition += moveOffset;

                    ++loopCount;
                    if (loopCount > 1000) break;
                }

                Vector3 battleCenterPosition = BattleManager.instance.battleCenterPosition;
                // The height is set to the battle center's Y after pushing, because the pushes
                // work only in XZ.
                defaultPosition.y = battleCenterPosition.y;

                Vector3 directionXZ = defaultPosition.GetDirectionXZ(target.transformTarget.position);
                // When the point lies on the target, the direction is zero and has no facing, so
                // the user's current angles are kept.
                if (directionXZ.x.SafeEquals(0.0f) && directionXZ.y.SafeEquals(0.0f) && directionXZ.z.SafeEquals(0.0f))
                    defaultAngle = userChara.transform.eulerAngles;
                else
                    defaultAngle = Quaternion.LookRotation(directionXZ).eulerAngles;
            }
        }

        /// <summary>
        /// Returns true with a push for the first obstacle that overlaps newPosition in XZ. Null
        /// entries, selfChara and inactive objects are skipped.
        /// </summary>
        public static bool CheckOverlapOtherChara(BattleCharacter selfChara, List<BattleCharacter> obstacleCharaList, Vector3 newPosition, out Vector3 moveOffset, bool forceMoveToSelfChara = false)
        {
            if (!obstacleCharaList.IsNullOrEmpty())
            {
                for (int i = 0; i < obstacleCharaList.Count; ++i)
                {
                    BattleCharacter otherChara = obstacleCharaList[i];
                    if (otherChara == null) continue;
                    if (otherChara == selfChara) continue;
                    if (!otherChara.gameObject.activeSelf) continue;

                    // Two characters overlap when the sum of their collision radii is at least
                    // their XZ distance, so touching counts as overlapping.
                    var collisions = selfChara.charaStatus.collisionRange + otherChara.charaStatus.collisionRange;
                    var distance = newPosition.DistanceXZ(otherChara.transform.position);
                    if (collisions >= distance)
                    {
                        // The push clears the overlap plus a 0.01 margin. For example, radii of
                        // 0.5 and 0.5 at distance 0.8 give a push of 0.21.
                        var offset = collisions - distance + 0.01f;
                        // Normally the push points from the obstacle toward newPosition. When
                        // forced, or when the point sits within 0.01 of the obstacle and that
                        // direction is unreliable, it uses the direction between the obstacle's
                        // and selfChara's transforms.
                        if (!forceMoveToSelfChara && distance >= 0.01f)
                            moveOffset = otherChara.transform.position.GetDirectionXZ(newPosition) * offset;
                        else
                            moveOffset = otherChara.transform.GetDirectionXZ(selfChara.transform, false) * offset;
                        return true;
                    }
                }
            }

            // No overlap gives a zero push and false.
            moveOffset = Common.VECTOR3_ZERO;
            return false;
        }
    }
}
