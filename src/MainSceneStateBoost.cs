/*
 * Runs the field boost. It checks and spends machinery energy, sets the boost timer and flag, and
 * fades the character out. It then plays the effect and sound 526 and lowers the timer each frame
 * until GameManager no longer reports a boost, then fades the character back in. The constructor
 * starts loading the effect pool, and its callback sets m_loadAndPooling, which step 2 waits for.
 * With skip, the constructor sets the flag and fade itself and starts at step 2, leaving energy
 * and the timer untouched. OnDeactivate and OnActivate stop and restart the sound and UI around
 * camp or quick-save states pushed during step 3.
 */
using UnityEngine;

namespace Garveto
{
/// <summary>
/// フィールドブースト.
/// </summary>
public class MainSceneStateBoost : MainSceneState
{
	/// <summary>
	/// 内部ステート.
	/// </summary>
	private enum State
	{
		/// <summary>
		/// スキップ時の開始ステート.
		/// </summary>
		Skip = 2,
	}

	/// <summary>
	/// キャラクター変化秒数
	/// </summary>
	private const float CHARACTER_FADE_TIME = 0.5f;

	/// <summary>
	/// エフェクトアセット
	/// </summary>
	private const string EFFECT_GRAPHICS_ID = "eff_lvl_001_09";

	/// <summary>
	/// エフェクトが終わる時間
	/// </summary>
	private const float EFFECT_FADE_TIME = 1f / 6f;

	/// <summary>
	/// 使用した魔装エネルギーの記憶
	/// </summary>
	private int m_useEnergy = 0;

	/// <summary>
	/// ステート
	/// </summary>
	private int m_state = 0;

	/// <summary>
	/// リストレイヤー表示
	/// </summary>
	private RenderEffectUnit m_renderEffectUnit = null;

	/// <summary>
	/// エフェクトロード用
	/// </summary>
	private bool m_loadAndPooling = false;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="skip">スキップするかどうか</param>
	public MainSceneStateBoost(
		bool skip = false
		)
	{
		if (skip)
		{
			SingletonMonoBehaviour<MainCameraManager>.instance.ResetCameraMoveSpeed();

			// ブーストフラグを立てる
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetMachineryBoost(true);

			// エフェクト前のフェード状態にする.
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(1f, 0, 0, true);

			// ブースト後フェードに飛ばす.
			m_state = (int)State.Skip;
		}

		// エフェクトプールを予め登録.
		SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(
			EFFECT_GRAPHICS_ID,
			1,
			(string filePath, bool result) =>
			{
				// The flag is set whatever the result argument is, so step 2 continues once the
				// load call reports back.
				m_loadAndPooling = true;
			},
			ResourcesLoadCategory.Dynamic);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Initialize()
	{
		// ヘルプは不要
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

		// バーチャルスティックを表示
		SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(true);

		// 十字キー表示する.
		SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Open(UiVirtualPad.Type.Field);

		// 魔装エネルギー表示
		SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Open();

		// 中断セーブ用の情報を記憶する
		SingletonMonoBehaviour<SaveDataManager>.instance.mainSceneState = GetState();
	}

	/// <summary>
	/// 実行.
	/// </summary>
	/// <returns>ステートが終了しているか.</returns>
	public override bool Run()
	{
		FieldCharacter control = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
		if(control == null)
		{
			return true;
		}

		// While any pause is active nothing advances, including the boost timer.
		if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
		{
			return false;
		}

		// ゲームオーバーにするかどうかをチェック.
		if (SingletonMonoBehaviour<GameManager>.instance.IsGameOver())
		{
			SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver());
			return false;
		}

		switch (m_state)
		{
			case 0:
				{
					// 使用する魔装エネルギー確認
					m_useEnergy = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_boostEnergy;
					if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_MACHINERY_COMMAND_ENERGY_SUB))
					{
						// The artifact ratio is a percentage and the result is truncated. For
						// example, a cost of 100 with a ratio of 70 gives (int)(100 × 70 × 0.01) =
						// 70.
						m_useEnergy = (int)(m_useEnergy * SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalArtifactData().m_machineryEnergySubRatio * 0.01);
					}

					// 魔装エネルギー確認
					if (SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy() < m_useEnergy)
					{
						// Not enough energy leads to step 100, which stops the party and shows the
						// cannot-use message.
						m_state = 100;
					}
					else
					{
						m_state++;
					}
				}
				break;
			case 1:
				// 魔装エネルギー消費
				SingletonMonoBehaviour<GameManager>.instance.SetMachineryEnergy(SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy() - m_useEnergy);

