/*
 * Inserts manual line breaks into a Text's string so each line fits the RectTransform width.
 * Japanese text uses Japanese line-breaking rules, and other languages use word-based breaking.
 * The text is split into tokens, and each token is measured by writing it into the Text and
 * reading preferredWidth. A '\n' is inserted before any token that would push the running line
 * width past the rect width, and color-tagged runs are kept as single tokens. Formatting is redone
 * from the stored m_textStr on every RectTransform size change, and applies only in play mode with
 * a SaveDataManager present; otherwise the string passes through unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;


/*******************************************************
 * #日本語Textのハイフネーション#
 * RequireComponentで付けられたUnityのTextを使用して、
 * 日本語のハイフネーション処理を行う。
 * 他のオブジェクトでSetTextするとき、
 * GetFormatedText()で文字列を受け取り、そのObjで適用する
 * =================================================================*/

namespace Garveto
{

    [RequireComponent(typeof(Text))]
    public class UiHyphenationJpnText : UIBehaviour
    {

        /// <summary> Ritchtext差分検知正規表現パターン </summary>
        private static readonly string RITCH_TEXT_REPLACE = "(\\<color=#.{8}\\>|</color>|\\<size=.n\\>|</size>|<b>|</b>|<i>|</i>)";

        /// <summary> ぶら下げ前文字 </summary>
        private static readonly char[] HYP_FRONT = ",)]｝、。）〕〉》」』】〙〗〟’”｠»ァィゥェォッャュョヮヵヶっぁぃぅぇぉっゃゅょゎ-=‐゠–〜ー%％?!！？‼⁇⁈⁉・:;。.".ToCharArray();

        /// <summary> ぶら下げ後文字 </summary>
        private static readonly char[] HYP_BACK = "(（[｛〔〈《「『【〘〖〝‘“｟«\u00A0".ToCharArray();

        /// <summary> ぶら下げラテン文字 </summary>
        private static readonly char[] HYP_LATIN = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789<>=/().,\"'".ToCharArray();

        /// <summary> ぶら下げナンバー文字 </summary>
        private static readonly char[] HYP_NUMBER = "0123456789\"'".ToCharArray();

        /// <summary> ぶら下げ終端 </summary>
        private static readonly char[] HYP_LINEEND = "\n\r\r\n".ToCharArray();


        //手動入力用文字列
        [SerializeField, TextArea(3, 10)]
        private string m_textStr;

        //RectTransform
        private RectTransform m_rectTransform;

        //Textコンポ
        private Text m_textComponent;

        //TextSpaceAdjuster
        private UiTextSpaceAdjuster m_uiTextSpaceAdjuster;

        // horizontal overflow mode
        private HorizontalWrapMode m_horizontalWrapMode;

        /// <summary> ゲットコンポ </summary>
        private RectTransform rectTransform
        {
            get
            {
                if (m_rectTransform == null)
                {
                    m_rectTransform = GetComponent<RectTransform>();
                }
                return m_rectTransform;
            }
        }

        /// <summary> ゲットコンポ </summary>
        private Text textComponent
        {
            get
            {
                if (m_textComponent == null)
                {
                    m_textComponent = GetComponent<Text>();
                }
                return m_textComponent;
            }
        }

        /// <summary> ゲットコンポ </summary>
        private UiTextSpaceAdjuster uiTextSpaceAdjuster
        {
            get
            {
                if (m_uiTextSpaceAdjuster == null)
                {
                    m_uiTextSpaceAdjuster = GetComponent<UiTextSpaceAdjuster>();
                }
                return m_uiTextSpaceAdjuster;
            }
        }

        /// <summary> 行間 </summary>
        public float lineSpacing
        {
            get
            {
                // Reads the field directly, so it relies on textComponent having been accessed
                // first, as Awake does.
                return m_textComponent.lineSpacing;
            }
        }



        /// <summary>
        /// 元の横方向の折り返し設定を保持する
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // The inspector wrap setting is remembered because Japanese formatting switches the
            // Text to Overflow, and the other paths restore this value.
            m_horizontalWrapMode = textComponent.horizontalOverflow;
        }


        /// ***************************************************************************
        /// Updateのかわり
        /// ***************************************************************************

