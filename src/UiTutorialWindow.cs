using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// Tutorial pages, one graphic a page in the order MstTutorialData lists them, with the page's
	/// text (the description of the unique text named as the graphic). Circle turns to the next
	/// page and closes after the last one. L1 looks back at the pages already read (the backlog),
	/// where L1 and R1 turn the pages and Cross returns to the page being read.
	/// </summary>
	public class UiTutorialWindow : UiBaseWindow
	{
		[SerializeField] private Image m_imgPage = null;
		[SerializeField] private Text m_txtPage = null;
		[SerializeField] private GameObject m_goBackground = null;

		private string[] m_graphicIds = new string[0];
		private int m_pageIndex;
		private int m_readPageIndex;
		private bool m_isCloseTriangle;
		private bool m_isEnableDeleteOnClose;
		private Action m_onClose;

		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}

		public bool skip { get; set; }

		/// <summary>
		/// Cross closes the window, unless it was opened to close with Triangle.
		/// </summary>
		public bool isCloseCross
		{
			get { return !m_isCloseTriangle; }
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
		}

		public void Open(string tutorialId, bool isCloseTriangle, bool isEnableBackground, Action onClose, bool isEnableDeleteOnClose)
		{
			MstTutorialData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetTutorialData(tutorialId);
			m_graphicIds = data != null ? data.m_graphicId : new string[0];
			m_isCloseTriangle = isCloseTriangle;
			m_onClose = onClose;
			m_isEnableDeleteOnClose = isEnableDeleteOnClose;
			m_goBackground.SetActive(isEnableBackground);
			m_readPageIndex = 0;
			SetActive(true);
			SetPage(0);
			PlayAnimation("UiTutorialWindow@open");
		}

		public void Close()
		{
			if (!showing)
			{
				return;
			}
			SetActive(false);
			m_onClose.Call();
			if (m_isEnableDeleteOnClose)
			{
				SingletonMonoBehaviour<UiManager>.instance.DeleteTutorialWindow();
			}
		}

		public bool IsBacklog()
		{
			return m_pageIndex < m_readPageIndex;
		}

		public bool IsEnableBacklog()
		{
			return !IsBacklog() && m_pageIndex > 0;
		}

		protected override void Update()
		{
			base.Update();
			if (!showing || playingAnim)
			{
				return;
			}
			UiManager uiManager = SingletonMonoBehaviour<UiManager>.instance;
			if (skip)
			{
				Close();
			}
			else if (IsBacklog())
			{
				if (uiManager.IsInputButton(KeyConfig.L1) && m_pageIndex > 0)
				{
					SetPage(m_pageIndex - 1);
				}
				else if (uiManager.IsInputButton(KeyConfig.R1))
				{
					SetPage(m_pageIndex + 1);
				}
				else if (uiManager.IsInputButton(KeyConfig.Cross))
				{
					SetPage(m_readPageIndex);
				}
			}
			else if (IsEnableBacklog() && uiManager.IsInputButton(KeyConfig.L1))
			{
				SetPage(m_pageIndex - 1);
			}
			else if (uiManager.IsInputButton(m_isCloseTriangle ? KeyConfig.Triangle : KeyConfig.Cross))
			{
				Close();
			}
			else if (uiManager.IsInputButton(KeyConfig.Circle))
			{
				if (m_pageIndex + 1 >= m_graphicIds.Length)
				{
					Close();
					return;
				}
				m_readPageIndex = m_pageIndex + 1;
				SetPage(m_readPageIndex);
			}
		}

		private void SetPage(int pageIndex)
		{
			m_pageIndex = pageIndex;
			if (pageIndex < m_graphicIds.Length)
			{
				m_imgPage.sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(m_graphicIds[pageIndex], ResourcesLoadCategory.Menu);
				m_txtPage.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(m_graphicIds[pageIndex]);
			}
		}
	}
}
