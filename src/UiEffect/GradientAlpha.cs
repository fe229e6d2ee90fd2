using UnityEngine.UI;

namespace UiEffect
{
    /// <summary>
    ///     Fades the alpha of a UI graphic from its top to its bottom. The gradient is moved down
    ///     by gradientOffsetVertical.
    /// </summary>
    public class GradientAlpha : BaseMeshEffect
    {
        public float alphaTop = 1f;
        public float alphaBottom = 1f;
        public float gradientOffsetVertical;
    }
}
