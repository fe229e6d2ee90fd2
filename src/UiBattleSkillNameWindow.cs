/*
 * Shows the name of an activated skill on a banner whose background sprites follow the given
 * WindowType, and can close itself after a countdown. The plain open sets the name, a 1.25 timer
 * and the background before opening; the crash open puts the crash name in the main text and the
 * skill name in the second text, uses a 2.0 timer, and plays the crash animation. UpdateBattleLoop
 * counts the timer down with GameManager deltaTime only when auto close was requested. Close
 * clears both texts and hides the crash object.
 */
using UnityEngine;
using UnityEngine.UI;
using static Garveto.ExcelDefine;

namespace Garveto
{
    /// <summary>
    /// 発動スキル名のウィンドウ.
    /// </summary>
    public class UiBattleSkillNameWindow : UiBattleBaseWindow
    {
        /// <summary>
        /// Countdown lengths, reduced by GameManager deltaTime in UpdateBattleLoop.
        /// </summary>
        const float SHOW_TIME = 1.25f;
        const float SHOW_TIME_CRASH = 2.0f;

        [SerializeField, Header("UiBattleSkillNameWindow")]
        Text m_txtSkillName;

        [SerializeField]
        GameObject m_goSkillNameCrash;

        [SerializeField]
        Text m_txtSkillNameCrash;

        [SerializeField]
        Image[] m_imgBgs;

        [SerializeField]
        Sprite m_sprBgNormalAction;

        [SerializeField]
        Sprite m_sprBgEnemyAction;

        [SerializeField]
        Sprite m_sprBgOriginalCommand;

        /// <summary>
        /// When false, the window stays up until Close is called.
        /// </summary>
        bool m_autoClose;
        float m_countTime;


        /// <summary>
        /// ウィンドウが開いているか.
        /// </summary>
        public override bool showing
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// 表示中のスキル名.
        /// </summary>
        public string nowShowingName
        {
            get
            {
                if (showing)
                {
                    // For a crash skill this returns the crash name, since that is what the main
                    // text holds.
                    return m_txtSkillName.text;
                }
                return null;
            }
        }


        /// <summary>
        /// 事前初期化.
        /// </summary>
        public override void PreInitialize()
        {
            Close();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public override void Initialize()
        {
            Awake();
            Close();
        }

        /// <summary>
        /// 終了処理.
        /// </summary>
        public override void Uninitialize()
        {
            Close();
        }

        /// <summary>
        /// スキル実行.
        /// </summary>
        public void Open(string skillName, bool autoClose, WindowType windowType)
        {
            // An empty name leaves the window untouched; OpenCrash has no such check.
            if (skillName.IsNullOrEmpty())
            {
                return;
            }
            m_txtSkillName.text = skillName;
            m_autoClose = autoClose;
            // Text, timer and background are set before Open, which returns early if already
            // showing, so a repeat call while open still swaps the name and restarts the
            // countdown.
            m_countTime = SHOW_TIME;
            SetWindowType(windowType);
            Open();
        }

        /// <summary>
        /// クラッシュスキル実行.
        /// </summary>
        public void OpenCrash(string skillName, string crashName, bool autoClose, WindowType windowType)
        {
            // The main text receives the crash name and the second text the skill name.
            m_txtSkillName.text = crashName;
            m_txtSkillNameCrash.text = skillName;
            m_autoClose = autoClose;
            m_countTime = SHOW_TIME_CRASH;
            SetWindowType(windowType);
            Open();

            // Played on every call, including when the window was already showing.
            animCtrl.Play("ui_btl_crash@crash", false, 0.1f, 1.0f);
        }

        /// <summary>
        /// ウィンドウを開く.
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
        /// ウィンドウを閉じる.
        /// </summary>
        public override void Close()
        {
            if (!showing)
            {
                return;
            }
            // Both texts are emptied so nowShowingName and a later open start from blank text.
            m_txtSkillName.text = null;
            m_txtSkillNameCrash.text = null;
            m_goSkillNameCrash.SetActive(false);
            SetActive(false);
        }

        /// <summary>
        /// バトルループ毎に呼ばれる更新処理.
        /// </summary>
        public override void UpdateBattleLoop()
        {
            if (!showing)
            {
                return;
            }
            if (m_autoClose)
            {
                // E.g. a 1.25 timer with deltaTime 0.5 goes to 0.75, then 0.25, then -0.25,
                // closing on the third loop.
                m_countTime -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                if (m_countTime <= 0)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// ウィンドウの種類.
        /// </summary>
        void SetWindowType(WindowType windowType)
        {
            // Every background image gets the same sprite; an enum value not listed here leaves
            // the sprites unchanged.
            for (int i = 0; i < m_imgBgs.Length; i++)
            {
                switch (windowType)
                {
                    case WindowType.NormalAction:
                        m_imgBgs[i].sprite = m_sprBgNormalAction;
                        break;

                    case WindowType.EnemyAction:
                        m_imgBgs[i].sprite = m_sprBgEnemyAction;
                        break;

                    case WindowType.OriginalCommand:
                        m_imgBgs[i].sprite = m_sprBgOriginalCommand;
                        break;
                }
            }
        }

        /// <summary>
        /// Selects which background sprite SetWindowType applies.
        /// </summary>
        public enum WindowType
        {
            NormalAction,
            EnemyAction,
            OriginalCommand,
        }
    }
}
