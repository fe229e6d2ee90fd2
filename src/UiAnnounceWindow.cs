/*
 * Shows a short announcement that can start with the current area name and then cycles through the
 * party's active debuffs, switching text every two seconds. Open gathers the area name (world map
 * only) and one line per distinct debuff id across all party members. It then shows the window
 * with an open animation, unless there is nothing to show. Update counts GameManager delta time
 * down and calls AnnounceChange when it runs out, closing only when AnnounceChange has nothing
 * further. Close plays the close animation and hides the window in its callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// 指定のアニメーションを再生して終了するウィンドウ
	/// </summary>
	public class UiAnnounceWindow : UiBaseWindow
	{
        [SerializeField]
        private UiPauseController m_pauseCtrl = null;
        [SerializeField]
        private Text m_txtAnnounce = null;  // アナウンスを表示するTextコンポーネント
		private List<string> m_textDebuffStatus = new List<string>();   // デバフステータス表示文章
        private float m_second;    // 表示時間
        private AnnounceType m_showType;    // 表示しているアナウンスタイプ
        private int m_listIndex;            // リストのインデックス

        private string m_textAreaName;      // エリア名テキスト
        /// <summary>
        /// Cleared at the start of Close, not when the close animation finishes.
        /// </summary>
        private bool m_isOpened;            // Openしたか
		/// <summary>
		/// Once set, it stays true across Opens until a switch to debuff text or the close callback
		/// clears it.
		/// </summary>
		private bool m_showAreaName;        // エリア名を表示するか

        private const float DISPLAY_TIME = 2f;   // 切り替えまでの時間

        // アナウンスタイプ
        public enum AnnounceType
		{
			AreaName,		// 現在地名表示
			DebuffStatus,	// デバフ状態表示
        }

        public override bool showing{
			get { return gameObject.activeSelf; }
		}
		protected override void Awake()
		{
			base.Awake();
			m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Menu);
			SetActive(false);
		}

		protected override void Update()
		{
			base.Update();
			
			// アニメーション中はinputを無効する
			if (animCtrl.playing) { return; }

            // 時間測定して切り替え
            m_second -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            if (m_second <= 0f)
            {
                // From the area name this moves to the first debuff or fails. From debuffs it
                // always succeeds, so the window cycles until Close is called. For example, with
                // an area name and debuffs A and B, the area shows for 2 s, then A, B, A, B.
                if (AnnounceChange())
                {
                    m_second = DISPLAY_TIME;
                }
				else
				{
                    Close();
                }
            }
		}
		
		/// <summary>
        /// ナビゲーションを表示する
        /// </summary>
        /// <param name="initAreaNameFlag">エリア名を初期表示するかどうか</param>
        public void Open(bool initAreaNameFlag)
		{
			if (initAreaNameFlag)
			{
				m_showAreaName = true;
			}

			// 初期表示をチェック
			m_showType = AnnounceType.AreaName;

            // エリア名を取得する
			m_textAreaName = string.Empty;
			// Without the flag, or off the world map, no text is set here and the first debuff
			// line becomes the first text shown.
			if (m_showAreaName && SceneChangeManager.isWorldMap)
			{
				var areaId = SingletonMonoBehaviour<GameManager>.instance.GetAreaId();
				m_textAreaName = SingletonMonoBehaviour<MasterDataManager>.instance.GetAreaName(areaId, Language.Invalid);
				m_txtAnnounce.text = m_textAreaName;
			}

			// リスト初期化
			m_textDebuffStatus.Clear();

            // 全キャラクター分ループ
            List<FieldCharacter> charList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
            List<string> textIdList = new List<string>();
            for (int i = 0; i < charList.Count; i++)
            {
                // パーティーのBuffリストから同デバフは除いてリスト化
                List<BuffDebuffParameter> paramList = charList[i].GetParameter<PlayerParameter>().buffDebuffParamList;
                // textIdList is shared across characters, so two members with the same debuff
                // produce only one line.
                for (int j = 0; j < paramList.Count; j++)
                {
                    // デバフ状態ではない場合は除外
                    if (!paramList[j].isDebuff) { continue; }
                    // 同デバフは除外
                    if (textIdList.Contains(paramList[j].m_id)) { continue; }
                    textIdList.Add(paramList[j].m_id);
                    m_textDebuffStatus.Add(getDebuffString(paramList[j].m_id));
                }
            }
            
            // 基本的てすが、秒数は固定
            m_second = DISPLAY_TIME;

			// リストのインデックス初期化
            m_listIndex = 0;

            // 表示するものが無いならウィンドウを開かない
            if (m_textAreaName.IsNullOrEmpty() && !AnnounceChange())
            {
				// UIバグ対策
				Close();
				return;
            }

            // Openしていたら何もしない
            if (m_isOpened) { return; }

            // Announceウィンドウ表示
            SetActive(true);
            m_isOpened = true;

            // オープンアニメーション
            PlayAnimation("open");
        }
		
		/// <summary>
        /// Announceウィンドウ非表示
        /// </summary>
        public void Close()
		{
            // 非表示にしていたら何もしない
            if (!m_isOpened) { return; }

            m_isOpened = false;

            // クローズアニメーション
            animCtrl.Play("close", false, 0f, 1f, 0f, null, () =>
            {
                // 表示タイプフラグを無効化
                m_showAreaName = false;

                // アニメーションが終わったら表示を切る
                SetActive(false);
            }, null);
        }

        //--------------------
        // Announceの文字表示切り替え
        //--------------------
        private bool AnnounceChange()
        {
            bool result = false;
            switch (m_showType)
            {
                // エリア名表示
                case AnnounceType.AreaName:
                    m_textAreaName = string.Empty;
					// デバフ状態リストがあればデバフ状態をみれるようにする
					if (m_textDebuffStatus.Count > 0)
					{
						m_listIndex = 0;
						m_showType = AnnounceType.DebuffStatus;
						m_txtAnnounce.text = m_textDebuffStatus[0];
						// 1回しか再生しない
						m_showAreaName = false;
						result = true;
                    }
					else
					{
						m_showType = AnnounceType.AreaName;
					}
                    break;

                // デバフ情報表示
                case AnnounceType.DebuffStatus:
                    m_listIndex++;
                    // Wraps to 0 after the last line, so a single debuff keeps showing that one
                    // line.
                    if (m_textDebuffStatus == null || m_listIndex >= m_textDebuffStatus.Count)
                    {
                        m_listIndex = 0;
                    }
                    m_txtAnnounce.text = m_textDebuffStatus[m_listIndex];
                    result = true;
                    break;

            }
            return result;
        }

        public string getDebuffString(string textId)
        {
            // 状態異常で[<DEBUFF>]中
            string baseString = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD4001");
            // The FLD4001 static text holds a <DEBUFF> placeholder, which is replaced by the
            // debuff's name looked up by its id.
            string debuffString = baseString.Replace("<DEBUFF>", SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(textId, Language.Invalid));
            return debuffString;
        }

    }
}
