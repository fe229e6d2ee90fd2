/*
 * Fills one row of an infinite scroll list of recorded voices from the player info held by the
 * linked voice window. UpdateItem ignores negative indices. SetItemButton then either fills the
 * row's first selectable with the voice name and a new marker, or blanks and hides it when there
 * is no player info or no voice at that index.
 */
namespace Garveto
{
    public class UiRecordVoiceListItem : UiInfiniteScrollItemBase
    {
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image m_imgNew;

        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text m_txt;

        [UnityEngine.SerializeField]
        private UiRecordWindowVoice m_uiRecordWindowVoice;

        protected override void Awake()
        {
            base.Awake();
        }

        public override void UpdateItem(int itemIndex)
        {
            if(itemIndex < 0)
            {
                return;
            }
            this.SetItemButton(itemIndex);
        }

        private void SetItemButton(int itemIndex)
        {
            UiSelectableController uiSelectableController = m_selectUis[0];
            UiRecordWindow.PlayerInfo playerInfo = m_uiRecordWindowVoice.playerInfo;
            if(playerInfo == null)
            {
                m_txt.text = null;
                uiSelectableController.gameObject.SetActive(false);
                return;
            }
            System.Collections.Generic.List<UiRecordWindow.VoiceInfo> voiceList = playerInfo.m_voiceList;
            // Rows past the end are hidden. With 3 voices, index 3 gives 0 >= 0 and blanks the
            // row, while index 2 gives 0 >= 1 and is filled.
            if(voiceList == null || 0 >= voiceList.Count - itemIndex)
            {
                m_txt.text = null;
                uiSelectableController.gameObject.SetActive(false);
                return;
            }
            uiSelectableController.gameObject.SetActive(true);
            UiRecordWindow.VoiceInfo voiceInfo = voiceList[itemIndex];
            // The new marker shows only while the voice has not been browsed.
            m_imgNew.gameObject.SetActive(!voiceInfo.m_isBrowsed);
            m_txt.text = UiCommon.GetVoiceNameText((ExcelDefine.RecordVoiceType)voiceInfo.m_param.m_recordVoiceType);
        }
    }
}
