/*
 * Shows a long list using a small pool of item objects that are recycled as the content scrolls.
 * Awake puts the parent ScrollRect on one axis with elastic movement, makes this rect its content
 * and clones the hidden template m_instantateItemCount times. Initialize then sizes the content to
 * itemScale × m_itemMaxCount and lays the items out. Each Update, UpdateItems compares the scroll
 * position with m_diffPrevFramePosition and moves items between the ends of m_scrollItemList,
 * placing them in their new slot. OnUpdateItem refills each moved item and hides any whose index
 * falls outside 0 to m_itemMaxCount - 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{

  [DisallowMultipleComponent]
  public class UiInfiniteScrollView : UiBaseMonoBehaviour
  {
    public enum ScrollDirection
    {
      Vertical = 0,
      Horizontal
    }

    [SerializeField] protected ScrollDirection m_direction;
    [SerializeField] protected RectTransform m_rectTransItemBase;
    protected ScrollRect m_scrollRect;

    /// <summary>
    /// Scroll distance already absorbed by recycling, changed in whole itemScale steps and reset to
    /// 0 by Initialize.
    /// </summary>
    protected float m_diffPrevFramePosition;

    /// <summary>
    /// Data index of the item at the head of m_scrollItemList.
    /// </summary>
    protected int m_currentItemNo;

    /// <summary>
    /// Pool in on-screen order: moving the head to the tail or the tail to the head keeps the order
    /// in step with the layout.
    /// </summary>
    [NonSerialized] public List<UiInfiniteScrollItemBase> m_scrollItemList = new List<UiInfiniteScrollItemBase>(32);

    [SerializeField] protected int m_itemMaxCount = 10;

    /// <summary>
    /// Pool size; UpdateItems indexes the list by this value, so it must match the list count.
    /// </summary>
    [SerializeField][Range(0, 30)] protected int m_instantateItemCount = 10;

    /// <summary>
    /// A value of -1 marks it as not yet read. itemScale takes the template's size along the scroll
    /// axis on first use and then keeps it.
    /// </summary>
    protected float m_itemScale = -1f;
    public float itemScale
    {
      get
      {
        if (m_rectTransItemBase != null && m_itemScale == -1f)
        {
          m_itemScale = (m_direction == ScrollDirection.Vertical) ? m_rectTransItemBase.sizeDelta.y : m_rectTransItemBase.sizeDelta.x;
        }
        return m_itemScale;
      }
    }

    public int itemMaxCount
    {
      get { return m_itemMaxCount; }
    }

    /// <summary>
    /// Counts whole items in the ScrollRect's height, truncated: 450 / 100 gives 4. Without a
    /// ScrollRect it returns 1.
    /// </summary>
    public int displayItemNum
    {
      get
      {
        if (m_scrollRect == null)
        {
          return 1;
        }
        RectTransform viewportRectTransform = m_scrollRect.transform as RectTransform;
        return (int)(viewportRectTransform.rect.height / itemScale);
      }
    }

    /// <summary>
    /// Distance the content can travel: its length minus the viewport's, floored at 0. Without a
    /// ScrollRect it is the full content length.
    /// </summary>
    public float scrollRange
    {
      get
      {
        if (m_scrollRect == null)
        {
          return (m_direction == ScrollDirection.Vertical) ?
          rectTransform.sizeDelta.y : rectTransform.sizeDelta.x;
        }

        RectTransform viewportRectTransform = m_scrollRect.transform as RectTransform;
        float scrollRange = (m_direction == ScrollDirection.Vertical) ?
          rectTransform.sizeDelta.y - viewportRectTransform.rect.height :
          rectTransform.sizeDelta.x - viewportRectTransform.rect.width;
        return Mathf.Max(0, scrollRange);
      }
    }

    protected virtual void Awake()
    {
      m_scrollRect = GetComponentInParent<ScrollRect>();
      m_scrollRect.movementType = ScrollRect.MovementType.Elastic;
      m_scrollRect.horizontal = (m_direction == ScrollDirection.Horizontal);
      m_scrollRect.vertical = (m_direction == ScrollDirection.Vertical);
      m_scrollRect.content = rectTransform;
      m_rectTransItemBase.gameObject.SetActive(false);

      // Without the item component on the template, no pool is built and Initialize is not called.
      if (m_rectTransItemBase.GetComponent<UiInfiniteScrollItemBase>() == null)
        return;

      for (int i = 0; i < m_instantateItemCount; i++)
      {
        RectTransform itemObj = GameObject.Instantiate(m_rectTransItemBase);
        itemObj.SetParent(this.transform, false);
        itemObj.name = i.ToString();
        UiInfiniteScrollItemBase setter = itemObj.GetComponent<UiInfiniteScrollItemBase>();
        m_scrollItemList.Add(setter);
      }

      Initialize();
    }

    protected virtual void Update()
    {
      UpdateItems();
    }

    /// <summary>
    /// Out-of-range indices hide the item instead of rendering it. This covers the buffer slot
    /// before index 0 and the slots past the end.
    /// </summary>
    protected void OnUpdateItem(int itemIndex, UiInfiniteScrollItemBase scrollItem)
    {
      if (itemIndex < 0 || itemIndex >= m_itemMaxCount)
      {
        scrollItem.gameObject.SetActive(false);
      }
      else
      {
        scrollItem.gameObject.SetActive(true);
        scrollItem.UpdateItem(itemIndex);
      }

      // The index is stored for hidden items too, so GetScrollItem and the refresh in Scroll can
      // still find them.
      scrollItem.index = itemIndex;
    }

    public virtual void Initialize(int itemMaxCount = -1)
    {
      SetItemMaxCount(itemMaxCount);

      m_diffPrevFramePosition = 0.0f;
      m_currentItemNo = 0;
      // Returns the ScrollRect to the top without refreshing, since the loop below fills every
      // item.
      Scroll(0, false);

      for (int i = 0; i < m_scrollItemList.Count; i++)
      {
        UiInfiniteScrollItemBase scrollItem = m_scrollItemList[i];
        scrollItem.rectTransform.anchoredPosition = (m_direction == ScrollDirection.Vertical) ? new Vector2(0, -itemScale * i) : new Vector2(itemScale * i, 0);
        OnUpdateItem(i, scrollItem);
      }
    }

    public void Scroll(int index, bool updateItems = true)
    {
      index = Mathf.Clamp(index, 0, m_itemMaxCount - 1);

      if (m_scrollRect)
      {
        if (scrollRange > 0.0f)
        {
          // Normalized 1 is the top. For example, itemScale 100, index 5 and range 1500 give 1 -
          // 500 / 1500 ≈ 0.667, and Clamp01 pins late indices at the bottom.
          m_scrollRect.normalizedPosition = new Vector2(0, 1 - Mathf.Clamp01((itemScale * index) / scrollRange));
        }
        else
        {
          m_scrollRect.normalizedPosition = new Vector2(0, 1);
        }
      }

      if (updateItems)
      {
        // Recycling here only renumbers items; the loop then refreshes every item once, so moved
        // and unmoved items alike show their current index.
        UpdateItems(true);

        for (int i = 0; i < m_scrollItemList.Count; i++)
        {
          UiInfiniteScrollItemBase scrollItem = m_scrollItemList[i];
          OnUpdateItem(scrollItem.index, scrollItem);
        }
      }
    }

    public void Scroll(float normalizedPositionY, bool updateItems = true)
    {
      // Sets the position as given, with no clamp and no ScrollRect check.
      m_scrollRect.normalizedPosition = new Vector2(0, normalizedPositionY);

      if (updateItems)
      {
        UpdateItems(true);
        for (int i = 0; i < m_scrollItemList.Count; i++)
        {
          UiInfiniteScrollItemBase scrollItem = m_scrollItemList[i];
          OnUpdateItem(scrollItem.index, scrollItem);
        }
      }
    }

    public virtual void UpdateItems(bool disableOnUpdateItem = false)
    {
      // Both axes produce a value that falls as the list moves toward later items: the vertical
      // content y rises and is negated, and the horizontal content x falls.
      float currentScrollPosition = m_direction == ScrollDirection.Vertical ? -(rectTransform.anchoredPosition.y) : rectTransform.anchoredPosition.x;

      // The two loops leave position minus offset in (-2 × itemScale, -itemScale], so the head
      // sits one slot before the first visible row. For example, at rest the head gets index -1
      // and offset 100. Scrolling to -250 runs three head-to-tail moves and then one move back,
      // ending with a head index of 1 while the first visible row is 2.
      while (currentScrollPosition - m_diffPrevFramePosition < -itemScale)
      {
        m_diffPrevFramePosition -= itemScale;

        UiInfiniteScrollItemBase move = m_scrollItemList[0];

        m_scrollItemList.RemoveAt(0);
        m_scrollItemList.Add(move);
        float pos = itemScale * m_instantateItemCount + itemScale * m_currentItemNo;
        move.rectTransform.anchoredPosition = (m_direction == ScrollDirection.Vertical) ? new Vector2(0, -pos) : new Vector2(pos, 0);

        if (!disableOnUpdateItem)
        {
          OnUpdateItem(m_currentItemNo + m_instantateItemCount, move);
        }
        else
        {
          move.index = m_currentItemNo + m_instantateItemCount;
        }

        m_currentItemNo += 1;
      }

      // Mirrors the first loop: the tail item moves to the front, and the first index and the slot
      // position both go back by one.
      while (currentScrollPosition - m_diffPrevFramePosition > -itemScale)
      {
        m_diffPrevFramePosition += itemScale;

        // The last index comes from the pool size setting rather than the list count.
        int num = m_instantateItemCount - 1;
        UiInfiniteScrollItemBase move = m_scrollItemList[num];

        m_scrollItemList.RemoveAt(num);
        m_scrollItemList.Insert(0, move);
        m_currentItemNo -= 1;
        float pos = itemScale * m_currentItemNo;
        move.rectTransform.anchoredPosition = (m_direction == ScrollDirection.Vertical) ? new Vector2(0, -pos) : new Vector2(pos, 0);

        if (!disableOnUpdateItem)
        {
          OnUpdateItem(m_currentItemNo, move);
        }
        else
        {
          move.index = m_currentItemNo;
        }
      }
    }

    public void SetItemMaxCount(int itemMaxCount = -1)
    {
      // A negative count keeps the current m_itemMaxCount and only resizes the content.
      if (itemMaxCount >= 0)
      {
        m_itemMaxCount = itemMaxCount;
      }

      Vector2 resizeSize = rectTransform.sizeDelta;
      // The content length along the scroll direction follows the item count, so the scroll range
      // covers every entry though only the pool exists.
      if (m_direction == ScrollDirection.Vertical)
        resizeSize.y = itemScale * m_itemMaxCount;
      else
        resizeSize.x = itemScale * m_itemMaxCount;
      rectTransform.sizeDelta = resizeSize;
    }

    /// <summary>
    /// Only active items count. Up keeps items strictly above basePosY and Down strictly below,
    /// while any other direction applies no filter. Ties keep the earlier item.
    /// </summary>
    public UiInfiniteScrollItemBase GetNearScrollItem(float basePosY, Direction2d direction = Direction2d.None)
    {
      if (m_scrollItemList.IsNullOrEmpty())
      {
        return null;
      }

      int nearItemNum = -1;
      float currentDiff = float.MaxValue;
      for (int i = 0; i < m_scrollItemList.Count; i++)
      {
        var nearUi = m_scrollItemList[i];

        if (!nearUi.gameObject.activeSelf)
        {
          continue;
        }

        switch (direction)
        {
          case Direction2d.Up:
            if (nearUi.transform.position.y <= basePosY)
            {
              continue;
            }
            break;
          case Direction2d.Down:
            if (nearUi.transform.position.y >= basePosY)
            {
              continue;
            }
            break;
        }

        float diff = Mathf.Abs(nearUi.transform.position.y - basePosY);
        if (diff < currentDiff)
        {
          currentDiff = diff;
          nearItemNum = i;
        }
      }

      return nearItemNum < 0 ? null : m_scrollItemList[nearItemNum];
    }

    /// <summary>
    /// Linear search by data index; it returns null when that index is not in the pool, and hidden
    /// items can still match.
    /// </summary>
    public UiInfiniteScrollItemBase GetScrollItem(int index)
    {
      for (int i = 0; i < m_scrollItemList.Count; i++)
      {
        if (m_scrollItemList[i].index == index)
        {
          return m_scrollItemList[i];
        }
      }

      return null;
    }
  }
}
