/*
 * Animated background for the generate system. Open and Close return early while an animation is
 * running or when the window is already in the requested state. Close plays the close clip; when
 * that clip finishes or is cancelled, the window is hidden and UiManager can be asked to delete
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiGenerateSystemBackgroundWindow : UiBaseWindow
	{
		//***********************************
		//private members
		//***********************************
		private bool	m_isDeleteBackgroundOnClose = true; 

		//***********************************
		//public members
		//***********************************
		public override bool showing
		{
			get { return gameObject.activeSelf;}
		}

		public bool playingAnimation
		{
			// Also false when animCtrl is missing, through Unity's object truth test.
			get { bool ret = true; return animCtrl && animCtrl.playing == ret;}
		}

		//***********************************
		//protected members
		//***********************************
		protected override void Awake()
		{
			base.Awake();

			SetActive(false);
		}
		protected override void Update()
		{
			base.Update();
		}

		//***********************************
		// @brief アクティブの設定
		//***********************************
		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		//生成システムのウィンドウを開く
		public void Open()
		{
			// Rejects a second Open while shown or mid-animation, so the open clip is never
			// restarted.
			if(showing || (animCtrl != null && animCtrl.playing))
			{
				return;
			}

			SetActive(true);
			PlayAnimationOpen();
		}

		//生成システムのウィンドウを閉じる
		public void Close(bool isDeleteBackgroundOnClose)
		{
			if(!showing || (animCtrl != null && animCtrl.playing))
			{
				return;
			}

			// Stored because the close callback runs later and needs to know whether to delete the
			// window.
			m_isDeleteBackgroundOnClose = isDeleteBackgroundOnClose;
			PlayAnimationClose();
		}

		//***********************************
		//開く 
		//***********************************
		private void PlayAnimationOpen()
		{
			string label = "UiGenerateSystemWindow@open";
			animCtrl.Play(label, false, 0.0f, 1.0f, 0.0f, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen);
		}
		
		private void OnFinishOrCancelOpen()
		{
		}

		//***********************************
		//閉じる 
		//***********************************
		private void PlayAnimationClose()
		{
			string label = "UiGenerateSystemWindow@close";
			animCtrl.Play(label, false, 0.0f, 1.0f, 0.0f, null, OnFinishOrCancelClose, OnFinishOrCancelClose);
		}
		
		private void OnFinishOrCancelClose()
		{
			// Runs on both finish and cancel, so even a cancelled close hides the window.
			SetActive(false);

			if(m_isDeleteBackgroundOnClose)
			{
				SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemBackgroundWindow();
			}
		}
	}
}
