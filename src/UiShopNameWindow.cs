/*
 * Shows a shop's name, looked up by id through MasterDataManager. The window starts hidden, Open
 * and Close only toggle its GameObject, and showing follows that object's own active flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// Name plate of the shop being visited.
	/// </summary>
	public class UiShopNameWindow : UiBaseWindow
	{
		[SerializeField]
		private Text m_txtShopName;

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

		public void Open(string shopId)
		{
			SetActive(true);
			m_txtShopName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(shopId);
		}

		public void Close()
		{
			SetActive(false);
		}
	}
}
