/*
 * Holds one set of area render settings and combines several such sets into the values handed to
 * the renderer. Each group of settings (particle depth of field, post colour correction, fog,
 * vignette, colour grading) carries a Mode: Write uses the stored values, Default stands for
 * built-in default values, and Ignore contributes nothing. MergeOverWrite and MergeUpdate gather
 * groups from other instances into this one. Blend moves this instance's values toward another's
 * at that instance's blend speed. UpdateParameter passes the result to the RenderManager
 * subsystems, and every method works on the shared m_parameter filled in Awake.
 */
using UnityEngine;

namespace Garveto
{
    public class RenderLocalParameter : BaseMonoBehaviour
    {
        [SerializeField] public RenderLocalParameterObject m_parameter = null;

        // post cc
        [System.NonSerialized] RenderColorToneCorrectionContrast m_ccContrast = new RenderColorToneCorrectionContrast();
        /// <summary>
        /// Filter objects kept across UpdateParameter calls; only their values change there, and
        /// they are not saved with the component.
        /// </summary>
        [System.NonSerialized] RenderColorToneCorrectionBrightness m_ccBrightness = new RenderColorToneCorrectionBrightness();
        [System.NonSerialized] RenderColorToneCorrectionBlend m_ccBlend = new RenderColorToneCorrectionBlend();
        /// <summary>
        /// The rate given here is replaced by m_postCcSepiaRate or m_postCcMonochromeRate in
        /// UpdateParameter before the filter is handed to the colour tone manager.
        /// </summary>
        [System.NonSerialized] RenderColorToneCorrectionSepia m_ccSepia = new RenderColorToneCorrectionSepia( 1.0f );
        [System.NonSerialized] RenderColorToneCorrectionMonochrome m_ccMonochrome = new RenderColorToneCorrectionMonochrome( 1.0f );

        /// <summary>
        /// Axis-aligned box centred on the world position with size equal to localScale, so parent
        /// scale and any rotation are not taken into account.
        /// </summary>
        public Bounds GetBounds()
        {
            return new Bounds( this.gameObject.transform.position, this.gameObject.transform.localScale );
        }

        /// <summary>
        /// Creates a fresh runtime parameter object when none is assigned, so the other methods can
        /// use m_parameter without null checks; in that case they must not run before Awake.
        /// </summary>
        protected void Awake()
        {
            if ( m_parameter == null )
            {
                m_parameter = ScriptableObject.CreateInstance<RenderLocalParameterObject>();
            }
        }

        /// <summary>
        /// Only the five group modes change; blend speed and stored values are kept, so switching a
        /// group back to Write brings its old values back into use.
        /// </summary>
        public void SetAllMode( RenderLocalParameterObject.Mode mode )
        {
            m_parameter.m_particleDofLengthMode = mode;
            m_parameter.m_postCcMode = mode;
            m_parameter.m_fogMode = mode;
            m_parameter.m_vignetteMode = mode;
            m_parameter.m_colorGradingMode = mode;
        }

        /// <summary>
        /// -1 lies below the 0 to 1 range and marks the speed as unset, since MergeUpdate takes a
        /// source's speed only while it is negative. With every group at Ignore, later MergeUpdate
        /// calls fill the groups in call order, the first source offering a group keeping it.
        /// </summary>
        public void ClearParameter()
        {
            m_parameter.m_blendSpeed = -1.0f;

            SetAllMode( RenderLocalParameterObject.Mode.Ignore );
        }

