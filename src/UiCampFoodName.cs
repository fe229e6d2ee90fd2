/*
 * Shows the name of the food item stored in save data. Open activates the object and refreshes the
 * text, Close hides it, and UpdateText can refresh the text without reopening.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCampFoodName : UiBaseMonoBehaviour
	{
		[SerializeField]
		private Text m_txtFoodName = null;

		private void Awake()
		{
			// NOP.
		}

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		/// <summary>
		/// 食料表示を開く.
		/// </summary>
		public void Open()
		{
			SetActive(true);
			UpdateText();
		}

		/// <summary>
		/// 食料表示を閉じる.
		/// </summary>
		public void Close()
		{
			SetActive(false);
		}

		/// <summary>
		/// 食料表示コンポーネントの文字列を設定.
		/// </summary>
		public void UpdateText()
		{
			// When no text component is assigned, the save data lookup is skipped entirely.
			if (m_txtFoodName)
			{
				// 指定がなかったら空文字
				string foodId = SingletonMonoBehaviour<SaveDataManager>.instance.GetFoodItemId();
				if (!foodId.IsNullOrEmpty())
				{
					m_txtFoodName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(foodId);
				}
				else
				{
					m_txtFoodName.text = string.Empty;
				}
			}
		}
	}
}
