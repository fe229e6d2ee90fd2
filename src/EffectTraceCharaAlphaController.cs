/*
 * Makes an effect's alpha follow a FieldCharacter every frame. StartTrace records the effect's
 * current alpha and begins following, and LateUpdate copies the character's alpha, or 0 while the
 * character is not visible. PauseTrace and ResumeTrace toggle following while keeping the
 * character, and ClearTrace forgets the character and restores the recorded alpha.
 */
namespace Garveto
{
    /// <summary>
    /// エフェクトをキャラの透明度トレースするクラス.
    /// </summary>
    [UnityEngine.DisallowMultipleComponent]
    [UnityEngine.RequireComponent(typeof(RenderEffectUnit))]
    public class EffectTraceCharaAlphaController : BaseMonoBehaviour
    {
        /// <summary>
        /// エフェクトコンポーネント
        /// </summary>
        private RenderEffectUnit m_effectUnit = null;
        /// <summary>
        /// 現在トレースしているキャラ
        /// </summary>
        private FieldCharacter m_traceFieldChara = null;
        /// <summary>
        /// エフェクトレンダラの透明度の初期値
        /// </summary>
        private float m_orgAlpha = 0f;

        /// <summary>
        /// トレースできる場合にtrue、そうでない場合にfalse
        /// </summary>
        public bool tracing
        {
            get;
            private set;
        }

        /// <summary>
        /// エフェクトコンポーネントを取得
        /// </summary>
        private RenderEffectUnit effectUnit
        {
            get
            {
                if (m_effectUnit == null)
                {
                    // Looked up on first use and cached; RequireComponent keeps the unit present
                    // on this object.
                    m_effectUnit = GetComponent<RenderEffectUnit>();
                }
                return m_effectUnit;
            }
        }

        /// <summary>
        /// 毎フレーム呼ばれる
        /// </summary>
        private void LateUpdate()
        {
            // Running in LateUpdate reads the character's alpha after this frame's Update calls
            // have changed it.
            if (tracing == false || effectUnit == null || m_traceFieldChara == null || m_traceFieldChara.colorController == null)
            {
                return;
            }

            if (m_traceFieldChara.isVisible == false)
            {
                // A hidden character hides the effect completely, whatever alpha the character's
                // color controller holds.
                effectUnit.alpha = 0f;
            }
            else
            {
                effectUnit.alpha = m_traceFieldChara.colorController.alpha;
            }
        }

        /// <summary>
        /// 指定したキャラの透明度トレースを開始する
        /// </summary>
        /// <param name="traceFieldChara">トレースするキャラクタ</param>
        public void StartTrace(FieldCharacter traceFieldChara)
        {
            m_traceFieldChara = traceFieldChara;
            tracing = true;
            if (effectUnit != null)
            {
                // Saved so that ClearTrace can put the effect back as it was before tracing.
                m_orgAlpha = effectUnit.alpha;
            }
        }

        /// <summary>
        /// トレースしていたキャラの設定をクリアする
        /// </summary>
        public void ClearTrace()
        {
            m_traceFieldChara = null;
            tracing = false;
            if (effectUnit != null)
            {
                effectUnit.alpha = m_orgAlpha;
            }
        }

        /// <summary>
        /// トレースを一時中断する
        /// </summary>
        public void PauseTrace()
        {
            // The effect keeps the alpha it had last, and the character stays set so ResumeTrace
            // can continue.
            tracing = false;
        }

        /// <summary>
        /// トレースを再開する
        /// </summary>
        public void ResumeTrace()
        {
            tracing = true;
        }
    }
}
