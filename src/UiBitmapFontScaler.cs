/*
 * Scales a RectTransform uniformly so text from a bitmap font generated at one size is shown at
 * another; the scale is recomputed only when fontSize is assigned through its setter.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// ビットマップフォントをScaleで調整するためのクラス
    /// </summary>
    [DisallowMultipleComponent]
    public class UiBitmapFontScaler : UiBaseMonoBehaviour
    {
        /// <summary>
        /// ビットマップフォント生成時の元サイズ
        /// </summary>
        [SerializeField]
        [Header("ビットマップフォント生成時の元サイズ")]
        [Range(10, 300)]
        private float m_bitmapFontSize = 32;

        /// <summary>
        /// 表示したいフォントサイズ
        /// </summary>
        [SerializeField]
        [Header("表示したいフォントサイズ")]
        [Range(10, 300)]
        private float m_fontSize = 32;

        //表示フォントサイズを取得、または、指定サイズに合わせてスケールを調整する
        public float fontSize
        {
            get { return m_fontSize; }
            set
            {
                m_fontSize = value;

                UpdateScale();
            }
        }

        //ビットマップフォントの元サイズに対する表示サイズの倍率を計算してスケールに反映する
        private void UpdateScale()
        {
            //スケーリングに使用する変数
            float scale;

            //不正値が含まれていたらスケールを0にする
            if (fontSize <= 0 || m_bitmapFontSize <= 0)
            {
                // A zero scale hides the content instead of dividing by zero or mirroring it with
                // a negative value.
                scale = 0;
            }
            //それ以外の場合は表示対象に対する倍率を計算
            else
            {

                // Example: a font generated at 32 shown at 48 gives 48 / 32 = 1.5 on x, y and z.
                scale = fontSize / m_bitmapFontSize;
            }

            //Scaleを変更
            rectTransform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