        /// <summary>
        /// Takes each group from src unless src marks it Ignore, so src wins over what this
        /// instance holds; blend speed is always taken, even when negative. Fog is replaced in
        /// every case, as handled below.
        /// </summary>
        public void MergeOverWrite( RenderLocalParameter src )
        {
            m_parameter.m_blendSpeed = src.m_parameter.m_blendSpeed;

            if ( src.m_parameter.m_particleDofLengthMode != RenderLocalParameterObject.Mode.Ignore )
            {
                m_parameter.m_particleDofLengthMode = src.m_parameter.m_particleDofLengthMode;

                m_parameter.m_particleDofLength = src.m_parameter.m_particleDofLength;
            }

            // Sepia and monochrome rates are copied here as well, as in MergeUpdate.
            if ( src.m_parameter.m_postCcMode != RenderLocalParameterObject.Mode.Ignore )
            {
                m_parameter.m_postCcMode = src.m_parameter.m_postCcMode;

                m_parameter.m_postCcGammaR = src.m_parameter.m_postCcGammaR;
                m_parameter.m_postCcGammaG = src.m_parameter.m_postCcGammaG;
                m_parameter.m_postCcGammaB = src.m_parameter.m_postCcGammaB;
                m_parameter.m_postCcContrast = src.m_parameter.m_postCcContrast;
                m_parameter.m_postCcBrightness = src.m_parameter.m_postCcBrightness;
                m_parameter.m_postCcBlendColor = src.m_parameter.m_postCcBlendColor;
                m_parameter.m_postCcSepiaRate = src.m_parameter.m_postCcSepiaRate;
                m_parameter.m_postCcMonochromeRate = src.m_parameter.m_postCcMonochromeRate;
            }

            // A Default fog resets to a new default parameter object rather than taking src's
            // values.
            if ( src.m_parameter.m_fogMode == RenderLocalParameterObject.Mode.Default )
            {
                m_parameter.m_fogMode = src.m_parameter.m_fogMode;

                m_parameter.m_fogParameter = new RenderFogParameter();
            }
            else
            {
                // Write or Ignore: src's fog goes into a new object; for Ignore, m_flag on that
                // object is zeroed, and the Ignore mode itself is still taken over.
                RenderFogParameter fp = new RenderFogParameter(src.m_parameter.m_fogParameter);
                if ( src.m_parameter.m_fogMode == RenderLocalParameterObject.Mode.Ignore )
                {
                    fp.m_flag = 0.0f;
                }

                m_parameter.m_fogMode = src.m_parameter.m_fogMode;

                m_parameter.m_fogParameter = fp;
            }

            // Vignette and colour grading are written into this instance's own objects, as the fog
            // is copied, so later blending does not change the source zone. Colour grading is
            // blended fully rather than copied, since a copy would share the channel mixer array.
            if ( src.m_parameter.m_vignetteMode != RenderLocalParameterObject.Mode.Ignore )
            {
                m_parameter.m_vignetteMode = src.m_parameter.m_vignetteMode;

                RenderVignetteChromaticAberrationParameter.Copy( m_parameter.m_postEffectParameter.m_vignetteParameter, src.m_parameter.m_postEffectParameter.m_vignetteParameter );
            }

            if ( src.m_parameter.m_colorGradingMode != RenderLocalParameterObject.Mode.Ignore )
            {
                m_parameter.m_colorGradingMode = src.m_parameter.m_colorGradingMode;

                RenderColorGradingParameter.Lerp( m_parameter.m_postEffectParameter.m_colorGradingParameter, m_parameter.m_postEffectParameter.m_colorGradingParameter, src.m_parameter.m_postEffectParameter.m_colorGradingParameter, 1.0f );
            }
        }

