/*
 * Wraps one UiMenuName, tracks whether it is open with m_isEnd, and hides itself after the name's
 * close animation ends. Open and Close ignore repeated calls. While the name is animating, Update
 * skips the base work; once closed, it deactivates the window after the name has hidden itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiMenuTitleWindow : UiBaseWindow
	{
		[SerializeField] UiMenuName m_menuName;

		/// <summary>
		/// True while closed or closing; it starts true so that the first Open goes ahead.
		/// </summary>
		bool m_isEnd = true;

        public override bool showing { get { return gameObject.activeSelf; } }

        /// <summary>
        /// Reports this window's own inherited animCtrl, not the name label's controller.
        /// </summary>
        public bool playingAnimation
        {
            get
            {
                bool isPlaying = true;
                return (this.animCtrl.playing == isPlaying);
            }
        }

        protected override void Awake()
		{
			base.Awake();

            SetActive(false);
		}

		protected override void Update()
		{
            if(m_menuName.playingAnimation)
            {
                return;
            }

			base.Update();

			if(m_isEnd)
			{
				if(!m_menuName.showing)
				{
	                this.SetActive(false);
				}
			}
		}

        public override void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void Open()
		{
			if (!m_isEnd)				return;		// 既に表示中なので再度表示する必要がない

	        this.SetActive(true);

			m_menuName.Open();

			m_isEnd = false;
		}

		public void Close()
		{
			if (m_isEnd)				return;		// もう閉じる行動が発生してるので再度の行動は無視する

			m_isEnd = true;

			m_menuName.Close();
		}

		public void SetText(string title)
		{
			m_menuName.SetText(title);
		}

		public void SetIcon(UiCampMenuWindowTop.MenuButton type)
		{
			// Uses GetMenuTitleIconSprite, a different lookup from UiMenuName.SetIcon(type).
			Sprite sprite = UiCommon.GetMenuTitleIconSprite(type);
            SetIcon(sprite);
		}

		public void SetIcon(Sprite sprite, UiCommon.ColorType color = UiCommon.ColorType.White)
		{
			m_menuName.SetIcon(sprite, color);
		}

        #region Animation

        void PlayAnimationOpen()
        {

        }

        void OnFinishOrCancelOpen()
        {

        }


        void PlayAnimationClose()
        {

        }

        void OnFinishOrCancelClose()
        {

        }

        #endregion
    }
}
