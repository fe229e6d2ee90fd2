/*
 * Drives a row of toggle buttons that share one cursor object. SetToggle sets a button's toggle
 * value and, only when turning it on, moves the cursor under that button as its first sibling so
 * it draws behind the button's other children. An index at or past the list count is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{
    public class UiCampMenuConfigSwitcher : BaseMonoBehaviour 
    {
        [SerializeField] List<UiSelectableController> m_switchBtn;
        [SerializeField] Transform m_transCursor;

        public List<UiSelectableController> switchBtn
        {
            get { return m_switchBtn; }
        }
        

        private void Awake()
        {

        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void SetToggle(int index, bool value = true)
        {
            if (index >= m_switchBtn.Count) return;
            m_switchBtn[index].SetToggleValue(value);
            if (!value) return;
            m_transCursor.gameObject.SetActive(true);
            // worldPositionStays is false, so the cursor keeps its local layout relative to its
            // new parent.
            m_transCursor.SetParent(m_switchBtn[index].transform, false);
            m_transCursor.SetAsFirstSibling();
        }
    }
}
