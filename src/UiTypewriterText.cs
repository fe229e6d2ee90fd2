/*
 * Reveals a Text one character at a time, with an optional sound per step, then calls a finish
 * callback. StartTypewriter strips color tags and records each span's start and end in the
 * stripped text, so Update counts only plain characters; SetText puts the tags back around
 * whatever part is shown. When a UiHyphenationJpnText is on the same object, it formats the text
 * before stripping and receives the display text in place of Text. Calling Skip, using a
 * non-positive interval or passing empty text makes the next Update show everything and finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;


namespace Garveto
{
    [RequireComponent(typeof(Text))]
    public class UiTypewriterText : UiBaseMonoBehaviour
    {
        /// <summary>
        /// Start and end are indices into the tag-free text; m_tag holds the whole opening tag,
        /// including its color value.
        /// </summary>
        private class ColorTagInfo
        {
            public int m_indexColorTagStart;

            public int m_indexColorTagEnd;

            public string m_tag;
        }

        Text m_text;
        UiHyphenationJpnText m_hypJpnText;
        bool m_initialized;

        string m_fullText;
        float m_betweenTime;
        Action m_callbackFinish;

        StringBuilder m_strBuild = new StringBuilder();
        float m_timeCount;
        int m_textIndex;
        List<ColorTagInfo> m_colorTagInfos = new List<ColorTagInfo>();
        bool m_skip;
        string m_seName;


        /// <summary>文章を順に表示中</summary>
        public bool showing { get; private set; }
        public string fullText { get { return m_fullText; } }
        public float lineSpacing { get { return m_text.lineSpacing; } }
        public Text text { get { return m_text; } }


        #region unity methods

        void Awake()
        {
            Initialize();
        }

        void Update()
        {
            if (!showing) {
                return;
            }

            // スキップ要求
            if (m_skip || m_betweenTime <= 0.0f || m_fullText.IsNullOrEmpty()) {
                // The callback is cleared after the call, so it fires only once.
                SetText(m_fullText);
                showing = false;
                m_callbackFinish.Call();
                m_callbackFinish = null;
                return;
            }

            // Time comes from GameManager's deltaTime. The counter resets to 0 after each step, so
            // at most one step happens per frame and leftover time is dropped. Example: with an
            // interval of 0.05 and 0.016-second frames, a character appears every fourth frame.
            m_timeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime;

            if (m_timeCount < m_betweenTime) {
                return;
            }

            var nextStr = m_fullText.Substring(m_textIndex, 1);
            m_strBuild.Append(nextStr);
            m_textIndex++;

            // A newline is revealed together with the next character, so a line break does not
            // take a step of its own.
            if (nextStr == Environment.NewLine || nextStr == "\r\n" || nextStr == "\r" || nextStr == "\n") {
                if (m_textIndex < m_fullText.Length) {
                    nextStr = m_fullText.Substring(m_textIndex, 1);
                    m_strBuild.Append(nextStr);
                    m_textIndex++;
                }
            }

            SetText(m_strBuild.ToString());

            m_timeCount = 0;

            // One SE per step, so a newline and its companion share one sound.
            if (!m_seName.IsNullOrEmpty()) {
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(m_seName);
            }

            if (m_textIndex >= m_fullText.Length) {
                m_callbackFinish.Call();
                m_callbackFinish = null;
                showing = false;
            }
        }

        #endregion

        void Initialize()
        {
            if (m_initialized) {
                return;
            }

            m_text = GetComponent<Text>();
            m_hypJpnText = GetComponent<UiHyphenationJpnText>();

            m_initialized = true;
        }

        public void SetText(string textStr)
        {
            if (!m_initialized) {
                Initialize();
            }

            if (textStr != null) {
                // Spans are processed from last to first so that inserting tags for a later span
                // does not shift the indices of earlier ones.
                for (var i = m_colorTagInfos.Count - 1; i >= 0; i--) {
                    if (m_colorTagInfos[i].m_indexColorTagStart >= textStr.Length) {
                        continue;
                    }

                    // The end is clamped so a partly revealed span is closed at the end of the
                    // shown text. Example: "ab<color=#f00>cd</color>e" is stripped to "abcde" with
                    // start 2 and end 4. Showing "abc" inserts "</color>" at 3 and then the tag at
                    // 2, giving "ab<color=#f00>c</color>".
                    textStr = textStr.Insert(m_colorTagInfos[i].m_indexColorTagEnd >= textStr.Length ? textStr.Length : m_colorTagInfos[i].m_indexColorTagEnd, "</color>");
                    textStr = textStr.Insert(m_colorTagInfos[i].m_indexColorTagStart, m_colorTagInfos[i].m_tag);
                }
            }

            // ハイフネーション使用
            if (m_hypJpnText != null) {
                m_hypJpnText.SetTextWithoutFormat(textStr);
            }
            else {
                m_text.text = textStr;
            }
        }

        public void ClearText()
        {
            SetText(null);
        }

        public void StartTypewriter(string fullText, float betweenTime, Action callbackFinish, string seName = null)
        {
            if (!m_initialized) {
                Initialize();
            }

            // ハイフネーション使用
            if (m_hypJpnText != null) {
                fullText = m_hypJpnText.GetFormatedText(fullText);
            }

            m_colorTagInfos.Clear();

            while (true)
            {
                var startColorTag = string.Empty;

                // Each pass takes the first remaining opening tag and the first remaining closing
                // tag. If no closing tag is found, the opening tag has already been removed and no
                // span is recorded.
                var indexStart = fullText.IndexOf("<color=");
                if (indexStart < 0) {
                    break;
                }

                startColorTag = fullText.Substring(indexStart, (">".Length + fullText.IndexOf(">", indexStart)) - indexStart);
                fullText = fullText.Remove(indexStart, startColorTag.Length);

                // The closing index is measured after the opening tag has been removed, so both
                // indices refer to the stripped text.
                var indexEnd = fullText.IndexOf("</color>");
                if (indexEnd < 0) {
                    break;
                }

                fullText = fullText.Remove(indexEnd, "</color>".Length);

                var colorTagInfo = new ColorTagInfo();
                colorTagInfo.m_tag = startColorTag;
                colorTagInfo.m_indexColorTagStart = indexStart;
                colorTagInfo.m_indexColorTagEnd = indexEnd;

                m_colorTagInfos.Add(colorTagInfo);
            }

            m_fullText = fullText;
            m_betweenTime = betweenTime;
            m_callbackFinish = callbackFinish;
            ClearText();

            m_strBuild.Length = 0;
            m_strBuild.Capacity  = m_fullText.Length;
            m_timeCount = m_betweenTime; // 時間が経っている状態を作って初回だけは即表示する
            m_textIndex = 0;
            m_skip = false;
            m_seName = seName;
            showing = true;
        }

        /// <summary>
        /// The full text appears at once; the callback and showing = false follow on the next
        /// Update through the skip branch.
        /// </summary>
        public void Skip()
        {
            if (!showing) {
                return;
            }

            SetText(m_fullText);
            m_skip = true;
        }

        public void RemoveColorTag()
        {
            // Only works while idle; the text is redrawn without any colors.
            if (showing) {
                return;
            }

            m_colorTagInfos.Clear();
            SetText(m_fullText);
        }

        /// <summary>
        /// Stops without invoking the finish callback.
        /// </summary>
        public void End()
        {
            showing = false;
            ClearText();
        }
    }
}