        /// <summary>
        /// Works the other way round from MergeOverWrite: only groups this instance still has at
        /// Ignore are filled from src. If src also has Ignore, the group stays open for a later
        /// src.
        /// </summary>
        public void MergeUpdate( RenderLocalParameter src )
        {
            if ( m_parameter.m_blendSpeed < 0.0f )
            {
                m_parameter.m_blendSpeed = src.m_parameter.m_blendSpeed;
            }

            if ( m_parameter.m_particleDofLengthMode == RenderLocalParameterObject.Mode.Ignore )
            {
                m_parameter.m_particleDofLengthMode = src.m_parameter.m_particleDofLengthMode;

                m_parameter.m_particleDofLength = src.m_parameter.m_particleDofLength;
            }

            if ( m_parameter.m_postCcMode == RenderLocalParameterObject.Mode.Ignore )
            {
                m_parameter.m_postCcMode = src.m_parameter.m_postCcMode;

                m_parameter.m_postCcGammaR = src.m_parameter.m_postCcGammaR;
                m_parameter.m_postCcGammaG = src.m_parameter.m_postCcGammaG;
                m_parameter.m_postCcGammaB = src.m_parameter.m_postCcGammaB;
                m_parameter.m_postCcContrast = src.m_parameter.m_postCcContrast;
                m_parameter.m_postCcBrightness = src.m_parameter.m_postCcBrightness;
                m_parameter.m_postCcBlendColor = src.m_parameter.m_postCcBlendColor;
                m_parameter.m_postCcSepiaRate = src.m_parameter.m_postCcSepiaRate;
                m_parameter.m_postCcMonochromeRate = src.m_parameter.m_postCcMonochromeRate;
            }

            if ( m_parameter.m_fogMode == RenderLocalParameterObject.Mode.Ignore )
            {
                m_parameter.m_fogMode = src.m_parameter.m_fogMode;

                // Fog goes through CopyParameter on this instance's own fog object, while vignette
                // and colour grading below take src's field values by plain assignment.
                m_parameter.m_fogParameter.CopyParameter( ref src.m_parameter.m_fogParameter );
            }

            if ( m_parameter.m_vignetteMode == RenderLocalParameterObject.Mode.Ignore )
            {
                m_parameter.m_vignetteMode = src.m_parameter.m_vignetteMode;

                m_parameter.m_postEffectParameter.m_vignetteParameter = src.m_parameter.m_postEffectParameter.m_vignetteParameter;
            }

            if ( m_parameter.m_colorGradingMode == RenderLocalParameterObject.Mode.Ignore )
            {
                m_parameter.m_colorGradingMode = src.m_parameter.m_colorGradingMode;

                m_parameter.m_postEffectParameter.m_colorGradingParameter = src.m_parameter.m_postEffectParameter.m_colorGradingParameter;
            }
        }

        /// <summary>
        /// Blends one float channel and reports its new mode. A side not in Write mode uses
        /// paramDef, and src Ignore leaves dst as it is (already reset to paramDef if dst was not
        /// Write). The result is Write while it stays more than paramThreshold from paramDef;
        /// otherwise it is set to paramDef and Default is returned, so Ignore is never returned.
        /// Example: dst Write 0.5, src Default, default 0, threshold 0.01, rates 0.9 and 0.1 give
        /// 0.45, so Write.
        /// </summary>
        private static RenderLocalParameterObject.Mode BlendParameterFloat( ref float paramDst, float paramSrc, float paramDef, float paramThreshold, RenderLocalParameterObject.Mode modeDst, RenderLocalParameterObject.Mode modeSrc, float rateA, float rateB )
        {
            if ( modeDst != RenderLocalParameterObject.Mode.Write )
            {
                paramDst = paramDef;
            }

            if ( modeSrc != RenderLocalParameterObject.Mode.Write )
            {
                paramSrc = paramDef;
            }

            if ( modeSrc != RenderLocalParameterObject.Mode.Ignore )
            {
                paramDst = paramDst * rateA + paramSrc * rateB;
            }

            if ( Mathf.Abs( paramDst - paramDef ) > paramThreshold )
            {
                return RenderLocalParameterObject.Mode.Write;
            }

            // Setting the value exactly to its default means a channel that has nearly reached it
            // reports Default instead of staying Write for many more calls.
            paramDst = paramDef;

            return RenderLocalParameterObject.Mode.Default;
        }

