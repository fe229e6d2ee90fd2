/*
 * Shows a hold-to-fill gauge over one marked phrase of a talk line; when the gauge fills, the
 * memory behind that phrase is extracted. FindMemoryTextAndDeleteTag must run first: it strips the
 * memory tag from the line and stores the phrase and its master data, which Open and
 * IsEnableExtraction read. Open places the widget over that phrase and plays the gauge opening
 * animation. Update then fills the slider while the Square key or the button is held, and on a
 * full gauge grants the rewards, sets the flags and pushes a MainSceneStateMemoryExtraction state.
 * PlayExtractionAnimation closes the gauge, plays the flash and ends in Close, which clears the
 * stored phrase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiTalkExtraction : UiBaseMonoBehaviour
    {
        [SerializeField] Slider m_slider = null;
        [SerializeField] Text m_txt = null;
        [SerializeField] UiSelectableController m_button = null;
        [SerializeField] AnimationController m_animCtrlGauge = null;
        [SerializeField] AnimationController m_animCtrlEffect = null;
        [SerializeField] RectTransform m_transEffectParent = null;
        /// <summary>
        /// Set by FindMemoryTextAndDeleteTag and read by IsEnableExtraction and the reward step in
        /// Update; it is null when the last line had no memory tag.
        /// </summary>
        MstMemoryExtractionData.Param m_memoryParam = null;
        /// <summary>
        /// The marked phrase with its tags removed; it is emptied after extraction and by Close, so
        /// IsEnableExtraction returns false until the next line is parsed.
        /// </summary>
        string m_memoryText = null;
        /// <summary>
        /// Seconds the input has been held without a break; it drops to zero as soon as the input
        /// is released.
        /// </summary>
        float m_pressedTime = 0;
        Action m_onExtract = null;
        /// <summary>
        /// Covers the time between PlayExtractionAnimation and the start of the flash animation,
        /// when m_animCtrlEffect is not yet playing.
        /// </summary>
        bool m_isPlayingExtraction = false;
        /// <summary>
        /// Makes sure the holding sound is started once per hold instead of every frame.
        /// </summary>
        bool m_isPlaySe = false;

        /// <summary>
        /// Once set it stays true, and Update does nothing, until Open resets it, so the rewards
        /// are granted once per opening.
        /// </summary>
        public bool isFull { get; private set; } = false;

        public MstMemoryExtractionData.Param memoryParam { get { return m_memoryParam; } }
        public string memoryText { get { return m_memoryText; } }

        public bool isPlayingAnyAnimation { get { return isPlayingGaugeAnimation || isPlayingExtraction; } }
        public bool isPlayingGaugeAnimation { get { return m_animCtrlGauge.playing; } }
        public bool isPlayingExtraction { get { return m_isPlayingExtraction || m_animCtrlEffect.playing; } }

        void Awake()
        {
            m_button.DisableSelect();
        }

        /// <summary> 更新 </summary>
        void Update()
        {
            // After the gauge fills, holding the input again has no effect.
            if (isFull) return;

            if (SingletonMonoBehaviour<UiManager>.instance.IsRepeatButton(KeyConfig.Square)
                || m_button.pressed)
            {
                if (!m_isPlaySe)
                {
                    m_isPlaySe = true;
                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(662);
                }
                // Uses the game's own deltaTime and not Unity's, so the fill follows the
                // GameManager's clock.
                m_pressedTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            }
            else
            {
                m_isPlaySe = false;
                SingletonMonoBehaviour<SoundManager>.instance.StopSe(662);
                m_pressedTime = 0.0f;
            }

            var extractMemoryTime = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalEventData().m_extractMemoryTime;
            // Fill ratio is held time over the configured extraction time, capped at 1; with
            // m_extractMemoryTime of 2 and 1 second held, the slider shows 0.5.
            m_slider.value = Mathf.Min(m_pressedTime / extractMemoryTime, 1.0f);

            if (m_slider.value >= 1.0f)
            {
                isFull = true;
                m_button.DisableClick();
                m_isPlaySe = false;
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(663);
                SingletonMonoBehaviour<SoundManager>.instance.StopSe(662);

                // The reward step runs only while a phrase is still stored; clearing m_memoryText
                // below also means a second full gauge would grant nothing.
                if (!m_memoryText.IsNullOrEmpty())
                {
                    // 追憶の欠片の取得
                    if (!m_memoryParam.m_presentId.IsNullOrEmpty())
                    {
                        SingletonMonoBehaviour<EventManager>.instance.extractionPresentIdList.Add(m_memoryParam.m_presentId);
                        var presentParamList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(m_memoryParam.m_presentId);
                        SingletonMonoBehaviour<ItemManager>.instance.AddItem(presentParamList);
                    }

                    // 起動フラグON
                    if (!m_memoryParam.m_startupFlag.IsNullOrEmpty())
                    {
                        SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(m_memoryParam.m_startupFlag, 1);
                    }

                    // 取得済みフラグON
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetMemoryExtraction(m_memoryParam.m_id);
                    // Cleared before the callback and the state push, so any IsEnableExtraction
                    // check made from them already returns false.
                    m_memoryText = string.Empty;

                    m_onExtract.Call();

                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateMemoryExtraction(this));
                }
            }
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
            m_transEffectParent.gameObject.SetActive(isActive);
        }

        public void Open(string text, float lineSpacing, bool isSystem = false, Action onExtract = null)
        {
            // Open shows nothing unless lost release is enabled and this memory can still be
            // extracted, which needs FindMemoryTextAndDeleteTag to have run on this line first.
            if (!SingletonMonoBehaviour<GameManager>.instance.IsEnableLostRelease()) return;

            if (!IsEnableExtraction()) return;

            SetActive(true);
            m_button.EnableClick();

            isFull = false;
            m_pressedTime = 0.0f;
            m_slider.value = 0.0f;

            m_isPlayingExtraction = false;
            m_isPlaySe = false;

            m_onExtract = onExtract;

            // The text is set to the phrase alone so that preferredWidth gives the phrase width,
            // and the widget is sized to that width before the text is used again to measure the
            // prefix.
            m_txt.text = m_memoryText;
            rectTransform.SetSizeDeltaX(m_txt.preferredWidth);
            string[] separators = { "\r\n", "\n", "\r" };
            var allText = text.Split(separators, StringSplitOptions.None); // 分割
            for (var i = 0; i < allText.Length; i++)
            {
                if (allText[i].Contains(m_memoryText))
                {
                    if (isSystem)
                    {
                        // System lines are measured without the color tags that
                        // FindMemoryTextAndDeleteTag inserted, so the widths match the visible
                        // glyphs.
                        string str = allText[i].Replace("<color=#a0ffffff>", string.Empty).Replace("</color>", string.Empty);
                        m_txt.text = str;
                        float w = m_txt.preferredWidth;
                        m_txt.text = str.Substring(0, str.IndexOf(m_memoryText));
                        // The line is laid out centered: its left edge sits at -w/2, the prefix
                        // width moves to the phrase start, and half the widget width is added to
                        // that.
                        rectTransform.SetAnchoredPositionX(-w * 0.5f + m_txt.preferredWidth + rectTransform.sizeDelta.x * 0.5f);
                        rectTransform.SetAnchoredPositionY(rectTransform.sizeDelta.y * lineSpacing * ((allText.Length - 1) * 0.5f - i));
                    }
                    else
                    {
                        // Other lines are laid out from the top left, so x is the width of the
                        // text before the phrase and each later line is one scaled line height
                        // lower.
                        m_txt.text = allText[i].Substring(0, allText[i].IndexOf(m_memoryText));
                        rectTransform.SetAnchoredPositionX(m_txt.preferredWidth);
                        rectTransform.SetAnchoredPositionY(-rectTransform.sizeDelta.y * lineSpacing * i);
                    }
                    // The layout is based on the first line that contains the phrase.
                    break;
                }
            }
            // The effect parent is moved and sized to match the widget so the flash covers the
            // same area.
            m_transEffectParent.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, rectTransform.localPosition.z);
            m_transEffectParent.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y);

            PlayOpenGaugeAnimation();
        }

        public void Close()
        {
            SetActive(false);
            // Clearing the phrase here makes IsEnableExtraction return false until another line is
            // parsed.
            m_memoryText = string.Empty;
            m_isPlayingExtraction = false;

            SingletonMonoBehaviour<SoundManager>.instance.StopSe(662);
        }

        /// <summary> ゲージ開くアニメーション再生 </summary>
        public void PlayOpenGaugeAnimation()
        {
            // Any gauge animation still running is stopped so the open animation always starts
            // from its beginning.
            if (m_animCtrlGauge.playing)
                m_animCtrlGauge.StopPlayingAnimation();

            m_animCtrlGauge.Play("Slider@open", false, 0.0f, 1.0f, 0.0f, null, OnOpenGaugeAnimation, OnOpenGaugeAnimation);
        }

        void OnOpenGaugeAnimation()
        {

        }


        /// <summary> ゲージ閉じるアニメーション再生 </summary>
        void PlayCloseGaugeAnimation()
        {
            // The close animation is skipped while another gauge animation, such as the open one,
            // is still running.
            if (m_animCtrlGauge.playing) return;

            m_animCtrlGauge.Play("Slider@close", false, 0.0f, 1.0f, 0.0f, null, OnCloseGaugeAnimation, OnCloseGaugeAnimation);
        }

        void OnCloseGaugeAnimation()
        {

        }

        /// <summary> 演出再生 </summary>
        public void PlayExtractionAnimation()
        {
            // The flag is set before the coroutine starts, so isPlayingExtraction already reports
            // true while the gauge is closing.
            m_isPlayingExtraction = true;
            SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(ExtractionCoroutine());
        }

        IEnumerator ExtractionCoroutine()
        {
            PlayCloseGaugeAnimation();
            yield return new WaitForEndOfFrame();
            // The frame wait lets the close animation begin; the flash starts once the slider has
            // shrunk to half its width or less.
            yield return new WaitWhile(() => m_slider.transform.localScale.x > 0.5f);

            m_animCtrlEffect.Play("flash", false, 0, 1, 0, null, OnFinishFlashAnimation, OnFinishFlashAnimation);
        }

        void OnFinishFlashAnimation()
        {
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(664);
            m_animCtrlEffect.StopPlayingAnimation();
            // Close hides the widget and resets m_isPlayingExtraction, ending isPlayingExtraction.
            Close();   
        }

        /// <summary>
        /// For "ab&lt;MEM=7&gt;cd&lt;/MEM&gt;e", the tags are removed to give "abcde", m_memoryText
        /// becomes "cd", the id "7" is looked up, and if extraction is possible the result is
        /// "ab&lt;color=#a0ffffff&gt;cd&lt;/color&gt;e".
        /// </summary>
        public string FindMemoryTextAndDeleteTag(string fullText)
        {
            string text = fullText;
            if (text.Contains("<MEM="))
            {
                int startIndex = text.IndexOf("<MEM=");
                text = text.Replace("<MEM=", string.Empty);
                string memoryId = text.Substring(startIndex, text.IndexOf(">", startIndex) - startIndex);
                text = text.Replace(memoryId + ">", string.Empty);
                // endIndex is taken after the opening tag and id are removed, so both indices
                // point into the plain text.
                int endIndex = text.IndexOf("</MEM>");
                text = text.Replace("</MEM>", string.Empty);
                m_memoryText = text.Substring(startIndex, endIndex - startIndex);

                m_memoryParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetMemoryExtractionData(memoryId);

                if (IsEnableExtraction())
                {
                    // The closing tag is inserted first so startIndex still points to the phrase
                    // start for the second insert.
                    text = text.Insert(endIndex, "</color>");
                    text = text.Insert(startIndex, "<color=#a0ffffff>");
                }
            }
            else
            {
                // Lines without a tag clear the stored memory, so Open returns without showing the
                // gauge for them.
                m_memoryText = string.Empty;
                m_memoryParam = null;
            }
            return text;
        }

        /// <summary>
        /// Removes the same tags as FindMemoryTextAndDeleteTag but stores nothing and adds no
        /// color.
        /// </summary>
        public string DeleteTag(string fullText)
        {
            string text = fullText;
            if (text.Contains("<MEM="))
            {
                int startIndex = text.IndexOf("<MEM=");
                text = text.Replace("<MEM=", string.Empty);
                string memoryId = text.Substring(startIndex, text.IndexOf(">", startIndex) - startIndex);
                text = text.Replace(memoryId + ">", string.Empty);
                text = text.Replace("</MEM>", string.Empty);
            }
            return text;
        }

        public bool IsEnableExtraction()
        {
            if (m_memoryParam == null) return false;
            if (m_memoryText.IsNullOrEmpty()) return false;

            // すでに取得済み
            if (SingletonMonoBehaviour<SaveDataManager>.instance.IsMemoryExtraction(m_memoryParam.m_id))
            {
                return false;
            }

            // 有効フラグが立っていなければ開けない
            if (!m_memoryParam.m_enableFlag.IsNullOrEmpty()
                && SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(m_memoryParam.m_enableFlag) <= 0)
            {
                return false;
            }
            return true;
        }
    }
}
