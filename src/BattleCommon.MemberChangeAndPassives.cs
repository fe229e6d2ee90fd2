using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{
    /// <summary>
    /// <para>バトル共通のロジックをまとめたクラスです。</para>
    /// </summary>
    public static partial class BattleCommon
    {
        /// <summary>
        /// <para>メンバーチェンジが可能か</para>
        /// </summary>
        /// <param name="userChara">チェンジを行うキャラクター</param>
        /// <param name="changeCharaId">交代先のキャラクターID</param>
        /// <param name="showReasonMessage">不可の理由を表示するか</param>
        /// <returns>メンバーチェンジが可能か</returns>
        public static bool CheckMemberChangeUsable(BattleCharacter userChara, string changeCharaId = null, bool showReasonMessage = false)
        {
            if (!userChara.isLiveAndNotBreakaway) return false;
            if (userChara.charaStatus.isFixedPartyMember) return false;

            List<PlayerParameter> subPlayerParamList = SingletonMonoBehaviour<BattleManager>.instance.subPlayerParamList;
            if (subPlayerParamList.IsNullOrEmpty()) return false;

            // 行動不能系のデバフでパーティチェンジができない
            if (userChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.PtChange))
            {
                if (showReasonMessage) SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0314", 3);
                return false;
            }

            // 交代先がサブメンバーにいるか
            if (!changeCharaId.IsNullOrEmpty())
            {
                int changeIndex = -1;
                for (int i = 0; i < subPlayerParamList.Count; i++)
                {
                    if (subPlayerParamList[i].characterId == changeCharaId)
                    {
                        changeIndex = i;
                        break;
                    }
                }

                if (changeIndex < 0)
                {
                    if (showReasonMessage) SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0314", 3);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// <para>機械化の切り替えが可能か</para>
        /// </summary>
        /// <param name="userChara">切り替えを行うキャラクター</param>
        /// <param name="showReasonMessage">不可の理由を表示するか</param>
        /// <returns>機械化の切り替えが可能か</returns>
        public static bool CheckMachineryChangeUsable(BattleCharacter userChara, bool showReasonMessage = false)
        {
            if (!SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinerySwitch()) return false;
            if (!userChara.charaStatus.isHaveMachinery) return false;
            if (userChara.isBreakaway || userChara.isSelfBreakaway) return false;
            if (!userChara.isMachinery && !userChara.isLive) return false;

            // 行動不能系のデバフで機械化できない
            if (!userChara.isMachinery && userChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.Machinery))
            {
                if (showReasonMessage) SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0313", 3);
                return false;
            }

            if (userChara.IsDebuffType(ExcelDefine.Debuff.ChangeChicken))
            {
                if (showReasonMessage) SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0313", 3);
                return false;
            }

            // 機械化エネルギーが残っていない
            if (SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy() <= 0)
            {
                if (showReasonMessage) SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0313", 3);
                return false;
            }

            return true;
        }

        /// <summary>
		/// 最大値に対するダメージの割合からダメージリアクションの種類を判定する関数
		/// </summary>
		/// <param name="damageVal">ダメージ量</param>
		/// <param name="maxVal">最大値</param>
        public static DamageReactionType GetDamageReactionType(int damageVal, int maxVal)
        {
            int settsunaDamageRatio = Mathf.FloorToInt((maxVal <= 0 ? 0.0f : (float)Mathf.Clamp(damageVal, 0, maxVal) / (float)maxVal) * SETSUNA_STOCK_POINT);

            if (settsunaDamageRatio <= SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_noReactionDamageRatio) return DamageReactionType.None;
            if (settsunaDamageRatio >= SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_overReactionDamageRatio) return DamageReactionType.Over;
            return DamageReactionType.Normal;
        }

        /// <summary>
        /// <para>召喚IDの取得</para>
        /// </summary>
        /// <param name="encountEnemyList">エンカウント敵のリスト</param>
        /// <returns>召喚IDのリスト</returns>
        public static List<string> GetSummonOrCostumeEnemyIdList(List<FieldCharacter> encountEnemyList)
        {
            List<string> summonEnemyIdList = null;
            for (int i = 0; i < encountEnemyList.Count; i++)
            {
                var enemyParam = encountEnemyList[i].GetParameter<EnemyParameter>();
                if (enemyParam == null) continue;

                var aiDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyAiData(enemyParam.characterId);
                if (aiDataList.IsNullOrEmpty()) continue;

                for (int k = 0; k < aiDataList.Count; k++)
                {
                    var battleSequenceId = GetSkillSequenceId(aiDataList[k].m_skillId, false);
                    if (battleSequenceId.IsNullOrEmpty()) continue;

                    var battleSequence = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleSequenceData(battleSequenceId);
                    if (battleSequence == null) continue;

                    summonEnemyIdList = summonEnemyIdList.SafeAddRange(battleSequence.GetSummonOrCostumeEnemyIdList(), 64);
                }
            }

            return summonEnemyIdList;
        }

        /// <summary>
        /// <para>サブメンバの経験値取得量算出</para>
        /// </summary>
        /// <param name="originalExp">総取得経験値</param>
        /// <param name="subMemberExpRatio">サブ経験値の比率</param>
        /// <returns>サブパーティの経験値</returns>
        public static int GetSubMemberExp(int originalExp, int subMemberExpRatio)
        {
            int exp = Mathf.CeilToInt(originalExp * (subMemberExpRatio / SETSUNA_STOCK_POINT));
            return exp;
        }

        /// <summary>
        /// <para>パッシブに共通する条件のチェック</para>
        /// </summary>
        /// <param name="termsTarget">対象の種類</param>
        /// <param name="passiveTerms">パッシブの発動条件</param>
        /// <param name="termsParams">実行するとき条件の値</param>
        public static bool CheckPassiveTermsParty(ExcelDefine.PassiveTarget termsTarget, ExcelDefine.PassiveTerms passiveTerms, string[] termsParams)
        {
            bool ret = false;
            switch (passiveTerms)
            {
                case ExcelDefine.PassiveTerms.RangeHp: // HPが指定範囲内
                    {
                        int hpRatio = 0;
                        if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll) hpRatio = SingletonMonoBehaviour<BattleManager>.instance.playerPartyHpRatio;
                        else if (termsTarget == ExcelDefine.PassiveTarget.EnemyAll) hpRatio = SingletonMonoBehaviour<BattleManager>.instance.enemyPartyHpRatio;
                        else if (termsTarget == ExcelDefine.PassiveTarget.All) hpRatio = SingletonMonoBehaviour<BattleManager>.instance.allHpRatio;
                        ret = termsParams[1].ToFloat() <= (float)hpRatio && (float)hpRatio <= termsParams[0].ToFloat();
                    }
                    break;
                case ExcelDefine.PassiveTerms.RangeMp: // MPが指定範囲内
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll)
                    {
                        int mpRatio = SingletonMonoBehaviour<BattleManager>.instance.playerPartyMpRatio;
                        ret = termsParams[1].ToFloat() <= (float)mpRatio && (float)mpRatio <= termsParams[0].ToFloat();
                    }

                    break;
                case ExcelDefine.PassiveTerms.RangeSp: // SPが指定範囲内
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll)
                    {
                        int spRatio = SingletonMonoBehaviour<BattleManager>.instance.playerPartySpRatio;
                        ret = termsParams[1].ToFloat() <= (float)spRatio && (float)spRatio <= termsParams[0].ToFloat();
                    }
                    break;
                case ExcelDefine.PassiveTerms.MachineryOnOff: // 機械化のオンオフ
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll)
                    {
                        bool checkMachinery = termsParams[0].ToBool();
                        ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isPlayer && x.isLiveAndNotBreakaway && x.isMachinery != checkMachinery) < 0;
                        if (checkMachinery && SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy() <= 0) ret = false;
                    }
                    break;
                case ExcelDefine.PassiveTerms.IsDebuff: // デバフ状態か
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isPlayer && !x.charaStatus.IsAnyDebuff()) < 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.EnemyAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isEnemy && !x.charaStatus.IsAnyDebuff()) < 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.All) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => !x.charaStatus.IsAnyDebuff()) < 0;
                    break;
                case ExcelDefine.PassiveTerms.NotMove: // 移動しなかった
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll) ret = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerNotMove;
                    break;
                case ExcelDefine.PassiveTerms.Avoid: // 回避をした
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isPlayer && x.battlePoint.isTurnAvoid) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.EnemyAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isEnemy && x.battlePoint.isTurnAvoid) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.All) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.battlePoint.isTurnAvoid) >= 0;
                    break;
                case ExcelDefine.PassiveTerms.Critical: // クリティカルが発生した
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isPlayer && x.battlePoint.isTurnCriticalAttack) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.EnemyAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isEnemy && x.battlePoint.isTurnCriticalAttack) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.All) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.battlePoint.isTurnCriticalAttack) >= 0;
                    break;
                case ExcelDefine.PassiveTerms.OriginalCommand: // オリジナルコマンドを行った
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll) ret = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerPlayedOriginalCommand;
                    break;
                case ExcelDefine.PassiveTerms.WeakElement: // 弱点をついた
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isPlayer && x.battlePoint.isTurnWeakAttack) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.EnemyAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isEnemy && x.battlePoint.isTurnWeakAttack) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.All) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.battlePoint.isTurnWeakAttack) >= 0;
                    break;
                case ExcelDefine.PassiveTerms.ResistElement: // 耐性を受けた
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isPlayer && x.battlePoint.isTurnResistAttack) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.EnemyAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isEnemy && x.battlePoint.isTurnResistAttack) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.All) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.battlePoint.isTurnResistAttack) >= 0;
                    break;
                case ExcelDefine.PassiveTerms.ExtraHeal: // 追加回復があった
                    if (termsTarget == ExcelDefine.PassiveTarget.PlayerAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isPlayer && x.battlePoint.isTurnExtraHeal) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.EnemyAll) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isEnemy && x.battlePoint.isTurnExtraHeal) >= 0;
                    else if (termsTarget == ExcelDefine.PassiveTarget.All) ret = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.battlePoint.isTurnExtraHeal) >= 0;
                    break;
                case ExcelDefine.PassiveTerms.NormalAttack: // 通常攻撃を行った
                case ExcelDefine.PassiveTerms.CounterSpritnite: // カウンタースピリットをした
                case ExcelDefine.PassiveTerms.SetsunaSystem: // セツナシステムが発動した
                case ExcelDefine.PassiveTerms.Disillusion: 　　// 幻惑を行った
                    ret = false;
                    break;
                default:
                    ret = true;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// <para>パッシブに共通する条件のチェック（個別）</para>
        /// </summary>
        /// <param name="actionChara">現在行動キャラクター</param>
        /// <param name="checkChara">チェックするキャラクター</param>
        /// <param name="termsTarget">対象の種類</param>
        /// <param name="passiveTerms">パッシブの発動条件</param>
        /// <param name="termsParams">実行するとき条件の値</param>
        public static bool CheckPassiveTermsParsonal(BattleCharacter actionChara, BattleCharacter checkChara, ExcelDefine.PassiveTarget termsTarget, ExcelDefine.PassiveTerms passiveTerms, string[] termsParams, bool checkRemove)
        {
            // 個人の場合は、プレイヤーかエネミーの情報が違えばチェック失敗
            if ((termsTarget == ExcelDefine.PassiveTarget.PlayerOne && !checkChara.isPlayer) || (termsTarget == ExcelDefine.PassiveTarget.EnemyOne && !checkChara.isEnemy)) return false;

            bool ret = false;
            switch (passiveTerms)
            {
                case ExcelDefine.PassiveTerms.RangeHp: // HPが指定範囲内
                    {
                        int hpRatio = checkChara.charaStatus.nowHitPointRatio;
                        ret = termsParams[1].ToFloat() <= (float)hpRatio && (float)hpRatio <= termsParams[0].ToFloat();
                    }
                    break;
                case ExcelDefine.PassiveTerms.RangeMp: // MPが指定範囲内
                    if (checkChara.isPlayer)
                    {
                        int mpRatio = checkChara.charaStatus.nowMagicPointRatio;
                        ret = termsParams[1].ToFloat() <= (float)mpRatio && (float)mpRatio <= termsParams[0].ToFloat();
                    }

                    break;
                case ExcelDefine.PassiveTerms.RangeSp: // SPが指定範囲内
                    if (checkChara.isPlayer)
                    {
                        int spRatio = checkChara.battlePoint.setsunaPointRatio;
                        ret = termsParams[1].ToFloat() <= (float)spRatio && (float)spRatio <= termsParams[0].ToFloat();
                    }
                    break;
                case ExcelDefine.PassiveTerms.MachineryOnOff: // 機械化のオンオフ
                    if (checkChara.isPlayer)
                    {
                        bool checkMachinery = termsParams[0].ToBool();
                        ret = checkChara.isLiveAndNotBreakaway && checkChara.isMachinery == checkMachinery;
                        if (checkMachinery && checkChara.charaStatus.nowEnergy <= 0) ret = false;
                    }
                    break;
                case ExcelDefine.PassiveTerms.IsDebuff: // デバフ状態か
                    ret = checkChara.charaStatus.IsAnyDebuff();
                    break;
                case ExcelDefine.PassiveTerms.NotMove: // 移動しなかった
                    if (checkRemove) ret = actionChara != checkChara || SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerNotMove;
                    else ret = actionChara == checkChara && SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerNotMove;
                    break;
                case ExcelDefine.PassiveTerms.Avoid: // 回避をした
                    if (checkRemove) ret = actionChara != checkChara || checkChara.battlePoint.isTurnAvoid;
                    else ret = checkChara.battlePoint.isTurnAvoid;
                    break;
                case ExcelDefine.PassiveTerms.Critical: // クリティカルが発生した
                    if (checkRemove) ret = actionChara != checkChara || checkChara.battlePoint.isTurnCriticalAttack;
                    else ret = checkChara.battlePoint.isTurnCriticalAttack;
                    break;
                case ExcelDefine.PassiveTerms.OriginalCommand: // オリジナルコマンドを行った
                    if (checkRemove) ret = true;
                    else ret = checkChara.battlePoint.isTurnPlayedOriginalCommand;
                    break;
                case ExcelDefine.PassiveTerms.WeakElement: // 弱点をついた
                    if (checkRemove) ret = actionChara != checkChara || checkChara.battlePoint.isTurnWeakAttack;
                    else ret = checkChara.battlePoint.isTurnWeakAttack;
                    break;
                case ExcelDefine.PassiveTerms.ResistElement: // 耐性を受けた
                    if (checkRemove) ret = actionChara != checkChara || checkChara.battlePoint.isTurnResistAttack;
                    else ret = checkChara.battlePoint.isTurnResistAttack;
                    break;
                case ExcelDefine.PassiveTerms.ExtraHeal: // 追加回復があった
                    if (checkRemove) ret = actionChara != checkChara || checkChara.battlePoint.isTurnExtraHeal;
                    else ret = checkChara.battlePoint.isTurnExtraHeal;
                    break;
                case ExcelDefine.PassiveTerms.NormalAttack: // 通常攻撃を行った
                    if (checkRemove) ret = actionChara != checkChara || checkChara.battlePoint.isTurnNormalAttack;
                    else ret = checkChara.battlePoint.isTurnNormalAttack;
                    break;
                case ExcelDefine.PassiveTerms.CounterSpritnite: // カウンタースピリットをした
                    if (checkRemove) ret = actionChara != checkChara || checkChara.battlePoint.isTurnCounterSpritnite;
                    else ret = checkChara.battlePoint.isTurnCounterSpritnite;
                    break;
                case ExcelDefine.PassiveTerms.SetsunaSystem: // セツナシステムが発動した
                    if (checkRemove) ret = actionChara != checkChara || checkChara.battlePoint.isTurnSetsunaSystem;
                    else ret = checkChara.battlePoint.isTurnSetsunaSystem;
                    break;
                case ExcelDefine.PassiveTerms.Disillusion: // 幻惑を行った

                    // 解除の場合や自分の行動ではなかったら適用外
                    if (checkRemove)
                    {
                        ret = true;
                    }
                    else if (SingletonMonoBehaviour<BattleManager>.instance.globalPoint.battleTurn <= 0
                        || SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerMemberChangeAction
                        || SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerMachineryChangeAction
                        || actionChara != checkChara)
                    {
                        ret = false;
                    }
                    else
                    {
                        int disillusionPer = termsParams[0].ToInt();
                        ret = Common.RandomRange(1, DEFAULT_HIT_RATIO) <= disillusionPer;
                    }

                    break;
                default:
                    ret = true;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// <para>パッシブを適応可能なキャラリストを取得</para>
        /// </summary>
        /// <returns>パッシブを適応可能なキャラリスト</returns>
        public static List<BattleCharacter> GetPassiveAvailableCharaList(MstBattlePassiveData.Param passiveData, PassiveType passiveType, BattleCharacter availableChara, bool includeRemovePowerUpTurn = false)
        {
            // パッシブを付与するキャラを選定
            ExcelDefine.PassiveTarget availableTarget = (ExcelDefine.PassiveTarget)passiveData.m_availableTarget;
            List<BattleCharacter> charaList = null;
            switch (availableTarget)
            {
                case ExcelDefine.PassiveTarget.PlayerOne: // プレイヤー個人
                    if (availableChara != null && availableChara.isPlayer)
                    {
                        charaList = new List<BattleCharacter>();
                        charaList.Add(availableChara);
                    }
                    break;
                case ExcelDefine.PassiveTarget.EnemyOne: // エネミー個人
                    if (availableChara != null && availableChara.isEnemy)
                    {
                        charaList = new List<BattleCharacter>();
                        charaList.Add(availableChara);
                    }
                    break;
                case ExcelDefine.PassiveTarget.PlayerEnemyOne: // プレイヤー・エネミー個人
                    if (availableChara != null)
                    {
                        charaList = new List<BattleCharacter>();
                        charaList.Add(availableChara);
                    }
                    break;
                case ExcelDefine.PassiveTarget.PlayerAll: // プレイヤー全体
                    charaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer;
                    break;
                case ExcelDefine.PassiveTarget.EnemyAll: // エネミー全体
                    charaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy;
                    break;
                case ExcelDefine.PassiveTarget.All: // 全体
                    charaList = new List<BattleCharacter>(SingletonMonoBehaviour<BattleManager>.instance.battleCharaList);
                    break;
                case ExcelDefine.PassiveTarget.PartyAll: // パーティ全体
                    if (availableChara != null) charaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll(x => x.IsParty(availableChara));
                    break;
            }

            // キャラクター個人にかかるパッシブのチェックの場合は生存していないならパッシブを適応させない
            if (!charaList.IsNullOrEmpty())
            {
                if (passiveType == PassiveType.Floor)
                {
                    if (includeRemovePowerUpTurn) charaList.RemoveAll(x => x.IsBuffType(ExcelDefine.Buff.PowerUp) || x.battlePoint.isRemovedPowerUpTurn);
                    else charaList.RemoveAll(x => x.IsBuffType(ExcelDefine.Buff.PowerUp));
                }
                else if (passiveType == PassiveType.Original03)
                {
                    if (includeRemovePowerUpTurn) charaList.RemoveAll(x => !x.IsBuffType(ExcelDefine.Buff.PowerUp) && !x.battlePoint.isRemovedPowerUpTurn);
                    else charaList.RemoveAll(x => !x.IsBuffType(ExcelDefine.Buff.PowerUp));
                }

                charaList.RemoveAll(x => !x.isLiveAndNotBreakaway);
            }

            return charaList;
        }

        // ダメージ計算の内訳をログに出力する
        private static void ShowDamageLog(
            ExcelDefine.BattleCollisionValue colValueType,
            float damage, int userAttack, int targetDefence, float collisionPower, float resistRate, float elementRate, float criticalRate, float randomRate
            )
        {
#if ENABLE_GARVETO_DEBUG
            string colValueTypeName = SingletonMonoBehaviour<MasterDataManager>.instance.GetField(MasterFieldType.CM_BattleParameterType, "text_id", "text", colValueType.ToString());

            string msg = "colValueType [" + colValueType.ToString() + "=" + colValueTypeName + "]"
                + "\ndamage= " + damage.ToString() + "(heikin= " + ConvertToAverageDamage(damage).ToString() + ")"
                + "\nρ = " + collisionPower
                + "\nα = " + elementRate
                + "\nrD = " + randomRate
                + "\ncritical = " + criticalRate
                + "\nresist = " + resistRate
                + "\nA = " + userAttack
                + "\nDf = " + targetDefence;

            if (SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.DebugShowDamageLog)
            {
                SingletonMonoBehaviour<DebugMainManager>.instance.AddLog(msg);
            }
            else
            {
                Debug.Log(msg);
            }
#endif
        }
    }
}
