/*
 * Background window that plays an open animation after activation and a close animation before
 * deactivation. Open and Close are ignored while an animation is playing or when the window is
 * already in the requested state.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// キャンプバックグラウンドコントローラー
	/// </summary>
	public class UiCampBackground : UiBaseWindow
	{
		public override bool showing { get { return this.gameObject.activeSelf; } }
		public bool playingAnimation { get { return this.animCtrl.playing == true; } }

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
		}

		protected override void Update()
		{
			base.Update();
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

			SetActive(true);
			PlayAnimationOpen();
		}

		public void Close()
		{
			if (!showing || (animCtrl && animCtrl.playing))
			{
				return;
			}

			PlayAnimationClose();
		}

		private void PlayAnimationOpen()
		{
			animCtrl.Play("Background@open", onFinish: OnFinishOrCancelOpen, onCancel: OnFinishOrCancelOpen);
		}

		private void OnFinishOrCancelOpen()
		{
		}

		private void PlayAnimationClose()
		{
			animCtrl.Play("Background@close", onFinish: OnFinishOrCancelClose, onCancel: OnFinishOrCancelClose);
		}

		/// <summary>
		/// Deactivation waits until the close animation finishes or is cancelled, so showing stays
		/// true until then.
		/// </summary>
		private void OnFinishOrCancelClose()
		{
			SetActive(false);
		}
	}
}
