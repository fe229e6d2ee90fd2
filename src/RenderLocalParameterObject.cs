/*
 * ScriptableObject holding one area's render settings, grouped with a Mode per group;
 * RenderLocalParameter reads, merges and blends these fields.
 */
using UnityEngine;

namespace Garveto {
    public class RenderLocalParameterObject : ScriptableObject
    {
        [SerializeField] public ColliderDetectTarget m_colliderDetectTarget = ColliderDetectTarget.MainCamera;

        [SerializeField] public Mode m_particleDofLengthMode = Mode.Ignore;
        /// <summary>
        /// Fraction of the remaining gap covered per Blend call; ClearParameter sets -1, below this
        /// range, to mark it unset.
        /// </summary>
        [SerializeField] [Range(0.0f,1.0f)] public float m_blendSpeed;
        [SerializeField] public float m_particleDofLength;

        [SerializeField] public Mode m_postCcMode = Mode.Ignore;
        /// <summary>
        /// Gamma starts at 1, the value Blend uses as its default.
        /// </summary>
        [SerializeField] public float m_postCcGammaR = 1.0f;
        [SerializeField] public float m_postCcGammaG = 1.0f;
        [SerializeField] public float m_postCcGammaB = 1.0f;
        [Range( -100.0f, 100.0f ), SerializeField] public float m_postCcContrast;
        [SerializeField] [Range(-150.0f, 150.0f)] public float m_postCcBrightness;
        /// <summary>
        /// Color.clear has every channel at 0, the value Blend moves colour channels toward.
        /// </summary>
        [SerializeField] public Color m_postCcBlendColor = Color.clear;
        [SerializeField] [Range(0.0f,1.0f)] public float m_postCcSepiaRate;
        [SerializeField] [Range(0.0f,1.0f)] public float m_postCcMonochromeRate;

        [SerializeField] public Mode m_fogMode = Mode.Ignore;
        [SerializeField] public RenderFogParameter m_fogParameter = new RenderFogParameter();

        [SerializeField] public Mode m_vignetteMode = Mode.Ignore;
        [SerializeField] public Mode m_colorGradingMode = Mode.Ignore;
        [SerializeField] public RenderPostEffectParameter m_postEffectParameter = new RenderPostEffectParameter();

        public enum ColliderDetectTarget
        {
            MainCamera,
            Player,
        }

        /// <summary>
        /// Default pulls a group toward default values, Write applies the stored values, and Ignore
        /// as a source leaves the target group unchanged.
        /// </summary>
        public enum Mode
        {
            Default = 0,
            Write,
            Ignore,
        }
    }
}
