/*
 * Battle popup that shows either a number drawn from digit sprites or a line of text, colored by
 * UiBattlePopupTextType, at a given anchored position. The int Show overload renders through
 * SetNoImage, and the string overload builds text from static text keys plus the value through
 * SetTextString. Both store the target instance id and the timing. They rely on the owner calling
 * UpdatePopupText each frame to reveal the popup after the delay and close it after autoCloseTime.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattlePopupTextController : UiBaseMonoBehaviour
    {
        [UnityEngine.SerializeField]
        Text m_txtStr;

        [UnityEngine.SerializeField]
        AnimationClip m_animClipNo;
        [UnityEngine.SerializeField]
        GameObject m_goNoRoot;
        [UnityEngine.SerializeField]
        RectTransform[] m_rectTransNo;
        /// <summary>
        /// m_imgNo[i] shows the digit worth 10^i.
        /// </summary>
        [UnityEngine.SerializeField]
        Image[] m_imgNo;
        /// <summary>
        /// m_sprNo is indexed by digit value, so entry d is the sprite used for digit d.
        /// </summary>
        [UnityEngine.SerializeField]
        Sprite[] m_sprNo;

        RectTransform m_rectTransformCache;
        int m_transTargetInstanceId;
        float m_autoCloseTime = 0.0f;
        float m_delayTime = 0.0f;
        float m_countTime = 0.0f;

        public bool showing { get; private set; }
        public int transTargetInstanceId { get { return m_transTargetInstanceId; } }
        /// <summary>
        /// Reads the cache directly, so it depends on Awake or Show having filled it.
        /// </summary>
        public Vector2 anchoredPosition { get { return m_rectTransformCache.anchoredPosition; } }

        /// <summary>
        /// Critical and weak damage share one color, and several types use plain white.
        /// </summary>
        static readonly Color COLOR_DAMAGE_HP_NORMAL = Color.white;
        static readonly Color COLOR_DAMAGE_HP_CRITICAL = new Color32(255, 232, 0, 255);
        static readonly Color COLOR_DAMAGE_HP_WEAK = new Color32(255, 232, 0, 255);
        static readonly Color COLOR_DAMAGE_HP_RESIST = new Color32(160, 160, 160, 255);
        static readonly Color COLOR_DAMAGE_MP = Color.white;
        static readonly Color COLOR_DAMAGE_SP = Color.white;
        static readonly Color COLOR_DAMAGE_EN = Color.white;
        static readonly Color COLOR_DAMAGE_ATBP = Color.white;
        static readonly Color COLOR_HEAL_HP = new Color32(54, 194, 31, 255);
        static readonly Color COLOR_HEAL_MP = new Color32(168, 53, 197, 255);
        static readonly Color COLOR_HEAL_SP = new Color32(54, 194, 31, 255);
        static readonly Color COLOR_HEAL_CT = new Color32(54, 194, 31, 255);
        static readonly Color COLOR_HEAL_EN = new Color32(54, 194, 31, 255);
        static readonly Color COLOR_HEAL_ATBP = new Color32(54, 194, 31, 255);
        static readonly Color COLOR_ADD_BUFF = Color.white;
        static readonly Color COLOR_ADD_DEBUFF = Color.white;
        static readonly Color COLOR_INVALID_DEBUFF = Color.white;
        static readonly Color COLOR_SEALED_SKILL = Color.white;
        static readonly Color COLOR_MISS = Color.white;

        void Awake()
        {
            // The cache serves Show and anchoredPosition. Awake only runs once the object is first
            // active, so Show fills the cache itself when called on a popup that is still
            // inactive.
            m_rectTransformCache = rectTransform;
        }
        public void Show(int intValue, UiBattlePopupTextType textType, Vector2 anchordPosition, int transTargetInstanceId, float autoCloseTime, float delayTime)
        {
            // A non-positive autoCloseTime rejects the request without touching the current state.
            if (autoCloseTime <= 0.0f)
                return;

            //テキスト設定.
            switch (textType)
            {
                case UiBattlePopupTextType.DamageHpNormal:
                    SetNoImage(intValue, COLOR_DAMAGE_HP_NORMAL);
                    break;
                case UiBattlePopupTextType.DamageHpCritical:
                    SetNoImage(intValue, COLOR_DAMAGE_HP_CRITICAL);
                    break;
                case UiBattlePopupTextType.DamageHpWeak:
                    SetNoImage(intValue, COLOR_DAMAGE_HP_WEAK);
                    break;
                case UiBattlePopupTextType.DamageHpResist:
                    SetNoImage(intValue, COLOR_DAMAGE_HP_RESIST);
                    break;
                case UiBattlePopupTextType.HealHp:
                    SetNoImage(intValue, COLOR_HEAL_HP);
                    break;
                case UiBattlePopupTextType.HealMp:
                    SetNoImage(intValue, COLOR_HEAL_MP);
                    break;
                // Unlisted types fall back to the normal damage color.
                default:
                    SetNoImage(intValue, COLOR_DAMAGE_HP_NORMAL);
                    break;
            }

            //座標合わせ.
            if (m_rectTransformCache == null)
                m_rectTransformCache = rectTransform;
            m_rectTransformCache.anchoredPosition = anchordPosition;
            //情報設定.
            m_transTargetInstanceId = transTargetInstanceId;
            // This overwrites the clip length that SetNoImage stored, so the caller's
            // autoCloseTime decides when the number closes.
            m_autoCloseTime = autoCloseTime;
            m_delayTime = delayTime;
            m_countTime = 0.0f;
            // With a positive delay the popup is armed but stays inactive until UpdatePopupText
            // passes the delay.
            if (m_delayTime <= 0.0f)
            {
                gameObject.SetActive(true);
            }
            showing = true;
        }
        public void Show(string txtValue, UiBattlePopupTextType textType, Vector2 anchordPosition, int transTargetInstanceId, float autoCloseTime, float delayTime)
        {
            if (autoCloseTime <= 0.0f)
                return;

            var textManager = SingletonMonoBehaviour<MasterDataManager>.instance;
            //テキスト設定.
            StringBuilder sb = null;
            switch (textType)
            {
                // Damage texts are the label, a space, the BTL0122 text and then the value; the
                // ATBP variant also appends the BTL0124 text.
                case UiBattlePopupTextType.DamageMp:
                    sb = new StringBuilder(textManager.GetStaticTextData("BTL0006",false)).Append(" ").Append(textManager.GetStaticTextData("BTL0122", false)).Append(txtValue);
                    SetTextString(sb.ToString(), COLOR_DAMAGE_MP);
                    break;
                case UiBattlePopupTextType.DamageSp:
                    sb = new StringBuilder(textManager.GetStaticTextData("BTL0007",false)).Append(" ").Append(textManager.GetStaticTextData("BTL0122",false)).Append(txtValue);
                    SetTextString(sb.ToString(), COLOR_DAMAGE_SP);
                    break;
                case UiBattlePopupTextType.DamageEn:
                    sb = new StringBuilder(textManager.GetStaticTextData("BTL0113",false)).Append(" ").Append(textManager.GetStaticTextData("BTL0122",false)).Append(txtValue);
                    SetTextString(sb.ToString(), COLOR_DAMAGE_EN);
                    break;
                case UiBattlePopupTextType.DamageAtbp:
                    sb = new StringBuilder(textManager.GetStaticTextData("BTL0121",false)).Append(" ").Append(textManager.GetStaticTextData("BTL0122",false)).Append(txtValue).Append(textManager.GetStaticTextData("BTL0124",false));
                    SetTextString(sb.ToString(), COLOR_DAMAGE_ATBP);
                    break;
                // Heal SP, EN and ATBP leave out the BTL0122 text between label and value, while
                // HealCt keeps it.
                case UiBattlePopupTextType.HealSp:
                    sb = new StringBuilder(textManager.GetStaticTextData("BTL0007",false)).Append(" ").Append(txtValue);
                    SetTextString(sb.ToString(), COLOR_HEAL_SP);
                    break;
                case UiBattlePopupTextType.HealCt:
                    sb = new StringBuilder(textManager.GetStaticTextData("BTL0114",false)).Append(" ").Append(textManager.GetStaticTextData("BTL0122",false)).Append(txtValue);
                    SetTextString(sb.ToString(), COLOR_HEAL_CT);
                    break;
				case UiBattlePopupTextType.HealEn:
					sb = new StringBuilder(textManager.GetStaticTextData("BTL0113",false)).Append(" ").Append(txtValue);
					SetTextString(sb.ToString(), COLOR_HEAL_EN);
					break;
				case UiBattlePopupTextType.HealAtbp:
					sb = new StringBuilder(textManager.GetStaticTextData("BTL0121",false)).Append(" ").Append(txtValue).Append(textManager.GetStaticTextData("BTL0124",false));
					SetTextString(sb.ToString(), COLOR_HEAL_ATBP);
					break;
				// Buff, debuff, sealed-skill, CT-clear, miss and any other type show txtValue
				// unchanged and differ only in color.
				case UiBattlePopupTextType.AddBuff:
                    SetTextString(txtValue, COLOR_ADD_BUFF);
                    break;
                case UiBattlePopupTextType.AddDebuff:
                    SetTextString(txtValue, COLOR_ADD_DEBUFF);
                    break;
                case UiBattlePopupTextType.InvalidDebuff:
                    SetTextString(txtValue, COLOR_INVALID_DEBUFF);
                    break;
                case UiBattlePopupTextType.SealedSkill:
                    SetTextString(txtValue, COLOR_SEALED_SKILL);
                    break;
                case UiBattlePopupTextType.CtClear:
                    SetTextString(txtValue, COLOR_HEAL_CT);
                    break;
                case UiBattlePopupTextType.Miss:
                default:
                    SetTextString(txtValue, COLOR_MISS);
                    break;

            }

            //座標合わせ.
            if (m_rectTransformCache == null)
                m_rectTransformCache = rectTransform;
            m_rectTransformCache.anchoredPosition = anchordPosition;
            //情報設定.
            m_transTargetInstanceId = transTargetInstanceId;
            m_autoCloseTime = autoCloseTime;
            m_delayTime = delayTime;
            m_countTime = 0.0f;
            if (m_delayTime <= 0.0f)
            {
                gameObject.SetActive(true);
            }
            showing = true;
        }
        public void Close()
        {
            gameObject.SetActive(false);
            // Close also resets the target id to 0.
            m_transTargetInstanceId = 0;
            showing = false;
        }
        /// <summary>
        /// Called by the owner every frame; it does nothing while not showing.
        /// </summary>
        public void UpdatePopupText()
        {
            if (showing == false)
                return;

            m_countTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            if (m_delayTime > 0.0f)
            {
                // Crossing the delay resets the counter, so the close time is measured from when
                // the popup appears, and any overshoot in that frame is dropped.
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

            // Once past the delay phase, the popup closes when the counter exceeds
            // m_autoCloseTime, which for numbers is Show's argument.
            if (m_countTime > m_autoCloseTime)
            {
                Close();
            }
        }

        /// <summary>
        /// Switches to text mode by hiding the digit root; SetNoImage does the reverse.
        /// </summary>
        public void SetTextString(string txtValue, Color color)
        {
            m_goNoRoot.SetActive(false);
            m_txtStr.gameObject.SetActive(true);
            m_txtStr.text = txtValue;
            m_txtStr.color = color;
        }

        public void SetNoImage(int intValue, Color color)
        {
            // When called from Show this is replaced by Show's autoCloseTime, so it only stands
            // when SetNoImage is called on its own.
            m_autoCloseTime = m_animClipNo.length;
            m_txtStr.gameObject.SetActive(false);
            m_goNoRoot.SetActive(true);

            int cnt = 0;
            // Image i shows decimal digit i, ones first. Leading zeros are hidden because the
            // quotient drops to 0 above the top digit, but inner zeros still show because the
            // quotient is positive: 305 gives 5, 0, 3 and hides the rest.
            for (int i = 0; i < m_imgNo.Length; i++)
            {
                m_imgNo[i].color = color;
                int num = intValue / (int)Mathf.Pow(10, i);
                if (num <= 0)
                {
                    // A value of 0 or below still shows one image, using m_sprNo[0], in the ones
                    // place.
                    if (i == 0)
                    {
                        m_imgNo[i].sprite = m_sprNo[0];
                        m_imgNo[i].gameObject.SetActive(true);
                        cnt++;
                    }
                    else
                    {
                        m_imgNo[i].sprite = null;
                        m_imgNo[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    var val = num % 10;
                    // Digit values beyond the sprite array are hidden and not counted.
                    if (val < 0 || val > m_sprNo.Length - 1)
                    {
                        m_imgNo[i].sprite = null;
                        m_imgNo[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        m_imgNo[i].sprite = m_sprNo[val];
                        m_imgNo[i].gameObject.SetActive(true);
                        cnt++;
                    }
                }
            }
            //Imageの座標調整.
            if( cnt > 0 )
            {
                // Centres the cnt visible digits around x = 0, using the width of the first digit
                // as the step. The layout reads activeSelf from m_rectTransNo, so it relies on
                // those transforms sitting on the same objects as m_imgNo.
                var middleNo = Mathf.FloorToInt(cnt / 2.0f);
                var moveVal = m_rectTransNo[0].sizeDelta.x;
                var moveHelfVal = moveVal / 2.0f;
                bool isOdd = cnt % 2 == 1;
                int index = -1;
                // Visible digits are numbered in array order, so the ones digit gets the largest
                // positive x and higher digits move left. With width 40 and an odd cnt of 3,
                // middleNo is 1, giving +40, 0 and -40.
                for (int i = 0; i < m_rectTransNo.Length; i++)
                {
                    if( m_rectTransNo[i].gameObject.activeSelf)
                    {
                        index++;
                        float posX = 0.0f;
                        if (isOdd && index == middleNo)
                        {
                            posX = 0.0f;
                        }
                        else if (index < middleNo)
                        {
                            if (isOdd)
                            {
                                posX = (middleNo - index) * moveVal;
                            }
                            else
                            {
                                // Even counts sit half a step off centre: width 40 and cnt 4 give
                                // middleNo 2 and x = 60, 20, -20, -60.
                                posX = ((middleNo - index) * moveVal) - moveHelfVal;
                            }
                        }
                        else
                        {
                            if (isOdd)
                            {
                                posX = -((index - middleNo) * moveVal);
                            }
                            else
                            {
                                posX = -((index - (middleNo-1)) * moveVal) + moveHelfVal;
                            }
                        }
                        // Hidden digits keep their previous x.
                        m_rectTransNo[i].SetAnchoredPositionX(posX);
                    }
                }
            }
        }
    }
}
