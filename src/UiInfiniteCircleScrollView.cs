/*
 * Lays out a pooled, endlessly scrolling list whose items bend along an arc and fade toward the
 * viewport edges. Awake lets the parent ScrollRect move without limits, clones the hidden template
 * m_instantateItemCount times and calls Initialize. Initialize lays the items out relative to
 * m_transFrame and scrolls to the start. On each UpdateItems call, items recycle between the head
 * and tail of m_scrollItemList as the content passes the frame. CorrectPositionX then pushes each
 * item sideways by its distance from the frame, and UpdateFade sets each item's CanvasGroup alpha.
 * GetNearCursorScrollItem returns the active item whose world y is closest to the frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
  [DisallowMultipleComponent]
  public class UiInfiniteCircleScrollView : UiInfiniteScrollView
  {
    /// <summary>
    /// Reference point for the list: its anchored y offsets item placement and the recycling
    /// thresholds, and its position is the centre line for the arc and the cursor search.
    /// </summary>
    [SerializeField] RectTransform m_transFrame;
    [SerializeField] int m_radius;
    /// <summary>
    /// Side of the circle's centre; Left mirrors the sideways offset to negative x.
    /// </summary>
    [SerializeField] OriginPosition m_originPosition;
    [SerializeField] float m_fadeRange = 200.0f;
    [SerializeField] float m_fadeRangeOffsetTop = 50.0f;
    [SerializeField] float m_fadeRangeOffsetBottom = 50.0f;
    [SerializeField] float m_fadeAlphaMin = 0.1f;

    enum OriginPosition
    {
      Right = 0,
      Left,
    }

    protected override void Awake()
    {
      m_scrollRect = GetComponentInParent<ScrollRect>();
      // Unrestricted stops the ScrollRect from pulling the content back at its ends.
      m_scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
      m_scrollRect.horizontal = (m_direction == ScrollDirection.Horizontal);
      m_scrollRect.vertical = (m_direction == ScrollDirection.Vertical);
      m_scrollRect.content = rectTransform;
      m_rectTransItemBase.gameObject.SetActive(false);

      // Without the item component on the template, no pool is built and Initialize is never
      // reached.
      if (m_rectTransItemBase.GetComponent<UiInfiniteScrollItemBase>() == null)
        return;

      for (int i = 0; i < m_instantateItemCount; i++)
      {
        RectTransform itemObj = GameObject.Instantiate(m_rectTransItemBase);
        itemObj.SetParent(transform, false);
        itemObj.name = i.ToString();
        UiInfiniteScrollItemBase setter = itemObj.GetComponent<UiInfiniteScrollItemBase>();
        m_scrollItemList.Add(setter);
      }

      Initialize();
    }

    public override void Initialize(int itemMaxCount = -1)
    {
      SetItemMaxCount(itemMaxCount);

      m_diffPrevFramePosition = 0.0f;
      m_currentItemNo = 0;

      for (int i = 0; i < m_scrollItemList.Count; i++)
      {
        UiInfiniteScrollItemBase scrollItem = m_scrollItemList[i];
        // Items stack downward one itemScale apart, starting at the frame's height. This layout is
        // vertical whatever m_direction says.
        scrollItem.rectTransform.anchoredPosition = new Vector2(0, -itemScale * i + m_transFrame.anchoredPosition.y);
        OnUpdateItem(i, scrollItem);
      }

      // Resolves to this class's Scroll(int), which sets the content's y and runs UpdateItems.
      Scroll(0);
    }

    public override void UpdateItems(bool disableOnUpdateItem = false)
    {
      float currentScrollPosition = -(rectTransform.anchoredPosition.y);

      // The head moves to the tail only after passing two item sizes. For example, with itemScale
      // 100, frame y 0 and offset 0, a content y of 250 gives -250 < -200: the offset becomes -100
      // and one item moves, after which -150 stops the loop.
      while (currentScrollPosition - m_transFrame.anchoredPosition.y - m_diffPrevFramePosition < (-(itemScale * 2)))
      {
        m_diffPrevFramePosition -= itemScale;

        UiInfiniteScrollItemBase move = m_scrollItemList[0];

        m_scrollItemList.RemoveAt(0);
        m_scrollItemList.Add(move);

        // Tail slot: one pool length past the current first index, shifted by the frame's y.
        float pos = itemScale * m_instantateItemCount + itemScale * m_currentItemNo - m_transFrame.anchoredPosition.y;
        move.rectTransform.anchoredPosition = (m_direction == ScrollDirection.Vertical) ? new Vector2(0, -pos) : new Vector2(pos, 0);

        OnUpdateItem(m_currentItemNo + m_instantateItemCount, move);
        m_currentItemNo++;
      }

      // Scrolling back past the frame moves the tail item to the front and decrements the first
      // index.
      while (currentScrollPosition - m_transFrame.anchoredPosition.y - m_diffPrevFramePosition > 0)
      {
        m_diffPrevFramePosition += itemScale;

        // The last index comes from the pool size setting, so the list must hold exactly that many
        // items.
        int num = m_instantateItemCount - 1;
        UiInfiniteScrollItemBase move = m_scrollItemList[num];

        m_scrollItemList.RemoveAt(num);
        m_scrollItemList.Insert(0, move);

        m_currentItemNo--;

        float pos = itemScale * m_currentItemNo - m_transFrame.anchoredPosition.y;
        move.rectTransform.anchoredPosition = (m_direction == ScrollDirection.Vertical) ? new Vector2(0, -pos) : new Vector2(pos, 0);

        OnUpdateItem(m_currentItemNo, move);
      }

      CorrectPositionX();
      UpdateFade();
    }

    public void Scroll(int index)
    {
      // Unlike the base Scroll, nothing is clamped: the content's y is set to index × itemScale.
      rectTransform.SetAnchoredPositionY(itemScale * index);

      UpdateItems();
    }

    /// <summary>
    /// Inactive items are skipped; ties keep the earlier item, and the result is null if none is
    /// active.
    /// </summary>
    public UiInfiniteScrollItemBase GetNearCursorScrollItem()
    {
      UiInfiniteScrollItemBase nearItem = null;

      for (int i = 0; i < m_scrollItemList.Count; i++)
      {
        if (!m_scrollItemList[i].isActiveAndEnabled)
        {
          continue;
        }

        if (nearItem == null)
        {
          nearItem = m_scrollItemList[i];
        }
        else if (GetDistanceToCursor(m_scrollItemList[i]) < GetDistanceToCursor(nearItem))
        {
          nearItem = m_scrollItemList[i];
        }
      }

      return nearItem;
    }

    float GetDistanceToCursor(UiInfiniteScrollItemBase item)
    {
      return Mathf.Abs(m_transFrame.position.y - item.rectTransform.position.y);
    }

    public void CorrectPositionX()
    {
      for (int i = 0; i < m_scrollItemList.Count; i++)
      {
        UiInfiniteScrollItemBase scrollItem = m_scrollItemList[i];
        // Vertical gap between the frame and the item, with the item's local y taken together with
        // the content's offset.
        float dist = Mathf.Abs(m_transFrame.localPosition.y - (scrollItem.rectTransform.localPosition.y + this.rectTransform.localPosition.y));
        // A negative radius counts as 0, which leaves every offset at 0. Capping the distance at
        // the radius keeps the square root real.
        float rad = Mathf.Max(m_radius, 0);
        if (rad < dist)
        {
          dist = rad;
        }
        // This is the sagitta of a circle. For example, radius 500 and distance 300 give 500 - 400
        // = 100, and a distance at or beyond the radius gives the full radius.
        float moveX = rad - Mathf.Sqrt(rad * rad - dist * dist);
        if (m_originPosition == OriginPosition.Left)
        {
          moveX *= -1;
        }
        scrollItem.rectTransform.SetLocalPositionX(moveX);
      }
    }

    public void UpdateFade()
    {
      float currentScrollPosition = -(this.rectTransform.anchoredPosition.y);
      for (int i = 0; i < m_scrollItemList.Count; i++)
      {
        // Equals -(content y + item y), which is how far the item sits below the content's anchor
        // line after scrolling.
        float itemPosition = currentScrollPosition - m_scrollItemList[i].rectTransform.anchoredPosition.y;
        float alpha = 1.0f;
        // Top fade: with range 200 and offset 50, a position of 150 gives 0.5 and one of 250
        // reaches 1. Below 50 the value goes negative until the floor applies.
        if (itemPosition < m_fadeRange + m_fadeRangeOffsetTop)
        {
          alpha = (itemPosition - m_fadeRangeOffsetTop) / m_fadeRange;
        }
        else if (this.m_scrollRect.viewport.rect.height - m_scrollItemList[i].rectTransform.rect.height - itemPosition < m_fadeRange + m_fadeRangeOffsetBottom)
        {
          // Same ramp measured from the bottom: the space left is the viewport height minus the
          // item height minus its position.
          alpha = (this.m_scrollRect.viewport.rect.height - m_scrollItemList[i].rectTransform.rect.height - itemPosition - m_fadeRangeOffsetBottom) / m_fadeRange;
        }

        // Both ramps stay below 1 inside their ranges, so only a lower bound is needed.
        alpha = Mathf.Max(alpha, m_fadeAlphaMin);

        // Items without a CanvasGroup keep their current alpha.
        CanvasGroup canvasGroup = m_scrollItemList[i].GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
          canvasGroup.alpha = alpha;
        }
      }
    }

  }
}
