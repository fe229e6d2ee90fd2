/*
 * Adapts one UI object to the running platform: whether it is active, which button or named
 * sprites its images show, and a position offset and scale. Awake registers the component with
 * UiManager and applies everything through ResetAll, and OnDestroy unregisters it. ResetAll can be
 * called again later; the image and transform updates run only when the object ends up active.
 * Mobile, PS4 and WiiU each use their own fields (WiiU uses the NX ones), and every other platform
 * uses the Windows fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Garveto
{
	// マルチプラットフォーム対応のためのUIプラットフォーム設定
	public class UiPlatformSetting : UiBaseMonoBehaviour
	{
        /// <summary>
        /// Invalid and any value not handled in ResetImage map to no key sprite, leaving
        /// m_textureName as the only source.
        /// </summary>
        public enum KeySetting
        {
            Invalid = 0,
            Circle,
            Cross,
            Square,
            Triangle,
            L1,
            R1,
            L2,
            R2,
            Start,
        }

        [System.Serializable]
        public class TransformSetting
        {
            public bool m_usePositionOffset = false;
            public Vector3 m_positionOffset = new Vector3();
            public bool m_useScale = false;
            public Vector3 m_scale = new Vector3(1, 1, 1);
        }

        [System.Serializable]
		public struct ImageInfo
		{
            /// <summary>
            /// FormerlySerializedAs lets data saved under the old field name load into this field.
            /// </summary>
            [FormerlySerializedAsAttribute("m_images")]
            public Image m_image;
            public KeySetting m_keySetting;
            public string m_textureName;
		}

        [SerializeField, FormerlySerializedAsAttribute("m_image")] ImageInfo[] m_images;
        [SerializeField] TransformSetting m_transformPS4;
        [SerializeField] TransformSetting m_transformWindows;
        [SerializeField] TransformSetting m_transformMobile;
        [SerializeField] TransformSetting m_transformNX;

        [SerializeField] bool m_isActivePS4 = true;
        [SerializeField] bool m_isActiveWindows = true;
        [SerializeField] bool m_isActiveMobile = true;
        [SerializeField] bool m_isActiveNX = true;

        /// <summary>
        /// The offset that the last ResetTransform added to localPosition, kept so that the next
        /// call can take it back out.
        /// </summary>
        Vector3 m_appliedPositionOffset = new Vector3(0, 0, 0);

        void Awake()
        {
            UiManager.AddUiPlatformSetting(this);
            ResetAll();
        }

        void OnDestroy()
        {
            UiManager.RemoveUiPlatformSetting(this);
        }

        // 全状態をリセットする
        public void ResetAll()
        {
            if (ResetActive() == true)
            {
                ResetImage();
                ResetTransform();
            }
        }

        // アクティブ状態をリセット
        bool ResetActive()
        {
            bool isActive = false;

            // Until GameManager is initialized the platform stays WindowsEditor, which falls to
            // the default branch and uses the Windows settings.
            RuntimePlatform platform = RuntimePlatform.WindowsEditor;

            if (GameManager.isInitialized)
            {
                platform = SingletonMonoBehaviour<GameManager>.instance.runtimePlatform;
            }

            switch (platform)
            {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    isActive = m_isActiveMobile;
                    break;

                case RuntimePlatform.PS4:
                    isActive = m_isActivePS4;
                    break;

                case RuntimePlatform.WiiU:
                    isActive = m_isActiveNX;
                    break;

                default:
                    isActive = m_isActiveWindows;
                    break;
            };

            // A false result both hides the object and makes ResetAll skip the image and transform
            // updates.
            this.gameObject.SetActive(isActive);

            return isActive;
        }

        // リセット画像状態
        void ResetImage()
        {
            for (int i = 0; i < m_images.Length; ++i)
            {
                if (m_images[i].m_image == null)
                {
                    continue;
                }

                Sprite sprite = null;

                switch (m_images[i].m_keySetting)
                {
                    case KeySetting.Circle:
                        sprite = UiCommon.GetKeyConfigSprite(KeyConfig.Circle);
                        break;
                    case KeySetting.Cross:
                        sprite = UiCommon.GetKeyConfigSprite(KeyConfig.Cross);
                        break;
                    case KeySetting.Square:
                        sprite = UiCommon.GetKeyConfigSprite(KeyConfig.Square);
                        break;
                    case KeySetting.Triangle:
                        sprite = UiCommon.GetKeyConfigSprite(KeyConfig.Triangle);
                        break;
                    case KeySetting.R1:
                        sprite = UiCommon.GetKeyConfigSprite(KeyConfig.R1);
                        break;
                    case KeySetting.R2:
                        sprite = UiCommon.GetKeyConfigSprite(KeyConfig.R2);
                        break;
                    case KeySetting.L1:
                        sprite = UiCommon.GetKeyConfigSprite(KeyConfig.L1);
                        break;
                    case KeySetting.L2:
                        sprite = UiCommon.GetKeyConfigSprite(KeyConfig.L2);
                        break;
                    case KeySetting.Start:
                        sprite = UiCommon.GetKeyConfigSprite(KeyConfig.Start);
                        break;
                }

                // リストで指定した画像があるのならそのまま上書き
                if (sprite == null && !m_images[i].m_textureName.IsNullOrEmpty())
                {
                    sprite = UiManager.instance.GetSprite(m_images[i].m_textureName, ResourcesLoadCategory.Dynamic);
                }

                // With no sprite at all, the image keeps its current sprite and size.
                if (sprite == null)
                {
                    continue;
                }

                m_images[i].m_image.sprite = sprite;

                // Keeps the sprite's aspect ratio at the image's current height; for example, a
                // 64x32 sprite in a rect 40 high becomes 80 wide.
                float width = (sprite.rect.width / sprite.rect.height) * m_images[i].m_image.rectTransform.rect.height;
                m_images[i].m_image.rectTransform.SetSizeDeltaX(width);
            }
        }

        // リセットトランスフォーム状態
        void ResetTransform()
        {
            RuntimePlatform platform = RuntimePlatform.WindowsEditor;

            if (SingletonMonoBehaviour<GameManager>.instance != null)
            {
                platform = SingletonMonoBehaviour<GameManager>.instance.runtimePlatform;
            }

            Vector3 positionOffset = new Vector3(0, 0, 0);

            switch (platform)
            {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    // Scale is written only when m_useScale is set; otherwise the current
                    // localScale is left alone.
                    if (m_transformMobile.m_usePositionOffset == true)
                        positionOffset = m_transformMobile.m_positionOffset;
                    if (m_transformMobile.m_useScale == true)
                        transform.localScale = m_transformMobile.m_scale;

                    break;

                case RuntimePlatform.PS4:
                    if (m_transformPS4.m_usePositionOffset == true)
                        positionOffset = m_transformPS4.m_positionOffset;
                    if (m_transformPS4.m_useScale == true)
                        transform.localScale = m_transformPS4.m_scale;

                    break;

                case RuntimePlatform.WiiU:
                    if (m_transformNX.m_usePositionOffset == true)
                        positionOffset = m_transformNX.m_positionOffset;
                    if (m_transformNX.m_useScale == true)
                        transform.localScale = m_transformNX.m_scale;

                    break;

                default:
                    if (m_transformWindows.m_usePositionOffset == true)
                        positionOffset = m_transformWindows.m_positionOffset;
                    if (m_transformWindows.m_useScale == true)
                        transform.localScale = m_transformWindows.m_scale;

                    break;
            };

            // 加工していくトランスフォームも存在するので足してオフセットを足してあげる
            transform.localPosition += positionOffset - m_appliedPositionOffset;
            m_appliedPositionOffset = positionOffset;
        }

    }
}
