/*
 * Plays the memory-extraction presentation. Run first blocks system-window input and talk-window
 * closing, then plays the extraction UI animation. Next it starts the PlayEffect coroutine and
 * waits on m_isPlayingEffect, which the coroutine clears once the effects are done. The saved
 * input flags are restored in the last step, and the screen-tap UI hidden in Initialize is shown
 * again in Uninitialize.
 */
namespace Garveto
{
	/// <summary>
	/// 記憶抽出ステート
	/// </summary>
	public class MainSceneStateMemoryExtraction : MainSceneState
	{
		private UiTalkExtraction m_uiTalkExtraction;
		private int              m_state = 0;
		/// <summary>
		/// The previous values are kept so the last Run step puts back whatever the windows had
		/// before, instead of forcing input back on.
		/// </summary>
		private bool             m_prevDisableInputForSystemWindow = false;
		private bool             m_prevIsDisableCloseByInputForTalkWindow = false;
		
		private bool             m_isPlayingEffect = false;
		private const string     EFFECT_ID_FALL      = "eff_eve_001_02_02";
		private const string     EFFECT_ID_HIT       = "eff_eve_001_02_03";

		public MainSceneStateMemoryExtraction(UiTalkExtraction uiTalkExtraction)
		{
			m_uiTalkExtraction = uiTalkExtraction;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			UiManager.instance.uiScreenTap.SetActive(false);
			UiManager.instance.uiButtonHelpWindow.Close();

			m_isPlayingEffect = false;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Run()
		{
			switch( m_state )
			{
			// The old values must be read before they are overwritten below; otherwise the restore
			// in step 2 would put back true.
			case 0:
				//エフェクトを再生している間は、入力させたくないのでフラグをいじる
				m_prevDisableInputForSystemWindow = UiManager.instance.uiSystemWindow.disableInput;
				m_prevIsDisableCloseByInputForTalkWindow = UiManager.instance.uiTalkWindow.isDisableCloseByInput;
				UiManager.instance.uiSystemWindow.disableInput = true;
				UiManager.instance.uiTalkWindow.isDisableCloseByInput = true;

				m_uiTalkExtraction.PlayExtractionAnimation();

				m_state++;
				break;
			case 1:
				if( m_uiTalkExtraction.isPlayingAnyAnimation )
					break;

				//演出開始
				CoroutineManager.instance.StartCoroutine(PlayEffect());
				m_state++;
				break;
			// This is the only place Run returns true, so the state finishes only after the effect
			// coroutine clears its flag.
			case 2:
				if( m_isPlayingEffect )
					break;

				//システムメニューの入力抑制を解除する
				UiManager.instance.uiSystemWindow.disableInput = m_prevDisableInputForSystemWindow;
				UiManager.instance.uiTalkWindow.isDisableCloseByInput = m_prevIsDisableCloseByInputForTalkWindow;

				return true;
			}

			return false;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override BaseState Uninitialize()
		{
			UiManager.instance.uiScreenTap.SetActive(true);

			return null;
		}

		public override System.Int32 GetState()
		{
			return 17;
		}


		//記憶の欠片の演出の演出
		private System.Collections.IEnumerator PlayEffect()
		{
			m_isPlayingEffect = true;

			UnityEngine.Transform node = null;
			{
				FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
				// The effects are placed at the PG_STATUS_01 child of the controlled character.
				// When there is no controlled character, the coroutine ends at once.
				if( character != null )
				{
					node = character.transform.FindInChildren("PG_STATUS_01");
				}
				else
				{
					yield break;
				}

				//エフェクトロードが終わるまで待機
				System.Int32 isLoaded = 2;
				SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(
					EFFECT_ID_FALL , 1 , ( System.String path, System.Boolean result ) => { isLoaded--; } );
				SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(
					EFFECT_ID_HIT , 1 , ( System.String path, System.Boolean result ) => { isLoaded--; } );
				yield return new UnityEngine.WaitWhile( () => { return isLoaded > 0; } );
			}

			yield return new WaitForSecondsWithPause( 0.5f );
			SingletonMonoBehaviour<EffectManager>.instance.Play( EFFECT_ID_FALL , null , node.position );

			yield return new WaitForSecondsWithPause( 0.5f );

			SingletonMonoBehaviour<SoundManager>.instance.PlaySe( 665 );

			RenderEffectUnit hitEff = SingletonMonoBehaviour<EffectManager>.instance.Play( EFFECT_ID_HIT , null , node.position );
			// Waits for the hit effect to stop before unloading both pooled effects and clearing
			// the flag that Run polls.
			yield return new UnityEngine.WaitWhile( () => { bool result = true; return hitEff.isPlaying == result ; } );
			
			//役目は終わったのでアンロード
			SingletonMonoBehaviour<EffectManager>.instance.UnloadAndClearPool( EFFECT_ID_FALL );
			SingletonMonoBehaviour<EffectManager>.instance.UnloadAndClearPool( EFFECT_ID_HIT );

			m_isPlayingEffect = false;
			yield break;
		}
	}
}
