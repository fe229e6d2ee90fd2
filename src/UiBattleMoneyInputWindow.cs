/*
 * Lets the player dial an amount of money digit by digit during battle, capped by the saved money
 * and kept to multiples of 10. The inputMoney property both reads and normalises the value:
 * reading it sums the digit controllers, clamps, rounds down and writes the result back to the
 * digits. Submitting needs at least 10 and moves the battle UI to target selection. Cancel zeroes
 * the digits and returns.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattleMoneyInputWindow : UiBattleBaseWindow
    {
        [UnityEngine.SerializeField]
        [UnityEngine.HeaderAttribute("UiBattleMoneyInputWindow")]
        UiSelectableController m_btnSubmit;
        [UnityEngine.SerializeField]
        UiSelectableController m_btnCancel;
        [UnityEngine.SerializeField]
        Text m_txtHaveMoney;
        [UnityEngine.SerializeField]
        UiSelectableController[] m_btnDigits;
        [UnityEngine.SerializeField]
        UiDigitController[] m_digitCtrls;


        public override bool showing { get { return gameObject.activeSelf; } }
        /// <summary>
        /// Digit i is worth 10^i, so m_digitCtrls[0] is the ones place. With digits 5,3,2 and 1000
        /// saved, the sum is 5+30+200=235, which rounds to 230, and the write-back sets the ones
        /// digit to 0. Clamping comes before rounding, so the result never exceeds the saved money.
        /// </summary>
        public int inputMoney
        {
            get
            {
                var money = 0;
                for (int i = 0; i < m_digitCtrls.Length; i++)
                {
                    money += m_digitCtrls[i].nowValue * (int)UnityEngine.Mathf.Pow(10,i);
                }
                if (money > SingletonMonoBehaviour<SaveDataManager>.instance.money)
                    money = SingletonMonoBehaviour<SaveDataManager>.instance.money;

                money = (money / 10) * 10;
                inputMoney = money;
                return money;
            }
            private set
            {
                if (value > SingletonMonoBehaviour<SaveDataManager>.instance.money)
                    value = SingletonMonoBehaviour<SaveDataManager>.instance.money;

                // Each controller gets the i-th decimal digit of the clamped value, and above the
                // highest digit the quotient is 0 and is stored as is; 230 gives 0,3,2,0.
                for (int i = 0; i < m_digitCtrls.Length; i++)
                {
                    int num = value / (int)UnityEngine.Mathf.Pow(10, i);
                    if (num > 0)
                    {
                        num %= 10;
                    }
                    m_digitCtrls[i].nowValue = num;
                }
            }
        }

        protected override void Update()
        {
            base.Update();
            if (inputUp)
            {
                var digit = selectingUi.GetComponent<UiDigitController>();
                // The ones digit can't be stepped, which matches the rounding to tens. The
                // assignment inputMoney = inputMoney re-reads the digits and writes back the
                // clamped, rounded value.
                if (digit != null && digit != m_digitCtrls[0])
                {
                    digit.UpValue(1);
                    inputMoney = inputMoney;
                }
            }
            else if (inputDown)
            {
                var digit = selectingUi.GetComponent<UiDigitController>();
                if (digit != null && digit != m_digitCtrls[0])
                {
                    digit.DownValue(1);
                    inputMoney = inputMoney;
                }
            }
        }

        public override void PreInitialize()
        {
            this.AddInputToClickUi(KeyConfig.Cross, m_btnCancel);
            this.AddClickUiAction(m_btnSubmit, OnBtnSubmitClicked);
            this.AddClickUiAction(m_btnCancel, OnBtnCancelClicked);
            // Digit buttons share the submit handler, so clicking a digit tries to submit.
            for (int i = 0; i < m_btnDigits.Length; i++)
            {
                this.AddClickUiAction(m_btnDigits[i], OnBtnSubmitClicked);
            }
        }
        public override void Initialize()
        {
            Awake();
            Close();
        }
        public override void Uninitialize()
        {
            Close();
        }
        public override void Open()
        {
            if (showing)
                return;

            inputMoney = 0;
            m_txtHaveMoney.text = SingletonMonoBehaviour<SaveDataManager>.instance.money.ToString();
            SetSelectUi(m_defaultSelectUi);
            SetActive(true);
        }
        public override void Close()
        {
            if (!showing)
                return;
            SetActive(false);
        }
        public override void UpdateBattleLoop()
        {
            if (!showing)
                return;
        }

        void OnBtnSubmitClicked(UiSelectableController clickedUi)
        {
            // Reading inputMoney here also normalises the digits. With less than 10 saved, the
            // window can never submit.
            if (inputMoney < 10)
                return;

            m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
        }
        void OnBtnCancelClicked(UiSelectableController clickedUi)
        {
            inputMoney = 0;
            m_battleWindow.ReturnBattleUiState();
        }
    }
}
