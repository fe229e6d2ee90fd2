/*
 * Runs the sound settings window, where the player adjusts three volume gauges (BGM, SE and voice)
 * with left and right input while the matching row button is selected. Update first handles the
 * input, then compares each gauge with its cached previous value. When a gauge has changed, Update
 * saves the value divided by 100, refreshes the shared config window and, for SE and voice, plays
 * a sample sound. Open and DefaultConfig load the saved volumes into the gauges, then re-cache the
 * gauge values so Update sees no change and neither saves nor plays a sound.
 */
using UnityEngine;
namespace Garveto
{
    public class UiCampMenuConfigCategorySound : UiBaseWindow
    {
        /// <summary>
        /// Gauges work on a 0–100 scale and saved volumes are gauge values divided by this. For
        /// example, a gauge at 75 is saved as 0.75.
        /// </summary>
        const float PERCENT_UNIT = 100.0f;

        /// <summary>
        /// Sound played through SoundManager.PlaySe each time the SE gauge value changes, so the
        /// player hears the new level.
        /// </summary>
        static readonly int VOLUME_CHANGE_CHECK_SE;

        /// <summary>
        /// Keys into the static text master data for the help line shown while the matching row is
        /// selected.
        /// </summary>
        static readonly string TEXT_HELP_BGM = "MNU0405";
        static readonly string TEXT_HELP_SE = "MNU0406";
        static readonly string TEXT_HELP_VOICE = "MNU0407";

        [SerializeField] UiSelectableController m_buttonBgm;
        [SerializeField] UiSelectableController m_buttonSe;
        [SerializeField] UiSelectableController m_buttonVoice;
        [SerializeField] UiGaugeController m_gaugeBgm;
        [SerializeField] UiGaugeController m_gaugeSe;
        [SerializeField] UiGaugeController m_gaugeVoice;
        [SerializeField] UiCampMenuWindowConfig m_uiCampMenuWindowConfig;

        /// <summary>
        /// Gauge values as last seen by Update. A difference from the gauge's nowValue is the only
        /// trigger for saving, refreshing the config window and playing a sample.
        /// </summary>
        float m_prevBgmGaugeValue;
        float m_prevSeGaugeValue;
        float m_prevVoiceGaugeValue;

        //=========================================================================
        //プロパティ.
        //=========================================================================
        public override bool showing
        {
            get { return gameObject.activeSelf; }
        }

        //=========================================================================
        // イベントハンドラ.
        //=========================================================================
        protected override void Awake()
        {
            base.Awake();
            // Starts hidden; Open makes it visible.
            SetActive(false);
            //---------------------------------------------
            // コンフィグ
            AddClickUiAction(m_uiCampMenuWindowConfig.configDefaultBtn, m_uiCampMenuWindowConfig.OnBtnDefaultClicked);     // 標準に戻す
            AddClickUiAction(m_uiCampMenuWindowConfig.configBackBtn, m_uiCampMenuWindowConfig.OnBtnBackClicked);           // 前に戻る
        }

