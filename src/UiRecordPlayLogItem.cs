/*
 * Fills one play log row: the row index is read as a UiRecordWindow.PlayLogItem value. Each case
 * takes its label and unit from static text ids in master data, and its value from a GameManager
 * or SaveDataManager counter. Most values are the counter's plain ToString; play time is divided
 * into whole units of 3600, and the field distance is formatted digit by digit with an optional
 * two-place fraction. The item box row turns a collected count into a truncated percentage and
 * shows the complete mark once the count reaches the total. All three texts are written at the
 * end, so any text a case does not set is shown empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiRecordPlayLogItem : UiInfiniteScrollItemBase
    {
        [SerializeField]
        private Text m_txtName;
        [SerializeField]
        private Text m_txtNum;
        [SerializeField]
        private Text m_txtUnit;
        [SerializeField]
        private Image m_imgComplete;

        protected override void Awake()
        {
            base.Awake();
        }

        // スクロールビューに表示されたときのイベントハンドラ
        public override void UpdateItem(int itemIndex)
        {
            // Negative indexes leave the row's texts as they were.
            if (itemIndex < 0)
            {
                return;
            }
            SetItemButton(itemIndex);
        }

        // Listのアイテム画像を表示
        private void SetItemButton(int itemIndex)
        {
            // Start empty. A case that sets no unit, such as experience or maximum damage, shows
            // an empty unit. An index matching no case blanks all three texts and hides the
            // complete mark.
            string name = string.Empty;
            string value = string.Empty;
            string unitName = string.Empty;
            var complete = false;

            // The row index is cast straight to PlayLogItem, so row order follows the numeric
            // values of the enum members.
            switch ((UiRecordWindow.PlayLogItem)itemIndex)
            {
                case UiRecordWindow.PlayLogItem.PlayTime:
                    { // プレイ時間
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1052");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.playTime;
                        // Keeps only whole multiples of 3600, truncated: 7300 gives 2 and 3599
                        // gives 0.
                        value1 = (int)(value1 / 3600);
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1045");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Distance:
                    { // 総移動距離
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1053");
                        string strFill = string.Empty;
                        // The integer part is shown with at most 8 digits.
                        int dispTotalLength = 8;
                        int tmpVal = 0;
                        // 移動記録積算値の表示
                        var moveDistance = (int)Common.ToRoundDownDouble(SingletonMonoBehaviour<GameManager>.instance.GetFieldMoveDistance());
                        // 一億を超えたら全部９表示にする
                        if (moveDistance >= 100000000)
                        {
                            for (int viewIdx = 0; viewIdx < dispTotalLength; viewIdx++)
                            {
                                strFill = strFill.Insert(0, "9");
                            }
                        }
                        else
                        {
                            // Builds the digits from the lowest up by inserting each remainder of
                            // 10 at the front: 1234 inserts 4, 3, 2, 1 to give "1234". The loop
                            // stops once the quotient reaches 0, so no leading zeros are added and
                            // 0 shows as "0". Below 100000000 the value has at most 8 digits, so
                            // the 8-step cap never cuts a digit.
                            for (int YousosuuIdx = 0; YousosuuIdx < dispTotalLength; YousosuuIdx++)
                            {
                                strFill = strFill.Insert(0, ((tmpVal = moveDistance % 10)).ToString());
                                if ((moveDistance /= 10) <= 0)
                                {
                                    break;
                                }
                            }
                        }
                        value = strFill;
                        // The distance is read again and rounded down as a float, and the fraction
                        // is the raw distance minus that value.
                        var tmpFloat = Common.ToRoundDownFloat(SingletonMonoBehaviour<GameManager>.instance.GetFieldMoveDistance());
                        //小数点操作
                        if (tmpFloat < 100000)
                        {
                            var valFloat = SingletonMonoBehaviour<GameManager>.instance.GetFieldMoveDistance() - tmpFloat; //小数以下取得
                            // "F2" gives the form "0.xx", and Substring(1, 3) keeps the point and
                            // two digits. A fraction of 0.456 formats as "0.46" and appends ".46",
                            // so 123.456 shows as "123.46".
                            string tmpStr = valFloat.ToString("F2");
                            value += tmpStr.Substring(1, 3);
                        }
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1050");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.DistanceBattle:
                    { // バトル時総走行距離
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1054");
                        // The battle distance is cast to int, which drops any fraction; no decimal
                        // part is shown for this row.
                        value = ((int)SingletonMonoBehaviour<GameManager>.instance.GetBattleMoveDistance()).ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1051");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Experience:
                    { // 経験値の合計
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1055");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetTotalExperience();
                        // Experience sets no unit, so the unit text stays empty.
                        value = value1.ToString();
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Money:
                    { // 合計お金
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1056");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetTotalMoney();
                        value = value1.ToString();
                        // The money, purchase and sale rows share the MNU1049 unit text, while
                        // most count rows share MNU1044.
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1049");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Battle:
                    { // 戦闘回数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1057");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetBattleCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.BattleCharacterAction:
                    { // 有人戦闘行動回数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1058");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetHumanBattleActionCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.BattleMachineryAction:
                    { // 無人戦闘行動回数
                        // Without machinery enabled, the label switches to the MNU0043 text, but
                        // the count is still read and shown.
                        if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery())
                        {
                            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1059");
                        }
                        else
                        {
                            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0043");
                        }
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetMachineryBattleActionCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.MachineryKill:
                    { // 無人機撃破数
                        // Same label switch as the machinery action row; the kill count is shown
                        // either way.
                        if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery())
                        {
                            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1060");
                        }
                        else
                        {
                            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0043");
                        }
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetMachineryKillCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.SetsunaKill:
                    { // 接触者撃破数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1061");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetSetsunaKillCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Hit:
                    { // 同時攻撃ヒット数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1062");
                        // Reads GetMaxHitCount and uses its own unit text, MNU1047.
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetMaxHitCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1047");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.SimultaneousAttack:
                    { // 同時攻撃成功回数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1063");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetSimultaneousAttackCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1048");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Damage:
                    { // 最大ダメージ
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1064");
                        // Maximum damage, like experience, sets no unit.
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetMaxDamage();
                        value = value1.ToString();
                    }
                    break;

                case UiRecordWindow.PlayLogItem.WeakAttack:
                    { // 弱点攻撃回数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1065");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetWeakAttackCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Critical:
                    { // クリティカル回数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1066");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetCriticalCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Avoid:
                    { // 回避成功回数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1067");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetAvoidCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Sublimation:
                    { // 昇華発動回数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1068");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetSublimationCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.SetsunaSystem:
                    { // 接触者システム使用数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1069");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetSetsunaSystemCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Counter:
                    { // 追い打ち回数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1093");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetCounterCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.ItemBox:
                    { // 宝箱コンプリート率
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1070");
                        // Both counts are floats, so the division below keeps its fraction until
                        // the percent is truncated.
                        float data = SingletonMonoBehaviour<SaveDataManager>.instance.GetItemBoxCollectionCount();
                        float max = SingletonMonoBehaviour<MasterDataManager>.instance.itemBoxCount;
                        // Complete when the collected count reaches the master total, including
                        // any count above it.
                        if (data >= max)
                        {
                            complete = true;
                        }
                        // The percent is truncated: 37 of 120 boxes is 30.83, shown as 30.
                        int value1 = (int)(data / max * 100);
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1046");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.ShiningPoint:
                    { // 光点回収数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1071");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetShiningPointCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Fishing:
                    { // 釣り成功数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1072");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetFishingCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.CreateSpritnite:
                    { // スプリットコール
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1073");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetSpritniteCreateCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.CreateArtifact:
                    { // アーティファクト作成回数
                        // The label depends on IsReleaseCampMemory instead of the machinery check;
                        // the artifact count is shown either way.
                        if (SingletonMonoBehaviour<GameManager>.instance.IsReleaseCampMemory())
                        {
                            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1074");
                        }
                        else
                        {
                            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0043");
                        }
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetArtifactCreateCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.FieldMachinerySkill:
                    { // 無人機スキル発動回数
                        // Same machinery label switch; the menu count is shown either way.
                        if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery())
                        {
                            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1075");
                        }
                        else
                        {
                            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0043");
                        }
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetMachineryMenuCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Food:
                    { // 飲食回数
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1076");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetFoodCount();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1044");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Buy:
                    { // アイテム購入金額
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1077");
                        var value1 = SingletonMonoBehaviour<GameManager>.instance.GetShopBuyMoney();
                        value = value1.ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1049");
                    }
                    break;

                case UiRecordWindow.PlayLogItem.Sell:
                    { // アイテム売却金額
                        name = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1078");
                        // The sale amount is formatted in one step, with the same unit as the
                        // money and purchase rows.
                        value = SingletonMonoBehaviour<GameManager>.instance.GetShopSellMoney().ToString();
                        unitName = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1049");
                    }
                    break;
            }

            // Texts are written once after the switch, so every case, including one that matched
            // nothing, updates all three fields.
            m_txtName.text = name;
            m_txtNum.text = value;
            m_txtUnit.text = unitName;

            // Set on every update, so a pooled row reused for another item hides a mark left from
            // the item it showed before.
            m_imgComplete.gameObject.SetActive(complete);
        }
    }
}
