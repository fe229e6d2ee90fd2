/*
 * Runs the airship call as a step machine advanced by each Run call and selected by m_state. It
 * stops the party, searches for a landing spot beside the controlled character and asks the player
 * to confirm. If the airship is on camera it rises off-screen first; it then drops onto the found
 * spot. m_airShipPosition is filled once by GetCallPosition and reused by the landing steps, while
 * m_time accumulates frame time for each eased move and is reset to zero between them. When no
 * spot is found, a message window is shown instead of the flight.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Garveto
{
/// <summary>
/// 飛空挺召喚.
/// </summary>
public class MainSceneStateAirshipCall : MainSceneState
{
    /// <summary>
    /// 離陸の上昇にかける時間.
    /// </summary>
    private const float TAKEOFF_RISE_TIME = 1.50f;

    /// <summary>
    /// 着陸の下降にかける時間.
    /// </summary>
    private const float LANDING_DESCENT_TIME = 1.50f;

    /// <summary>
    /// 飛空挺が画面外にいるときのY座標.
    /// </summary>
    public const float AIRSHIP_OUT_OF_SCREEN_Y = 30f;

	/// <summary>
	/// ステート
	/// </summary>
	private int m_state = 0;

    /// <summary>
    /// コールした時の飛空挺の座標
    /// </summary>
    private Vector3 m_airShipPosition;

    /// <summary>
    /// ステートを進め時の時間
    /// </summary>
    private float m_time = 0f;

    /// <summary>
    /// 離陸開始ポイントセット.
    /// </summary>
    private float m_takeOffY;

    /// <summary>
    /// 着陸開始ポイントセット.
    /// </summary>
    private float m_landingY;

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Initialize()
	{
		// アナログスティック表示
		SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(true);

		// バーチャルパッドの表示
		SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Open(UiVirtualPad.Type.Field);
	}

	/// <summary>
	/// 実行.
	/// </summary>
	/// <returns>ステートが終了しているか.</returns>
	public override bool Run()
	{
		FieldGimmickAirship airship = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;
		if (airship == null)
		{
			// Without an airship there is nothing to call, so the state reports itself finished at
			// once.
			return true;
		}
		// ゲームオーバーにするかどうかをチェック.
		if (SingletonMonoBehaviour<GameManager>.instance.IsGameOver())
		{
			// Returns false so this state is not reported finished while the game-over state is
			// added.
			SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver(true));
			return false;
		}

		switch (m_state)
		{
			case 0:
				SingletonMonoBehaviour<FieldPartyManager>.instance.StopMove();
				// On success GetCallPosition writes the landing spot into m_airShipPosition; on
				// failure the flow jumps to step 100, the cannot-land message.
				if (GetCallPosition(out m_airShipPosition))
				{
					m_state++;
				}
				else
				{
					m_state = 100;
				}
				break;
			case 1:
				// YESNOの表示
				UiCommon.ShowYesNoSelectWindow(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0303"));
				m_state++;
				break;
			case 2:
				// The yes/no window is polled on each Run, so step 2 repeats until the player has
				// answered.
				if(UiCommon.IsYesNoSelectWindowShowing() == true)
				{
					break;
				}

				if(UiCommon.IsSelectNo() == true)
				{
					return true;
				}

                // Records the current height as the start value of the rise ease in step 3.
                m_takeOffY = airship.transform.position.y;

                //カメラの視界に映っているか
                if (airship.GetComponent<SphereCollider>() != null)
				{
                    // An airship outside the camera view skips the rise and goes straight to step
                    // 4, which places it off-screen directly. Without a SphereCollider this test
                    // is skipped and the rise always plays.
                    bool result = RenderCameraUtility.TestPlanesSphere(airship.transform.position, airship.GetComponent<SphereCollider>().radius);

                    // 映っていなかったら飛空挺が出現する演出はスキップする.
                    if(result == false)
					{
                        m_state = 4;
                        break;
					}
				}

				airship.TakeOffAnimStart();
				m_state++;
				break;
			case 3:
                {
                    m_time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;

                    // Only y is eased, so the airship rises straight up from where it stands. It
                    // moves from m_takeOffY to 30 over 1.5 seconds of accumulated frame time.
                    float y = Easing.Get(m_equation: Ease.OutCubic, _time: m_time, _totalTime: TAKEOFF_RISE_TIME, _startValue: m_takeOffY, _endValue: AIRSHIP_OUT_OF_SCREEN_Y);
                    airship.transform.position = new Vector3(airship.transform.position.x, y, airship.transform.position.z);
                    
                    if(m_time >= TAKEOFF_RISE_TIME)
					{
                        // m_time is cleared so the descent in step 5 starts its ease from zero.
                        m_time = 0;
                        m_state++;
					}
                }
				break;
			case 4:
				// Moves the airship horizontally to the call spot at the off-screen height of 30.
				// This is also where an unseen airship enters after step 2 skipped the rise.
				airship.transform.SetPosition(m_airShipPosition.x, AIRSHIP_OUT_OF_SCREEN_Y, m_airShipPosition.z);
				airship.LandingAnimStart();
				m_state++;
				break;
			case 5:
                {
                    m_time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;

                    // Eases y from 30 down to the stored landing height over 1.5 seconds. x and z
                    // were already set to the call spot in step 4.
                    float y = Easing.Get(m_equation: Ease.OutCubic, _time: m_time, _totalTime: LANDING_DESCENT_TIME, _startValue: AIRSHIP_OUT_OF_SCREEN_Y, _endValue: m_airShipPosition.y);
                    airship.transform.position = new Vector3(airship.transform.position.x, y, airship.transform.position.z);

                    if (m_time >= LANDING_DESCENT_TIME)
                    {
                        m_time = 0;
                        // The final snap makes the resting position exactly the stored spot,
                        // whatever value the last eased frame produced.
                        airship.transform.SetPosition(m_airShipPosition.x, m_airShipPosition.y, m_airShipPosition.z);
						m_state++;
					}
                }
                break;
            case 6:
				return true;
			case 100:
				// 着陸できない場所
				SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0302"));
				m_state++;
				break;
			case 101:
				// Waits for the cannot-land message to close before finishing.
				if(SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true)
				{
					break;
				}
				return true;
		}
		return false;
	}

	/// <summary>
	///着陸できるかチェック
	/// </summary>
	/// <returns><c>true</c> if this instance is landing; otherwise, <c>false</c>.</returns>
	private bool GetCallPosition(out Vector3 position)
	{
		// Assigns the out value first so that every early return leaves it at zero.
		position = Common.VECTOR3_ZERO;

		// その座標に飛空挺が移動できるかチェック.
		FieldGimmickAirship airship = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;

		if(airship == null)
		{
			return false;
		}

		float airShipRadius = airship.GetComponent<SphereCollider>().radius;

		if (airShipRadius <= 0f)
		{
			return false;
		}

		// キャラクターの半径を取得
		FieldCharacter control = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
		if(control == null)
		{
			return false;
		}

        float charRadius = control.capsuleCollider.radius;
		if (charRadius <= 0f)
        {
			return false;
        }

		bool result = false;
		// キャラクターの半径と飛空挺の半径を足した数を生成場所に加算する
		float r = airShipRadius + charRadius;

        Vector3 center;
        center = new Vector3();

        // Passes the NavMeshObstacle centre to the landing test, or zero when the airship has no
        // such component.
        Vector3 obstacleCenter = airship.GetComponent<NavMeshObstacle>() == null ? Vector3.zero : airship.GetComponent<NavMeshObstacle>().center;

		// Tries 8 directions around the character in order, and the first one IsEnableLanding
		// accepts wins.
		for (int i = 0; i < 8; i++)
		{
			Vector3 basePos = control.transform.position;

			// 360 / 8 is integer division, giving 45-degree steps. For i = 0 the sine is 0 and the
			// cosine is 1, so the probe lies r units toward −z. For i = 2 (90°) it lies r units
			// toward −x.
			float rad = i * (360 / 8) * Mathf.Deg2Rad;

			basePos.x = basePos.x - Mathf.Sin(rad) * r;
			basePos.z = basePos.z - Mathf.Cos(rad) * r;

			// IsEnableLanding both decides whether a point is usable and writes the landing
			// position. The center out value is not read afterwards.
			if (!airship.IsEnableLanding(basePos, r, airShipRadius, obstacleCenter, out position, out center))
			{
				continue;
			}

			result = true;
			break;
		}

		return result;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public override BaseState Uninitialize()
	{
		// The airship position is saved on exit; returning null queues no follow-up state.
		SingletonMonoBehaviour<SaveDataManager>.instance.SaveAirship();
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

		// バーチャルパッドのアクションボタンを非表示.
		SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveActionButton(false);

		SingletonMonoBehaviour<UiManager>.instance.uiLocationNameWindow.Close();

		return null;
	}

	/// <summary>
	/// 状態取得.
	/// </summary>
	/// <returns>ステート.</returns>
	public override int GetState()
	{
		return STATE_AIRSHIP_CALL;
	}
}
}
