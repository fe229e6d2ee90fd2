/*
 * Hosts three display controllers for battle action effects (critical, hit count and special text)
 * and manages the window's own active state around them. The Show methods activate the window and
 * then start the matching controller. On each battle-loop tick the window updates all three
 * controllers and deactivates itself once none of them is showing. Visibility is the GameObject's
 * activeSelf, so Open and Close change state only when it differs.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// バトルシステムのアクションエフェクトウィンドウ
    /// </summary>
    public class UiBattleActionEffectWindow : UiBattleBaseWindow
    {
        /// <summary>
        /// 表示中 or 非表示中
        /// </summary>
        public override bool showing
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// クリティカル表示コントローラー
        /// </summary>
        [Header("UiBattleHitCountWindow")]
        [SerializeField] UiBattleCriticalController m_criticalCtrl;

        /// <summary>
        /// ヒット回数の表示コントローラー
        /// </summary>
        [SerializeField] UiBattleHitCountController m_hitCountCtrl;
          
        /// <summary>
        /// 特殊表記の表示コントローラー
        /// </summary>
        [SerializeField] UiBattleSpecialTextController m_specialTextCtrl;

        /// <summary>
        /// 事前初期化
        /// </summary>
        public override void PreInitialize()
        {
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
            // Awake is invoked directly, so whatever it sets up is in place before the three
            // controllers are initialized and the window is closed.
            Awake();

            m_criticalCtrl.Initialize();
            m_hitCountCtrl.Initialize();
            m_specialTextCtrl.Initialize();

            // Initialization ends with the window hidden; Close has no effect if the object is
            // already inactive.
            Close();
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        public override void Uninitialize()
        {
            m_criticalCtrl.Uninitialize();
            m_hitCountCtrl.Uninitialize();
            m_specialTextCtrl.Uninitialize();

            Close();
        }

        /// <summary>
        /// 表示
        /// </summary>
        public override void Open()
        {
            if (showing)
            {
                return;
            }

            SetActive(true);
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public override void Close()
        {
            if (showing == false)
            {
                return;
            }

            SetActive(false);
        }

        /// <summary>
        /// メインゲームのUpdate処理
        /// </summary>
        public override void UpdateBattleLoop()
        {          
            if (showing == false)
            {
                return;
            }

            // Controllers are updated before their showing flags are read, so a controller that
            // finishes during this tick lets the window close in the same tick.
            m_criticalCtrl.UpdateBattleLoop();
            m_hitCountCtrl.UpdateBattleLoop();
            m_specialTextCtrl.UpdateBattleLoop();

            if (m_criticalCtrl.showing == false &&
                m_hitCountCtrl.showing == false &&
                m_specialTextCtrl.showing == false)
            {
                Close();
            }
        }

        /// <summary>
        /// クリティカル表示
        /// </summary>
        public void ShowCritical()
        {
            // Opening the window first keeps UpdateBattleLoop driving the controller; if the
            // window is already open, only the controller is started.
            Open();
            m_criticalCtrl.Open();            
        }

        /// <summary>
        /// ヒット回数の表示
        /// </summary>
        public void ShowHitCount(int hitCount)
        {
            Open();
            m_hitCountCtrl.Open(hitCount);
        }

        /// <summary>
        /// 特殊表記の表示
        /// </summary>
        public void ShowSpecialText(string specialText)
        {
            Open();
            m_specialTextCtrl.ShowSpecialText(specialText);
        }
    }
}
