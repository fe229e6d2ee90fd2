/*
 * Lays out one button-help entry made of an icon, an operation label, a colon and a description,
 * and reports the entry's total width. Set first sizes each piece to its content, then places the
 * pieces leftward from x = 0: the description is rightmost and the icon leftmost. GetWidth adds up
 * the same pieces, so it reads current sizes only after Set has run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiButtonHelpItem : UiBaseMonoBehaviour
    {
        /// <summary>
        /// Horizontal gap between the icon and the operation text. Set's placement and GetWidth
        /// both add it only when the operation text is non-empty.
        /// </summary>
        private const float SPACE_ICON_AND_TEXT = 5f;

        public Image m_image;
        public Text m_txtOperation;
        public Text m_colon;
        public Text m_txtDescription;

        /// <summary>
        /// Looks the sprite up by name through UiManager, then passes it to the Sprite overload.
        /// </summary>
        public void Set(string textureName, string textOperation, string textDescription)
        {
            Set(SingletonMonoBehaviour<UiManager>.instance.GetSprite(textureName, ResourcesLoadCategory.Dynamic), textOperation, textDescription);
        }

        public void Set(Sprite sprite, string textOperation, string textDescription)
        {
            // スプライト
            m_image.sprite = sprite;
            if (m_image.sprite != null)
            {
                // Scales the icon width to the texture's aspect ratio at the icon's current
                // height. For example, a height of 32 with a 64x32 texture gives a width of 64. A
                // null sprite keeps the previous width.
                Vector2 textureSize = new Vector2(m_image.sprite.texture.width, m_image.sprite.texture.height);
                m_image.rectTransform.SetSizeDeltaX(m_image.rectTransform.sizeDelta.y * textureSize.x / textureSize.y);
            }
            // 操作テキスト
            m_txtOperation.text = textOperation;
            // Each text's width is fitted to its preferredWidth before any placement, because the
            // positions below are computed from these widths.
            m_txtOperation.rectTransform.sizeDelta = new Vector2(m_txtOperation.preferredWidth, m_txtOperation.rectTransform.sizeDelta.y);
            // 説明テキスト
            m_txtDescription.text = textDescription;
            m_txtDescription.rectTransform.sizeDelta = new Vector2(m_txtDescription.preferredWidth, m_txtDescription.rectTransform.sizeDelta.y);

            // Running cursor that moves leftward from 0. With description 100, colon 10 and
            // operation 40, all at scale 1, the description sits at 0, the colon at -100, the
            // operation at -110 and the icon at -155 after the 5 gap.
            float x = 0f;
            
            // コロン
            if (m_txtDescription.text.IsNullOrEmpty())
            {
                m_colon.gameObject.SetActive(false);
            }
            else
            {
                m_txtDescription.rectTransform.SetLocalPositionX(x);
                x -= m_txtDescription.rectTransform.sizeDelta.x * m_txtDescription.rectTransform.localScale.x;
                m_colon.gameObject.SetActive(true);
                m_colon.rectTransform.SetLocalPositionX(x);
                x -= m_colon.rectTransform.sizeDelta.x * m_colon.rectTransform.localScale.x;
            }
            // 操作テキスト
            if (m_txtOperation.text.IsNullOrEmpty())
            {
                m_txtOperation.gameObject.SetActive(false);
            }
            else
            {
                m_txtOperation.gameObject.SetActive(true);
                m_txtOperation.rectTransform.SetLocalPositionX(x);
                x -= m_txtOperation.rectTransform.sizeDelta.x * m_txtOperation.rectTransform.localScale.x;
                x -= SPACE_ICON_AND_TEXT;
            }
            // スプライト
            m_image.rectTransform.SetLocalPositionX(x);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void SetLocalPositionX(float x)
        {
            transform.SetLocalPositionX(x);
        }

        /// <summary>
        /// Width that matches Set's layout: the icon's sizeDelta width plus the scaled widths of
        /// the pieces Set placed. For the example in Set, this is 155 plus the icon width.
        /// </summary>
        public float GetWidth()
        {
            float width = m_image.rectTransform.sizeDelta.x;
            if (!m_txtDescription.text.IsNullOrEmpty())
            {
                width += m_colon.rectTransform.sizeDelta.x * m_colon.rectTransform.localScale.x;
                width += m_txtDescription.rectTransform.sizeDelta.x * m_txtDescription.rectTransform.localScale.x;
            }
            if (!m_txtOperation.text.IsNullOrEmpty())
            {
                width += m_txtOperation.rectTransform.sizeDelta.x * m_txtOperation.rectTransform.localScale.x;
                width += SPACE_ICON_AND_TEXT;
            }
            return width;
        }
        
        protected void Awake()
        {
        }

        public void UpdateItem()
        {
        }
    }
}
