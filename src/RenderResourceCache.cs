/*
 * Caches render resources that are used throughout play: condition textures for the freeze and
 * stone states, kept by ResourceKind, plus a gene colour object and UI light probes. Initialize
 * must run before CacheResident, which fills the texture list through the ResourcesManager
 * singleton. GetTexture and GetUILightProbes then read what was cached. SetDefault and Update have
 * empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    [System.Serializable]
    public class RenderResourceCache
    {
        public enum ResourceKind
        {
            TextureFreeze,
            TextureStone,
        }

        /// <summary>
        /// Pairs a resource file name and its ResourceKind, both fixed at construction, with the
        /// loaded object. The object stays null until it is assigned through resource.
        /// </summary>
        public class RenderResourceCacheAsset<T> where T : UnityEngine.Object
        {
            private string m_filename;
            private ResourceKind m_kind;
            private T m_resource;

            public RenderResourceCacheAsset(string filename, ResourceKind kind)
            {
                m_filename = filename;
                m_kind = kind;
            }

            public string filename
            {
                get
                {
                    return m_filename;
                }
            }

            public ResourceKind kind
            {
                get
                {
                    return m_kind;
                }
            }

            public T resource
            {
                get
                {
                    return m_resource;
                }
                set
                {
                    m_resource = value;
                }
            }
        }

        public RenderGeneColorObject m_geneColorBase = null;
        public LightProbes m_uiLightProbes = null;

        /// <summary>
        /// Stays null until Initialize runs, so before then CacheTexture stores nothing and
        /// GetTexture returns null.
        /// </summary>
        private List<RenderResourceCacheAsset<Texture>> m_textureList = null;

        public RenderResourceCache()
        {
        }

        public void Initialize()
        {
            m_textureList = new List<RenderResourceCacheAsset<Texture>>();
        }

        public void SetDefault()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// Each call appends one entry for every texture that GetAsset finds, so a second call adds
        /// duplicates; GetTexture still returns the first. The two loaded objects are requested
        /// only while their fields are null, so a value that is already assigned is kept.
        /// </summary>
        public void CacheResident()
        {
            CacheTexture(ResourcesManager.RENDER_CONDITION_ICE, ResourceKind.TextureFreeze);
            CacheTexture(ResourcesManager.RENDER_CONDITION_STONE, ResourceKind.TextureStone);

            if (m_geneColorBase == null)
            {
                SingletonMonoBehaviour<ResourcesManager>.instance.LoadSync<RenderGeneColorObject>(ResourcesManager.RENDER_GENE_COLOR_BASE, out m_geneColorBase, ResourcesLoadCategory.Dynamic);
            }
            if (m_uiLightProbes == null)
            {
                SingletonMonoBehaviour<ResourcesManager>.instance.LoadSync<LightProbes>(ResourcesManager.RENDER_UI_LIGHTPROBE, out m_uiLightProbes, ResourcesLoadCategory.Dynamic);
            }
        }

        /// <summary>
        /// A linear search that returns the first entry of the given kind. A kind whose texture
        /// CacheTexture did not find yields null.
        /// </summary>
        public Texture GetTexture(ResourceKind kind)
        {
            if (m_textureList == null)
            {
                return null;
            }

            int _length = m_textureList.Count;
            for (int i = 0; i < _length; i++)
            {
                if (m_textureList[i].kind == kind)
                {
                    return m_textureList[i].resource;
                }
            }
            return null;
        }

        public LightProbes GetUILightProbes()
        {
            return m_uiLightProbes;
        }

        /// <summary>
        /// The entry is added only when GetAsset reports success, so a missing texture leaves no
        /// entry for its kind.
        /// </summary>
        private void CacheTexture(string resourceName, ResourceKind kind)
        {
            if (m_textureList == null)
            {
                return;
            }

            RenderResourceCacheAsset<Texture> _asset = new RenderResourceCacheAsset<Texture>(resourceName, kind);
            if (_asset != null)
            {
                Texture _texture = null;
                if (SingletonMonoBehaviour<ResourcesManager>.instance.GetAsset<Texture>(_asset.filename, out _texture))
                {
                    _asset.resource = _texture;
                    m_textureList.Add(_asset);
                }
            }
        }
    }
}
