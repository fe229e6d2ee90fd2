/*
 * Runs an ending sequence on the materials and particle systems under this object, driven by
 * elapsed time. Awake gathers the materials of all child renderers, and Start gathers the particle
 * systems under the configured root. On each Update, once endrollTimeLength holds a positive
 * value, the frame's delta is added to the elapsed time and two independent timelines are stepped.
 * Each texture entry and each particle entry fires when the elapsed time reaches its
 * m_animationTime multiplied by the total length, then blends over its m_blendTime seconds before
 * the next entry is considered.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{
    public class RenderAnimationEndrollPlayer : BaseMonoBehaviour
    {
        /// <summary>
        /// One texture timeline entry: m_animationTime is a multiplier of endrollTimeLength (0.5 of
        /// 120 seconds fires at 60 seconds), and m_blendTime is in seconds.
        /// </summary>
        [Serializable]
        public struct RenderAnimationEndrollTexture
        {
            public UnityEngine.Texture2D m_texture;
            public float m_animationTime;
            public float m_blendTime;
        }

        [Serializable]
        public struct RenderAnimationEndrollParticleParameter
        {
            public float m_emissionRate;
            public float m_animationTime;
            public float m_blendTime;
        }

        [Serializable]
        public struct RenderAnimationEndrollParticle
        {
            public GameObject m_controllTargetRoot;
            /// <summary>
            /// Unity does not serialize this field because it is private; Start fills it from
            /// m_controllTargetRoot, and until then both methods below do nothing.
            /// </summary>
            private ParticleSystem[] m_controllTargetParticles;
            public RenderAnimationEndrollParticleParameter[] m_parameters;

            public void SetParticles(ParticleSystem[] particles)
            {
                m_controllTargetParticles = particles;
            }

            /// <summary>
            /// Play(true) also starts each system's child systems.
            /// </summary>
            public void PlayParticle()
            {
                if (m_controllTargetParticles == null)
                {
                    return;
                }
                for (int i = 0; i < m_controllTargetParticles.Length; ++i)
                {
                    m_controllTargetParticles[i].Play(true);
                }
            }

            public void SetParticleEmissionRate(float rate)
            {
                if (m_controllTargetParticles == null)
                {
                    return;
                }
                for (int i = 0; i < m_controllTargetParticles.Length; ++i)
                {
                    RenderUtility.SetEmissionRate(m_controllTargetParticles[i], rate);
                }
            }
        }

        /// <summary>
        /// With exactly one entry, that texture is written on every frame. With more entries, they
        /// are taken in array order and only the entry at m_textureIndex is tested, so an entry
        /// with an earlier time than the one before it fires as soon as that one finishes.
        /// </summary>
        public RenderAnimationEndrollTexture[] m_textures;
        /// <summary>
        /// This is a struct field, so calls such as m_particles.SetParticles act on the stored
        /// value itself; copying it into a local first would change only the copy.
        /// </summary>
        public RenderAnimationEndrollParticle m_particles;
        private List<Material> m_materials = new List<Material>();
        private int m_textureIndex = 0;
        /// <summary>
        /// A value of -1 means the current entry's blend has not started; a value from 0 to 1 is
        /// the progress of a running blend.
        /// </summary>
        private float m_textureBlendRate = -1.0f;
        private float m_textureBlendTime = 0.0f;
        private int m_particleIndex = 0;
        /// <summary>
        /// Uses the same -1 sentinel as m_textureBlendRate, here for the particle emission blend.
        /// </summary>
        private float m_particleBlendLerp = -1.0f;
        private float m_particleBlendTime = 0.0f;
        /// <summary>
        /// These hold the emission rate at the start of the running blend and the rate it blends
        /// toward; Cur also carries the last target into the next blend as its start value.
        /// </summary>
        private float m_particleBlendRateOld = 0.0f;
        private float m_particleBlendRateCur = 0.0f;
        private float m_elapsedTime = 0.0f;
        private float m_endrollTimeLength = 0.0f;

        /// <summary>
        /// This property is write-only. Update does nothing while the value is 0 or less, so
        /// nothing advances until a caller sets it.
        /// </summary>
        public float endrollTimeLength
        {
            set
            {
                m_endrollTimeLength = value;
            }
        }

        private void Awake()
        {
            if (m_materials == null)
            {
                return;
            }
            // Passing true includes renderers on inactive children.
            Renderer[] renderers = this.gameObject.GetComponentsInChildren<Renderer>(true);
            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; ++i)
                {
                    for (int j = 0; j < renderers[i].materials.Length; ++j)
                    {
                        m_materials.SafeAdd<Material>(renderers[i].materials[j]);
                    }
                }
            }
        }

        private void Start()
        {
            GameObject root = m_particles.m_controllTargetRoot;
            if (root != null)
            {
                // This call is made without includeInactive, so only the particle systems active
                // at Start are controlled.
                ParticleSystem[] particles = root.GetComponentsInChildren<ParticleSystem>();
                m_particles.SetParticles(particles);
            }
        }

        private void UpdateTexture(float deltaTime)
        {
            // A single texture goes to both texture slots with a second-map rate of 0 on every
            // frame, whatever the elapsed time.
            if (m_textures.Length == 1)
            {
                Texture2D texture = m_textures[0].m_texture;
                int mainTexId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MainTex);
                int subTexId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._Albedo2ndMap);
                int subRateId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate);
                for (int i = 0; i < m_materials.Count; ++i)
                {
                    Material mat = m_materials[i];
                    mat.SetTexture(mainTexId, texture);
                    mat.SetTexture(subTexId, texture);
                    RenderUtility.SetMaterialFloat(mat, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, 0.0f, subRateId);
                }
            }
            else
            {
                if (m_textureIndex < m_textures.Length)
                {
                    float time = m_textures[m_textureIndex].m_animationTime * m_endrollTimeLength;
                    // Only the entry at m_textureIndex is tested, so at most one entry changes per
                    // frame.
                    if (time <= m_elapsedTime)
                    {
                        // The first frame past the trigger only arms the blend at rate 0, and time
                        // accrues from the next frame. With a 2-second blend and 0.5-second
                        // frames, the rate runs 0, 0.25, 0.5, 0.75, then 1.
                        if (m_textureBlendRate < 0.0f)
                        {
                            m_textureBlendRate = 0.0f;
                            m_textureBlendTime = 0.0f;
                        }
                        else
                        {
                            m_textureBlendTime += deltaTime;
                            float blendTime = m_textures[m_textureIndex].m_blendTime;
                            if (m_textureBlendTime > blendTime)
                            {
                                m_textureBlendTime = blendTime;
                            }
                            // A blend time of 0 or less completes the blend at once.
                            m_textureBlendRate = blendTime > 0.0f ? m_textureBlendTime / blendTime : 1.0f;
                        }
                        Texture2D texture = m_textures[m_textureIndex].m_texture;
                        // With a null texture nothing is written and the index never advances, so
                        // later entries are not reached.
                        if (texture != null)
                        {
                            int mainTexId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MainTex);
                            int subTexId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._Albedo2ndMap);
                            int subRateId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate);
                            // Once the blend is full, the new texture also becomes the main map,
                            // the second-map rate drops back to 0, and the timeline moves on with
                            // the sentinel reset.
                            if (m_textureBlendRate >= 1.0f)
                            {
                                for (int i = 0; i < m_materials.Count; ++i)
                                {
                                    Material mat = m_materials[i];
                                    mat.SetTexture(mainTexId, texture);
                                    mat.SetTexture(subTexId, texture);
                                    RenderUtility.SetMaterialFloat(mat, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, 0.0f, subRateId);
                                }
                                m_textureIndex++;
                                m_textureBlendRate = -1.0f;
                            }
                            else
                            {
                                for (int i = 0; i < m_materials.Count; ++i)
                                {
                                    Material mat = m_materials[i];
                                    // While the blend runs, the main map keeps whatever texture it
                                    // already had, and the incoming texture goes to the second map
                                    // with the current rate in _Albedo2ndRate.
                                    Texture oldTexture = mat.GetTexture(mainTexId);
                                    mat.SetTexture(mainTexId, oldTexture);
                                    mat.SetTexture(subTexId, texture);
                                    RenderUtility.SetMaterialFloat(mat, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, m_textureBlendRate, subRateId);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void UpdateParticle(float deltaTime)
        {
            if (m_particles.m_parameters == null
            || m_particles.m_parameters.Length <= 0)
            {
                return;
            }
            if (m_particleIndex < m_particles.m_parameters.Length)
            {
                float time = m_particles.m_parameters[m_particleIndex].m_animationTime * m_endrollTimeLength;
                // An entry whose time is 0 or less is applied at once, without blending, and this
                // is the only path that calls PlayParticle. It also sets both blend rates, so the
                // next entry blends from this rate.
                if (time <= 0.0f)
                {
                    float rate = m_particles.m_parameters[m_particleIndex].m_emissionRate;
                    m_particles.SetParticleEmissionRate(rate);
                    m_particles.PlayParticle();
                    m_particleBlendRateOld = rate;
                    m_particleBlendRateCur = rate;
                    m_particleIndex++;
                }
                else
                {
                    if (time <= m_elapsedTime)
                    {
                        // On the arming frame, the blend starts from the previous target rate at a
                        // lerp of 0.
                        if (m_particleBlendLerp < 0.0f)
                        {
                            m_particleBlendLerp = 0.0f;
                            m_particleBlendTime = 0.0f;
                            m_particleBlendRateOld = m_particleBlendRateCur;
                        }
                        else
                        {
                            m_particleBlendTime += deltaTime;
                            float blendTime = m_particles.m_parameters[m_particleIndex].m_blendTime;
                            if (m_particleBlendTime > blendTime)
                            {
                                m_particleBlendTime = blendTime;
                            }
                            // As with the textures, a blend time of 0 or less completes the blend
                            // at once.
                            m_particleBlendLerp = blendTime > 0.0f ? m_particleBlendTime / blendTime : 1.0f;
                        }
                        m_particleBlendRateCur = m_particles.m_parameters[m_particleIndex].m_emissionRate;
                        // For example, blending from 10 to 30 over a 1-second blend gives 20 after
                        // 0.5 seconds.
                        float emissionRate = Mathf.Lerp(m_particleBlendRateOld, m_particleBlendRateCur, m_particleBlendLerp);
                        m_particles.SetParticleEmissionRate(emissionRate);
                        // At full blend the sentinel is reset and the next entry is awaited; that
                        // entry starts from this entry's rate through m_particleBlendRateCur.
                        if (m_particleBlendLerp >= 1.0f)
                        {
                            m_particleBlendLerp = -1.0f;
                            m_particleIndex++;
                        }
                    }
                }
            }
        }

        private void Update()
        {
            // The particle timeline is also skipped when there are no texture entries, because
            // both steps run only after this check.
            if (m_textures == null
            || m_textures.Length <= 0)
            {
                return;
            }
            if (m_endrollTimeLength <= 0.0f)
            {
                return;
            }
            float deltaTime = RenderUtility.GetDeltaTime();
            // Elapsed time is advanced before both steps, so an entry fires on the frame its time
            // is reached.
            m_elapsedTime += deltaTime;
            UpdateTexture(deltaTime);
            UpdateParticle(deltaTime);
        }
    }
}