        /// <summary>
        /// このコンポーネントの RectTransform が変更が行われた後のコールバック。
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            /**********************************************************************************************************
              OnRectTransformDimensionsChange 比較演算は利用禁止
              RectTransform同士だと"1.33"と"1.25"とかの端数で誤った演算が出ます
              更新はサボらず、逐一行うようにしよう
             **********************************************************************************************************/
            SetTextWithFormat(m_textStr);              
		}


		/// <summary>
		/// テキストのフォーマットを使わないSetText
		/// </summary>
		/// <param name="str"></param>
		public void SetTextWithoutFormat(string str)
        {
            // The raw string is still stored in m_textStr, so the next size change formats it
            // through OnRectTransformDimensionsChange.
            m_textStr = str;
            textComponent.text = m_textStr;
        }


        /// <summary>
        /// このスクリプトから直接テキストを調整する場合に使用
        /// </summary>
        /// <param name="str"></param>
        public void SetTextWithFormat(string str)
        {
            m_textStr = str;
            // Formatting writes each measured token into the Text, so the final assignment has to
            // come after GetFormatedText returns.
            textComponent.text = GetFormatedText(m_textStr);
        }

        /// <summary>
        /// このスクリプトから使用して、テキストフォーマットを取得する
        /// </summary>
        /// <param name="msg">欲しいメッセージテキスト</param>
        /// <returns></returns>
        public string GetFormatedText(string msg)
		{
            // Outside play mode or without a SaveDataManager, the original wrap mode is restored
            // and the text is returned unformatted.
            if (!Application.isPlaying || SingletonMonoBehaviour<SaveDataManager>.instance == null)
            {
                textComponent.horizontalOverflow = m_horizontalWrapMode;
                return msg;
            }

            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage() != Language.Japanese)
                return GetFormatedTextEng(msg);

            if (msg.IsNullOrEmpty())
            {
                return string.Empty;
            }

            var rect = this.rectTransform.rect;
            float rectWidth = rect.width;

            float spaceWidth = this.GetSpaceWidth();
            // Unity's own wrapping is turned off, so only the '\n' inserted below breaks lines.
            textComponent.horizontalOverflow = HorizontalWrapMode.Overflow;

            StringBuilder tmpStr = new StringBuilder();
            float lineWidth = 0;
            List<string> wordList = GetWordList(msg);
            for (int i = 0; i < wordList.Count; i++)
            {
                var tmp = wordList[i];
                // The token's width is added before the checks, so the overflow test includes this
                // token.
                lineWidth += GetTextWidth(tmp);
                // Line-break tokens reset the running width to zero.
                if (tmp == Environment.NewLine || tmp == "\r\n" || tmp == "\r" || tmp == "\n")
                {
                    lineWidth = 0;
                }
                else
                {
                    // A lone space token also gets the gap measured by GetSpaceWidth.
                    if (tmp == " ")
                    {
                        lineWidth += spaceWidth;
                    }
                    // On overflow, this token moves to a new line and the width restarts at its
                    // own width. For example, with rect width 100 and tokens 40, 40 and 30, the
                    // third token brings the total to 110, so a '\n' precedes it and the line
                    // restarts at 30.
                    if (lineWidth > rectWidth)
                    {
                        tmpStr.Append("\n");
                        lineWidth = GetTextWidth(tmp);
                    }


                    if (uiTextSpaceAdjuster != null)
                    {
                        // The adjuster's spacing is added once per token, for the gap after it.
                        lineWidth += uiTextSpaceAdjuster.spacing;
                    }
                }

                tmpStr.Append(tmp);
            }
            return tmpStr.ToString();
        }


        /// <summary>
        /// 単語ごとに<see cref="List{T}"/>に分けて入れる
        /// </summary>
        /// <param name="tmpText"></param>
        /// <returns></returns>
        List<string> GetWordList(string tmpText)
        {
            List<string> rst = new List<string>(256);
            StringBuilder word = new StringBuilder();

            char nullChar = '\0';

            // The first pass records one pair per color tag: the index of "<color=" and the index
            // of the final '>' of the next "</color>".
            List<int[]> colorTagList = new List<int[]>();
            while (true)
            {
                int start = -1;
                int end = -1;

                if (colorTagList.Count <= 0)
                {
                    start = tmpText.IndexOf("<color=");
                    end = tmpText.IndexOf("</color>");
                }
                else
                {
                    // Later searches start past the previous pair, so each iteration finds the
                    // next tag. The loop ends when either an opening or a closing tag is missing.
                    start = tmpText.IndexOf("<color=", colorTagList[colorTagList.Count - 1][0] + 1);
                    end = tmpText.IndexOf("</color>", colorTagList[colorTagList.Count - 1][1]);
                }

                if (start < 0 || end < 0)
                {
                    break;
                }


                int[] tmpColor = new int[2];
                tmpColor[0] = start;
                // Adding Length - 1 turns the closing tag's start index into the index of its last
                // character.
                tmpColor[1] = end + "</color>".Length - 1;
                colorTagList.Add(tmpColor);
            }

            int idx = 0;
            for (int i = 0; i < tmpText.Length; i++)
            {
                char current = tmpText[i];
                char next = (i >= tmpText.Length - 1) ? nullChar : tmpText[i + 1];
                char prev = (i > 0) ? tmpText[i - 1] : nullChar;
                word.Append(current);

                // Within the next tag pair, characters accumulate without breaking. The character
                // just before the tag flushes the text before it, and the tag's final '>' flushes
                // the whole colored run as one token.
                if (idx < colorTagList.Count)
                {
                    if (i == colorTagList[idx][0] - 1)
                    {
                        rst.Add(word.ToString());
                        word = new StringBuilder();
                        continue;
                    }
                    else if (i >= colorTagList[idx][0])
                    {
                        if (i >= colorTagList[idx][1])
                        {
                            idx++;

                            rst.Add(word.ToString());
                            word = new StringBuilder();
                        }
                        continue;
                    }
                }
                // A token ends at a line-break character, before a Latin run, at a non-Latin
                // character that follows an opening bracket, before a character that may start a
                // line (unless the current one is an opening bracket), or at the end of the
                // string. For example, "「あい」。" becomes "「あ" and "い」。", and "abcあ" becomes "abc"
                // and "あ".
                if (IsLineEnd(current) || (IsLatin(next) && !IsLatin(current) && !CheckHypBack(current)) || (!IsLatin(current) && CheckHypBack(prev)) || (!IsLatin(next) && !CheckHypFront(next) && !(CheckHypBack(current)) || i == tmpText.Length - 1))
                {
                    rst.Add(word.ToString());
                    word = new StringBuilder();
                }
            }

            return rst;
        }


        /// <summary>
        /// スペースと空文字比較で、スペースの幅を返す
        /// </summary>
        /// <returns></returns>
        float GetSpaceWidth()
        {

            // Subtracting "mm" from "m m" isolates the width of one space between glyphs; widths
            // of 30 and 20 give a space width of 10.
            float widthWithSpace = GetTextWidth("m m");
            float widthWithoutSpace = GetTextWidth("mm");

            return widthWithSpace - widthWithoutSpace;
        }

        /// <summary>
        /// m_textに文字代入後、preferredWidthで幅を返す
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        float GetTextWidth(string message)
        {
            // Reads the field directly, so m_textComponent must already be set by the
            // textComponent getter, which Awake ensures.
            if (m_textComponent.supportRichText)
            {
                message = Regex.Replace(message, RITCH_TEXT_REPLACE, string.Empty);
            }
            // Measuring overwrites the Text's contents; callers assign the final string
            // afterwards.
            textComponent.text = message;
            float width = textComponent.preferredWidth;
            if (uiTextSpaceAdjuster != null)
            {
                // The adjuster's spacing is added once for each gap between characters, so "abc"
                // gets two.
                width += uiTextSpaceAdjuster.spacing * (message.Length - 1);
            }
            return width;
        }

        /// <summary>
        /// 文字がハイフネーション(Front)であるかどうか
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        bool CheckHypFront(char str)
        {
            // These checks scan their character table and return true when the character occurs in
            // it.
            return Array.Exists(HYP_FRONT, item =>
            {
                return item == str;
            });
        }

        /// <summary>
        /// 文字がハイフネーション(Back)であるかどうか
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        bool CheckHypBack(char str)
        {
            return Array.Exists(HYP_BACK, item =>
            {
                return item == str;
            });
        }

        bool CheckHypNumber(char str)
        {
            return Array.Exists(HYP_NUMBER, item =>
            {
                return item == str;
            });
        }

        bool IsLatin(char s)
        {
            return Array.Exists(HYP_LATIN, item =>
            {
                return item == s;
            });
        }

        bool IsLineEnd(char s)
        {
            return Array.Exists(HYP_LINEEND, item =>
            {
                return item == s;
            });
        }

        /// <summary>
        /// 日本語以外のテキストフォーマットを取得する
        /// </summary>
        /// <param name="msg"></param>
        public string GetFormatedTextEng(string msg)
        {
            // Non-Japanese text keeps the inspector wrap mode, so Unity's wrapping can still apply
            // on top of the '\n' inserted below.
            textComponent.horizontalOverflow = m_horizontalWrapMode;

            if (!Application.isPlaying || SingletonMonoBehaviour<SaveDataManager>.instance == null)
            {
                return msg;
            }

            if (msg.IsNullOrEmpty())
            {
                return string.Empty;
            }

            var rect = this.rectTransform.rect;
            float rectWidth = rect.width;

            float spaceWidth = this.GetSpaceWidth();

            StringBuilder tmpStr = new StringBuilder();
            float lineWidth = 0;
            // Same width accumulation as the Japanese path, applied here to space-delimited
            // tokens.
            List<string> wordList = GetWordListEng(msg);
            for (int i = 0; i < wordList.Count; i++)
            {

                var tmp = wordList[i];
                lineWidth += GetTextWidth(tmp);
                if (tmp == Environment.NewLine || tmp == "\r\n" || tmp == "\r" || tmp == "\n")
                {
                    lineWidth = 0;
                }
                else
                {
                    if (tmp == " ")
                    {
                        lineWidth += spaceWidth;
                    }
                    if (lineWidth > rectWidth)
                    {
                        tmpStr.Append("\n");
                        lineWidth = GetTextWidth(tmp);
                    }

                    if (uiTextSpaceAdjuster != null)
                    {
                        lineWidth += uiTextSpaceAdjuster.spacing;
                    }
                }

                tmpStr.Append(tmp);
            }
            return tmpStr.ToString();
        }

        /// <summary>
        /// 単語ごとに<see cref="List{T}"/>に分けて入れる
        /// </summary>
        /// <param name="tmpText"></param>
        /// <returns></returns>
        List<string> GetWordListEng(string tmpText)
        {
            List<string> rst = new List<string>(256);
            StringBuilder word = new StringBuilder();

            char nullChar = '\0';

            List<int[]> colorTagList = new List<int[]>();
            while (true)
            {
                int start = -1;
                int end = -1;

                if (colorTagList.Count <= 0)
                {
                    start = tmpText.IndexOf("<color=");
                    end = tmpText.IndexOf("</color>");
                }
                else
                {
                    start = tmpText.IndexOf("<color=", colorTagList[colorTagList.Count - 1][0] + 1);
                    end = tmpText.IndexOf("</color>", colorTagList[colorTagList.Count - 1][1]);
                }

                if (start < 0 || end < 0)
                {
                    break;
                }


                int[] tmpColor = new int[2];
                tmpColor[0] = start;
                tmpColor[1] = end + "</color>".Length - 1;
                colorTagList.Add(tmpColor);
            }

            int idx = 0;
            for (int i = 0; i < tmpText.Length; i++)
            {
                char current = tmpText[i];
                char next = (i >= tmpText.Length - 1) ? nullChar : tmpText[i + 1];
                char prev = (i > 0) ? tmpText[i - 1] : nullChar;
                word.Append(current);

                if (idx < colorTagList.Count)
                {
                    if (i == colorTagList[idx][0] - 1)
                    {
                        rst.Add(word.ToString());
                        word = new StringBuilder();
                        continue;
                    }
                    else if (i >= colorTagList[idx][0])
                    {
                        if (i >= colorTagList[idx][1])
                        {
                            idx++;

                            rst.Add(word.ToString());
                            word = new StringBuilder();
                        }
                        continue;
                    }
                }
                // A token ends at the last character, on either side of a line-break character, or
                // after a space. For example, "Hi all\nok" gives "Hi ", "all", "\n" and "ok".
                if (next == nullChar)
                {
                    rst.Add(word.ToString());
                    word = new StringBuilder();
                }
                else if (IsLineEnd(next) || IsLineEnd(current))
                {
                    rst.Add(word.ToString());
                    word = new StringBuilder();
                }
                else if (current == ' ')
                {
                    rst.Add(word.ToString());
                    word = new StringBuilder();
                }
            }

            return rst;
        }
    }
}
