/*
 * Shows a menu title label with an optional icon and animates it in and out. Open activates the
 * object and plays Title@open. Close only plays Title@close; the object is deactivated in that
 * animation's finish callback, so showing stays true until the close animation ends. Awake starts
 * the label hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiMenuName : UiBaseMonoBehaviour
	{
		[SerializeField] Text  m_txtTitle;
		[SerializeField] Image m_imgTitle;

        AnimationController m_animCtrl;
        /// <summary>
        /// Looks up the AnimationController once; if there is none but an Animator exists, one is
        /// added to that object, and with neither the property returns null.
        /// </summary>
        protected AnimationController animCtrl
        {
            get
            {
                if (m_animCtrl == null)
                {
                    m_animCtrl = GetComponent<AnimationController>();
                    if (m_animCtrl == null)
                    {
                        Animator animator = GetComponent<Animator>();
                        if (animator != null)
                        {
                            m_animCtrl = animator.gameObject.AddComponent<AnimationController>();
                        }
                    }
                }
                return m_animCtrl;
            }
        }

        public bool showing { get { return gameObject.activeSelf; } }

        public bool playingAnimation
        {
            get
            {
                bool isPlaying = true;
                return (this.animCtrl.playing == isPlaying);
            }
        }

        void Awake()
        {
            SetActive(false);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void Open()
        {
            SetActive(true);

            // The icon is visible only when a sprite is assigned.
            m_imgTitle.gameObject.SetActive(m_imgTitle.sprite != null);

            PlayAnimationOpen();
        }

        public void Close()
        {
            PlayAnimationClose();
        }

        public void SetText(string title)
        {
            if(m_txtTitle)
            {
                m_txtTitle.text = title;

                // The label's width is set to the text's preferred width, so its rect follows the
                // text length.
                m_txtTitle.rectTransform.SetSizeDeltaX(m_txtTitle.preferredWidth);
            }
        }

        /// <summary>
        /// Uses GetMenuIconSprite with the default white color.
        /// </summary>
        public void SetIcon(UiCampMenuWindowTop.MenuButton type)
        {
            Sprite sprite = UiCommon.GetMenuIconSprite(type);
            SetIcon(sprite);
        }

        public void SetIcon(Sprite sprite, UiCommon.ColorType color = UiCommon.ColorType.White)
        {
            m_imgTitle.sprite = sprite;
            m_imgTitle.gameObject.SetActive(m_imgTitle.sprite != null);

            UiCommon.SetColor(m_imgTitle, color);
        }

        #region Animation

        void PlayAnimationOpen()
        {
            animCtrl.Play(
                "Title@open",
                false,
                0f,
                1f,
                0f,
                null,
                OnFinishOpen,
                null
            );
        }

        void OnFinishOpen()
        {

        }

        void PlayAnimationClose()
        {
            animCtrl.Play(
                "Title@close",
                false,
                0f,
                1f,
                0f,
                null,
                OnFinishClose,
                null
            );
        }

        /// <summary>
        /// Deactivation happens here, after the close animation finishes; UiMenuTitleWindow.Update
        /// waits for this before hiding itself.
        /// </summary>
        void OnFinishClose()
        {
            SetActive(false);
        }

        #endregion

    }
}
