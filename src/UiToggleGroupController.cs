/*
 * Keeps a list of the UiSelectableController toggles that belong to this object's ToggleGroup and
 * refreshes their recorded values on request. Awake scans child Toggles, inactive ones included,
 * and keeps those whose group is this one and that carry a UiSelectableController.
 * SetAllToggleCurrentValue is called from ToggleUpdateCheck after a member changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace Garveto
{
    [RequireComponent(typeof(ToggleGroup))]
    public class UiToggleGroupController : UiBaseMonoBehaviour
    {
        ToggleGroup m_toggleGroup;
        List<UiSelectableController> m_toggles;

        void Awake()
        {
            m_toggleGroup = GetComponent<ToggleGroup>();
            if (m_toggleGroup == null) {
                return;
            }

            var childToggles = GetComponentsInChildren<Toggle>(true);
            if (childToggles.IsNullOrEmpty()) {
                return;
            }

            m_toggles = new List<UiSelectableController>(childToggles.Length);

            for (var i = 0; i < childToggles.Length; i++) {
                var toggle = childToggles[i];

                // Toggles of nested groups, or with no group at all, are skipped.
                if (toggle.group != m_toggleGroup) {
                    continue;
                }

                var ui = toggle.GetComponent<UiSelectableController>();

                if (ui != null) {
                    m_toggles.Add(ui);
                }
            }
        }

        public void SetAllToggleCurrentValue()
        {
            // m_toggles stays null when Awake found no ToggleGroup or no child toggles.
            if (m_toggles.IsNullOrEmpty()) {
                return;
            }

            for (var i = 0; i < m_toggles.Count; i++) {
                // Passing each toggle its own isOn leaves the visible state alone and only updates
                // its recorded value, so members the group switched off are not seen as pending
                // changes.
                m_toggles[i].SetToggleValue((m_toggles[i].selectable as Toggle).isOn);
            }
        }
    }
}
