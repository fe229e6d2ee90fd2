/*
 * Shows a one-message popup after generation succeeds. Open activates it, sets the text, plays a
 * sound and starts the open animation. Circle, L1, Cross or a background tap starts the close
 * animation. The object is deactivated only in the close animation's callback, so showing stays
 * true until that animation ends, and both Update and Close ignore input while any animation runs.
 */
namespace Garveto
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// アーティファク＆ギミック＆キャラクタースタンプ生成成功ウィンドウ.
	/// </summary>
	public class UiGenerateSystemResultWindow : UiBaseWindow
	{
		[SerializeField] private UiPauseController m_pauseCtrl;
		[SerializeField] private Text m_txtMessage;

		/// <summary>
		/// <para>表示中か。</para>
		/// <para>アクティブかどうかで判断するので、アニメーション中でも<c>true</c>になる。</para>
		/// </summary>
		public override bool showing { get { return this.gameObject.activeSelf; } }

		/// <summary>
		/// 再生中か.<c>showing</c>とは逆にアニメーション中である事だけを考慮.
		/// </summary>
		public bool playingAnimation { get { return this.animCtrl && this.animCtrl.playing == true; } }

		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Menu);			
			
			// 閉じておく.
			this.SetActive(false);
		}

		/// <summary>
		/// 更新.
		/// </summary>
		protected override void Update()
		{
			// アニメーション中は、何も行わない
			if (this.playingAnimation)
			{
				// Returning before base.Update also stops the base window's own input handling
				// while an animation plays.
				return;
			}

			base.Update();

			// 入力処理

			// 決定・キャンセル・L1キー、もしくは背景タップのいずれかで終了
			if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Circle) ||
				SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.L1) ||
				SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Cross) ||
				SingletonMonoBehaviour<UiManager>.instance.uiScreenTap.isBtnScreenClicked)
			{
				// A repeated press during the close animation is ignored by Close's own guard.
				this.Close();
			}
		}

		/// <summary>
		/// ウィンドウを開く.
		/// </summary>
		public void Open(string message)
		{
			this.SetActive(true);
			m_txtMessage.text = message;
			SingletonMonoBehaviour<SoundManager>.instance.PlaySe(858);

			// 開くアニメーション再生
			this.PlayAnimationOpen();
		}

		/// <summary>
		/// ウィンドウを閉じる.
		/// </summary>
		public void Close()
		{
			// 閉じている or アニメーション中なので、処理を抜ける.
			if (this.showing == false ||
				(this.animCtrl != null && this.animCtrl.playing))
			{
				// Prevents a second close from starting while the open or close animation is still
				// running.
				return;
			}

			// 閉じる場合のアニメーションを再生.
			this.PlayAnimationClose();
		}
		
		/// <summary>
		/// 開くアニメーションを再生する.
		/// </summary>
		private void PlayAnimationOpen()
		{
			this.animCtrl.Play(
				"GenerateSystemArtifact@open", // アニメーション名.
				false, // ループするか.
				0f,
				1f,
				0f,
				null,
				this.OnFinishOrCancelOpen, // 終了時.
				this.OnFinishOrCancelOpen); // アニメーションキャンセル時.
		}

		/// <summary>
		/// 開くアニメーションが終了した際に呼ぶ.
		/// </summary>
		private void OnFinishOrCancelOpen()
		{

		}

		/// <summary>
		/// 閉じるアニメーションを再生する.
		/// </summary>
		private void PlayAnimationClose()
		{
			this.animCtrl.Play(
				"GenerateSystemArtifact@close", // アニメーション名
				false, // ループするか.
				0f,
				1f,
				0f,
				null,
				this.OnFinishOrCancelClose, // 終了時.
				this.OnFinishOrCancelClose); // アニメーションキャンセル時.
		}

		/// <summary>
		/// 閉じるアニメーションが終了した際に呼ぶ.
		/// </summary>
		private void OnFinishOrCancelClose()
		{
			// The only place the window deactivates after opening; it runs on both completion and
			// cancellation of the close animation.
			this.SetActive(false);
		}
	}
}
