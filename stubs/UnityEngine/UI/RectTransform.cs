// Stand-in for the Unity engine's RectTransform: a Transform with a rectangle laid out against its
// parent's by anchors, pivot and size. The layout maths are real; the local position holds the
// pivot's place, as in the engine.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		private Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 m_pivot = new Vector2(0.5f, 0.5f);
		private Vector2 m_sizeDelta = new Vector2(100f, 100f);

		private Rect parentRect
		{
			get
			{
				RectTransform rectParent = parent as RectTransform;
				return rectParent != null ? rectParent.rect : new Rect(0f, 0f, 0f, 0f);
			}
		}

		// Where in the parent's space the anchors put the pivot when anchoredPosition is zero.
		private Vector2 anchorReference
		{
			get
			{
				Rect area = parentRect;
				Vector2 anchor = new Vector2(Mathf.Lerp(m_anchorMin.x, m_anchorMax.x, m_pivot.x), Mathf.Lerp(m_anchorMin.y, m_anchorMax.y, m_pivot.y));
				return new Vector2(area.x + area.width * anchor.x, area.y + area.height * anchor.y);
			}
		}

		public Rect rect
		{
			get
			{
				Rect area = parentRect;
				float width = area.width * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x;
				float height = area.height * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y;
				return new Rect(-m_pivot.x * width, -m_pivot.y * height, width, height);
			}
		}

		public Vector2 anchoredPosition
		{
			get
			{
				Vector2 reference = anchorReference;
				Vector3 position = localPosition;
				return new Vector2(position.x - reference.x, position.y - reference.y);
			}
			set
			{
				Vector2 reference = anchorReference;
				localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
			}
		}

		public Vector3 anchoredPosition3D
		{
			get
			{
				Vector2 position = anchoredPosition;
				return new Vector3(position.x, position.y, localPosition.z);
			}
			set
			{
				Vector2 reference = anchorReference;
				localPosition = new Vector3(reference.x + value.x, reference.y + value.y, value.z);
			}
		}

		// Anchors and pivot keep anchoredPosition, so the rectangle moves with them.
		public Vector2 anchorMin
		{
			get { return m_anchorMin; }
			set { Relayout(value, m_anchorMax, m_pivot, m_sizeDelta); }
		}

		public Vector2 anchorMax
		{
			get { return m_anchorMax; }
			set { Relayout(m_anchorMin, value, m_pivot, m_sizeDelta); }
		}

		public Vector2 pivot
		{
			get { return m_pivot; }
			set { Relayout(m_anchorMin, m_anchorMax, value, m_sizeDelta); }
		}

		public Vector2 sizeDelta
		{
			get { return m_sizeDelta; }
			set { Relayout(m_anchorMin, m_anchorMax, m_pivot, value); }
		}

		// The lower left corner's offset from the lower left anchor.
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Scale(m_sizeDelta, m_pivot); }
			set
			{
				Vector2 change = value - offsetMin;
				Vector2 position = anchoredPosition + Scale(change, Vector2.one - m_pivot);
				Relayout(m_anchorMin, m_anchorMax, m_pivot, m_sizeDelta - change);
				anchoredPosition = position;
			}
		}

		// The upper right corner's offset from the upper right anchor.
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Scale(m_sizeDelta, Vector2.one - m_pivot); }
			set
			{
				Vector2 change = value - offsetMax;
				Vector2 position = anchoredPosition + Scale(change, m_pivot);
				Relayout(m_anchorMin, m_anchorMax, m_pivot, m_sizeDelta + change);
				anchoredPosition = position;
			}
		}

		private static Vector2 Scale(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x * b.x, a.y * b.y);
		}

		// Sets the layout; this rectangle and every one below it keep their anchoredPosition, and
		// each whose size changed tells the UI components on its object.
		private void Relayout(Vector2 newAnchorMin, Vector2 newAnchorMax, Vector2 newPivot, Vector2 newSizeDelta)
		{
			List<RectTransform> tree = new List<RectTransform>();
			Collect(tree);
			Vector2[] positions = tree.ConvertAll(item => item.anchoredPosition).ToArray();
			Vector2[] sizes = tree.ConvertAll(item => item.rect.size).ToArray();
			m_anchorMin = newAnchorMin;
			m_anchorMax = newAnchorMax;
			m_pivot = newPivot;
			m_sizeDelta = newSizeDelta;
			for (int i = 0; i < tree.Count; i++)
			{
				tree[i].anchoredPosition = positions[i];
				if (tree[i].rect.size == sizes[i])
				{
					continue;
				}
				foreach (UIBehaviour behaviour in tree[i].GetComponents<UIBehaviour>())
				{
					if (behaviour.isActiveAndEnabled)
					{
						behaviour.NotifyRectTransformDimensionsChange();
					}
				}
			}
		}

		private void Collect(List<RectTransform> tree)
		{
			tree.Add(this);
			for (int i = 0; i < childCount; i++)
			{
				RectTransform child = GetChild(i) as RectTransform;
				if (child != null)
				{
					child.Collect(tree);
				}
			}
		}
	}
}
