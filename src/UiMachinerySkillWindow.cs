/*
 * Shows a two-command menu (boost and scan) for the controlled field character. Each button is
 * clickable only when that character is machinery and the game manager allows both the skill and
 * its menu entry. Open checks these conditions, sets button labels and colors, records which menu
 * entries are available in m_isEnableCommand, and selects the default button. Update then rebuilds
 * the description whenever the selection changes. Choosing a command sets a one-shot flag and
 * closes the window, and callers read it through isBtnBoostClicked or isBtnScanClicked, whose
 * getters clear the flag on read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// 汎用スキルウィンドウクラス
    /// </summary>
    public class UiMachinerySkillWindow : UiBaseWindow
    {
        /// <summary>
        /// Label keys used by Open when the matching menu entry is enabled; when it is not, the
        /// label uses the key MNU0043 instead.
        /// </summary>
        public const string TEXT_KEY_BOOST = "MNU0071";
        public const string TEXT_KEY_SCAN = "MNU0072";

        // コマンド
        private enum MenuCommand { Boost, Scan, Num }

        [SerializeField] private UiPauseController m_pauseCtrl;

        [SerializeField] private UiSelectableController m_btnBack;
        [SerializeField] private UiSelectableController m_btnBoost;
        [SerializeField] private UiSelectableController m_btnScan;

        [SerializeField] private Text m_txtBoostCommand;
        [SerializeField] private Text m_txtScanCommand;

        [SerializeField] private Text m_txtDescription;

        /// <summary>
        /// Pending click flags, set by the button handlers and consumed by the read-once properties
        /// below.
        /// </summary>
        private bool m_isBtnBoostClicked;
        private bool m_isBtnScanClicked;

        /// <summary>
        /// One entry per MenuCommand, with Num as the count; an entry is true when the game manager
        /// enables that command's menu entry. Open fills it, and UpdateText reads it to pick the
        /// description, whether or not the controlled character is machinery.
        /// </summary>
        private bool[] m_isEnableCommand = new bool[(int)MenuCommand.Num];

        /// <summary>
        /// ウィンドウが表示中かどうかを判定します.
        /// </summary>
        public override bool showing { get { return gameObject.activeSelf; } }

        /// <summary>
        /// Read-once flag: the getter returns the pending value and resets it to false. Example:
        /// after a boost click the first read yields true and any later read yields false until the
        /// next click.
        /// </summary>
        public bool isBtnBoostClicked
        {
            get
            {
                bool s = m_isBtnBoostClicked;
                m_isBtnBoostClicked = false;
                return s;
            }
            protected set { m_isBtnBoostClicked = value; }
        }

        /// <summary>
        /// Same read-once behavior as isBtnBoostClicked, for the scan button.
        /// </summary>
        public bool isBtnScanClicked
        {
            get
            {
                bool s = m_isBtnScanClicked;
                m_isBtnScanClicked = false;
                return s;
            }
            protected set { m_isBtnScanClicked = value; }
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            //ポーズ無視に指定しておく（シーン遷移の可能性もあるので）
            m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Menu);

            //キーアサイン
            AddInputToClickUi(KeyConfig.Cross, m_btnBack);

            //クリック時のイベント登録
            AddClickUiAction(m_btnBack, OnBtnBackClicked);
            // Only the back button gets a key assignment above; boost and scan are triggered only
            // through their click handlers.
            AddClickUiAction(m_btnBoost, OnBtnBoostClicked);
            AddClickUiAction(m_btnScan, OnBtnScanClicked);

            //キー操作できないように指定
            m_btnBack.DisableSelect();

            //非表示で初期化
            SetActive(false);

            //ボタンの効果音を指定
            m_btnBack.seIdClicked = se_sys.CANCEL;
        }

        /// <summary>
        /// 更新.
        /// </summary>
        protected override void Update()
        {
            // The selection is captured before base.Update, which may move it in response to
            // input. Comparing afterwards rebuilds the description only on frames where the
            // selection actually changed.
            UiSelectableController prev = selectingUi;

            base.Update();
            if (prev != selectingUi)
            {
                UpdateText();
            }
        }

        /// <summary>
        /// [ボタンハンドラ]戻るボタンをクリックしたときの処理.
        /// </summary>
        public void OnBtnBackClicked(UiSelectableController clickedUi)
        {
            Close();
        }

        public void OnBtnBoostClicked(UiSelectableController clickedUi)
        {
            // The flag stays set after the window hides until a caller reads it through the
            // property or ClearSelectInput resets it.
            isBtnBoostClicked = true;
            Close();
        }

        public void OnBtnScanClicked(UiSelectableController clickedUi)
        {
            isBtnScanClicked = true;
            Close();
        }

        /// <summary>
        /// ウインドウを開く
        /// </summary>
        public void Open()
        {
            // Without a controlled character the window does not open at all.
            FieldCharacter c = FieldPartyManager.instance.controlCharacter;
            if (c == null)
            {
                return;
            }

            SetActive(true);

            // A button is clickable only when all three conditions hold; otherwise it stays
            // visible but grayed and unclickable.
            if (c.isMachinery && GameManager.instance.IsEnableMachineryBoost() && GameManager.instance.IsEnableMachineryMenuBoost())
            {
                UiCommon.SetColor(m_txtBoostCommand, UiCommon.ColorType.White);
                m_btnBoost.EnableClick();
            }
            else
            {
                UiCommon.SetColor(m_txtBoostCommand, UiCommon.ColorType.Gray);
                m_btnBoost.DisableClick();
            }

            if (c.isMachinery && GameManager.instance.IsEnableMachineryScan() && GameManager.instance.IsEnableMachineryMenuScan())
            {
                UiCommon.SetColor(m_txtScanCommand, UiCommon.ColorType.White);
                m_btnScan.EnableClick();
            }
            else
            {
                UiCommon.SetColor(m_txtScanCommand, UiCommon.ColorType.Gray);
                m_btnScan.DisableClick();
            }

            // The label and m_isEnableCommand depend only on the menu flag, not on the character
            // or the skill flag. A command that is enabled in the menu but unusable shows its real
            // name in gray, while a command disabled in the menu shows the MNU0043 text.
            if (GameManager.instance.IsEnableMachineryMenuBoost())
            {
                m_isEnableCommand[(int)MenuCommand.Boost] = true;
                m_txtBoostCommand.text = MasterDataManager.instance.GetStaticTextData(TEXT_KEY_BOOST);
            }
            else
            {
                m_isEnableCommand[(int)MenuCommand.Boost] = false;
                m_txtBoostCommand.text = MasterDataManager.instance.GetStaticTextData("MNU0043");
            }
            if (GameManager.instance.IsEnableMachineryMenuScan())
            {
                m_isEnableCommand[(int)MenuCommand.Scan] = true;
                m_txtScanCommand.text = MasterDataManager.instance.GetStaticTextData(TEXT_KEY_SCAN);
            }
            else
            {
                m_isEnableCommand[(int)MenuCommand.Scan] = false;
                m_txtScanCommand.text = MasterDataManager.instance.GetStaticTextData("MNU0043");
            }
                
            // UpdateText follows the selection change so the description matches the default
            // button at once, rather than waiting for Update to detect a change.
            SetSelectUi(m_defaultSelectUi, false);

            UpdateText();
        }

        /// <summary>
        /// ウインドウを閉じる
        /// </summary>
        public void Close()
        {
            SetActive(false);
        }

        /// <summary>
        /// Any selection other than the boost button, including none, is treated as scan. The
        /// description color uses the same conditions as that button's clickability, plus a null
        /// check on the character. The text comes from m_isEnableCommand as set by the last Open.
        /// </summary>
        private void UpdateText()
        {
            string text = string.Empty;

            FieldCharacter c = FieldPartyManager.instance.controlCharacter;
            if (selectingUi == m_btnBoost)
            {
                if (c != null && c.isMachinery && GameManager.instance.IsEnableMachineryBoost() && GameManager.instance.IsEnableMachineryMenuBoost())
                {
                    UiCommon.SetColor(m_txtDescription, UiCommon.ColorType.White);
                }
                else
                {
                    UiCommon.SetColor(m_txtDescription, UiCommon.ColorType.Gray);
                }

                if (m_isEnableCommand[(int)MenuCommand.Boost])
                {
                    text = MasterDataManager.instance.GetStaticTextData("FLD0202");
                }
                else
                {
                    text = MasterDataManager.instance.GetStaticTextData("MNU0043");
                }

            }
            else
            {
                if (c != null && c.isMachinery && GameManager.instance.IsEnableMachineryScan() && GameManager.instance.IsEnableMachineryMenuScan())
                {
                    UiCommon.SetColor(m_txtDescription, UiCommon.ColorType.White);
                }
                else
                {
                    UiCommon.SetColor(m_txtDescription, UiCommon.ColorType.Gray);
                }

                if (m_isEnableCommand[(int)MenuCommand.Scan])
                {
                    text = MasterDataManager.instance.GetStaticTextData("FLD0203");
                }
                else
                {
                    text = MasterDataManager.instance.GetStaticTextData("MNU0043");
                }
            }

            m_txtDescription.text = text;
        }

        /// <summary>
        /// Extends the base input reset so pending boost and scan clicks are discarded along with
        /// it.
        /// </summary>
        protected override void ClearSelectInput()
        {
            base.ClearSelectInput();

            isBtnBoostClicked = false;
            isBtnScanClicked = false;
        }
    }
}
