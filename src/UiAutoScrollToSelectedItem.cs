/*
 * Keeps the control selected in the parent window visible inside a vertical ScrollRect by moving
 * the ScrollRect's normalized position whenever that control lies below or above the visible band.
 * Awake caches the parent UiBaseWindow, the ScrollRect and its content. OnEnable and
 * ForceSetScrollToSelected jump to the target at once, while Update eases toward it every frame.
 * The selected control counts only if it, or its parent, is a direct child of the content.
 * m_lastSelectedPosition remembers the last target so that a long jump of the selection snaps
 * instead of easing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
  [RequireComponent(typeof(ScrollRect))]
  public class UiAutoScrollToSelectedItem : UiBaseMonoBehaviour
  {
    private UiBaseWindow m_parentWindow;
    private ScrollRect m_scrollRect;
    private RectTransform m_rectTransContent;
    private RectTransform m_rectTransSelected;
    /// <summary>
    /// Measure of the last target, as computed by searchPos; it is updated only when one of the two
    /// scroll branches runs.
    /// </summary>
    private float m_lastSelectedPosition;

    public float m_scrollSpeed = 20.0f;

    private void Awake()
    {
      m_parentWindow = GetComponentInParent<UiBaseWindow>();
      m_scrollRect = GetComponent<ScrollRect>();
      if (m_scrollRect != null)
      {
        m_rectTransContent = m_scrollRect.content;
      }
    }

    public void OnEnable()
    {
      UpdateScrollToSelected(false);
    }

    private void Update()
    {
      UpdateScrollToSelected(true);
    }

    public void ForceSetScrollToSelected()
    {
      UpdateScrollToSelected(false);
    }

    private void UpdateScrollToSelected(bool useLerp)
    {
      if (m_parentWindow == null || m_scrollRect == null || m_rectTransContent == null)
      {
        return;
      }

      UiSelectableController selecting = m_parentWindow.selectingUi;
      if (selecting == null)
      {
        return;
      }

      // Accept the selected rect if it sits directly under the content, or else its parent if that
      // does; deeper nesting leaves the scroll untouched.
      m_rectTransSelected = selecting.rectTransform;

      if (m_rectTransSelected.parent != m_rectTransContent.transform)
      {
        m_rectTransSelected = m_rectTransSelected.parent as RectTransform;
        if (m_rectTransSelected == null || m_rectTransSelected.parent != m_rectTransContent.transform)
        {
          return;
        }
      }

      // With selectedPos.y equal to -localPosition.y, searchPos becomes content height plus the
      // item's local y. For example, height 1000 and local y -300 give 700.
      Vector3 selectedPos = -m_rectTransSelected.localPosition;
      float lengthOfScroll = m_rectTransContent.rect.height - rectTransform.rect.height;
      float searchPos = m_rectTransContent.rect.height - selectedPos.y;

      // Normalized y of 1 is the top, so the scrolled distance is the fraction times the overflow.
      // For example, content 1000 and view 400 give 600, and at 0.5 that is 300.
      float currentScrollPos = m_scrollRect.normalizedPosition.y * lengthOfScroll;

      float underScrollPos = currentScrollPos + rectTransform.rect.height;
      float topScrollPos = currentScrollPos + m_rectTransSelected.rect.height;

      // Continuing the example with an item height of 100: the band runs from 400 (top) to 700
      // (under). A searchPos of 750 overshoots by 50, which gives (300 + 50) / 600 ≈ 0.583.
      if (searchPos > underScrollPos)
      {
        float overHeight = searchPos - underScrollPos;
        float nextNormalizedPos = Mathf.Clamp01((currentScrollPos + overHeight) / lengthOfScroll);

        float sumScrollAmount = Mathf.Abs(searchPos - m_lastSelectedPosition);
        // A move of two item heights or more since the last target snaps at once rather than
        // easing over many frames.
        if (sumScrollAmount >= m_rectTransSelected.rect.height * 2f)
        {
          useLerp = false;
        }
        // Once the target is within 0.0001, the position is set exactly, which stops the easing
        // from creeping forever.
        if (Mathf.Abs(m_scrollRect.normalizedPosition.y - nextNormalizedPos) < 0.0001f)
        {
          useLerp = false;
        }

        if (useLerp)
        {
          // The lerp factor is the speed times GameManager's frame delta, so larger values close
          // the gap faster.
          m_scrollRect.normalizedPosition = Vector2.Lerp(m_scrollRect.normalizedPosition, new Vector2(0, nextNormalizedPos), m_scrollSpeed * SingletonMonoBehaviour<GameManager>.instance.deltaTime);
        }
        else
        {
          m_rectTransContent.SetAnchoredPositionY(0);
          m_scrollRect.normalizedPosition = new Vector2(0, nextNormalizedPos);
        }
        m_lastSelectedPosition = searchPos;
      }
      else if (searchPos < topScrollPos)
      {
        // outHeight is negative here. For example, a searchPos of 350 against a top of 400 gives
        // (300 - 50) / 600 ≈ 0.417.
        float outHeight = searchPos - topScrollPos;
        float nextNormalizedPos = Mathf.Clamp01((currentScrollPos + outHeight) / lengthOfScroll);

        float sumScrollAmount = Mathf.Abs(searchPos - m_lastSelectedPosition);
        if (sumScrollAmount >= m_rectTransSelected.rect.height * 2f)
        {
          useLerp = false;
        }

        if (Mathf.Abs(m_scrollRect.normalizedPosition.y - nextNormalizedPos) < 0.0001f)
        {
          useLerp = false;
        }

        if (useLerp)
        {
          m_scrollRect.normalizedPosition = Vector2.Lerp(m_scrollRect.normalizedPosition, new Vector2(0, nextNormalizedPos), m_scrollSpeed * SingletonMonoBehaviour<GameManager>.instance.deltaTime);
        }
        else
        {
          m_rectTransContent.SetAnchoredPositionY(0);
          m_scrollRect.normalizedPosition = new Vector2(0, nextNormalizedPos);
        }
        m_lastSelectedPosition = searchPos;
      }
    }
  }
}
