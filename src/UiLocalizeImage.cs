/*
 * Swaps the Image's sprite on Awake for the sprite UiManager returns under the same name, so the
 * sprite assigned in the scene acts as the lookup key; if the lookup returns nothing, the original
 * sprite stays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	// ローカライズするための画像コンポーネント
	[RequireComponent(typeof(Image))]
	public class UiLocalizeImage : UiBaseMonoBehaviour
	{
		void Awake()
		{
			ChangeImage();
		}

		// イメージの設定を変更する
		void ChangeImage()
		{
			Image image = GetComponent<Image>();
			if (image != null && image.sprite != null)
			{
				string texName = image.sprite.name;
				var sp = UiManager.instance.GetSprite(texName, ResourcesLoadCategory.Dynamic);
				if (sp != null)
				{
					image.sprite = sp;
				}
			}
		}
	}
}
