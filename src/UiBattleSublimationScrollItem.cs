/*
 * Row of the sublimation list. It fetches its stock from the window by index and shows the base
 * spritnite's name and the sublimation's name. A pair of toggles mirrors the stock's on/off state,
 * and ChangeOnOffToggle flips them together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// 顕現リスト用スクロールアイテム
	/// </summary>
	public class UiBattleSublimationScrollItem : UiInfiniteScrollItemBase
	{
		//----- field -----
		[SerializeField]
		private UiBattleSublimationWindow m_battleSublimationWindow = null;
		[SerializeField]
		private Text m_txtSpritniteName = null;
		[SerializeField]
		private Text m_txtSublimationName = null;
		[SerializeField]
		private Toggle m_toggleOn = null;
		[SerializeField]
		private Toggle m_toggleOff = null;

		public BattleSublimationStock sublimationStock { get; private set; } = null;

		//----- method -----

		protected override void Awake()
		{
			base.Awake();
		}

		public override void UpdateItem(int itemIndex)
		{
			// Stored before the check, so an empty row leaves sublimationStock null, and the
			// window's Update then treats it as no selection.
			sublimationStock = m_battleSublimationWindow.GetSublimationStock(itemIndex);

			if (itemIndex < 0 || sublimationStock == null)
			{
				// Empty rows only clear the texts; the toggles keep their previous state.
				m_txtSpritniteName.text = null;
				m_txtSublimationName.text = null;
				return;
			}

			m_txtSpritniteName.text = sublimationStock.baseSpritniteParam.name;
			// The name falls back from the parameter's own name to the master text name, then to
			// the raw item id.
			if (m_txtSpritniteName.text.IsNullOrEmpty())
			{
				m_txtSpritniteName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(sublimationStock.baseSpritniteParam.itemId, Language.Invalid);
			}
			if (m_txtSpritniteName.text.IsNullOrEmpty())
			{
				m_txtSpritniteName.text = sublimationStock.baseSpritniteParam.itemId;
			}

			m_txtSublimationName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(sublimationStock.m_sublimationId, Language.Invalid);
			m_toggleOn.isOn = sublimationStock.m_isOn;
			m_toggleOff.isOn = !sublimationStock.m_isOn;
		}

		public void ChangeOnOffToggle()
		{
			// Needs a row that has a stock. The flag is written on the stock itself, and the two
			// toggles are always set opposite each other.
			if (sublimationStock.m_isOn) 
			{
				sublimationStock.m_isOn = false;
				m_toggleOn.isOn = false;
				m_toggleOff.isOn = true;
			}
			else
			{
				sublimationStock.m_isOn = true;
				m_toggleOn.isOn = true;
				m_toggleOff.isOn = false;
			}
			SingletonMonoBehaviour <SoundManager>.instance.PlaySe(2);
		}
	}
}
