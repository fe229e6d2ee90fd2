/*
 * Shows the name, description and image of the current food item in a camp sub-window. Open fills
 * the texts from master data, starts loading the image and plays the open animation, which also
 * closes the camp character information. Close plays the close animation, whose callback
 * deactivates the window, and it can first reopen the character information.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCampFoodInformationWindow : UiBaseWindow
	{
		[SerializeField]
		private Text m_foodName;

		[SerializeField]
		private Text m_foodDescription = null;

		[SerializeField]
		private RawImage m_foodImage = null;

		public override bool showing { get { return gameObject.activeSelf; } }
		/// <summary>
		/// True only when an animation controller exists and is playing.
		/// </summary>
		public bool playingAnimation { get { bool p = true; return animCtrl != null && animCtrl.playing == p; } }
		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
		}

		protected override void Update()
		{
			if (SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isPlayingChildAnimation)
			{
				return;
			}

			base.Update();

			// Runs on every frame that gets past the checks above, keeping the button help set to
			// the food layout.
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampFoodInformation);

		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open()
		{
			if (showing || (animCtrl && animCtrl.playing))
			{
				return;
			}
			string foodId = SingletonMonoBehaviour<GameManager>.instance.GetFoodItemId();
			// With no food item the window stays hidden: showing was false at the check above, so
			// Close returns at once.
			if (foodId.IsNullOrEmpty())
			{
				Close(false);
				return;
			}
			m_foodName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(foodId);
			m_foodDescription.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(foodId);

			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
			SetActive(true);
			// The image stays hidden until the callback given to GetFoodSprite runs.
			m_foodImage.gameObject.SetActive(false);
			StartCoroutine(UiCommon.GetFoodSprite(foodId, m_foodImage, ResourcesLoadCategory.Menu,()=>
			{
				m_foodImage.gameObject.SetActive(true);
			}));

			SetSelectUi(null);
			PlayAnimationOpen();
		}

		public void Close(bool isOnSwitchButton)
		{
			if (!showing || (animCtrl && animCtrl.playing))
			{
				return;
			}

			if (isOnSwitchButton)
			{
				// 残影代わりにやってた状態更新をやめたのでこっち.
				SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.OpenCharacterInformation(false);
			}

			PlayAnimationClose();
		}

		void PlayAnimationOpen()
		{
			SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.CloseCharacterInformation();
			animCtrl.Play("Food_Window@open", false, 0, 1.0f, 0, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen);
		}
		void OnFinishOrCancelOpen()
		{ }

		void PlayAnimationClose()
		{
			animCtrl.Play("Food_Window@close", false, 0, 1.0f, 0, null, OnFinishOrCancelClose, OnFinishOrCancelClose);
		}
		/// <summary>
		/// Passed as both trailing callbacks of Play, so the window deactivates and clears its
		/// selection whichever of them fires.
		/// </summary>
		void OnFinishOrCancelClose()
		{
			SetActive(false);
			SetSelectUi(null, false);
		}
	}
}
