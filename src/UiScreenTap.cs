/*
 * Full-screen tap catcher: a click on the screen button latches a flag that the owner reads once
 * through isBtnScreenClicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiScreenTap : UiBaseWindow
	{
		// ====================
		// serealize members
		// ====================
		[SerializeField] private UiSelectableController m_btnScreen;

		// ====================
		// public members
		// ====================

		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}

		public bool isBtnScreenClicked
		{
			get 
			{
				// Reading clears the flag, so each click is reported to at most one read;
				// isBtnScreenPressed gives the live pressed state instead.
				bool ret = m_isBtnScreenClicked;
				m_isBtnScreenClicked = false;
				return ret;
			}

			protected set { m_isBtnScreenClicked = value; }
		}

		public bool isBtnScreenPressed
		{
			get { return m_btnScreen.pressed; }
		}
		
		// ====================
		// protected members
		// ====================
		protected override void Awake()
		{
			base.Awake();

			AddClickUiAction(m_btnScreen, OnBtnBgClicked);

			// Unlike the other windows here, this one starts active.
			SetActive(true);
		}

		// ====================
		// private members
		// ====================
		private bool m_isBtnScreenClicked;

		public void OnBtnBgClicked(UiSelectableController clickedUi)
		{
			isBtnScreenClicked = true;
		}

		protected override void ClearSelectInput()
		{
			base.ClearSelectInput();
			isBtnScreenClicked = false;
		}
	}
}
