using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// 描画品質定義群
    /// </summary>
    public class RenderQuality
    {
        /// <summary>
        /// 参昭テクスチャ横幅サイズ
        /// </summary>
        public const int s_vertexAnimationTextureWidth = 64;

        /// <summary>
        /// 品質種類
        /// </summary>
        public enum QualityKind
        {
            /// <summary>
            /// Order matters if values are compared, since Low &lt; Middle &lt; High as ints.
            /// </summary>
            Low,        // 低品質
            Middle,     // 中品質
            High,       // 高品質
        }

        /// <summary>
        /// change here.
        /// set: Low, Middle, High
        /// </summary>
        private const QualityKind s_kind = QualityKind.High;

        /// <summary>
        /// Returns a compile-time constant, so the quality level changes only by editing s_kind and
        /// rebuilding.
        /// </summary>
        public static QualityKind kind
        {
            get
            {
                return s_kind;
            }
        }
    }
}
