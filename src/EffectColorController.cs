/*
 * Drives the alpha of a RenderEffectUnit over time. SetFade starts a one-shot fade from one value
 * to another, SetPingPong starts an endless back-and-forth, and Update advances the active one by
 * GameManager's deltaTime each frame. A one-shot fade can carry a callback that receives the
 * renderer when the fade finishes or when Stop is called; a ping-pong never has one. Initialize
 * must supply the renderer first, otherwise every alpha write is skipped and alpha reads as 1.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// EftectColorController.
    /// </summary>
    public class EffectColorController : BaseMonoBehaviour
    {
        /// <summary>
        /// アニメーション.
        /// </summary>
        private enum Animation
        {
            /// <summary>
            /// なし.
            /// </summary>
            None = 0,

            /// <summary>
            /// 色変更.
            /// </summary>
            FadeColor,

            /// <summary>
            /// 透明度変更.
            /// </summary>
            FadeAlpha,

            /// <summary>
            /// 色変更(往復).
            /// </summary>
            PingPongColor,

            /// <summary>
            /// 透明度変更(往復).
            /// </summary>
            PingPongAlpha,
        }

        /// <summary>
        /// レンダラ.
        /// </summary>
        private RenderEffectUnit m_renderer = null;

        /// <summary>
        /// アニメーション.
        /// </summary>
        private Animation m_animation = Animation.None;

        /// <summary>
        /// To.
        /// </summary>
        private Color m_to = new Color();

        /// <summary>
        /// From.
        /// </summary>
        private Color m_from = new Color();

        /// <summary>
        /// 時間.
        /// </summary>
        private float m_time = 0f;

        /// <summary>
        /// トータル時間.
        /// </summary>
        private float m_totalTime = 0f;

        /// <summary>
        /// 反転スイッチ.
        /// </summary>
        private bool m_pingPongSwitch = false;

        /// <summary>
        /// 完了時のコールバック.
        /// </summary>
        private System.Action<RenderEffectUnit> m_finishCallback = null;

        /// <summary>
        /// 現在の透明度を取得します.
        /// </summary>
        public float alpha
        {
            // With no renderer the effect reports full opacity.
            get { return (m_renderer == null) ? 1f : m_renderer.alpha; }
        }

        /// <summary>
        /// アニメーション中かどうか取得します.
        /// </summary>
        public bool isAnimation
        {
            // Stays true for a ping-pong until Stop is called, because that mode never ends by
            // itself.
            get { return (m_animation != Animation.None); }
        }

        /// <summary>
        /// 初期化します.
        /// </summary>
        /// <param name="renderer">Renderer.</param>
        public void Initialize(RenderEffectUnit renderer)
        {
            m_renderer = renderer;
        }

        /// <summary>
        /// 自身の更新.
        /// </summary>
        public void Update()
        {
            switch (m_animation)
            {
                case Animation.FadeAlpha:
                    {
                        // Time is clamped at m_totalTime so the final frame lands exactly on the
                        // target. Example: from 0 to 1 over 0.5 s with a deltaTime of 0.2 gives
                        // alpha 0.4, then 0.8, then 1.0 on the third frame, which ends the fade.
                        m_time = Mathf.Min(m_time + SingletonMonoBehaviour<GameManager>.instance.deltaTime, m_totalTime);
                        SetAlpha(Mathf.Lerp(m_from.a, m_to.a, m_time / m_totalTime));
                        if (m_time >= m_totalTime)
                        {
                            // The state is reset and the callback field cleared before the call,
                            // so the callback can start a new fade without that fade being wiped
                            // out afterwards.
                            m_animation = Animation.None;
                            System.Action<RenderEffectUnit> callback = m_finishCallback;
                            m_finishCallback = null;
                            callback.Call(m_renderer);
                        }
                        break;
                    }

                case Animation.PingPongAlpha:
                    {
                        // m_time runs up to m_totalTime and then back down to 0, so the alpha
                        // swings from m_from to m_to and back. Example: from 1 to 0 over 1 s
                        // reaches 0 after one second and is back at 1 one second later, then
                        // repeats.
                        if (m_pingPongSwitch == false)
                        {
                            m_time = Mathf.Min(m_time + SingletonMonoBehaviour<GameManager>.instance.deltaTime, m_totalTime);
                            SetAlpha(Mathf.Lerp(m_from.a, m_to.a, m_time / m_totalTime));
                            if (m_time >= m_totalTime)
                            {
                                m_pingPongSwitch = true;
                            }
                        }
                        else
                        {
                            // Clamped at 0 so the return leg ends exactly on the start value
                            // before the direction switches again.
                            m_time = Mathf.Max(m_time - SingletonMonoBehaviour<GameManager>.instance.deltaTime, 0f);
                            SetAlpha(Mathf.Lerp(m_from.a, m_to.a, m_time / m_totalTime));
                            if (m_time <= 0)
                            {
                                m_pingPongSwitch = false;
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 透明度を設定します.
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        public void SetAlpha(float alpha)
        {
            if (m_renderer == null)
            {
                return;
            }
            // Writes straight to the renderer, so a running animation overwrites this value on its
            // next Update.
            m_renderer.alpha = alpha;
        }

        /// <summary>
        /// フェードします.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="time">Time.</param>
        public void SetFade(float from, float to, float time, System.Action<RenderEffectUnit> finishCallback = null)
        {
            // A zero or negative duration stops any running animation, dropping its callback,
            // then applies the end value at once and fires the callback straight away, which
            // also avoids dividing by zero in Update.
            if (time <= 0f)
            {
                m_animation = Animation.None;
                m_finishCallback = null;
                SetAlpha(to);
                finishCallback.Call(m_renderer);
                return;
            }

            // The start value is applied at once so the first frame does not show the old alpha;
            // only the alpha channel of m_from and m_to is used.
            SetAlpha(from);
            m_from.a = from;
            m_to.a = to;
            m_time = 0f;
            m_totalTime = time;
            m_animation = Animation.FadeAlpha;
            // Replacing the field drops the callback of any fade already in progress without
            // calling it.
            m_finishCallback = finishCallback;
        }

        /// <summary>
        /// 往復フェードします.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="time">Time.</param>
        public void SetPingPong(float from, float to, float time)
        {
            // A zero or negative duration only shows the start value and leaves any running
            // animation as it was.
            if (time <= 0f)
            {
                SetAlpha(from);
                return;
            }

            SetAlpha(from);
            m_from.a = from;
            m_to.a = to;
            m_time = 0f;
            m_totalTime = time;
            m_pingPongSwitch = false;
            m_animation = Animation.PingPongAlpha;
            // A ping-pong has no end, so any pending fade callback is discarded.
            m_finishCallback = null;
        }

        /// <summary>
        /// アニメーションを停止します.
        /// </summary>
        public void Stop()
        {
            m_animation = Animation.None;
            System.Action<RenderEffectUnit> callback = m_finishCallback;
            m_finishCallback = null;
            // The pending callback fires even though the fade did not reach its target, and the
            // alpha stays where it stopped.
            callback.Call(m_renderer);
        }
    }
}
