/*
 * Gives UI components cached, lazily found references to their RectTransform, owning
 * UiRootController, that root's Canvas and CanvasScaler, and their own Selectable. Each getter
 * searches only while its field compares equal to null, so a destroyed or missing target is looked
 * up again on the next get.
 */
using UnityEngine;
using UnityEngine.UI;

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
		private CanvasScaler m_rootCanvasScaler;
		private Selectable m_selectable;

		public RectTransform rectTransform
		{
			get
			{
				if (m_rectTransform == null)
				{
					// The as cast gives null on a plain Transform, in which case the field stays
					// null and the cast is retried on every get.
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
					// A hidden window still belongs to its root.
					UiRootController[] roots = GetComponentsInParent<UiRootController>(true);
					// GetComponentsInParent starts at this object and walks upward, so roots[0] is
					// the nearest root, possibly this object itself.
					m_uiRootCtrl = roots.Length > 0 ? roots[0] : null;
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
					// This is the first Canvas on the root or below it in depth-first order,
					// inactive ones included.
					m_rootCanvas = uiRootCtrl.GetComponentInChildren<Canvas>(true);
				}
				return m_rootCanvas;
			}
		}

		public CanvasScaler rootCanvasScaler
		{
			get
			{
				if (m_rootCanvasScaler == null && rootCanvas != null)
				{
					m_rootCanvasScaler = rootCanvas.GetComponent<CanvasScaler>();
				}
				return m_rootCanvasScaler;
			}
		}

		public Selectable selectable
		{
			get
			{
				if (m_selectable == null)
				{
					m_selectable = GetComponent<Selectable>();
				}
				return m_selectable;
			}
		}
	}
}
