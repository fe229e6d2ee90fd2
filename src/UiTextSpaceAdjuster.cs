using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// Space added between the characters of the text on the same object.
    /// </summary>
    public class UiTextSpaceAdjuster : BaseMeshEffect
    {
        [SerializeField]
        private float m_spacing;

        public float spacing
        {
            get { return m_spacing; }
        }
    }
}
