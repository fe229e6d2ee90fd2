/*
 * Shows a field artifact's description and lets the player toggle that artifact's effect in the
 * active floor's passive data. Open stores the artifact's placement id, which the toggle handler
 * and TextUpdate both use as the key into m_enableDic, so Open must run before either of them. The
 * Square key toggles the effect, and both Circle and Cross close the window.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// 記念碑ウィンドウクラス
    /// </summary>
    public class UiMonumentWindow : UiBaseWindow
    {
        [SerializeField] private UiSelectableController m_btnClose;
        [SerializeField] private UiSelectableController m_btnEffectEnableSwitch;
        [SerializeField] private UnityEngine.UI.Text m_txtEffectEnableBtn;
        [SerializeField] private UnityEngine.UI.Text m_txtDescription;
        [SerializeField] private Color m_colEffectDisableText;

        /// <summary>
        /// ウィンドウが表示中かどうかを判定します.
        /// </summary>
        public override bool showing { get { return gameObject.activeSelf; } }

        /// <summary>
        /// Set by TextUpdate to the stored enable state for the current id.
        /// </summary>
        public bool isArtifactEnable { get; set; }

        /// <summary>
        /// Placement id of the artifact on display, set by Open.
        /// </summary>
        string m_acsseceLostPointId;

        /// <summary>
        /// 初期化.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // 非表示で初期化
            SetActive(false);

            // キーアサイン
            AddInputToClickUi(KeyConfig.Circle, m_btnClose);
            AddInputToClickUi(KeyConfig.Cross, m_btnClose);
            AddInputToClickUi(KeyConfig.Square, m_btnEffectEnableSwitch);

            // クリック時のイベント登録
            AddClickUiAction(m_btnClose, OnBtnCloseClicked);
            AddClickUiAction(m_btnEffectEnableSwitch, OnBtnEffectEnableClicked);

            // ボタンの効果音を指定
            m_btnClose.seIdClicked = se_sys.CANCEL;
        }

        /// <summary>
        /// 更新.
        /// </summary>
        protected override void Update()
        {
            base.Update();
        }

        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }

        public void Open(FieldArtifact artifact)
        {
            // Ignored while the window is shown or animating, so the stored id cannot change while
            // it is open.
            if (showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }

            m_txtDescription.text = MasterDataManager.instance.GetUniqueTextDescription( artifact.GetParameter().artifactId);
            m_acsseceLostPointId = artifact.placementData.m_id;
            TextUpdate();

            SetActive(true);
        }

        public void Close()
        {
            if (!showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }

            SetActive(false);
        }


        private void OnBtnCloseClicked(UiSelectableController clickedUi)
        {
            Close();
        }

        private void OnBtnEffectEnableClicked(UiSelectableController clickedUi)
        {
            var passive = SaveDataManager.instance.activeFloorPassive;
            // Flips the stored flag for the current id, then refreshes the text so the color and
            // button label match the new state.
            passive.m_enableDic[m_acsseceLostPointId ] = !passive.m_enableDic[m_acsseceLostPointId ];
            TextUpdate();
        }

        private void TextUpdate()
        {
            // These defaults describe the disabled state, and the branch below overrides them when
            // the effect is enabled. The button label is the opposite of the current state: OFF
            // while enabled, ON while disabled.
            m_txtDescription.color = m_colEffectDisableText;
            m_txtEffectEnableBtn.text = "ON";
            isArtifactEnable = false;

            var passive = SaveDataManager.instance.activeFloorPassive;
            if (passive.m_enableDic[m_acsseceLostPointId])
            {
                m_txtDescription.color = Color.white;
                m_txtEffectEnableBtn.text = "OFF";
                isArtifactEnable = true;
            }
        }
    }
}