        /// <summary>
        /// Moves this instance one step toward src at src's blend speed s: each value becomes
        /// value*(1-s) + target*s, so s = 0 changes nothing and s = 1 jumps to src. Repeated calls
        /// each close a fraction of the remaining gap; with s = 0.2 the gap is 0.8, 0.64, then
        /// 0.512 of its start after one, two and three calls.
        /// </summary>
        public void Blend( RenderLocalParameter src )
        {
            float rateA = 1.0f - src.m_parameter.m_blendSpeed;
            float rateB = src.m_parameter.m_blendSpeed;

            // particle dof length
            m_parameter.m_particleDofLengthMode = BlendParameterFloat( ref m_parameter.m_particleDofLength, src.m_parameter.m_particleDofLength, 0.0f, 0.01f, m_parameter.m_particleDofLengthMode, src.m_parameter.m_particleDofLengthMode, rateA, rateB );

            // post cc
            bool ccMode = true;
            // All ten colour correction channels share one mode. Each call reads m_postCcMode as
            // it was before this Blend, because it is only updated after the last channel, and
            // ccMode stays true only if every channel settled back to its default. Gamma defaults
            // to 1 with threshold 0.001, contrast and brightness to 0 with threshold 0.5, and
            // colour and rate channels to 0 with threshold half an 8-bit step (0.5/255).
            if ( BlendParameterFloat( ref m_parameter.m_postCcGammaR, src.m_parameter.m_postCcGammaR, 1.0f, 0.001f, m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcGammaG, src.m_parameter.m_postCcGammaG, 1.0f, 0.001f, m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcGammaB, src.m_parameter.m_postCcGammaB, 1.0f, 0.001f, m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcContrast, src.m_parameter.m_postCcContrast, 0.0f, 0.5f, m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcBrightness, src.m_parameter.m_postCcBrightness, 0.0f, 0.5f, m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcBlendColor.r, src.m_parameter.m_postCcBlendColor.r, 0.0f, (0.5f/255.0f), m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcBlendColor.g, src.m_parameter.m_postCcBlendColor.g, 0.0f, (0.5f/255.0f), m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcBlendColor.b, src.m_parameter.m_postCcBlendColor.b, 0.0f, (0.5f/255.0f), m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcBlendColor.a, src.m_parameter.m_postCcBlendColor.a, 0.0f, (0.5f/255.0f), m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcSepiaRate, src.m_parameter.m_postCcSepiaRate, 0.0f, (0.5f/255.0f), m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }
            if ( BlendParameterFloat( ref m_parameter.m_postCcMonochromeRate, src.m_parameter.m_postCcMonochromeRate, 0.0f, (0.5f/255.0f), m_parameter.m_postCcMode, src.m_parameter.m_postCcMode, rateA, rateB ) != RenderLocalParameterObject.Mode.Default )
            {
                ccMode = false;
            }

            // If this assignment came before the channels above, a Default result would make the
            // later channels reset to their defaults before blending.
            if ( ccMode )
            {
                m_parameter.m_postCcMode = RenderLocalParameterObject.Mode.Default;
            }
            else
            {
                m_parameter.m_postCcMode = RenderLocalParameterObject.Mode.Write;
            }

            // fog
            if ( src.m_parameter.m_fogMode == RenderLocalParameterObject.Mode.Write )
            {
                RenderFogParameter.Lerp( m_parameter.m_fogParameter, m_parameter.m_fogParameter, src.m_parameter.m_fogParameter, rateB );
            }
            else if ( src.m_parameter.m_fogMode == RenderLocalParameterObject.Mode.Default )
            {
                RenderFogParameter.Lerp( m_parameter.m_fogParameter, m_parameter.m_fogParameter, new RenderFogParameter(), rateB );
            }
            // Fog, vignette and colour grading always end in Write mode, whatever src had. When
            // src is Ignore their values stay as they were, and when src is Default they move
            // toward a newly constructed default object.
            m_parameter.m_fogMode = RenderLocalParameterObject.Mode.Write;

            // vignet
            if ( src.m_parameter.m_vignetteMode == RenderLocalParameterObject.Mode.Write )
            {
                // This Lerp takes the destination by ref, unlike the fog and colour grading Lerp
                // calls, and also reads it as the first input.
                RenderVignetteChromaticAberrationParameter.Lerp( ref m_parameter.m_postEffectParameter.m_vignetteParameter, m_parameter.m_postEffectParameter.m_vignetteParameter, src.m_parameter.m_postEffectParameter.m_vignetteParameter, rateB );
            }
            else if ( src.m_parameter.m_vignetteMode == RenderLocalParameterObject.Mode.Default )
            {
                RenderVignetteChromaticAberrationParameter.Lerp( ref m_parameter.m_postEffectParameter.m_vignetteParameter, m_parameter.m_postEffectParameter.m_vignetteParameter, new RenderVignetteChromaticAberrationParameter(), rateB );
            }
            m_parameter.m_vignetteMode = RenderLocalParameterObject.Mode.Write;

            // color grading
            if ( src.m_parameter.m_colorGradingMode == RenderLocalParameterObject.Mode.Write )
            {
                RenderColorGradingParameter.Lerp( m_parameter.m_postEffectParameter.m_colorGradingParameter,  m_parameter.m_postEffectParameter.m_colorGradingParameter, src.m_parameter.m_postEffectParameter.m_colorGradingParameter, rateB );
            }
            else if ( src.m_parameter.m_colorGradingMode == RenderLocalParameterObject.Mode.Default )
            {
                RenderColorGradingParameter.Lerp( m_parameter.m_postEffectParameter.m_colorGradingParameter, m_parameter.m_postEffectParameter.m_colorGradingParameter, new RenderColorGradingParameter(), rateB );
            }
            m_parameter.m_colorGradingMode = RenderLocalParameterObject.Mode.Write;
        }

        /// <summary>
        /// 描画パラメータ更新。
        /// </summary>
        public void UpdateParameter()
        {
            // Each RenderManager subsystem that is null is skipped, and the rest receive the
            // current values.
            RenderParameterManager prmMng = RenderManager.ParameterManager;

            // particle DOF
            if ( prmMng != null )
            {
                prmMng.SetParameterFloat( RenderParameterManager.ID._gParticleDofLength, m_parameter.m_particleDofLength );
                // Gamma is passed as one vector with w fixed at 1.
                prmMng.SetParameterVector4( RenderParameterManager.ID._gPostCcGamma, new Vector4( m_parameter.m_postCcGammaR, m_parameter.m_postCcGammaG, m_parameter.m_postCcGammaB, 1.0f ) );
            }

            // post cc
            m_ccContrast.Value = m_parameter.m_postCcContrast;
            m_ccBrightness.Value = m_parameter.m_postCcBrightness;
            m_ccBlend.srcColor = m_parameter.m_postCcBlendColor;
            // The filter values above are set even when there is no colour tone manager; only
            // handing them over depends on it.
            RenderColorToneCorrectionManager ccMng = RenderManager.ColorToneCorrection;
            if ( ccMng != null )
            {
                // Filters fill consecutive slots from 0: sepia and monochrome only when their rate
                // is above 0, then contrast, brightness and blend every time. With both rates at 0
                // the chain uses slots 0 to 2; with both set, it reaches slot 4.
                int filterIdx = 0;
                if ( m_parameter.m_postCcSepiaRate > 0.0f )
                {
                    m_ccSepia.Rate = m_parameter.m_postCcSepiaRate;
                    ccMng.SetAreaFilter( filterIdx++, m_ccSepia );
                }
                if ( m_parameter.m_postCcMonochromeRate > 0.0f )
                {
                    m_ccMonochrome.Rate = m_parameter.m_postCcMonochromeRate;
                    ccMng.SetAreaFilter( filterIdx++, m_ccMonochrome );
                }
                ccMng.SetAreaFilter( filterIdx++, m_ccContrast );
                ccMng.SetAreaFilter( filterIdx++, m_ccBrightness );
                ccMng.SetAreaFilter( filterIdx++, m_ccBlend );

                ccMng.Update();
            }
            if ( prmMng != null && ccMng != null )
            {
                // The colour matrix is read only after ccMng.Update() has run on the filters set
                // above.
                prmMng.SetParameterMatrix( RenderParameterManager.ID._gPostCcMatrix, ccMng.ColorMatrix );
            }


            // fog
            RenderFogManager fogMng = RenderManager.Fog;
            // When either side is null nothing is assigned, and the fog manager keeps whatever
            // parameter it already had.
            if ( fogMng != null && m_parameter.m_fogParameter != null )
            {
                fogMng.mainParameter = m_parameter.m_fogParameter;
            }


            // post effect
            RenderCameraManager camMng = RenderManager.CameraManager;
            if ( camMng != null )
            {
                // Vignette and colour grading reach the renderer through the camera manager's
                // blend buffer; either is left as it was when this instance has none.
                RenderCameraBlendBuffer blendBuffer = camMng.blendBuffer;
                if ( blendBuffer != null )
                {
                    // vignete
                    RenderVignetteChromaticAberrationParameter vignetteParam = m_parameter.m_postEffectParameter.m_vignetteParameter;
                    if ( vignetteParam != null )
                    {
                        blendBuffer.vignetteChromaticAberrationParameter = vignetteParam;
                    }

                    // color grading
                    RenderColorGradingParameter colorGradingParam = m_parameter.m_postEffectParameter.m_colorGradingParameter;
                    if ( colorGradingParam != null )
                    {
                        blendBuffer.colorGradingParameter = colorGradingParam;
                    }
                }
            }
        }
    }
}
