/*
 * Base for one pooled row of an infinite scroll view. Subclasses render a data index in
 * UpdateItem. Awake links every selectable in m_selectUis back to this item. GetNearSelectUi picks
 * the selectable nearest a point, optionally only among those lying in a given direction.
 */
using UnityEngine;

namespace Garveto
{

  public abstract class UiInfiniteScrollItemBase : UiBaseMonoBehaviour
  {
    public UiSelectableController[] m_selectUis;

    /// <summary>
    /// Data index assigned by the view; it is set even when that index is out of range and the row
    /// is hidden.
    /// </summary>
    public int index { get; set; }

    public int selectUiNum
    {
      get { return m_selectUis == null ? 0 : m_selectUis.Length; }
    }

    public abstract void UpdateItem(int itemIndex);

    protected virtual void Awake()
    {
      if (m_selectUis.IsNullOrEmpty())
        return;
      for (int i = 0; i < selectUiNum; i++)
      {
        m_selectUis[i].m_parentScrollItem = this;
      }
    }

    /// <summary>
    /// Up and Down consider only selectables strictly above or below basePos and compare y gaps
    /// alone; Left and Right do the same on x. None uses the 2D distance, which drops z.
    /// Selectables that cannot be selected are skipped.
    /// </summary>
    public UiSelectableController GetNearSelectUi(Vector3 basePos, Direction2d direction = Direction2d.None)
    {
      if (m_selectUis.IsNullOrEmpty())
      {
        return null;
      }

      float res = float.MaxValue;
      int resNum = -1;
      for (int i = 0; i < selectUiNum; i++)
      {
        var selectable = m_selectUis[i];
        if (!selectable.canSelect)
        {
          continue;
        }

        if (direction == Direction2d.Up && basePos.y < selectable.transform.position.y)
        {
          float distY = Mathf.Abs(basePos.y - selectable.transform.position.y);
          if (distY < res)
          {
            res = distY;
            resNum = i;
          }
        }
        else if (direction == Direction2d.Down && basePos.y > selectable.transform.position.y)
        {
          float distY = Mathf.Abs(basePos.y - selectable.transform.position.y);
          if (distY < res)
          {
            res = distY;
            resNum = i;
          }
        }
        else if ((direction == Direction2d.Left) && basePos.x > selectable.transform.position.x)
        {
          float distX = Mathf.Abs(basePos.x - selectable.transform.position.x);
          if (distX < res)
          {
            res = distX;
            resNum = i;
          }
        }
        else if ((direction == Direction2d.Right) && basePos.x < selectable.transform.position.x)
        {
          float distX = Mathf.Abs(basePos.x - selectable.transform.position.x);
          if (distX < res)
          {
            res = distX;
            resNum = i;
          }
        }
        else if (direction == Direction2d.None)
        {
          float dist = Vector2.Distance(basePos, selectable.transform.position);
          if (dist < res)
          {
            res = dist;
            resNum = i;
          }
        }
      }

      // Ties keep the first match, and null is returned when nothing qualifies.
      return resNum < 0 ? null : m_selectUis[resNum];
    }

  }
}
