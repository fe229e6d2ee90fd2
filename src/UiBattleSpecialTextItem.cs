/*
 * Drives one special-effect text slot. Show sets the text, activates the slot, plays the open
 * animation and resets the elapsed time; UpdateBattleLoop adds GameManager deltaTime until the
 * display time is reached and then calls Hide(true). The animated hide clears the text and
 * deactivates the slot in the close animation's callback, while Hide(false) does so at once and
 * stops the animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// ボス攻撃の特殊演出を表示するアイテムコントローラ.
    /// </summary>
    public class UiBattleSpecialTextItem : UiBaseMonoBehaviour
    {
        /// <summary>
        /// Display time before the close animation starts, measured in GameManager deltaTime.
        /// </summary>
        const float SHOW_TIME = 2.0f;

        /// <summary>テキスト.</summary>
        [SerializeField]
        Text m_txtSpecialText;

        /// <summary>アニメーター.</summary>
        [SerializeField]
        AnimationController m_animCtrl;

        /// <summary>経過時間.</summary>
        float m_countTime;


        /// <summary>
        /// 現在表示中フラグ.
        /// </summary>
        public bool showing
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// 表示中のテキスト.
        /// </summary>
        public string text
        {
            get { return m_txtSpecialText.text; }
        }


        /// <summary>
        /// 演出テキストを表示.
        /// </summary>
        public void Show(string specialText)
        {
            // A slot already showing, or an empty text, is ignored.
            if (showing || specialText.IsNullOrEmpty())
            {
                return;
            }
            m_txtSpecialText.text = specialText;
            gameObject.SetActive(true);
            m_animCtrl.PlaySimple("SpecialEffect@open", false, 1.0f);
            // Elapsed time restarts from zero for each new text.
            m_countTime = 0;
        }

        /// <summary>
        /// 演出テキストを非表示.
        /// </summary>
        public void Hide(bool isAnimation)
        {
            if (!showing)
            {
                return;
            }
            if (isAnimation)
            {
                // Once time is up, UpdateBattleLoop calls Hide(true) every loop until the callback
                // deactivates the slot, so the close animation is started only if it is not
                // already playing.
                if (m_animCtrl.GetPlayingAnimationStateName() != "SpecialEffect@close")
                {
                    m_animCtrl.PlaySimple("SpecialEffect@close", false, 1.0f, delegate {
                        m_txtSpecialText.text = null;
                        gameObject.SetActive(false);
                    });
                }
            }
            else
            {
                // Immediate hide: the text is cleared and the slot is deactivated before the
                // animation is stopped.
                m_txtSpecialText.text = null;
                gameObject.SetActive(false);
                m_animCtrl.StopPlayingAnimation();
            }
        }

        /// <summary>
        /// バトルループ毎に呼ばれる更新処理.
        /// </summary>
        public void UpdateBattleLoop()
        {
            if (!showing)
            {
                return;
            }
            // Active itself but not in the hierarchy means a parent is inactive; the slot is then
            // hidden at once without animation.
            if (!gameObject.activeInHierarchy)
            {
                Hide(false);
                return;
            }
            // E.g. with deltaTime 0.5 the count goes 0.5, 1.0, 1.5, 2.0, and the next loop starts
            // the close.
            if (m_countTime < SHOW_TIME)
            {
                m_countTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            }
            else
            {
                Hide(true);
            }
        }
    }
}
