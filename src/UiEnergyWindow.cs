/*
 * Gauge for the machinery energy that animates towards the live value held by GameManager. Update
 * first recolours the gauge when machinery usability changes, then runs a two-state loop. In state
 * 0 it compares the displayed amount with the live amount; on a difference, state 1 eases the
 * gauge over one second before snapping to the live value and returning to 0. Open shows the
 * window only when it is hidden and not animating, no event has disabled it, and GameManager
 * reports machinery as enabled. Close hides it unless an animation is playing.
 */
using Garveto;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// マシーナリー用エネルギーウィンドウクラス
    /// </summary>
    public class UiEnergyWindow : UiBaseWindow
    {
        [SerializeField]
        private UiPauseController m_pauseCtrl = null;
        [SerializeField]
        private UiGaugeController m_gauge = null;
        [SerializeField]
        private Image m_machineIcon = null;     // ロボットアイコンのImage
        [SerializeField]
        private Image m_machineIconEMP = null;  // EMPロボットアイコンのImage
        [SerializeField]
        private Text m_gaugeCaption = null;     // ゲージ名文字列のText
        [SerializeField]
        private Image m_gaugeBar = null;        // ゲージのImage
        [SerializeField]
        private Text m_gaugeValue = null;       // ゲージの文字列のText

        private const float GAUGE_ANIMATION_TIME = 1f;  // ゲージアニメーション時間

        private static readonly Color32 GAUGE_DEFAULT_COLOR = new Color32(154, 255, 255, 255);   // ゲージの通常状態の色

        /// <summary>
        /// The start value of each change animation. It is set to the live value only when an
        /// animation ends or while the two already match.
        /// </summary>
        private int m_currentEnergy;    // このウィンドウで表示する量
        private int m_state;            // 状態
        private float m_timer;          // 時間の経過管理
        /// <summary>
        /// Last value passed to UpdateGaugeDisplay; Update compares against it so the gauge is
        /// redrawn only when IsEnableMachinery changes.
        /// </summary>
        private bool m_isEnableMachinery;   // マシーナリーのエネルギーを使えるかどうか

        public override bool showing
        {
            get { return gameObject.activeSelf; }
        }

        protected override void Awake()
        {
            base.Awake();
            m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Menu);
            SetActive(false);

            this.m_state = 0;
            
            // 表示量の初期化
            this.m_currentEnergy = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy();
            UpdateValue(this.m_currentEnergy);

            this.m_state = 0;
        }

        protected override void Update()
        {
            base.Update();

            // 状態の更新に合わせて色替え
            if (this.m_isEnableMachinery != IsEnableMachinery())
            {
                UpdateGaugeDisplay(IsEnableMachinery());
            }

            // 変更がある場合は1秒かけて増減する
            int dispValue = 0;
            switch (this.m_state)
            {
                // 乖離していないか調べる
                case 0:
                    // Example: the gauge shows 100 and the live energy drops to 40. This frame
                    // still draws 100, and the following frames ease towards 40.
                    if (this.m_currentEnergy != SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy())
                    {
                        this.m_timer = 0f;
                        this.m_state = 1;
                        dispValue = this.m_currentEnergy;  
                    }
                    else
                    {
                        this.m_currentEnergy = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy();
                        dispValue = this.m_currentEnergy;
                    }
                    break;
                // 1秒間を変動
                case 1:
                    this.m_timer += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                    // The live energy is read again every frame, so a further change during the
                    // second is followed. The (int) cast truncates the eased value.
                    dispValue = (int)Easing.Get(Ease.Linear, this.m_timer, GAUGE_ANIMATION_TIME, this.m_currentEnergy,SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy(), GAUGE_ANIMATION_TIME);
                    
                    // 数値反映
                    if (GAUGE_ANIMATION_TIME <= this.m_timer)
                    {
                        this.m_timer = 0f;
                        this.m_state = 0;
                        this.m_currentEnergy = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy();
                        dispValue = this.m_currentEnergy;
                    }
                    break;
            }

            // 反映
            UpdateValue(dispValue);
        }

        // マシーナリー用エネルギーウィンドウ表示
        public void Open()
        {
            if (showing || (animCtrl && animCtrl.playing))
            {
                return;
            }
            // イベント中は表示しない
            if (SingletonMonoBehaviour<EventManager>.instance.disableEnergyWindow) { return; }

            if (!SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery())
            {
                return;
            }

            SetActive(true);
            // Reading the live value here skips the change animation for anything that changed
            // while the window was hidden.
            this.m_currentEnergy = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy();
            UpdateValue(this.m_currentEnergy);
            UpdateGaugeDisplay(IsEnableMachinery());
        }

        // マシーナリー用エネルギーウィンドウ非表示
        public void Close()
        {
            if (!showing || (animCtrl && animCtrl.playing))
            {
                return;
            }

            SetActive(false);
        }

        // ゲージの値を更新
        private void UpdateValue(int newEnergy)
        {
            m_gauge.SetValue(newEnergy, SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergyMax());
        }

        // ゲージの表示を更新
        private void UpdateGaugeDisplay(bool isEnableMachinery)
        {
            // Usable machinery shows the normal icon with GAUGE_DEFAULT_COLOR. Otherwise the EMP
            // icon shows, with a gray caption and bar.
            if (isEnableMachinery)
            {
                this.m_machineIcon.gameObject.SetActive(true);
                this.m_machineIconEMP.gameObject.SetActive(false);
                this.m_gaugeCaption.color = GAUGE_DEFAULT_COLOR;
                this.m_gaugeBar.color = GAUGE_DEFAULT_COLOR;
                this.m_gaugeValue.color = Color.white;
            }
            else
            {
                this.m_machineIcon.gameObject.SetActive(false);
                this.m_machineIconEMP.gameObject.SetActive(true);
                this.m_gaugeCaption.color = Color.gray;
                this.m_gaugeBar.color = Color.gray;
                this.m_gaugeValue.color = Color.white;
            }

            this.m_isEnableMachinery = isEnableMachinery;
        }

        // マシーナリータイプのキャラをチェック
        private bool IsEnableMachinery()
        {
            // True when any party member is machinery, otherwise it falls back to the GameManager
            // switch. It is separate from GameManager.IsEnableMachinery, which gates Open.
            var list = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;

            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].isMachinery)
                {
                    return true;
                }
            }

            return SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinerySwitch() ? true : false;
        }
    }
}
