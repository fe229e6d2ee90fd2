/*
 * Keeps the selected entry of a circular scroll list at the content's top slot by easing the
 * content's vertical anchored position toward row height times the entry's index, on enable, every
 * frame and on request. While the user drags, the content is not moved; instead the entry nearest
 * the cursor becomes the window's selection, so releasing leaves a matching selection. After each
 * move the circular view is asked to realign X and refresh its fading.
 */
namespace Garveto
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	/// <summary>
	/// 選択しているUIがスクロールビューののどの辺にいても、強制的にスクロールビューの先頭+選択しているUI数×アイテムの高さの位置に持ってくる。
	/// ScrollRectのサブ機能。
	/// </summary>
	[RequireComponent(typeof(ScrollRect))]
	public class UiAutoCircleScrollToSelectedItem : UiBaseMonoBehaviour,
		IBeginDragHandler, IEndDragHandler
	{
		private UiBaseWindow m_parentWindow;
		private ScrollRect m_scrollRect;
		private UiInfiniteCircleScrollView m_circleScrollView;

		private RectTransform m_rectTransContent;
		private RectTransform m_rectTransSelected;

		private float m_lastSelectedPosition;

		/// <summary>
		/// Set by OnBeginDrag and cleared by OnEndDrag; while true, UpdateScrollToSelected changes
		/// the selection instead of the position.
		/// </summary>
		private bool m_isDrag;

		public float m_scrollSpeed = 20f;

		/// <summary>
		/// 初期化.
		/// </summary>
		private void Awake()
		{
			m_parentWindow = GetComponentInParent<UiBaseWindow>();

			m_scrollRect = GetComponent<ScrollRect>();
			if (m_scrollRect != null)
			{
				m_rectTransContent = m_scrollRect.content;
				// Looked up on the content object, not on this one; the drag branch and the move
				// step both dereference it.
				m_circleScrollView = m_rectTransContent.GetComponent<UiInfiniteCircleScrollView>();
			}
		}

		/// <summary>
		/// イネーブル
		/// </summary>
		public void OnEnable()
		{
			UpdateScrollToSelected(false);
		}

		/// <summary>
		/// ドラッグはじめ
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData)
		{
			m_isDrag = true;
		}

		/// <summary>
		/// ドラッグおわり
		/// </summary>
		public void OnEndDrag(PointerEventData eventData)
		{
			m_isDrag = false;
		}

		/// <summary>
		/// 更新.
		/// </summary>
		private void Update()
		{
			UpdateScrollToSelected(true);
		}

		/// <summary>
		/// オートスクロールを更新する関数を即座に呼び出す。
		/// </summary>
		public void ForceSetScrollToSelected()
		{
			UpdateScrollToSelected(false);
		}

		/// <summary>
		/// 選択しているUIが強制的にスクロールビューの上に持ってくる関数。
		/// </summary>
		/// <param name="useLerp">補間するか</param>
		private void UpdateScrollToSelected(bool useLerp)
		{
			// 条件つかめない間は実行しない
			if (m_parentWindow == null || m_scrollRect == null || m_rectTransContent == null) { return; }

			// ドラッグ中ならスクロールビュー（Content）の一番画面に近いモノを選択しておく（戻ってきた時に備え）。
			if (m_isDrag)
			{
				var currentHoverItem = m_circleScrollView.GetNearCursorScrollItem();
				if (currentHoverItem != null)
				{
					m_parentWindow.SetSelectUi(currentHoverItem.m_selectUis[0], false);
				}

				return;
			}

			UiSelectableController selectingUi = m_parentWindow.selectingUi;
			if (selectingUi == null || selectingUi.m_parentScrollItem == null)
			{
				return;
			}
			m_rectTransSelected = selectingUi.rectTransform;

			// まとめて入っているリスト(Content)の子供じゃなかったら、スクロールに関わるようなものではないはず
			if (m_rectTransSelected.parent != m_rectTransContent.transform)
			{
				// A selectable nested one level inside a row is accepted by stepping up to its
				// parent; anything deeper, or outside the content, is ignored.
				m_rectTransSelected = m_rectTransSelected.parent as RectTransform;
				if (m_rectTransSelected == null || m_rectTransSelected.parent != m_rectTransContent.transform)
				{
					return;
				}
			}

			// 一番上に表示した
			float selectedPosition = m_rectTransSelected.rect.height * (selectingUi.m_parentScrollItem.index);
			// The target is row height times the scroll item index; for example, a row of height
			// 120 at index 3 targets y = 360.
			float distancePosition = Mathf.Abs(selectedPosition - m_rectTransContent.anchoredPosition.y);
			if (distancePosition > 0)
			{
				// The Lerp factor is m_scrollSpeed times deltaTime: 20 × 0.016 = 0.32, so each
				// frame closes about a third of the remaining gap. Factors of 1 or more are
				// clamped by Vector2.Lerp and land exactly. Only the y of the result is applied.
				RectTransformExtension.SetAnchoredPositionY(
					m_rectTransContent,
					Vector2.Lerp(m_rectTransContent.anchoredPosition, new Vector2(0f, selectedPosition), m_scrollSpeed * SingletonMonoBehaviour<GameManager>.instance.deltaTime).y);

				m_circleScrollView.CorrectPositionX();
				m_circleScrollView.UpdateFade();
			}
		}
	}
}
