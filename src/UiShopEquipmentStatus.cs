/*
 * Fills a shop panel from an item whose stats ItemCommon writes into ref locals. The same four
 * locals are reused for the strengthened values, and the resist block is filled from the guard's
 * master data only when it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// Strength of the weapon or guard chosen in the shop: physical and magical attack for a
	/// weapon, defence for a guard, the values after one more strengthening, and a guard's
	/// resists.
	/// </summary>
	public class UiShopEquipmentStatus : UiBaseMonoBehaviour
	{
		[SerializeField] private GameObject m_goAttack = null;
		[SerializeField] private GameObject m_goDefence = null;
		[SerializeField] private Text m_txtPhysical = null;
		[SerializeField] private Text m_txtMagical = null;
		[SerializeField] private GameObject m_goStrengthening = null;
		[SerializeField] private Text m_txtPhysicalStrengthening = null;
		[SerializeField] private Text m_txtMagicalStrengthening = null;
		[SerializeField] private RectTransform m_transResist = null;
		[SerializeField] private Text[] m_txtElementResists = null;
		[SerializeField] private Text[] m_txtDebuffResists = null;

		/// <summary>
		/// The resists take room only while they are shown.
		/// </summary>
		public float height
		{
			get
			{
				// For example, a panel sizeDelta.y of 120 with a shown resist block of 80 gives
				// 200, and with the block hidden it gives 120.
				return rectTransform.sizeDelta.y + (m_transResist.gameObject.activeSelf ? m_transResist.sizeDelta.y : 0f);
			}
		}

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		public void SetItem(Item item, bool isStrengthening, bool isShowResist)
		{
			int physicalAttack = 0, physicalDefence = 0, magicalAttack = 0, magicalDefence = 0;
			ItemCommon.GetEquipmentStatus(item, ref physicalAttack, ref physicalDefence, ref magicalAttack, ref magicalDefence);
			// A null item counts as not a weapon, so the defence row is shown.
			bool isWeapon = item != null && item.category == ItemCategory.Weapon;
			m_goAttack.SetActive(isWeapon);
			m_goDefence.SetActive(!isWeapon);
			m_txtPhysical.text = (isWeapon ? physicalAttack : physicalDefence).ToString();
			m_txtMagical.text = (isWeapon ? magicalAttack : magicalDefence).ToString();

			m_goStrengthening.SetActive(isStrengthening && item != null);
			// activeSelf reflects the object's own flag right after SetActive, whatever its
			// parents' state, so this test works even while the panel is hidden.
			if (m_goStrengthening.activeSelf)
			{
				// This overwrites the base values in the same locals, so only the strengthened
				// values remain after this call.
				ItemCommon.GetEquipmentStatusAfterStrengthening(item, ref physicalAttack, ref physicalDefence, ref magicalAttack, ref magicalDefence);
				m_txtPhysicalStrengthening.text = (isWeapon ? physicalAttack : physicalDefence).ToString();
				m_txtMagicalStrengthening.text = (isWeapon ? magicalAttack : magicalDefence).ToString();
			}

			ItemGuardParameter guard = item != null ? item.GetParameter<ItemGuardParameter>() : null;
			m_transResist.gameObject.SetActive(isShowResist && guard != null);
			// When the block is hidden, the resist texts keep their previous values.
			if (!m_transResist.gameObject.activeSelf)
			{
				return;
			}
			MstItemGuardData.Param data = guard.masterData;
			int[] resists = { data.m_fireResist, data.m_waterResist, data.m_windResist, data.m_earthResist, data.m_thunderResist, data.m_holyResist, data.m_darkResist, data.m_chronoResist };
			int[] debuffResists = { data.m_slipResist, data.m_confuResist, data.m_timeCtrlResist, data.m_palsyResist, data.m_stoneResist, data.m_fearResist, data.m_sealedResist, data.m_chickenResist };
			// The arrays are indexed by the Text arrays' lengths, so more than eight Texts throws,
			// and the Texts must be ordered to match the arrays above.
			for (int i = 0; i < m_txtElementResists.Length; ++i)
			{
				m_txtElementResists[i].text = resists[i].ToString();
			}
			for (int i = 0; i < m_txtDebuffResists.Length; ++i)
			{
				m_txtDebuffResists[i].text = debuffResists[i].ToString();
			}
		}
	}
}
