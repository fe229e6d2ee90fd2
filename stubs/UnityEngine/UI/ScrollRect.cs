// Stand-in for the Unity engine's UnityEngine.UI.ScrollRect: a content rectangle moved behind a
// viewport. The normalized position is real: 0 puts the content's lower (left) edge on the
// viewport's, 1 its upper (right) edge; there is no dragging or inertia.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType
		{
			Unrestricted,
			Elastic,
		}

		[SerializeField]
		private RectTransform m_content;
		[SerializeField]
		private RectTransform m_viewport;
		[SerializeField]
		private Scrollbar m_verticalScrollbar;
		[SerializeField]
		private bool m_horizontal = true;
		[SerializeField]
		private bool m_vertical = true;
		[SerializeField]
		private MovementType m_movementType = MovementType.Elastic;

		public RectTransform content
		{
			get { return m_content; }
			set { m_content = value; }
		}

		public RectTransform viewport
		{
			get { return m_viewport; }
		}

		/// <summary>
		/// This scrollbar is only reported: moving the content never changes its value, which Unity
		/// keeps in step with the scroll position.
		/// </summary>
		public Scrollbar verticalScrollbar
		{
			get { return m_verticalScrollbar; }
		}

		public bool horizontal
		{
			get { return m_horizontal; }
			set { m_horizontal = value; }
		}

		public bool vertical
		{
			get { return m_vertical; }
			set { m_vertical = value; }
		}

		/// <summary>
		/// This value is stored only, and nothing pulls the content back into the viewport, which
		/// Unity does each frame for Elastic.
		/// </summary>
		public MovementType movementType
		{
			get { return m_movementType; }
			set { m_movementType = value; }
		}

		private RectTransform viewRect
		{
			get { return viewport != null ? viewport : transform as RectTransform; }
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(GetNormalizedPosition(false), GetNormalizedPosition(true)); }
			set
			{
				SetNormalizedPosition(value.x, false);
				SetNormalizedPosition(value.y, true);
			}
		}

		public float verticalNormalizedPosition
		{
			get { return GetNormalizedPosition(true); }
			set { SetNormalizedPosition(value, true); }
		}

		// The content's rectangle in the viewport's space.
		private Rect contentBounds
		{
			get
			{
				Rect area = content.rect;
				Vector3 min = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(area.x, area.y, 0f)));
				Vector3 max = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(area.x + area.width, area.y + area.height, 0f)));
				return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
			}
		}

		private float GetNormalizedPosition(bool isVertical)
		{
			if (content == null)
			{
				return 0f;
			}
			Rect view = viewRect.rect;
			Rect bounds = contentBounds;
			float viewMin = isVertical ? view.y : view.x;
			float boundsMin = isVertical ? bounds.y : bounds.x;
			float hidden = isVertical ? bounds.height - view.height : bounds.width - view.width;
			if (hidden <= 0f)
			{
				return viewMin > boundsMin ? 1f : 0f;
			}
			return (viewMin - boundsMin) / hidden;
		}

		private void SetNormalizedPosition(float value, bool isVertical)
		{
			if (content == null)
			{
				return;
			}
			Rect view = viewRect.rect;
			Rect bounds = contentBounds;
			Vector2 position = content.anchoredPosition;
			if (isVertical)
			{
				position.y += view.y - value * (bounds.height - view.height) - bounds.y;
			}
			else
			{
				position.x += view.x - value * (bounds.width - view.width) - bounds.x;
			}
			content.anchoredPosition = position;
		}
	}
}