        /// <summary>
        /// The order matters: input can move a gauge, the change check then saves it in the same
        /// frame, and after that the help text and cursor group follow the current selection.
        /// </summary>
        protected override void Update()
        {
            // キーコンフィグUIの作成中は処理を行わせない.
            if (SingletonMonoBehaviour<UiManager>.instance.isCreatingKeyConfigUi == true) return;

            // キーコンフィグが開いているときは処理を行わせない.
            if (SingletonMonoBehaviour<UiManager>.instance.uiKeyConfigWindow != null)
            {
                if (SingletonMonoBehaviour<UiManager>.instance.uiKeyConfigWindow.showing == true) return;
            }

            base.Update();

            var oldSelectingUi = selectingUi;

            // ゲージ操作
            if (oldSelectingUi == selectingUi && selectingUi != null)
            {
                // A fresh press steps 1 and a held repeat steps 5. Only the repeat flag is passed
                // on, so an inputRight press with repeatRight false moves the gauge by 1.
                if (inputRight || repeatRight)
                {
                    AddVolume(repeatRight);
                }
                else if (inputLeft || repeatLeft)
                {
                    SubVolume(repeatLeft);
                }
            }
            //---------------------------------------------

            if (m_prevBgmGaugeValue != m_gaugeBgm.nowValue)
            {
                // Example: a gauge moved from 50 to 55 saves 0.55 and then caches 55, so the next
                // frame sees no change.
                SaveDataManager.instance.SetBgmVolume(m_gaugeBgm.nowValue / PERCENT_UNIT);
                m_prevBgmGaugeValue = m_gaugeBgm.nowValue;
                m_uiCampMenuWindowConfig.UpdateConfig();
            }

            if (m_prevSeGaugeValue != m_gaugeSe.nowValue)
            {
                // The SE volume is saved before PlaySe is called, so the sample is requested after
                // the new level is stored.
                SaveDataManager.instance.SetSeVolume(m_gaugeSe.nowValue / PERCENT_UNIT);
                m_prevSeGaugeValue = m_gaugeSe.nowValue;
                m_uiCampMenuWindowConfig.UpdateConfig();
                // SEは音を鳴らす.
                SoundManager.instance.PlaySe(VOLUME_CHANGE_CHECK_SE);
            }

            if (m_prevVoiceGaugeValue != m_gaugeVoice.nowValue)
            {
                // Voice follows the same save, re-cache and refresh order, then plays a fixed
                // system voice clip as the sample.
                SaveDataManager.instance.SetVoiceVolume(m_gaugeVoice.nowValue / PERCENT_UNIT);
                m_prevVoiceGaugeValue = m_gaugeVoice.nowValue;
                m_uiCampMenuWindowConfig.UpdateConfig();
                // ボイスは鳴らす.
                SoundManager.instance.PlayVoice(0, "se_sys", "SE_sys_015");
            }
            
            // If the selection is not one of the three rows, the help text keeps what it showed
            // before.
            if (selectingUi == m_buttonBgm) m_uiCampMenuWindowConfig.textHelp.text = MasterDataManager.instance.GetStaticTextData(TEXT_HELP_BGM);
            else if (selectingUi == m_buttonSe) m_uiCampMenuWindowConfig.textHelp.text = MasterDataManager.instance.GetStaticTextData(TEXT_HELP_SE);
            else if (selectingUi == m_buttonVoice) m_uiCampMenuWindowConfig.textHelp.text = MasterDataManager.instance.GetStaticTextData(TEXT_HELP_VOICE);


            // 指定グループのカーソル挿入.
            if (selectingUi == null || selectingUi.canSelect == false) return;
            // Moves the config window's cursor group to the parent of the selected UI. This is
            // skipped when nothing is selected or the selection can't be selected.
            m_uiCampMenuWindowConfig.SetSelectUiGroup(selectingUi.transform.parent);
        }

        //=========================================================================
        // 公開関数.
        //=========================================================================
        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }

        // ウィンドウを開く.
        public void Open()
        {
            // Ignored while the window is already showing or its animation is playing, so a
            // repeated call can't reset the selection or the gauges mid-transition.
            if (showing == true || (animCtrl != null && animCtrl.playing == true)) return;
            // 可視状態にしてから動かしたいのでここで.
            SetActive(true);
            SetSelectUi(m_defaultSelectUi, false);
            if (selectingUi != null)
            {
                m_uiCampMenuWindowConfig.SetSelectUiGroup(selectingUi.transform.parent);
            }
            //---------------------------------------------
            // ゲージ 初期値設定. 
            m_gaugeBgm.SetValue(SaveDataManager.instance.GetBgmVolume() * PERCENT_UNIT, PERCENT_UNIT, 0.0f);
            m_gaugeSe.SetValue(SaveDataManager.instance.GetSeVolume() * PERCENT_UNIT, PERCENT_UNIT, 0.0f);
            m_gaugeVoice.SetValue(SaveDataManager.instance.GetVoiceVolume() * PERCENT_UNIT, PERCENT_UNIT, 0.0f);
            // Re-caching here keeps the first Update after opening from treating the loaded values
            // as edits, which would save them again and play the samples.
            m_prevBgmGaugeValue = m_gaugeBgm.nowValue;
            m_prevSeGaugeValue = m_gaugeSe.nowValue;
            m_prevVoiceGaugeValue = m_gaugeVoice.nowValue;
            //---------------------------------------------
        }

