/*
 * Shows a timed popup at a given anchored position, with a text looked up for a drop type and an
 * icon for the two kill drop types. Show only arms it, optionally after a delay. The owner has to
 * call UpdatePopupText each frame, which reveals the popup once the delay passes and closes it
 * after the animation clip's length.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattlePopupKillNameController : UiBaseMonoBehaviour
    {
		[UnityEngine.SerializeField]
		Image m_imgIconSetsuna;
        [UnityEngine.SerializeField]
        Image m_imgIconMachine;
        [UnityEngine.SerializeField]
        Text m_txtStr;
        [UnityEngine.SerializeField]
        AnimationClip m_animClip;

        int m_transTargetInstanceId = 0;
        float m_autoCloseTime = 0.0f;
        float m_delayTime = 0.0f;
        float m_countTime = 0.0f;

        public bool showing { get; private set; }
        public int transTargetInstanceId { get { return m_transTargetInstanceId; } }

        public void Show(int transTargetInstanceId, Vector2 anchordPosition, ExcelDefine.DropType dropType, float delayTime)
        {
            //座標合わせ.
            m_transTargetInstanceId = transTargetInstanceId;
            // After positioning, the text is looked up from the static text key mapped to
            // dropType. Types without an entry in TEXT_KEY_DROPTYPE_DIC get a null text.
            rectTransform.anchoredPosition = anchordPosition;
            //テキスト設定.
            m_txtStr.text = (UiCommon.TEXT_KEY_DROPTYPE_DIC.ContainsKey(dropType) == false) ? null : SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(UiCommon.TEXT_KEY_DROPTYPE_DIC[dropType], false);
            //アイコン設定.
            switch (dropType)
            {
                case ExcelDefine.DropType.SetsunaKill:
                    m_imgIconSetsuna.gameObject.SetActive(true);
                    m_imgIconMachine.gameObject.SetActive(false);
                    break;
                case ExcelDefine.DropType.MachineKill:
                    m_imgIconSetsuna.gameObject.SetActive(false);
                    m_imgIconMachine.gameObject.SetActive(true);
                    break;
                default:
                    m_imgIconSetsuna.gameObject.SetActive(false);
                    m_imgIconMachine.gameObject.SetActive(false);
                    break;
            }
            //演出時間設定.
            m_delayTime = delayTime;
            m_autoCloseTime = m_animClip.length;
            m_countTime = 0.0f;
            // With a positive delay the object stays inactive even though showing is already true,
            // so UpdatePopupText counts the delay first.
            if (delayTime <= 0.0f)
            {
                gameObject.SetActive(true);
            }
            showing = true;
        }
        public void Close()
        {
            gameObject.SetActive(false);
            // Close clears the target id back to 0 as well as hiding the popup.
            m_transTargetInstanceId = 0;
            showing = false;
        }
        public void UpdatePopupText()
        {
            if (showing == false)
                return;

            m_countTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            if (m_delayTime > 0.0f)
            {
                // Crossing the delay resets the counter, so the visible time starts at 0. For
                // example, a delay of 0.5 and a 1.0 clip close about 1.5 seconds after Show.
                if (m_countTime > m_delayTime)
                {
                    m_delayTime = 0.0f;
                    m_countTime = 0.0f;
                    gameObject.SetActive(true);
                }
                else
                {
                    return;
                }
            }

            if (m_countTime > m_autoCloseTime)
            {
                Close();
            }
        }
    }
}
