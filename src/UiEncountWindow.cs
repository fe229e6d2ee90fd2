/*
 * Shows a battle-encounter banner for a fixed two seconds and then hides it. Open picks the static
 * text for the encounter type, plays the open animation and starts a coroutine. The coroutine adds
 * up GameManager delta time while nothing is paused, then plays the close animation and
 * deactivates the window once its callback fires.
 */
using System.Collections;
using static Garveto.ExcelDefine;
using Garveto;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// エンカウント演出UIクラス
    /// </summary>
    public class UiEncountWindow : UiBaseWindow
    {
        // 表示時間
        private const float SHOW_TIME = 2.0f;   // 演出時間は固定

        [SerializeField]
        private Text m_txtEncountAnnounce;  // テキスト

        // タイム管理
        private float m_countTime;

        public override bool showing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            SetActive(false);
        }

        // バトル開始演出開始
        public void Open(ExcelDefine.BattleEncount encountType)
        {
            string word = null;

            switch (encountType)
            {
                case ExcelDefine.BattleEncount.Sound:
                    word = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0012");
                    break;
                case ExcelDefine.BattleEncount.Threat:
                    word = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0013");
                    break;
                case ExcelDefine.BattleEncount.Pincer:
                    word = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0014");
                    break;
                case ExcelDefine.BattleEncount.Preempt:
                    word = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0015");
                    break;
                default:
                    break;
            }

            // Types other than the four listed leave the word null, and nothing is shown.
            if (word.IsNullOrEmpty())
            {
                return;
            }

            this.m_txtEncountAnnounce.text = word;
            SetActive(true);
            animCtrl.Play("UiEncountWindow@open");
            StartCoroutine(AutoCloseCoroutine());
        }

        // 自動クローズ
        private IEnumerator AutoCloseCoroutine()
        {
            // Each Open starts another coroutine, and all of them share this counter, so a second
            // Open restarts the count for the first as well.
            this.m_countTime = 0.0f;

            // Time does not advance during any pause, so a one-second pause lengthens the banner
            // by one second. yield return 0 waits one frame per loop.
            while (this.m_countTime < SHOW_TIME)
            {
                if (!SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
                {
                    this.m_countTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                }

                yield return 0;
            }

            // Cleared by the close animation's completion callback; WaitWhile holds the coroutine
            // until then.
            bool playing = true;

            animCtrl.PlaySimple("UiEncountWindow@close", false, 1.0f, () =>
            {
                playing = false;
            });

            yield return new WaitWhile(() => playing);

            SetActive(false);
        }
    }
}
