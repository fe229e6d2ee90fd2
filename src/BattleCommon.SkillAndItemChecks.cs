/*
 * Skill, item and special-command checks and effects shared by battle code, as part of the static
 * partial BattleCommon class. Most methods read master data through the MasterDataManager
 * singleton and live battle state through BattleManager. The usability checks test their
 * conditions in a fixed order and return false at the first failure, optionally showing a system
 * message by key. Costs and heals scale base values by ratios divided by SETSUNA_STOCK_POINT and
 * then round. Several methods change state: drain and eat effects heal battle characters, ApplyEat
 * records eaten enemies in save data, and the field heal method edits player parameters and the
 * shared machinery energy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Garveto.ExcelDefine;

namespace Garveto
{
    /**
     * 	バトルの共通処理クラス
     */
    public static partial class BattleCommon
    {
        /**
		 * 	ドレイン回復
		 */
		public static void PlayDrainHeal(BattleCharacter userChara)
        {
            // Drain info is set per turn on the user's battle point. Without it there is nothing
            // to heal, so the method exits before reading any global damage figures.
            if (userChara.battlePoint.turnDrainInfo == null)
            {
                return;
            }
            
            // damage stays 0 for any drain work value the switch does not list, which makes
            // healValue 0 as well.
            int damage = 0;
            switch (userChara.battlePoint.turnDrainInfo.m_drainWork)
            {
                case ExcelDefine.DrainWork.Total:
                    // A player user reads the figure named for the enemy side and any other user
                    // reads the one named for the player side. The total, max or average variant
                    // is chosen by m_drainWork.
                    damage = userChara.isPlayer ? SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHpDamageTotalEnemy : SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHpDamageTotalPlayer;
                    break;
                case ExcelDefine.DrainWork.Max:
                    damage = userChara.isPlayer ? SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHpDamageMaxEnemy : SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHpDamageMaxPlayer;
                    break;
                case ExcelDefine.DrainWork.Average:
                    damage = userChara.isPlayer ? SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHpDamageAverageEnemy : SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHpDamageAveragePlayer;
                    break;
            }

			// The drain ratio is scaled by SETSUNA_STOCK_POINT and the product is rounded up. If
			// the scaled ratio comes to 0.31 and damage is 250, the product 77.5 becomes 78.
			int healValue = Mathf.CeilToInt(damage * (userChara.battlePoint.turnDrainInfo.m_drainRatio / BattleCommon.SETSUNA_STOCK_POINT));

            // The list only gathers targets. Any m_drainTarget other than User or PartyAll leaves
            // it empty, so no healing happens.
            List<BattleCharacter> healTargetCharaList = new List<BattleCharacter>(4);
            switch (userChara.battlePoint.turnDrainInfo.m_drainTarget)
            {
                case ExcelDefine.PowerManageTarget.User:
                    healTargetCharaList.Add(userChara);
                    break;
                case ExcelDefine.PowerManageTarget.PartyAll:
                    {
                        for (int i = 0; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++)
                        {
                            BattleCharacter battleChara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
                            // Dead or breakaway characters are skipped. IsParty decides membership
                            // relative to the user, so the user is added here only if IsParty
                            // includes it.
                            if (battleChara.isLiveAndNotBreakaway && battleChara.IsParty(userChara))
                            {
                                healTargetCharaList.Add(battleChara);
                            }
                        }
                    }
                    break;
            }
            // Every target gets the same healValue for every resource flagged in m_healType. An HP
            // and MP drain of 78 therefore restores 78 HP and 78 MP to each target.
            for (int i = 0; i < healTargetCharaList.Count; i++)
            {
                BattleCharacter healTargetChara = healTargetCharaList[i];
                // The flags are tested one by one rather than in a switch, so combined flags apply
                // several heals in this order: HP, MP, SP, ATBP, cool turn, energy.
                if (userChara.battlePoint.turnDrainInfo.m_healType.HasFlag(BattleCollisionValueHeal.Hp))
                {
                    healTargetChara.HealHitPoint(healValue, true);
                }
                if (userChara.battlePoint.turnDrainInfo.m_healType.HasFlag(BattleCollisionValueHeal.Mp))
                {
                    healTargetChara.HealMagicPoint(healValue, true);
                }
                if (userChara.battlePoint.turnDrainInfo.m_healType.HasFlag(BattleCollisionValueHeal.Sp))
                {
                    healTargetChara.HealSetsunaPoint(healValue, true);
                }
                if (userChara.battlePoint.turnDrainInfo.m_healType.HasFlag(BattleCollisionValueHeal.Atbp))
                {
                    healTargetChara.HealAtbp(healValue, true);
                }
                if (userChara.battlePoint.turnDrainInfo.m_healType.HasFlag(BattleCollisionValueHeal.Ct))
                {
                    healTargetChara.HealCoolTurn(healValue, true);
                }
                if (userChara.battlePoint.turnDrainInfo.m_healType.HasFlag(BattleCollisionValueHeal.En))
                {
                    healTargetChara.HealEnergy(healValue, true);
                }
            }
        }


        /**
		 * 	攻撃技IDか否か
		 */
		public static bool IsAttackSkillId(string skillId)
        {
            // Null or empty ids are rejected before any dictionary lookup.
            if (skillId.IsNullOrEmpty())
            {
                return false;
            }

			// Attack ids are matched by dictionary value, not key. An id found in any of the
			// normal, critical, random or weapon-change tables counts as an attack skill.
			if (ATTACK_SKILL_ID_DIC.ContainsValue(skillId) || ATTACK_SKILL_ID_DIC_CRITICAL.ContainsValue(skillId) || ATTACK_SKILL_ID_DIC_RANDOM.ContainsValue(skillId) || ATTACK_CHANGE_WEAPON_ID_DIC.ContainsValue(skillId))
            {
                return true;
            }

            return false;
        }

        /**
		 * 	技の拡散数を取得
		 */
		public static int GetSkillBombedNum(string skillId)
        {
            // An empty id and a skill missing from master data both return 0, so callers cannot
            // tell them apart from a skill whose m_bombedNum is 0.
            if (skillId.IsNullOrEmpty())
            {
                return 0;
            }
            MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(skillId);
            if (skillData == null)
            {
                return 0;
            }

            return skillData.m_bombedNum;
        }
        
        /**
		 * 	技のクリティカル発生率を取得
		 */
		public static float GetSkillCriticalRatio(string skillId)
        {
            // A skill with no master data, no collision value params, or no damage-type param
            // yields 0.
            MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(skillId);
            if (skillData == null)
            {
                return 0f;
            }

            List<MstBattleCollisionData.ValueParam> skillValueParamList = BattleCommon.GetSkillCollisionValueParamList(skillData);
            if (skillValueParamList.IsNullOrEmpty())
            {
                return 0f;
            }

            // Only physical, magical and special damage params are kept, so heal or buff params
            // never supply the rate.
            List<MstBattleCollisionData.ValueParam> damageValueParamList = skillValueParamList.FindAll(x => x.IsPhysicalDamageCollision() || x.IsMagicalDamageCollision() || x.IsSpecialDamageCollision());
            if (damageValueParamList.IsNullOrEmpty())
            {
                return 0f;
            }

            // Only the first damage param counts, and its fifth value entry (index 4) is parsed as
            // the rate. Any later damage params in the same skill are ignored.
            float criticalRate = damageValueParamList[0].m_valueParam[4].ToFloat();
            return criticalRate;
        }

        /**
		 * 	技のシーケンスID取得
		 */
        public static string GetSkillSequenceId(string skillId, bool isMachinery)
        {
            MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(skillId);
            if (skillData == null)
            {
                // A skill missing from master data gives null, not an empty id.
                return null;
            }

            string seqId = null;
            // Machinery users prefer m_machinerySequenceId. When that is empty, or the user is not
            // machinery, m_sequenceId is used, so a skill needs only the common id to work for
            // both kinds of user.
            if (isMachinery)
            {
                seqId = skillData.m_machinerySequenceId;
            }
            if (seqId.IsNullOrEmpty())
            {
                seqId = skillData.m_sequenceId;
            }

            return seqId;
        }

        /**
		 * 	技のシーケンスが存在するか
		 */
        public static bool IsExistSkillSequenceData(string skillId, bool isMachinery)
        {
            // The result is true only when the resolved sequence id has battle sequence data. A
            // skill without master data passes a null id into this lookup.
            string seqId = BattleCommon.GetSkillSequenceId(skillId, isMachinery);
            BattleSequenceParameter param = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleSequenceData(seqId);
            return param != null;
        }

        /**
		 * 	技にかかるMPコストを取得
		 */
		public static int GetSkillCostMp(string skillId, BattleCharacterStatus userCharaStatus, int costCutRatio = 0)
        {
            // A skill missing from master data costs 0.
            MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(skillId);
            if (skillData == null)
            {
                return 0;
            }

            // Every reduction below is taken as a share of this unmodified base cost, not of the
            // running costMp, so the reductions add up linearly.
            int defaultCostMp = skillData.m_costMp;
            float costMp = (float)defaultCostMp;

            if (userCharaStatus != null)
            {
                // With a user status, the start value comes from GetUpAndDownStatusParam with the
                // base cost as input. It reads CostEn for machinery users and CostMp for the rest.
                // Without a status, the base cost is used unchanged.
                costMp = userCharaStatus.GetUpAndDownStatusParam(userCharaStatus.isMachinery ? StatusParam.CostEn : StatusParam.CostMp, defaultCostMp, false);
            }

            // ここから、スキルのコストを引いていく【重要】
            // セツナ用にカットする割合
            if (costCutRatio > 0)
            {
                // If costCutRatio / SETSUNA_STOCK_POINT evaluates to 0.25, a base cost of 20 loses
                // 5 here.
                costMp -= defaultCostMp * (costCutRatio / BattleCommon.SETSUNA_STOCK_POINT);
            }

            // クリティカル無効時のMPコスト軽減
            if (SingletonMonoBehaviour<BattleManager>.instance.IsEnableArtifactFlag(EventValue.BATTLE_CRITICAL_DISABLE))
            {
                // The artifact ratio from globalArtifactData is scaled the same way and also
                // subtracted from the base cost, so it stacks with the cut above.
                float rate = SingletonMonoBehaviour<BattleManager>.instance.globalArtifactData.m_criticalDisableCostMpDownRatio;
                costMp -= defaultCostMp * (rate / BattleCommon.SETSUNA_STOCK_POINT);
            }

            // クールタイムを無視して発動（残りクールタイムに応じてコストが上がる）
            if (userCharaStatus != null && SingletonMonoBehaviour<BattleManager>.instance.IsEnableArtifactFlag(EventValue.BATTLE_IGNORE_COOL_TIME))
            {
                // The BattleCharacter is found by matching its charaStatus reference. A status not
                // present in battleCharaList skips the surcharge.
                int charaIndex = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.charaStatus == userCharaStatus);
                if (charaIndex >= 0)
                {
                    BattleCharacter battleChara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[charaIndex];

                    int remain = battleChara.battlePoint.GetRemainCoolTurn(skillId);
                    // Forcing the base cool turn to at least 1 keeps the division below from
                    // dividing by zero for skills with no cool turn.
                    int baseReMain = skillData.m_coolTurn;
                    if (baseReMain <= 0)
                    {
                        baseReMain = 1;
                    }

                    if (remain > 0)
                    {
                        float rate = SingletonMonoBehaviour<BattleManager>.instance.globalArtifactData.m_ignoreCoolTurnCostMpUpRatio;
                        // Capping remain at the base cool turn keeps the surcharge factor at most
                        // 1 + rate.
                        if (remain > baseReMain)
                        {
                            remain = baseReMain;
                        }

                        // This assignment replaces costMp entirely, dropping the status modifier
                        // and both reductions above. With base 20, rate 1.5 and 2 of 4 turns
                        // remaining, the cost is 20 * (1 + 1.5 * 0.5) = 35. With no remaining cool
                        // turn, the earlier value stands.
                        costMp = defaultCostMp * (1 + rate * (remain / ((float)baseReMain)));
                    }
                }
            }

            // The cost is floored and clamped to 0..99999, so reductions beyond the base cost give
            // 0 rather than a negative cost.
            return Mathf.Clamp(Mathf.FloorToInt(costMp), 0, 99999);
        }

        /**
		 * 	技を発動できるか否か
		 */
		public static bool CheckSkillUsable(BattleCharacter userChara, string skillId, int costMp, bool checkCoolTurn = true, bool showReasonMessage = false)
        {
            // A null character or empty skill id fails without any message.
            if (userChara == null || skillId.IsNullOrEmpty())
            {
                return false;
            }

            // 戦線崩壊中は発動できない
            if (!userChara.isLive || userChara.isBreakaway)
            {
                return false;
            }

            // ATBP停止中や拘束中は発動できない
            if (userChara.isAtbpStop || userChara.isStopMotion)
            {
                // A message is shown only when showReasonMessage is set; the return value is the
                // same either way.
                if (showReasonMessage)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0304", 3);
                }
                return false;
            }


            // Attack skills skip the debuff checks below entirely, so only the stop states above
            // can block them at this point.
            if (!BattleCommon.IsAttackSkillId(skillId))
            {
                // skillData is looked up only for non-attack skills and passed to every category
                // test in the condition.
                MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(skillId);

                // スキルを使用できないデバフがついているか
                if (userChara.IsDebuffDisableAction(DebuffDisableAction.AllSkill) ||
                    (userChara.IsDebuffDisableAction(DebuffDisableAction.PhysicalSkill) && IsPhysicalDamageSkill(skillData)) ||
                    (userChara.IsDebuffDisableAction(DebuffDisableAction.MagicalSkill) && IsMagicalDamageSkill(skillData)) ||
                    (userChara.IsDebuffDisableAction(DebuffDisableAction.SpecialSkill) && IsSpecialDamageSkill(skillData)) ||
                    (userChara.IsDebuffDisableAction(DebuffDisableAction.HealSkill) && IsHealSkill(skillData)) ||
                    (userChara.IsDebuffDisableAction(DebuffDisableAction.BuffSkill) && IsAddBuffSkill(skillData)) ||
                    (userChara.IsDebuffDisableAction(DebuffDisableAction.DebuffSkill) && IsAddDebuffSkill(skillData)) ||
                    (userChara.IsDebuffDisableAction(DebuffDisableAction.Item) && IsTargetSkill(skillData, ExcelDefine.SkillSelectTarget.ItemToAll)) ||
                    (SingletonMonoBehaviour<BattleManager>.instance.battleItemList.IsNullOrEmpty() && IsTargetSkill(skillData, ExcelDefine.SkillSelectTarget.ItemToAll)))
                {
                    // Any single restriction blocks the skill. AllSkill blocks every non-attack
                    // skill, and each category debuff blocks its matching skill type. An
                    // item-targeting skill is blocked by the Item debuff or by an empty battle
                    // item list.
                    if (showReasonMessage)
                    {
                        SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0304", 3);
                    }
                    return false;
                }
            }

            // プレイヤーのみチェック
            if (userChara.isPlayer)
            {
                // クールタイムと、MPかENがなくなっていないかをチェック
                if (SingletonMonoBehaviour<BattleManager>.instance.IsEnableArtifactFlag(EventValue.BATTLE_IGNORE_COOL_TIME))
                {
                    // クールタイム終わってなくてもプレイヤーキャラはクールタイムを無視して常に発動できる
                }
                else if (checkCoolTurn && userChara.battlePoint.IsCoolTurn(skillId))
                {
                    if (showReasonMessage)
                    {
                        // The BTL0302 text is used as a format string, with the remaining cool
                        // turn as its argument.
                        string str = string.Format(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0302", false), userChara.battlePoint.GetRemainCoolTurn(skillId));
                        SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessage(str, 3);
                    }
                    return false;
                }

                // costMp comes from the caller. Machinery users compare it with nowEnergy and
                // others with nowMagicPoint. Enemies skip both the cool turn and cost checks and
                // need only the earlier state and debuff checks.
                if (userChara.isMachinery)
                {
                    if (userChara.charaStatus.nowEnergy < costMp)
                    {
                        if (showReasonMessage)
                        {
                            SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0301", 3);
                        }
                        return false;
                    }
                }
                else
                {
                    if (userChara.charaStatus.nowMagicPoint < costMp)
                    {
                        if (showReasonMessage)
                        {
                            SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0300", 3);
                        }
                        return false;
                    }
                }
            }

            return true;
        }

        /**
		 * 	リンクスキルを発動できるか
		 */
        public static bool CheckLinkSkillUsable(BattleCharacter userChara, List<BattleCharacter> linkSkillMember, string skillId)
        {
            // A null or empty member list fails immediately, so a link skill always needs at least
            // one partner.
            if (userChara == null || linkSkillMember.IsNullOrEmpty())
            {
                return false;
            }
            // 連携可能キャラかチェック
            if (!userChara.isEnableLinkSkill)
            {
                return false;
            }

            // Every partner must be non-null and link-enabled; one failing partner rejects the
            // whole link.
            for (int i = 0; i < linkSkillMember.Count; i++)
            {
                if (linkSkillMember[i] == null || !linkSkillMember[i].isEnableLinkSkill)
                {
                    return false;
                }
            }

            // プレイヤーは固有連携スキルの発動条件も見る
            if (userChara.isPlayer && !CheckOriginalLinkSkillUsable(userChara, skillId))
            {
                // Only player users must also pass the original link-skill data check; enemies
                // stop at the member checks.
                return false;
            }

            return true;
        }

        /**
		 * 	フィールドで回復orデバフ回復スキルを使用する
		 */
        public static bool UseHealOrRemoveDebuffSkillAtField(MstSkillData.Param skillData, PlayerParameter userStatusParam, List<PlayerParameter> targetStatusParamList, List<MstSublimationData.Param> sublimationParamList)
        {
            // With no targets, the method returns false and changes nothing.
            if (targetStatusParamList.IsNullOrEmpty())
            {
                return false;
            }

            List<MstBattleCollisionData.ValueParam> valueParamList = GetSkillCollisionValueParamList(skillData);
            if (!valueParamList.IsNullOrEmpty())
            {
                // RemoveAll runs on the list that GetSkillCollisionValueParamList returned and
                // leaves only heal and debuff-removal params. A skill with neither returns false.
                valueParamList.RemoveAll(x => !x.IsHealTypeCollision() && !x.IsRemoveDebuffParam());
            }
            if (valueParamList.IsNullOrEmpty())
            {
                return false;
            }

            // check becomes true only when at least one target actually changed, and it gates the
            // cost deduction at the end.
            bool check = false;

            for (int i = 0; i < valueParamList.Count; i++)
            {
                MstBattleCollisionData.ValueParam valueParam = valueParamList[i];

                // 回復スキル
                if (valueParam.IsHealTypeCollision())
                {
                    for (int k = 0; k < targetStatusParamList.Count; k++)
                    {
                        PlayerParameter targetStatusParam = targetStatusParamList[k];

                        // Heal amounts come from GetHealValue with the two battle-character
                        // arguments null and the field PlayerParameter pair supplied. Each result
                        // is rounded up. All three are computed for every target, even when the
                        // param heals only one resource.
                        int hpValue = Mathf.CeilToInt((float)GetHealValue(null, null, userStatusParam, targetStatusParam, valueParam, BattleCollisionValueHeal.Hp));
                        int mpValue = Mathf.CeilToInt((float)GetHealValue(null, null, userStatusParam, targetStatusParam, valueParam, BattleCollisionValueHeal.Mp));
                        int enValue = Mathf.CeilToInt((float)GetHealValue(null, null, userStatusParam, targetStatusParam, valueParam, BattleCollisionValueHeal.En));

                        // HP and MP are raised only for targets currently below their maximum. The
                        // addition happens only after that test, so a single target at 95 of 100
                        // receiving 20 is given the full 20.
                        if (valueParam.IsHealTypeHp() && targetStatusParam.nowHitPoint < targetStatusParam.maxHitPoint)
                        {
                            targetStatusParam.nowHitPoint += hpValue;
                            check = true;
                        }
                        if (valueParam.IsHealTypeMp() && targetStatusParam.nowMagicPoint < targetStatusParam.maxMagicPoint)
                        {
                            targetStatusParam.nowMagicPoint += mpValue;
                            check = true;
                        }
                        // Machinery energy is one GameManager value rather than a target field.
                        // Inside the target loop it is therefore raised once per target, for as
                        // long as it stays below GetMachineryEnergyMax.
                        if (valueParam.IsHealTypeEn() && SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery())
                        {
                            int currentEn = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy();
                            if (currentEn < SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergyMax())
                            {
                                SingletonMonoBehaviour<GameManager>.instance.SetMachineryEnergy(currentEn + enValue);
                                check = true;
                            }
                        }
                    }
                }

                // デバフ回復スキル
                else if (valueParam.IsRemoveDebuffParam())
                {
                    for (int k = 0; k < targetStatusParamList.Count; k++)
                    {
                        PlayerParameter targetStatusParam = targetStatusParamList[k];

                        // The first value entry names the debuff. The string form of
                        // BattleCollisionValueRemove.All clears every debuff; any other string is
                        // treated as one debuff id.
                        string mParam = valueParam.m_valueParam[0];
                        if (mParam == BattleCollisionValueRemove.All.ToString())
                        {
                            if (targetStatusParam.IsAnyDebuff())
                            {
                                targetStatusParam.RemoveAllDebuff(false, false);
                                check = true;
                            }
                        }
                        else
                        {
                            if (targetStatusParam.IsDebuff(mParam))
                            {
                                targetStatusParam.RemoveDebuff(mParam);
                                check = true;
                            }
                        }
                    }
                }
            }

            // The cost is computed with a null status, so status modifiers and the
            // ignore-cool-turn surcharge do not apply. It is charged once per use, not per target
            // or param, and only if something changed.
            int costMp = GetSkillCostMp(skillData.m_id, null);
            if (check && costMp > 0)
            {
                // Machinery users pay from the shared GameManager energy; others pay from their
                // own nowMagicPoint.
                if (userStatusParam.isMachinery)
                {
                    int currentEn = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy();
                    SingletonMonoBehaviour<GameManager>.instance.SetMachineryEnergy(currentEn - costMp);
                }
                else
                {
                    userStatusParam.nowMagicPoint -= costMp;
                }
            }

            return check;
        }

        /**
		 * 	固有スキル習得名を取得
		 */
		public static string GetOriginalCommandSkillName(string id)
        {
            // A saved name from SaveDataManager wins. The master-data unique text name is the
            // fallback when none is saved.
            string name = SingletonMonoBehaviour<SaveDataManager>.instance.GetOriginalCommandName(id);
            if (name.IsNullOrEmpty())
            {
                name = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(id);
            }

            return name;
        }

        /**
		 * 	固有連携スキルを発動できるか
		 */
		public static bool CheckOriginalLinkSkillUsable(BattleCharacter userChara, string linkSkillId, bool showReasonMessage = false)
        {
            // Enemies never pass; original link skills are player-only.
            if (userChara == null || userChara.isEnemy)
            {
                return false;
            }

            // 連携可能キャラかチェック
            if (!userChara.isEnableLinkSkill)
            {
                return false;
            }

            // m_memberId holds either one of the LINK_SKILL_MEMBER_* constants, which set a
            // required head count, or a character id, which names one partner.
            MstOriginalCommand0101Data.Param linkSkillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0101Data(linkSkillId);

            // Candidates come only from battleCharaListPlayer.
            List<BattleCharacter> battleCharacterPartyList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer;

            // 人数指定か
            if (linkSkillData.m_memberId == LINK_SKILL_MEMBER_TWO || linkSkillData.m_memberId == LINK_SKILL_MEMBER_THREE || linkSkillData.m_memberId == LINK_SKILL_MEMBER_ALL)
            {
                // 指定人数以上いないと発動できない
                int maxMember = 4;
                // maxMember becomes the required count: 2 or 3 for the matching constants, and the
                // initial 4 for LINK_SKILL_MEMBER_ALL.
                if (linkSkillData.m_memberId == LINK_SKILL_MEMBER_TWO)
                {
                    maxMember = 2;
                }
                else if (linkSkillData.m_memberId == LINK_SKILL_MEMBER_THREE)
                {
                    maxMember = 3;
                }

                // The party must first have at least that many characters, and then at least that
                // many of them must be link-enabled. For LINK_SKILL_MEMBER_THREE, a party of 4
                // with 2 link-enabled members passes the size test and fails the count.
                if (battleCharacterPartyList.Count < maxMember)
                {
                    if (showReasonMessage)
                    {
                        SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0311", 3);
                    }
                    return false;
                }

                // 対象のキャラがいるかのチェック
                int memberNum = 0;
                for (int i = 0; i < battleCharacterPartyList.Count; i++)
                {
                    if (battleCharacterPartyList[i].isEnableLinkSkill)
                    {
                        memberNum++;
                    }
                }

                if (memberNum < maxMember)
                {
                    if (showReasonMessage)
                    {
                        SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0311", 3);
                    }
                    return false;
                }


            }
            else
            {
                // 対象のキャラがいるかのチェック
                int findIndex = battleCharacterPartyList.FindIndex(x => x.charaStatus.characterId == linkSkillData.m_memberId);
                // In the named-partner case, the character is matched on characterId and must be
                // present and link-enabled. Every failure in this method that shows a message uses
                // BTL0311.
                if (findIndex < 0)
                {
                    if (showReasonMessage)
                    {
                        SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0311", 3);
                    }
                    return false;
                }

                if (!battleCharacterPartyList[findIndex].isEnableLinkSkill)
                {
                    if (showReasonMessage)
                    {
                        SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0311", 3);
                    }
                    return false;
                }
            }

            return true;
        }

        /**
		* 	強化スキルの転写元の名称を取得
		*/
        public static string GetOriginalEnchantSourceSkillNameFromEnchantSkillId(BattleCharacter userChara, string enchantSkillId)
        {
            // A miss at any step, from enchant data to source skill id to the user's spritnite,
            // gives null.
            MstOriginalCommand0401Data.Param enchantData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0401Data(enchantSkillId);
            if (enchantData == null)
            {
                return null;
            }

            // The source skill id is resolved against this user's own status, so the name comes
            // from that character's spritnite.
            BattleSpritniteParameter spritniteParam = userChara.charaStatus.GetSpritniteFromSkillId(enchantData.m_sourceSkillId);
            if (spritniteParam == null)
            {
                return null;
            }

            return spritniteParam.baseSkillName;
        }

		/**
		 * 	オリジナルコマンド発動できるか否か
		 */
		public static bool CheckOriginalCommandUsable(BattleCharacter battleChara, bool showReasonMessage = false)
        {
            // Enemies never pass; original commands are player-only.
            if (battleChara.isEnemy)
            {
                return false;
            }
            // The cool turn is tracked under the original command value itself, the same key used
            // for the remaining-turn message.
            if (battleChara.battlePoint.IsCoolTurn(battleChara.charaStatus.originalCommand))
            {
                if (showReasonMessage)
                {
                    string str = string.Format(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0302", false), battleChara.battlePoint.GetRemainCoolTurn(battleChara.charaStatus.originalCommand));
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessage(str, 3);
                }
                return false;
            }
            if (battleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.OriginalCommand))
            {
                if (showReasonMessage)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0309", 3);
                }
                return false;
            }

            // check stays false for any command value the switch does not handle, which leads to
            // the BTL0308 message.
            bool check = false;

            switch (battleChara.charaStatus.originalCommand)
            {
                case OriginalCommand.Original01:
                    // Window-based commands count as usable only when the matching UI window's
                    // unlocked skill list is non-empty, so these cases read UI state held by
                    // UiManager.
                    check = !SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.originalCommandWindow.originalCommand01Window.unlocked01SkillList.IsNullOrEmpty();
                    break;

                case OriginalCommand.Original02:
                    check = !SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.originalCommandWindow.originalCommand02Window.unlocked02SkillList.IsNullOrEmpty();
                    break;

                case OriginalCommand.Original03:
                    check = true;
                    // Original03 is refused without any message while the PowerUp buff is active.
                    // After that it needs nowEnergy of at least originalCommandCostEnergy.
                    if (battleChara.IsBuffType(ExcelDefine.Buff.PowerUp))
                    {
                        return false;
                    }
                    if (battleChara.charaStatus.nowEnergy < battleChara.charaStatus.originalCommandCostEnergy)
                    {
                        if (showReasonMessage)
                        {
                            SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0301", 3);
                        }
                        return false;
                    }
                    break;

                case OriginalCommand.Original04:
                    check = !SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.originalCommandWindow.originalCommand04Window.unlocked04SkillList.IsNullOrEmpty();
                    break;

                case OriginalCommand.Original05:
                    // Original05 and Original08 need a usable spritnite and pass false with a cost
                    // cut ratio. That ratio is the ORIGINAL_05_COST_CUT_RATIO constant here and
                    // the master-data m_skillEnergyCutRatio for Original08.
                    check = battleChara.charaStatus.isExistsUsableSpritnite(false, ORIGINAL_05_COST_CUT_RATIO);
                    break;

                case OriginalCommand.Original06:
                    check = !SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.originalCommandWindow.originalCommand06Window.unlocked06SkillList.IsNullOrEmpty();
                    break;

                case OriginalCommand.Original07:
                    check = !SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.originalCommandWindow.originalCommand07Window.unlocked07SkillList.IsNullOrEmpty();
                    break;

                case OriginalCommand.Original08:
                    check = battleChara.charaStatus.isExistsUsableSpritnite(false, SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0802Data().m_skillEnergyCutRatio);
                    break;
            }

            if (!check)
            {
                if (showReasonMessage)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0308", 3);
                }
                return false;
            }

            return true;
        }

        /**
		 * 	喰った敵の星の数を取得
		 */
		public static int GetEatStarNum(BattleCharacter hitChara, ExcelDefine.EatType eatType)
        {
            // EatType.None means nothing was eaten and yields 0 stars.
            if (eatType == ExcelDefine.EatType.None)
            {
                return 0;
            }

            // Stars count only after save data records this enemy as eaten with this eat type.
            bool isEat = SingletonMonoBehaviour<SaveDataManager>.instance.IsEnemyEat(hitChara.charaStatus.characterId, (int)eatType);
            if (!isEat)
            {
                return 0;
            }

            MstOriginalCommand0602Data.Param eatData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0602Data(hitChara.charaStatus.category);
            // The eat type's integer value is a 1-based index into m_eatStar, and the length check
            // keeps index (int)eatType - 1 in range. If Eat3 has value 3, m_eatStar needs at least
            // 3 entries and element 2 is returned.
            if (eatData == null || eatData.m_eatStar.IsNullOrEmpty() || eatData.m_eatStar.Length < (int)eatType)
            {
                return 0;
            }

            return eatData.m_eatStar[(int)eatType - 1];
        }

        /**
		 * 	喰う効果を適応
		 */
		public static void ApplyEat(BattleCharacter userChara, BattleCharacter hitChara, ExcelDefine.EatType eatType)
        {
            // With EatType.None, nothing is recorded and no effect applies.
            if (eatType == EatType.None)
            {
                return;
            }

            // 喰った相手を記録
            SingletonMonoBehaviour<SaveDataManager>.instance.SetEnemyEat(hitChara.charaStatus.characterId, (int)eatType);


            // 種類ごとに何食ったかの効果処理
            MstOriginalCommand0602Data.Param eatData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0602Data(hitChara.charaStatus.category);
            // The enemy is recorded before this lookup, so it is saved as eaten even when its
            // category has no usable m_eatParam entry. Indexing is 1-based, as in GetEatStarNum.
            if (eatData == null || eatData.m_eatParam.IsNullOrEmpty() || eatData.m_eatParam.Length < (int)eatType)
            {
                return;
            }

            string param = eatData.m_eatParam[(int)eatType - 1];

            // The string param is read differently per type: a buff id for the buff types, and a
            // ratio, float or int for the others. Types not listed apply nothing beyond the
            // record.
            switch (eatType)
            {
                case EatType.Eat1:
                case EatType.Eat3:
                case EatType.Eat5:
                case EatType.Eat6:
                case EatType.Eat7:
                case EatType.Eat9:
                    userChara.AddBuff(param);
                    break;
                case EatType.Eat2:
                    // Eat2 heals HP in proportion to turnGiveDamage, scaled by SETSUNA_STOCK_POINT
                    // and rounded up. If the scaled ratio is 0.2 and the turn's damage is 300, 60
                    // HP is restored.
                    userChara.HealHitPoint(Mathf.CeilToInt(userChara.battlePoint.turnGiveDamage * (param.ToFloat() / SETSUNA_STOCK_POINT)), true);
                    break;
                case EatType.Eat4:
                    userChara.HealSetsunaPoint(param.ToFloat(), true);
                    break;
                case EatType.Eat8:
                    userChara.HealCoolTurn(param.ToInt(), true);
                    break;
                case EatType.Eat10:
                    userChara.HealEnergy(param.ToInt(), true);
                    break;
            }
        }

        /**
		 * 	バトルアイテムリストを取得
		 */
        public static List<Item> GetBattleItemList()
        {
            // Only consumption items are considered.
            List<Item> consumptionItemList = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Consumption);
            if (!consumptionItemList.IsNullOrEmpty())
            {
                List<Item> itemList = null;
                for (int i = 0; i < consumptionItemList.Count; i++)
                {
                    // 持ってない
                    if (consumptionItemList[i].possessionNumber <= 0)
                    {
                        continue;
                    }

                    // An item qualifies only when it has consumption data with a skill id and that
                    // skill exists and reports IsUsableBattleSkill.
                    MstItemConsumptionData.Param itemData = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemConsumptionData(consumptionItemList[i].itemId);
                    if (itemData != null && !itemData.m_skillId.IsNullOrEmpty())
                    {
                        MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(itemData.m_skillId);
                        if (skillData != null && skillData.IsUsableBattleSkill())
                        {
                            // itemList starts null and is replaced by SafeAdd's return value each
                            // time. With no qualifying item, the method returns null rather than
                            // an empty list.
                            itemList = itemList.SafeAdd(consumptionItemList[i], 64);
                        }
                    }
                }
                return itemList;
            }
            return null;
        }

        /**
		 * 	アイテム技情報を取得
		 */
        public static MstSkillData.Param GetItemSkillData(string itemId)
        {
            // The item id is chained to consumption data and then to skill data. The result is
            // null when the id is empty or any step is missing.
            if (!itemId.IsNullOrEmpty())
            {
                MstItemConsumptionData.Param itemData = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemConsumptionData(itemId);
                if (itemData != null && !itemData.m_skillId.IsNullOrEmpty())
                {
                    return SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(itemData.m_skillId);
                }
            }

            return null;
        }

        /**
		 * 	アイテムの技IDを取得
		 */
        public static string GetItemSkillId(string itemId)
        {
            // The id is taken from the skill data found through the item, or null when there is
            // none.
            MstSkillData.Param skill = BattleCommon.GetItemSkillData(itemId);
            if (skill != null)
            {
                return skill.m_id;
            }

            return null;
        }

        /**
		 * 	アイテム技が使用可能か
		 */
        public static bool CheckItemUsable(BattleCharacter userChara, string itemId, bool isItemToAll, bool showReasonMessage = false)
        {
            // Enemies never use items, and unknown item ids are rejected before any state checks.
            if (userChara == null || userChara.isEnemy)
            {
                return false;
            }

            Item item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(itemId);
            if (item == null)
            {
                return false;
            }

            if (!userChara.isLiveAndNotBreakaway)
            {
                return false;
            }


            // Stop states and the Item debuff share the BTL0306 message; an empty stock uses
            // BTL0307.
            if (userChara.isAtbpStop || userChara.isStopMotion || userChara.IsDebuffDisableAction(DebuffDisableAction.Item))
            {
                if (showReasonMessage)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0306", 3);
                }
                return false;
            }

            if (item.possessionNumber <= 0)
            {
                if (showReasonMessage)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0307", 3);
                }
                return false;
            }

            // 選択式じゃない場合は処理しない
            if (isItemToAll)
            {
                // 全体攻撃は禁止
                MstSkillData.Param skillData = GetItemSkillData(item.itemId);
                // With isItemToAll set, an item whose skill has no master data still passes. Only
                // skills found to target all or to heal EN are refused, again with BTL0306.
                if (skillData != null)
                {
                    if (skillData.IsAnyAllTargetSkill())
                    {
                        if (showReasonMessage)
                        {
                            SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0306", 3);
                        }
                        return false;
                    }

                    // EN回復は禁止
                    if (skillData.IsHealEnSkill())
                    {
                        if (showReasonMessage)
                        {
                            SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0306", 3);
                        }
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
