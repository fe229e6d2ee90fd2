/*
 * Gathers the particle systems under this object in Awake and registers itself with the
 * RenderManager singleton, unregistering on destroy, so that PlayAll and StopAll start or stop
 * them all together.
 */
using UnityEngine;

namespace Garveto
{
    public class RenderCalm : BaseMonoBehaviour
    {
        ParticleSystem[] m_calmParticles;

        private void Awake()
        {
            if (this.gameObject != null)
            {
                // Called without includeInactive, so only the systems active at Awake are
                // gathered.
                m_calmParticles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
            }
            RenderManager instance = SingletonMonoBehaviour<RenderManager>.instance;
            if (instance != null)
            {
                instance.AddRenderCalm(this);
            }
        }
        
        private void OnDestroy()
        {
            RenderManager instance = SingletonMonoBehaviour<RenderManager>.instance;
            if (instance != null)
            {
                instance.RemoveRenderCalm(this);
            }
            m_calmParticles = null;
        }

        public void PlayAll()
        {
            if (m_calmParticles == null)
            {
                return;
            }
            for (int i = 0; i < m_calmParticles.Length; ++i)
            {
                // Play(true) here and Stop(true) in StopAll also act on each system's child
                // systems.
                m_calmParticles[i].Play(true);
            }
        }

        public void StopAll()
        {
            if (m_calmParticles == null)
            {
                return;
            }
            for (int i = 0; i < m_calmParticles.Length; ++i)
            {
                m_calmParticles[i].Stop(true);
            }
        }

    }
}
