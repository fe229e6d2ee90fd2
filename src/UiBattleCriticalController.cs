/*
 * Shows the critical-hit popup. Open resets the timer and plays the "Critical@open" animation, or
 * replays it when that animation is already playing. UpdateBattleLoop adds game deltaTime until
 * SHOW_TIME, then starts "Critical@close". The close animation's completion callback hides the
 * object. Hide(false) stops the animation and hides at once.
 */
using UnityEngine;

namespace Garveto
{
    public class UiBattleCriticalController : UiBaseMonoBehaviour
    {
        #region Constant
        /// <summary>
        /// Seconds the popup stays before closing, counted with GameManager.deltaTime.
        /// </summary>
        private const float SHOW_TIME = 1.0f;
        #endregion Constant

        #region Variables
        [SerializeField]
        private AnimationController m_animCtrl = null;

        private float m_countTime = 0f;
        #endregion Variables

        #region Properties
        public bool showing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }
        #endregion Properties

        #region Public
        public void Initialize()
        {
            gameObject.SetActive(false);
        }

        public void Uninitialize()
        {
            gameObject.SetActive(false);
            m_countTime = 0;
        }

        public void Open()
        {
            // Resetting in both branches means repeated hits keep the popup up for a full second
            // after the latest one. If the close animation is playing, the open animation starts
            // again.
            m_countTime = 0.0f;

            if (showing == true && m_animCtrl.GetPlayingAnimationStateName() == "Critical@open")
            {
                m_animCtrl.RePlayPlayingAnimation();
                return;
            }

            gameObject.SetActive(true);

            m_animCtrl.PlaySimple("Critical@open", false, 1.0f, null);
        }

        public void Hide(bool isAnimation)
        {
            if (showing == false)
            {
                return;
            }

            if (isAnimation == true)
            {
                m_animCtrl.Play("Critical@close", false, 0f, 1f, 0f, null, () =>
                {
                    gameObject.SetActive(false);
                    m_countTime = 0;
                });
            }
            else
            {
                m_animCtrl.StopPlayingAnimation();

                gameObject.SetActive(false);
                m_countTime = 0f;
            }
        }

        public void UpdateBattleLoop()
        {
            if (showing == false)
            {
                return;
            }

            if (gameObject.activeInHierarchy == false)
            {
                // The object is active itself but not in the hierarchy, so it is hidden
                // immediately without animation.
                Hide(false);
                return;
            }

            if (m_countTime < SHOW_TIME)
            {
                m_countTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                return;
            }

            // Stops Hide(true) from restarting the close animation every frame while it plays.
            if (m_animCtrl.GetPlayingAnimationStateName() != "Critical@close")
            {
                Hide(true);
            }
        }
        #endregion Public
    }
}
