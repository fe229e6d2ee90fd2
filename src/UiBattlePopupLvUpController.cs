/*
 * Shows a popup at a given anchored position and hides it once accumulated GameManager deltaTime
 * exceeds the animation clip's length. The owner must call UpdatePopupText each frame for the
 * popup to close.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattlePopupLvUpController : UiBaseMonoBehaviour
    {
        [UnityEngine.SerializeField]
        AnimationClip m_animClip;

        float m_autoCloseTime = 0.0f;
        float m_countTime = 0.0f;

        public bool showing { get; private set; }

        public void Show(Vector2 anchordPosition)
        {
            //座標合わせ.
            rectTransform.anchoredPosition = anchordPosition;
            //演出時間設定.
            m_autoCloseTime = m_animClip.length;
            m_countTime = 0.0f;
            gameObject.SetActive(true);
            showing = true;
        }
        public void Close()
        {
            gameObject.SetActive(false);
            showing = false;
        }
        public void UpdatePopupText()
        {
            if (showing == false)
                return;

            // Time is counted from Show, which resets the counter to 0.
            m_countTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;

            if (m_countTime > m_autoCloseTime)
            {
                Close();
            }
        }
    }
}