        // ウィンドウを閉じる.
        public void Close()
        {
            // Mirrors Open's guard: nothing happens while the window is hidden or animating.
            if (showing == false || (animCtrl != null && animCtrl.playing)) return;
            SetActive(false);
            // Leaves the default row selected.
            SetSelectUi(m_defaultSelectUi, false);
        }

        //=========================================================================
        // 非公開関数.
        //=========================================================================
        void AddVolume(bool repeatInput)
        {
            // Steps the gauge of the selected row up by 1 (press) or 5 (repeat) and clamps it to
            // 0–100. For example, 98 + 5 becomes 100. Any other selection changes nothing.
            var max = PERCENT_UNIT;
            var min = 0f;

            if (selectingUi == m_buttonBgm)
            {
                var nowValue = Mathf.Clamp(m_gaugeBgm.nowValue + ((repeatInput == false) ? 1.0f : 5.0f), min, max);
                m_gaugeBgm.SetValue(nowValue, max, 0f);
            }
            else if (selectingUi == m_buttonSe)
            {
                var nowValue = Mathf.Clamp(m_gaugeSe.nowValue + ((repeatInput == false) ? 1.0f : 5.0f), min, max);
                m_gaugeSe.SetValue(nowValue, max, 0f);
            }
            else if (selectingUi == m_buttonVoice)
            {
                var nowValue = Mathf.Clamp(m_gaugeVoice.nowValue + ((repeatInput == false) ? 1.0f : 5.0f), min, max);
                m_gaugeVoice.SetValue(nowValue, max, 0f);
            }
        }

        /// <summary>
        /// Mirror of AddVolume. For example, 3 − 5 clamps to 0. The saving happens later in
        /// Update's change check, not here.
        /// </summary>
        void SubVolume(bool repeatInput)
        {
            var max = PERCENT_UNIT;
            var min = 0f;

            if (selectingUi == m_buttonBgm)
            {
                var nowValue = Mathf.Clamp(m_gaugeBgm.nowValue - ((repeatInput == false) ? 1.0f : 5.0f), min, max);
                m_gaugeBgm.SetValue(nowValue, max, 0f);
            }
            else if (selectingUi == m_buttonSe)
            {
                var nowValue = Mathf.Clamp(m_gaugeSe.nowValue - ((repeatInput == false) ? 1.0f : 5.0f), min, max);
                m_gaugeSe.SetValue(nowValue, max, 0f);
            }
            else if (selectingUi == m_buttonVoice)
            {
                var nowValue = Mathf.Clamp(m_gaugeVoice.nowValue - ((repeatInput == false) ? 1.0f : 5.0f), min, max);
                m_gaugeVoice.SetValue(nowValue, max, 0f);
            }
        }

        /// <summary>
        /// Reloads the gauges from the currently saved volumes, so they show whatever was stored
        /// before the call. Re-caching the previous values keeps Update from saving again or
        /// playing samples for this reload.
        /// </summary>
        public void DefaultConfig()
        {
            m_gaugeBgm.SetValue(SaveDataManager.instance.GetBgmVolume() * PERCENT_UNIT, PERCENT_UNIT, 0.0f);
            m_gaugeSe.SetValue(SaveDataManager.instance.GetSeVolume() * PERCENT_UNIT, PERCENT_UNIT, 0.0f);
            m_gaugeVoice.SetValue(SaveDataManager.instance.GetVoiceVolume() * PERCENT_UNIT, PERCENT_UNIT, 0.0f);
            m_prevBgmGaugeValue = m_gaugeBgm.nowValue;
            m_prevSeGaugeValue = m_gaugeSe.nowValue;
            m_prevVoiceGaugeValue = m_gaugeVoice.nowValue;
        }
    }
}