				// エナジー残量を使って残留タイマーセット
				float boostTime = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_boostTime;
				if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_MACHINERY_BOOST_EXTENSION))
				{
					// The artifact bonus time is added to the base boost time before the timer is
					// set.
					boostTime += SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalArtifactData().m_machineryBoostAddTime;
				}

				SingletonMonoBehaviour<GameManager>.instance.SetMachineryBoostTime(boostTime);

				// ブーストフラグを立てる
				SingletonMonoBehaviour<FieldPartyManager>.instance.SetMachineryBoost(true);

				// エフェクト前のフェード状態にする.
				SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(1f, 0, CHARACTER_FADE_TIME, true);

				// エフェクト前のアニメーションにする.
				control.ReplayAnimation();

				// カメラスピードを遅くする
				SingletonMonoBehaviour<MainCameraManager>.instance.ResetCameraMoveSpeed();

				// 起動回数インクリメント
				SingletonMonoBehaviour<GameManager>.instance.AddMachineryMenuCount();

				m_state++;
				break;
			case 2:
				// エフェクトのロードが終わるまで待つ
				if (!m_loadAndPooling)
				{
					break;
				}

				Transform target;
				// The effect is attached only if the node exists; the sound plays either way.
				target = control.GetNodeTransform("PG_TARGET_01");

				// 司令発動エフェクト
				if (target != null)
				{
					m_renderEffectUnit = SingletonMonoBehaviour<EffectManager>.instance.Play(
						EFFECT_GRAPHICS_ID,
						target,
						Common.VECTOR3_ZERO
					);
				}

				// ブースト時ＳＥ
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(526);

				m_state++;
				break;
			case 3:
				// 入力ボタン
				if (SingletonMonoBehaviour<GameManager>.instance.isInputCamp)
				{
					// キャンプメニューへ遷移する
					SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateCamp(MainSceneStateCamp.MenuDisableFlag.Party));
					// Returning here skips the timer decrement, so the boost time does not drop on
					// the frame a camp or quick-save state is pushed.
					return false;
				}
				else if (SingletonMonoBehaviour<GameManager>.instance.isInputQuickSave)
				{
					// クイックセーブ.
					SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateQuickSave());
					return false;
				}

				// ブーストタイムを減らす
				SingletonMonoBehaviour<GameManager>.instance.SetMachineryBoostTime(SingletonMonoBehaviour<GameManager>.instance.GetMachineryBoostTime() - SingletonMonoBehaviour<GameManager>.instance.deltaTime);
				if (SingletonMonoBehaviour<GameManager>.instance.IsMachineryBoost())
				{
					break;
				}
				else
				{
					// エフェクトを終了させる
					control.ReplayAnimation();
					SingletonMonoBehaviour<SoundManager>.instance.StopSe(526);

					// キャラクターを見えるようにする.
					SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(0f, 1f, CHARACTER_FADE_TIME, true);

					m_state++;
				}
				break;
			case 4:
				// Waits for the fade-in started in step 3 to finish before ending.
				if(SingletonMonoBehaviour<FieldPartyManager>.instance.IsFadeAlpha())
				{
					break;
				}

				// ブーストフラグを下げる
				SingletonMonoBehaviour<GameManager>.instance.SetEnableMachineryBoost(false);
				return true;
			case 100:
				// 停止フラグを立てる
				SingletonMonoBehaviour<FieldPartyManager>.instance.StopMove();

				// 使用できません
				SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0201"));
				m_state++;
				break;
			case 101:
				if (SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true)
				{
					break;
				}

				return true;
		}
		return false;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public override BaseState Uninitialize()
	{
		// ブースト終了時ＳＥ.
		SingletonMonoBehaviour<SoundManager>.instance.StopSe(526);

		// ブーストタイムを0に
		SingletonMonoBehaviour<GameManager>.instance.SetMachineryBoostTime(0);

		// ブーストフラグを下げる
		SingletonMonoBehaviour<FieldPartyManager>.instance.SetMachineryBoost(false);

		// 次再生時のためのフェード状態を実行前に戻す.
		SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(0f, 1f, 0f, true);

		// エフェクトを消す
		if (m_renderEffectUnit != null)
		{
			// The effect fades out over 1/6 second. The pool is unloaded only in the fade
			// callback, after the effect has finished using it.
			SingletonMonoBehaviour<EffectManager>.instance.AlphaFade(
				m_renderEffectUnit,
				1f,
				0f,
				EFFECT_FADE_TIME,
				(RenderEffectUnit effect) =>
				{
					SingletonMonoBehaviour<EffectManager>.instance.UnloadAndClearPool(EFFECT_GRAPHICS_ID);
				}
			);
			m_renderEffectUnit = null;
		}

		// −1 clears the suspended-save state recorded in Initialize.
		SingletonMonoBehaviour<SaveDataManager>.instance.mainSceneState = -1;

		return null;
	}

	/// <summary>
	/// ステートを抜けた時に呼び出される
	/// </summary>
	public override void OnDeactivate(int nextState)
	{
		SingletonMonoBehaviour<SoundManager>.instance.StopSe(526);
		// Going to the camp leaves the stick and pad open; any other next state closes them.
		if (nextState == MainSceneState.STATE_CAMP)
		{
			// 何もしない.
		}
		else
		{
			// バーチャルスティックを閉じる
			SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(false);
			// 十字キー閉じる.
			SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Close();
		}

		// Entering an event ends the boost and removes this state instead of resuming it later.
		if (nextState == MainSceneState.STATE_EVENT)
		{
			// ブーストフラグを下げる
			SingletonMonoBehaviour<GameManager>.instance.SetEnableMachineryBoost(false);

			// クローズする.
			SingletonMonoBehaviour<GameStateManager>.instance.Delete(this);
		}
	}

	/// <summary>
	/// ステートに戻る時に呼び出される
	/// </summary>
	public override void OnActivate(int prevState)
	{
		// Restarts sound 526, which OnDeactivate stopped.
		SingletonMonoBehaviour<SoundManager>.instance.PlaySe(526);

		// ヘルプは不要
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

		// バーチャルスティックを表示
		SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(true);

		// 十字キー表示する.
		SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Open(UiVirtualPad.Type.Field);

		// 魔装エネルギー表示
		SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Open();
	}

	/// <summary>
	/// 状態取得.
	/// </summary>
	/// <returns>ステート.</returns>
	public override int GetState()
	{
		return MainSceneState.STATE_BOOST;
	}
}
}
