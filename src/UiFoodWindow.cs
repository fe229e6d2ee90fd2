/*
 * Shows a food image in a window, loaded by a coroutine from UiCommon and revealed only when
 * loading finishes. Close hides the window at once, without an animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiFoodWindow : UiBaseWindow
	{
		[SerializeField]
		private RawImage m_imgFood;

		public override bool showing
		{
			get
			{
				GameObject gameObject = base.gameObject;
				return gameObject.activeSelf;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
		}

		public void Open(string itemId, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Menu)
		{
			if (showing || (animCtrl != null && animCtrl.playing))
			{
				return;
			}
			SetActive(true);
			// The image stays hidden until the load callback fires, so nothing is shown before the
			// new sprite is ready.
			m_imgFood.gameObject.SetActive(false);
			IEnumerator food = UiCommon.GetFoodSprite(itemId, m_imgFood, loadCategory, delegate
			{
				m_imgFood.gameObject.SetActive(true);
			});
			StartCoroutine(food);
		}

		public void Close()
		{
			if (!showing || (animCtrl != null && animCtrl.playing))
			{
				return;
			}
			SetActive(false);
		}
	}
}
