/*
 * Escape-mode overlay for a character with free run enabled. It tracks that character with an
 * on-screen icon and shows a title. It also fills a gauge with game time while the battle is in
 * the escape position, and sets BattleManager.resultType to Escape once the gauge reaches the
 * required time. Open picks the character and derives the required time from the level difference.
 * UpdateBattleLoop cancels through OnBtnCancelClicked when the physical button is released or free
 * run ends. A looping gauge sound is started once and stopped on pause, reset or close, with its
 * handle kept in m_gaugeSeLoopIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattleEscapeModeWindow : UiBattleBaseWindow
    {
        #region Constant
        /// <summary>
        /// Vertical offset passed to GetUiPosFromWorldPos so the icon sits above the character's
        /// status anchor.
        /// </summary>
        private const float ICON_POS_OFFSET_Y = 60f;
        /// <summary>
        /// Clamp bounds for the icon's anchored position, so it stays inside this range even when
        /// the character is off screen.
        /// </summary>
        private static readonly Vector2 ICON_POS_MIN = new Vector2(-900f, -490f);
        private static readonly Vector2 ICON_POS_MAX = new Vector2(900f, 470f);
        #endregion Constant

        #region Variables
        [Header("UiBattleEscapeModeWindow")]
        [SerializeField]
        private UiSelectableController m_btnCancel = null;

        [SerializeField]
        private GameObject m_goTitle = null;

        [SerializeField]
        private Text m_txtTitle = null;

        [SerializeField]
        private RectTransform m_rectTransTraceIcon = null;

        [SerializeField]
        private GameObject m_goPlayerIcon = null;

        [SerializeField]
        private GameObject m_goEscapeGauge = null;

        [SerializeField]
        private GameObject m_goEscapeArrowRight = null;

        [SerializeField]
        private GameObject m_goEscapeArrowLeft = null;

        [SerializeField]
        private UiGaugeController m_gaugeEscape = null;

        private BattleCharacter m_escapeBattleChara = null;
        /// <summary>
        /// Seconds of gauge fill needed to escape, computed in Open.
        /// </summary>
        private float m_escapeNeedTime = 0;
        /// <summary>
        /// Handle returned by PlaySeLoop. A value of -1 means no loop is playing, which keeps
        /// PlayGaugeSE from starting a second loop.
        /// </summary>
        private int m_gaugeSeLoopIndex = -1;
        #endregion Variables

        #region Properties
        public override bool showing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }
        public BattleCharacter escapeBattleChara
        {
            get
            {
                return m_escapeBattleChara;
            }
        }
        #endregion Properties

        #region Override UiBaseWindow
        public override void PreInitialize()
        {
            AddClickUiAction(m_btnCancel, OnBtnCancelClicked);
            // The icon stays hidden until an update has positioned it.
            m_rectTransTraceIcon.gameObject.SetActive(false);
        }

        public override void Initialize()
        {
            Awake();

            Close();
        }

        public override void Uninitialize()
        {
            // Zeroes the gauge using the last computed need time before closing.
            m_gaugeEscape.SetValue(0, m_escapeNeedTime, 0);
            Close();
        }

        public override void Open()
        {
            if (showing == true)
            {
                return;
            }

            List<BattleCharacter> battleCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList;
            // The first character in list order with enableFreeRun is the one tracked.
            for (int i = 0; i < battleCharaList.Count; i++)
            {
                if (battleCharaList[i] != null && battleCharaList[i].enableFreeRun == true)
                {
                    // 逃走判定中のキャラ
                    m_escapeBattleChara = battleCharaList[i];
                    break;
                }
            }
            // Because the window is not yet showing, Close inside the cancel path returns early.
            // The gauge reset, free-run disable and UI state reset still run.
            if (m_escapeBattleChara == null)
            {
                // 対象キャラなくなったら強制終了
                OnBtnCancelClicked(m_btnCancel);
                return;
            }

            m_goTitle.SetActive(false);

            SetActive(true);

            float minTime = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_escapeMinTime;
            // need = min + (enemy average level - player average level) * rate, floored at min.
            // Example: min 3, enemy 12, player 10, rate 0.5 gives 3 + 2 * 0.5 = 4 seconds. If the
            // player outlevels the enemies, the term is negative and clamps to 3.
            m_escapeNeedTime = minTime + (SingletonMonoBehaviour<BattleManager>.instance.enemyAverageLv - SingletonMonoBehaviour<BattleManager>.instance.playerAverageLv) * SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_escapeLvDiffRate;
            if (m_escapeNeedTime < minTime)
            {
                m_escapeNeedTime = minTime;
            }
        }

        public override void Close()
        {
            if (showing == false)
            {
                return;
            }

            m_escapeBattleChara = null;

            m_goTitle.SetActive(false);
            m_rectTransTraceIcon.gameObject.SetActive(false);

            StopGaugeSE();

            SetActive(false);
        }

        public override void UpdateBattleLoop()
        {
            if (showing == false)
            {
                return;
            }

            // When escape mode was entered with the physical button, it lasts only while R1 is
            // held or repeating.
            if (m_battleWindow.isEscapePhysicalButton == true
                && SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.R1) == false && SingletonMonoBehaviour<GameManager>.instance.IsRepeatButton(KeyConfig.R1) == false)
            {
                // ボタンが押されていない（Update中はSelectUiが機能しない）
                OnBtnCancelClicked(m_btnCancel);
                return;
            }

            if (m_escapeBattleChara == null || m_escapeBattleChara.enableFreeRun == false)
            {
                // フリーラン判定なし
                OnBtnCancelClicked(m_btnCancel);
                return;
            }

            // The title text is picked only when the title turns on: BTL0040 when escape is
            // disabled, otherwise BTL0004.
            if (SingletonMonoBehaviour<BattleManager>.instance.isTutorial == false && SingletonMonoBehaviour<BattleManager>.instance.isActioningOrStacking == false
                && m_battleWindow.nowShowingSkillName == null)
            {
                // アクション中、スタック中、スキル名表示中は非表示
                if (m_goTitle.activeSelf == false)
                {
                    if (SingletonMonoBehaviour<BattleManager>.instance.disableEscape == true)
                    {
                        m_txtTitle.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0040");
                        m_goTitle.SetActive(true);
                    }
                    else
                    {
                        m_txtTitle.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0004");
                        m_goTitle.SetActive(true);
                    }
                }
            }
            else
            {
                m_goTitle.SetActive(false);
            }

            // With escape disabled the title logic above still runs, but the icon, gauge and
            // arrows are not updated.
            if (SingletonMonoBehaviour<BattleManager>.instance.disableEscape == true)
            {
                // 表示せず強制終了
                return;
            }

            Vector3 worldPos = m_escapeBattleChara.transformStatusTop.position;
            // Converts the character's world position into this window's UI space, then clamps it
            // to the bounds above.
            m_rectTransTraceIcon.anchoredPosition = UiCommon.GetUiPosFromWorldPos(worldPos, rectTransform, uiRootCtrl.uiRootType, ICON_POS_OFFSET_Y);
            m_rectTransTraceIcon.ClampAnchoredPosition(ICON_POS_MIN, ICON_POS_MAX);

            // The gauge only changes outside actions and stacking. In the escape position it gains
            // deltaTime each frame until it reaches the need time, after which the Escape result
            // is set on every frame. Leaving the position drops it to 0. During actions the value
            // is held but the loop sound stops.
            if (SingletonMonoBehaviour<BattleManager>.instance.isActioningOrStacking == false)
            {
                if (SingletonMonoBehaviour<BattleManager>.instance.escapePositionRunning == true)
                {
                    // ゲージ進行
                    if (m_gaugeEscape.nowValue >= m_escapeNeedTime)
                    {
                        SingletonMonoBehaviour<BattleManager>.instance.resultType = BattleManager.ResultType.Escape;
                    }
                    else
                    {
                        m_gaugeEscape.SetValue(m_gaugeEscape.nowValue + SingletonMonoBehaviour<GameManager>.instance.deltaTime, m_escapeNeedTime, 0);
                        PlayGaugeSE();
                    }
                }
                else
                {
                    // ゲージ０
                    m_gaugeEscape.SetValue(0, m_escapeNeedTime, 0);
                    StopGaugeSE();
                }
            }
            else
            {
                // 停止
                StopGaugeSE();
            }

            // The gauge shows while in the escape position and the player icon shows otherwise, so
            // exactly one is visible.
            m_goEscapeGauge.SetActive(SingletonMonoBehaviour<BattleManager>.instance.escapePositionRunning);
            m_goPlayerIcon.SetActive(!SingletonMonoBehaviour<BattleManager>.instance.escapePositionRunning);

            worldPos = m_escapeBattleChara.transformStatusTop.position;
            // The arrow points to the side of the battle centre the character is on; equal x
            // counts as left.
            if (worldPos.x > SingletonMonoBehaviour<BattleManager>.instance.battleCenterPosition.x)
            {
                m_goEscapeArrowRight.SetActive(true);
                m_goEscapeArrowLeft.SetActive(false);
            }
            else
            {
                m_goEscapeArrowRight.SetActive(false);
                m_goEscapeArrowLeft.SetActive(true);
            }

            m_rectTransTraceIcon.gameObject.SetActive(true);
        }
        #endregion Override UiBaseWindow

        #region Private
        private void PlayGaugeSE()
        {
            if (m_gaugeSeLoopIndex < 0)
            {
                m_gaugeSeLoopIndex = SingletonMonoBehaviour<SoundManager>.instance.PlaySeLoop(341);
            }
        }

        private void StopGaugeSE()
        {
            if (m_gaugeSeLoopIndex >= 0)
            {
                SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop(m_gaugeSeLoopIndex);
                m_gaugeSeLoopIndex = -1;
            }
        }

        private void OnBtnCancelClicked(UiSelectableController clickedUi)
        {
            // Close runs first, stopping the loop sound and clearing the tracked character. The
            // gauge, free run, battle UI state and selection are then reset.
            Close();

            m_gaugeEscape.SetValue(0, m_escapeNeedTime, 0);
            m_battleWindow.DisableEscapeFreeRun();
            m_battleWindow.ResetBattleUiState();
            SetSelectUi(null, false);
        }
        #endregion Private
    }
}
