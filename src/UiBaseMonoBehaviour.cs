using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// UI用のスーパークラス
	/// </summary>
	public class UiBaseMonoBehaviour : BaseMonoBehaviour
	{
		private RectTransform m_rectTransform;
		private UiRootController m_uiRootCtrl;
		private Canvas m_rootCanvas;

		public RectTransform rectTransform
		{
			get
			{
				if (m_rectTransform == null)
				{
					m_rectTransform = transform as RectTransform;
				}
				return m_rectTransform;
			}
		}

		/// <summary>
		/// 所属する UiRoot (自分か親)
		/// </summary>
		public UiRootController uiRootCtrl
		{
			get
			{
				if (m_uiRootCtrl == null)
				{
					m_uiRootCtrl = GetComponentInParent<UiRootController>();
				}
				return m_uiRootCtrl;
			}
		}

		/// <summary>
		/// 所属する UiRoot の下のキャンバス
		/// </summary>
		public Canvas rootCanvas
		{
			get
			{
				if (m_rootCanvas == null && uiRootCtrl != null)
				{
					m_rootCanvas = uiRootCtrl.GetComponentInChildren<Canvas>(true);
				}
				return m_rootCanvas;
			}
		}
	}
}
