/*
 * Fades a mask by moving a CanvasGroup's alpha and an Image's color together over time, and
 * reports when a fade finishes or is cancelled. StartFade cancels any running fade and stores the
 * endpoints in a FadeParam. It then either applies the end state at once or lets Update
 * interpolate each frame using the game manager's delta time. Whenever no fade is running and
 * alpha is 0 or less, Update deactivates the object, which also stops further Updates until
 * StartFade activates it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Garveto
{
    /// <summary>
    /// フェードのマスクとなるクラス
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class UiFadeMask : UiBaseMonoBehaviour
    {
        #region Unityコールバック

        /// <summary>
        /// 透明で開始する
        /// </summary>
        private void Awake()
        {
            // Because the mask starts transparent, the first Update without a running fade
            // deactivates the object.
            m_canvasGroup.alpha = 0;
        }

        /// <summary>
        /// 破棄したときの処理
        /// </summary>
        private void OnDestroy()
        {
            // Clearing drops the stored callbacks along with the fade state.
            fadeParam.Clear();
        }

        #endregion

        /// <summary>
        /// フェード中かどうか
        /// </summary>
        public bool fading
        {
            get
            {
                return fadeParam.fading;
            }
        }

        /// <summary>
        /// フェードパラメータ
        /// </summary>
        private class FadeParam
        {
            public float fromAlpha;
            public float toAlpha;
            public float totalTime;
            public Action onFinish;
            public Action onCancel;

            /// <summary>
            /// fading is true only between a timed StartFade and its finish, cancel or Clear, and
            /// timeCount holds the seconds elapsed in that fade.
            /// </summary>
            public bool fading;
            public float timeCount;

            public Color fromColor = default(Color);
            public Color toColor = default(Color);

            /// <summary>
            /// 初期化
            /// </summary>
            public void Clear()
            {
                fromAlpha = 0;
                toAlpha = 0;
                totalTime = 0;
                fromColor = default(Color);
                toColor = default(Color);
                onFinish = null;
                onCancel = null;

                this.fading = false;
                this.timeCount = 0;
            }
        }

        /// <summary>
        /// フェードパラメータ
        /// </summary>
        private FadeParam fadeParam = new FadeParam();

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            UpdateFade();
        }

        /// <summary>
        /// フェード更新
        /// </summary>
        private void UpdateFade()
        {
            // When idle, an invisible mask hides its object, while a visible one stays shown with
            // its last values.
            if (!fadeParam.fading)
            {
                if (m_canvasGroup.alpha <= 0)
                {
                    //alpha0でオブジェクトを非表示にする
                    gameObject.SetActive(false);
                }

                return;
            }

            fadeParam.timeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            // Alpha and color share the same factor t, so both reach their end values together.
            var t = Easing.Get(Ease.Linear, fadeParam.timeCount, fadeParam.totalTime);
            m_canvasGroup.alpha = Mathf.Lerp(fadeParam.fromAlpha, fadeParam.toAlpha, t);
            m_imgMask.color = Color.Lerp(fadeParam.fromColor, fadeParam.toColor, t);

            // onFinish runs after the final values are written and after Clear. The end values
            // are set exactly, removing any overshoot from the last frame.
            if (fadeParam.timeCount >= fadeParam.totalTime)
            {
                // The callback is captured first because Clear sets onFinish to null.
                var onFinish = fadeParam.onFinish;
                m_canvasGroup.alpha = fadeParam.toAlpha;
                m_imgMask.color = fadeParam.toColor;
                fadeParam.Clear();
                onFinish.Call();
            }
        }

        /// <summary>
        /// フェードをキャンセルする
        /// </summary>
        public void FadeCancel()
        {
            // onCancel runs before Clear, so it is invoked once per fade. Nothing happens when no
            // fade is running.
            if (fadeParam.fading)
            {
                fadeParam.onCancel.Call();
                fadeParam.Clear();
            }
        }

        /// <summary>
        /// 開始
        /// </summary>
        /// <param name="fromAlpha">開始アルファ値</param>
        /// <param name="toAlpha">終了アルファ値</param>
        /// <param name="totalTime">フェード時間</param>
        /// <param name="fromColor">開始色</param>
        /// <param name="toColor">終了色</param>
        /// <param name="onFinish">終了後のコールバック</param>
        /// <param name="onCancel">キャンセル後のコールバック</param>
        public void StartFade(
            float fromAlpha,
            float toAlpha,
            float totalTime,
            Color? fromColor = null,
            Color? toColor = null,
            Action onFinish = null,
            Action onCancel = null
            )
        {
            // Cancelling first fires the previous fade's onCancel, before its parameters are
            // overwritten.
            FadeCancel();
            // Alphas are clamped to 0..1, so 1.5 becomes 1.
            fadeParam.fromAlpha = Mathf.Clamp01(fromAlpha);
            fadeParam.toAlpha = Mathf.Clamp01(toAlpha);
            fadeParam.totalTime = totalTime;
            // Without fromColor the start is black, and without toColor the end keeps fromColor.
            // So StartFade(0, 1, 0.5f) fades black from transparent to opaque over half a second.
            fadeParam.fromColor = fromColor != null ? fromColor.Value : Color.black;
            fadeParam.toColor = toColor != null ? toColor.Value : fadeParam.fromColor;
            fadeParam.onFinish = onFinish;
            fadeParam.onCancel = onCancel;

            // A time of 0 or less applies the end color and alpha immediately and calls onFinish
            // before returning. With toAlpha 0, the next Update then deactivates the object.
            if (fadeParam.totalTime <= 0)
            {
                //時間指定が0以下なら即座に反映
                m_imgMask.color = fadeParam.toColor;
                m_canvasGroup.alpha = toAlpha;
                fadeParam.Clear();
                onFinish.Call();
            }
            else
            {
                //フェードを行う
                m_canvasGroup.alpha = fadeParam.fromAlpha;
                m_imgMask.color = fadeParam.fromColor;
                fadeParam.fading = true;
                fadeParam.timeCount = 0;
            }

            // The object is activated in both branches, so Update runs to advance the fade or do
            // the idle check.
            gameObject.SetActive(true);
        }

        /// <summary>
        /// フェードをキャンセルして透明にする
        /// </summary>
        public void ClearFade()
        {
            // Cancels with the callback, then forces full transparency, so the next Update
            // deactivates the object.
            FadeCancel();
            m_imgMask.color = Color.clear;
            m_canvasGroup.alpha = 0;
        }

        [SerializeField]
        private CanvasGroup m_canvasGroup;

        [SerializeField]
        private Image m_imgMask;
    }
}
