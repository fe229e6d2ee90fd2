/*
 * Shows one battle character's name, face, HP and MP gauges, ATB gauge, setsuna stock icons and SP
 * gauge, plus a grey overlay. The character is referenced by index into BattleManager's
 * battleCharaList and resolved on each access. SetBattleCharacter resets the effect objects and
 * the remembered stock count, activates the panel only if the index resolves, and runs
 * UpdateStatus(true). UpdateStatus calls SetValue only when a gauge's shown value differs, and
 * compares the stock count with the last one to trigger the stock gain effects and sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Garveto.ExcelDefine;

namespace Garveto
{
    /// <summary>
    /// 名前、HP、MPなどステータスを表示するコントローラ.
    /// </summary>
    public class UiBattleStatusController : UiSelectableController
    {
        /// <summary>名前.</summary>
        [SerializeField, Header("UiBattleStatusController")]
        Text m_txtName;

        /// <summary>顔.</summary>
        [SerializeField]
        Image m_imgFace;

        /// <summary>HPゲージ.</summary>
        [SerializeField]
        UiGaugeController m_gaugeHp;

        /// <summary>MPゲージ.</summary>
        [SerializeField]
        UiGaugeController m_gaugeMp;

        /// <summary>ATBPゲージ.</summary>
        [SerializeField]
        UiGaugeController m_gaugeAtbp;

        /// <summary>ATBPゲージの数値表示モード時のみ表示するゲージ.</summary>
        [SerializeField]
        GameObject m_goTxtAtbp;

        /// <summary>SPゲージ.</summary>
        [SerializeField]
        UiGaugeController m_gaugeSp;

        /// <summary>ATBP満タンアニメーション.</summary>
        [SerializeField]
        GameObject[] m_goAtbpMaxAnims;

        /// <summary>切処理1ストック分.</summary>
        [SerializeField]
        GameObject[] m_goSetsunaStocks;

        /// <summary>切処理ストックがマックスの時のみ表示する処理1ストック分.</summary>
        [SerializeField]
        GameObject[] m_goSetsunaStockMaxs;

        /// <summary>切処理ゲージの螺旋満タンアニメーション大.</summary>
        [SerializeField]
        GameObject m_goGaugeMaxAnimBig;

        /// <summary>切処理ゲージのエフェクト小.</summary>
        [SerializeField]
        GameObject[] m_goGaugeMaxAnimSmalls;

        /// <summary>切処理ゲージのグレースケール化.</summary>
        [SerializeField]
        GameObject m_goImgDisable;


        /// <summary>以前の切処理ストック数.</summary>
        int m_lastSetsunaStock = 0;

        /// <summary>モニタ対象のキャラ.</summary>
        int m_monitorBattleCharaIndex = -1;


        /// <summary>
        /// モニタ対象のキャラ.
        /// </summary>
        public BattleCharacter monitorBattleChara
        {
            get
            {
                // A negative or out-of-range index yields null; the character is whatever sits at
                // that index in the list at the time of access.
                if (m_monitorBattleCharaIndex >= 0
                    && m_monitorBattleCharaIndex < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count)
                {
                    return SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[m_monitorBattleCharaIndex];
                }
                return null;
            }
        }

        public bool isBattleCharaActive
        {
            // False when no character resolves or it is not active.
            get { return monitorBattleChara != null && monitorBattleChara.isActive; }
        }

        /// <summary>
        /// モニタ対象のキャラをセットする.
        /// </summary>
        public void SetBattleCharacter(int battleCharaIndex)
        {
            // The index is stored before the effects are reset, because the activation check and
            // UpdateStatus read it through monitorBattleChara.
            m_monitorBattleCharaIndex = battleCharaIndex;

            for (int i = 0; i < m_goAtbpMaxAnims.Length; i++)
            {
                m_goAtbpMaxAnims[i].SetActive(false);
            }
            for (int i = 0; i < m_goSetsunaStocks.Length; i++)
            {
                m_goSetsunaStocks[i].SetActive(false);
            }
            for (int i = 0; i < m_goSetsunaStockMaxs.Length; i++)
            {
                m_goSetsunaStockMaxs[i].SetActive(false);
            }
            m_goGaugeMaxAnimBig.SetActive(false);
            for (int i = 0; i < m_goGaugeMaxAnimSmalls.Length; i++)
            {
                m_goGaugeMaxAnimSmalls[i].SetActive(false);
            }
            // Resetting to 0 means a character that already has stock plays the stock gain effect
            // and sound in the UpdateStatus call below.
            m_lastSetsunaStock = 0;

            // An empty slot hides the panel, and UpdateStatus then returns early because the
            // object is inactive.
            gameObject.SetActive(monitorBattleChara != null);
            UpdateStatus(true);
        }

        /// <summary>
        /// ステータスを更新
        /// </summary>
        public void UpdateStatus(bool initialize = false)
        {
            BattleCharacter battleChara = monitorBattleChara;
            BattleCharacterStatus charaStatus = (battleChara) ? battleChara.charaStatus : null;
            BattleCharacterPointParameter point = (battleChara) ? battleChara.battlePoint : null;
            // Nothing is updated without a character, its status or point data, or while the panel
            // is inactive.
            if (battleChara == null || charaStatus == null || point == null || !gameObject.activeSelf)
            {
                return;
            }

            // 名前.
            if (m_txtName != null && m_txtName.text != charaStatus.name)
            {
                m_txtName.text = charaStatus.name;
            }

            // 顔.
            SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.SetFaceSprite(m_imgFace, charaStatus.characterId);

            // HP.
            int hp = charaStatus.nowHitPoint;
            int maxHp = charaStatus.maxHitPoint;
            // Gauge values are compared as ints, so SetValue runs only when the shown number or
            // maximum changes.
            if ((int)m_gaugeHp.nowValue != hp
                || (int)m_gaugeHp.maxValue != maxHp)
            {
                m_gaugeHp.SetValue(hp, maxHp);
            }
            // MP.
            int mp = charaStatus.nowMagicPoint;
            int maxMp = charaStatus.maxMagicPoint;
            if ((int)m_gaugeMp.nowValue != mp
                || (int)m_gaugeMp.maxValue != maxMp)
            {
                m_gaugeMp.SetValue(mp, maxMp);
            }
            // ATBP.
            int atbp = Mathf.FloorToInt(point.atbPoint);
            // ATB is floored against a fixed maximum of 100, e.g. 99.7 shows as 99 and still
            // counts as not full.
            if ((int)m_gaugeAtbp.nowValue != atbp)
            {
                m_gaugeAtbp.SetValue(atbp, 100f);
            }
            // Below full, the gauge shows and the face is dimmed; at 100 or more the gauge is
            // hidden, the full animations are turned on unless initializing, and the face returns
            // to its default color.
            if (atbp < 100)
            {
                m_gaugeAtbp.gameObject.SetActive(true);
                for (int i = 0; i < m_goAtbpMaxAnims.Length; i++)
                {
                    m_goAtbpMaxAnims[i].SetActive(false);
                }
                m_imgFace.color = UiCommon.COLOR_DISABLE;
            }
            else
            {
                m_gaugeAtbp.gameObject.SetActive(false);
                if (!initialize)
                {
                    // アニメーションしているのに、初期化時も動いてしまい、最初に少しだけ動いてしまう.
                    for (int i = 0; i < m_goAtbpMaxAnims.Length; i++)
                    {
                        m_goAtbpMaxAnims[i].SetActive(true);
                    }
                }
                m_imgFace.color = UiCommon.COLOR_DEFAULT;
            }

            // The ATB number object is always turned off.
            m_goTxtAtbp.SetActive(false);

            // SP.
            if (m_lastSetsunaStock < point.setsunaStock)
            {
                // ストック量が増えた時.
                m_goGaugeMaxAnimBig.SetActive(false);
                // Turning the object off and on again restarts its effect, e.g. stock going from 1
                // to 2 restarts the big effect and small effect index 1.
                m_goGaugeMaxAnimBig.SetActive(true);
                // Only the slot for the new stock count plays, so a jump of two stocks in one
                // update lights only the newest slot's effect.
                m_goGaugeMaxAnimSmalls[point.setsunaStock - 1].SetActive(false);
                m_goGaugeMaxAnimSmalls[point.setsunaStock - 1].SetActive(true);
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(304);
            }
            m_lastSetsunaStock = point.setsunaStock;
            // The first setsunaStock icons are shown, e.g. stock 2 turns on indexes 0 and 1.
            for (int i = 0; i < m_goSetsunaStocks.Length; i++)
            {
                m_goSetsunaStocks[i].SetActive(i < point.setsunaStock);
            }
            for (int i = 0; i < m_goSetsunaStockMaxs.Length; i++)
            {
                m_goSetsunaStockMaxs[i].SetActive(i < point.setsunaStock);
            }
            // SP shows progress within the current stock, e.g. setsunaPoint 250 with stock 2 gives
            // 50 of 100; at 300 or more it is shown full.
            float sp = 0;
            float maxSp = 100f;
            if (point.setsunaPoint >= 300f)
            {
                sp = 100;
            }
            else
            {
                sp = point.setsunaPoint - (point.setsunaStock * 100f);
            }
            if (m_gaugeSp.nowValue != sp || m_gaugeSp.maxValue != maxSp)
            {
                m_gaugeSp.SetValue(sp, maxSp);
            }

            // The grey overlay shows when the character is dead or in either breakaway state.
            m_goImgDisable.SetActive(battleChara.isLive == false || battleChara.isBreakaway || battleChara.isSelfBreakaway);
        }
    }
}
