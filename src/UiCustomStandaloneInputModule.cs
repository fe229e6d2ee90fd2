/*
 * Extends the standalone input module to expose its stored pointer event data by pointer id, and
 * returns null for ids that have no entry.
 */
using UnityEngine.EventSystems;

namespace Garveto
{
    /// <summary>
    /// Uiの入力選択を行うクラス
    /// </summary>
    public class UiCustomStandaloneInputModule : StandaloneInputModule
    {
        public PointerEventData GetPointerData(int pointerId = kMouseLeftId)
        {
            // Non-negative ids are looked up as given, and every negative id falls back to the
            // left-mouse entry.
            if (pointerId >= 0)
            {
                if (!m_PointerData.ContainsKey(pointerId))
                    return null;
                return m_PointerData[pointerId];
            }

            if (!m_PointerData.ContainsKey(kMouseLeftId))
                return null;
            return m_PointerData[kMouseLeftId];
        }
    }
}
