/*
 * Shows boss special-effect texts in a fixed pool of text slots and queues texts when every slot
 * is busy. ShowSpecialText opens the controller and puts the text in the first free slot, brought
 * to the front, or queues it. UpdateBattleLoop ticks every slot, moves queued texts into freed
 * slots, and deactivates the controller once the queue is empty and no slot is showing. Close
 * hides every slot, with or without animation, and leaves the queue as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Garveto
{
    /// <summary>
    /// ボス攻撃の特殊演出を表示するコントローラ.
    /// </summary>
    public class UiBattleSpecialTextController : UiBaseMonoBehaviour
    {
        /// <summary>演出テキストのリスト.</summary>
        [SerializeField]
        List<UiBattleSpecialTextItem> m_specialTexts;

        /// <summary>表示する演出テキストのキュー.</summary>
        Queue<string> m_queue = new Queue<string>(64);


        /// <summary>
        /// 現在表示中フラグ.
        /// </summary>
        public bool showing
        {
            get { return gameObject.activeSelf; }
        }


        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize()
        {
            // Closes without animation so every slot starts hidden.
            Close(false);
        }

        /// <summary>
        /// 終了処理.
        /// </summary>
        public void Uninitialize()
        {
            Close(false);
        }

        /// <summary>
        /// ウィンドウを開く.
        /// </summary>
        public void Open()
        {
            if (showing)
            {
                return;
            }
            gameObject.SetActive(true);
        }

        /// <summary>
        /// ウィンドウを閉じる.
        /// </summary>
        public void Close(bool isAnimation)
        {
            if (!showing)
            {
                return;
            }
            // The queue is not cleared here, so pending texts are shown after the next open once
            // UpdateBattleLoop runs.
            for (int i = 0; i < m_specialTexts.Count; i++)
            {
                m_specialTexts[i].Hide(isAnimation);
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// バトルループ毎に呼ばれる更新処理.
        /// </summary>
        public void UpdateBattleLoop()
        {
            if (!showing)
            {
                return;
            }
            // Slots tick before the queue is drained, so a slot hidden without animation on this
            // loop is already free for a queued text.
            for (int i = 0; i < m_specialTexts.Count; i++)
            {
                m_specialTexts[i].UpdateBattleLoop();
            }
            // The controller deactivates itself only on a loop that starts with an empty queue and
            // finds no slot showing.
            if (m_queue.Count > 0)
            {
                while (m_queue.Count > 0)
                {
                    // Queued texts take the first free slot without being moved to the front; an
                    // empty string dequeued is dropped by Show and the slot stays free for the
                    // next entry.
                    int index = m_specialTexts.FindIndex(x => { return !x.showing; });
                    if (index >= 0)
                    {
                        m_specialTexts[index].Show(m_queue.Dequeue());
                    }
                    else
                    {
                        // 空きが無くなったら終わる.
                        // 鬼のように出すとなると、多少表示できなくなるかも.
                        break;
                    }
                }
            }
            else if (m_specialTexts.FindIndex(x => { return x.showing; }) < 0)
            {
                // 何も表示していなければ閉じる.
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 演出テキストを表示.
        /// </summary>
        public void ShowSpecialText(string specialText)
        {
            // Opened first so that slot updates and queue draining run on later loops.
            Open();
            for (int i = 0; i < m_specialTexts.Count; i++)
            {
                if (!m_specialTexts[i].showing)
                {
                    // Moving the slot to the last sibling draws the newest text above the others.
                    m_specialTexts[i].transform.SetAsLastSibling();
                    m_specialTexts[i].Show(specialText);
                    return;
                }
            }
            // 空いているのが無ければキューへ入れる.
            m_queue.Enqueue(specialText);
        }
    }
}
