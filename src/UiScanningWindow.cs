/*
 * Scan window that opens with the open animation and the scan sound, and closes by hiding at once;
 * both calls are ignored while an animation plays or when the window is already in the target
 * state.
 */
using UnityEngine;

namespace Garveto
{
	public class UiScanningWindow : UiBaseWindow
	{
		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}
		public bool	isPlayingAnim
		{
			get { return animCtrl.playing;}
		}

		protected override void Awake()
		{
			base.Awake();

			SetActive(false);
		}

		protected override void Update()
		{
			base.Update();
		}

		//鑑定開始ウィンドウ開く
		public void Open()
		{
			if(showing || isPlayingAnim)
			{
				return;
			}

			SetActive(true);
			PlayAnimation("open", ()=>
			{
			});
			SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.SCAN);
		}

		//鑑定開始ウィンドウ閉じる
		public void Close()
		{
			if(!showing || isPlayingAnim)
			{
				return;
			}

			SetActive(false);
		}
	}
}
