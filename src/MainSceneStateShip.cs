/*
 * Runs the ship-travel state as a per-frame state machine driven by m_state, whose value Run
 * advances and returns true from when the state should end. Boarding starts at 0: it checks that
 * the ship can be used, walks the party to the access pier, spins and fades them out, then hands
 * the camera to the ship and reaches Skip (8). Skip is the free-sailing loop, where input moves
 * the ship and nearby piers, shining points and event colliders choose the UI and the action.
 * Choosing a pier moves to 9 for disembarking, while 100–101 and 200–205 show a message or move
 * the ship back to the pier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MainSceneStateShip : MainSceneState
	{
		/// <summary>
		/// Only Skip (8) is named; the other steps are plain integers used directly in Run.
		/// </summary>
		private enum State
		{
			Skip = 8
		}

		/// <summary>
		/// Largest XZ distance between the access pier's ship anchor and the ship that still allows
		/// boarding; anything farther goes to the relocation prompt at step 200.
		/// </summary>
		private const float BERTHING_CHECK_LENGTH = 8f;

		private const float CHARACTER_FADE_TIME = 0.5f;

		private const string EFFECT_GRAPHICS_ID = "eff_lvl_001_08";

		/// <summary>
		/// About 0.167, used each time the wake effect fades out.
		/// </summary>
		private const float EFFECT_FADE_TIME = 1f / 6f;

		/// <summary>
		/// Top-left corner of the wrap-around area: highest z, lowest x. While it and m_rangeRB are
		/// both zero, InputMove does no wrapping.
		/// </summary>
		private Vector3 m_rangeLT = Common.VECTOR3_ZERO;

		private Vector3 m_rangeRB = Common.VECTOR3_ZERO;

		/// <summary>
		/// Pier the party boards from, and null when the state starts already on board.
		/// </summary>
		private FieldGimmickPier m_accessPier;

		/// <summary>
		/// Pier chosen with the action button in Skip, and used by step 11 to place the party on
		/// land.
		/// </summary>
		private FieldGimmickPier m_berthingPier;

		private int m_state;

		/// <summary>
		/// One flag per party member, set once that member has been told to spin toward the pier.
		/// </summary>
		private bool[] m_spinning;

		/// <summary>
		/// Camera keep-radius setting saved in step 6 and put back in step 7.
		/// </summary>
		private bool m_isKeepRadius;

		/// <summary>
		/// Handle of the looping move sound, or -1 when none is playing.
		/// </summary>
		private int m_playMoveSe = -1;

		/// <summary>
		/// Wake effect created once and then replayed, not created again each time the ship starts
		/// moving.
		/// </summary>
		private RenderEffectUnit m_renderEffectUnit;

		private bool m_isPlayMoveSe;

		/// <summary>
		/// Set by the PlaySeLoop callback, so a sound still playing can be stopped at once before a
		/// new loop starts.
		/// </summary>
		private CriAtomSource m_playMoveSeAtomSource;

		public MainSceneStateShip(FieldGimmickPier accessPier)
		{
			// With no pier, the party is placed straight onto the ship: hidden, moved out of the
			// way, camera on the ship, and state set to Skip so the boarding steps are not run.
			if (null == accessPier)
			{
				FieldGimmickShip ship = FieldGimmickManager.instance.ship;
				FieldGimmickManager.instance.isShipRide = true;
				FieldPartyManager.instance.SetNavMeshAgentEnable(false);
				FieldPartyManager.instance.SetFadeAlpha(1f, 0f, 0f);
				FieldPartyManager.instance.SetPosition(0f, 100f, 0f);
				MainCameraManager.instance.SetTarget(ship.transform);
				SetPierCheckShip(true);
				SetPierColliderEnable(true);
				string defaultShipBgmId = GameManager.instance.GetDefaultShipBgmId();
				if (!defaultShipBgmId.IsNullOrEmpty())
				{
					SoundManager.instance.PlayBgm(defaultShipBgmId);
				}
				m_state = (int)State.Skip;
			}
			m_accessPier = accessPier;
			// The effect is pooled here and released in Uninitialize.
			EffectManager.instance.LoadAndPooling(EFFECT_GRAPHICS_ID, 1, null);
		}

		public override void Initialize()
		{
			// Picks the wrap bounds for whichever world map is loaded.
			if (SceneChangeManager.isWorldMap2)
			{
				m_rangeLT = Common.MAPW2_LT_POSITION;
				m_rangeRB = Common.MAPW2_RB_POSITION;
			}
			else
			{
				m_rangeLT = Common.MAPW_LT_POSITION;
				m_rangeRB = Common.MAPW_RB_POSITION;
			}
			UiManager.instance.uiButtonHelpWindow.Close();
			UiManager.instance.uiAnalogStick.SetActive(true);
			UiManager.instance.uiVirtualPad.Open(UiVirtualPad.Type.Field);
			if (UiManager.instance.uiAccessIconWindow != null)
			{
				UiManager.instance.uiAccessIconWindow.Close();
			}
			SaveDataManager.instance.mainSceneState = GetState();
		}

		public override bool Run()
		{
			// Returning early while paused also stops game time from moving forward, since that
			// happens only at the end of Run.
			if (PauseManager.instance.isAnyPause)
			{
				return false;
			}
			if (GameManager.instance.IsGameOver())
			{
				GameStateManager.instance.Add(new MainSceneStateGameOver(enableRetry: true, pause: true));
				return false;
			}
			if (GameManager.instance.isInputMinimapChange)
			{
				UiManager.instance.uiMinimapWindow.ChangeParent();
				SaveDataManager.instance.minimapState = UiManager.instance.uiMinimapWindow.indexParent;
			}
			FieldGimmickShip ship = FieldGimmickManager.instance.ship;
			int state = m_state;
			if (state == (int)State.Skip)
			{
				if (GameManager.instance.isInputQuickSave)
				{
					GameStateManager.instance.Add(new MainSceneStateQuickSave());
					return false;
				}
				else if (GameManager.instance.isInputCamp && GameManager.instance.IsEnableCamp())
				{
					GameStateManager.instance.Add(new MainSceneStateCamp(MainSceneStateCamp.MenuDisableFlag.Party));
					return false;
				}
				else
				{
					if (GameManager.instance.isInputPartyChat)
					{
						List<MstPartyChatData.Param> partyChatData = EventManager.instance.GetPartyChatData();
						if (partyChatData != null)
						{
							EventManager.instance.contactObject = null;
							GameStateManager.instance.Add(new MainSceneStateEvent(true));
							EventManager.instance.Run(partyChatData);
							return false;
						}
					}
					InputMove();
					FieldGimmickPier fieldGimmickPier = null;
					// The first pier that reports isEnter is used, or null when the ship is not
					// touching one.
					List<FieldGimmick> gimmickList = FieldGimmickManager.instance.GetGimmickList<FieldGimmickPier>();
					fieldGimmickPier = gimmickList.Find((FieldGimmick pier) => pier.isEnter) as FieldGimmickPier;
					FieldGimmick fieldGimmick = null;
					List<FieldGimmick> shiningPointList = FieldGimmickManager.instance.GetGimmickList<FieldGimmickShiningPoint>();
					// Stops at the first valid shining point the ship is within range of or
					// touching.
					for (int i = 0; i < shiningPointList.Count; i++)
					{
						FieldGimmick shiningPoint = shiningPointList[i];
						if (!shiningPoint.isInvalid && shiningPoint.IsConditionsEnable())
						{
							switch (shiningPoint.contactType)
							{
							case FieldGimmick.ContactType.Range:
								if (shiningPoint.IsRange(ship.transform, ship.capsuleCollider.radius))
								{
									fieldGimmick = shiningPoint;
								}
								break;
							case FieldGimmick.ContactType.Collider:
								if (shiningPoint.isEnter)
								{
									fieldGimmick = shiningPoint;
								}
								break;
							}
						}
						if (null != fieldGimmick)
						{
							break;
						}
					}
					EventCollider eventCollider = null;
					List<EventCollider> eventColliderList = EventManager.instance.eventColliderList;
					// Unlike the shining-point loop, this keeps the last active access collider
					// that matches.
					for (int j = 0; j < eventColliderList.Count; j++)
					{
						EventColliderAccess eventColliderAccess = eventColliderList[j] as EventColliderAccess;
						if (null != eventColliderAccess && eventColliderAccess.gameObject.activeSelf && eventColliderAccess.isEnter)
						{
							eventCollider = eventColliderAccess;
						}
					}
					// For the help window a pier wins over a shining point, and with neither it
					// shows the plain sailing help.
					UiButtonHelpWindow.Type type = UiButtonHelpWindow.Type.ShipMoving;
					if (null != fieldGimmickPier)
					{
						type = fieldGimmickPier.GetButtonHelpType();
					}
					else if (null != fieldGimmick)
					{
						type = fieldGimmick.GetButtonHelpType();
					}
					if (type != UiButtonHelpWindow.Type.Invalid)
					{
						UiManager.instance.uiButtonHelpWindow.Open(type);
					}
					else
					{
						UiManager.instance.uiButtonHelpWindow.Close();
					}
					// For the icon the order differs: event collider first, then shining point,
					// then pier.
					UiAccessIconWindow.Type accessIconType = UiAccessIconWindow.Type.Invalid;
					if (null != eventCollider)
					{
						accessIconType = eventCollider.GetAccessIconType();
					}
					else if (null != fieldGimmick)
					{
						accessIconType = fieldGimmick.GetAccessIconType();
					}
					else if (null != fieldGimmickPier)
					{
						accessIconType = fieldGimmickPier.GetAccessIconType();
					}
					if (accessIconType != UiAccessIconWindow.Type.Invalid)
					{
						UiManager.instance.uiAccessIconWindow.Open(accessIconType, FieldGimmickManager.instance.ship.transform, "PG_STATUS_01");
					}
					else
					{
						UiManager.instance.uiAccessIconWindow.Close();
					}
					string actionTextId = string.Empty;
					if (null != fieldGimmickPier)
					{
						actionTextId = fieldGimmickPier.GetActionButtonTextId();
					}
					else if (null != fieldGimmick)
					{
						actionTextId = fieldGimmick.GetActionButtonTextId();
					}
					if (!actionTextId.IsNullOrEmpty())
					{
						UiManager.instance.uiVirtualPad.SetActiveActionButton(isActive: true);
						UiManager.instance.uiVirtualPad.SetActionTextId(actionTextId);
					}
					else
					{
						UiManager.instance.uiVirtualPad.SetActiveActionButton(isActive: false);
					}
					// Action on a pier moves 8 to 9 and starts disembarking; action on a shining
					// point runs its event and leaves this state underneath.
					if (GameManager.instance.isInputAction)
					{
						if (null != fieldGimmickPier)
						{
							m_berthingPier = fieldGimmickPier;
							m_state++;
						}
						else if (null != fieldGimmick)
						{
							EventManager.instance.contactObject = fieldGimmick;
							GameStateManager.instance.Add(new MainSceneStateEvent(true));
							return false;
						}
					}
				}
			}
			else
			{
				switch (state)
				{
				case 0:
					// Step 0 branches: ship not usable leads to a message (100), ship too far
					// leads to a relocation prompt (200), otherwise boarding goes on.
					if (!GameManager.instance.IsEnableShip() || null == ship || !m_accessPier.isEnable)
					{
						m_state = 100;
					}
					else if (m_accessPier.shipObject.transform.DistanceXZ(ship.transform) > BERTHING_CHECK_LENGTH)
					{
						m_state = 200;
					}
					else
					{
						m_state++;
					}
					break;
				case 1:
					FieldPartyManager.instance.SetNavMeshAgentEnable(false);
					m_state++;
					break;
				case 2:
				{
					// Each member walks to its place around the pier's character anchor.
					for (int i = 0; i < FieldPartyManager.instance.characterCount; i++)
					{
						FieldCharacter fieldCharacter = FieldPartyManager.instance.characterList[i];
						float walkSpeed = fieldCharacter.walkSpeed;
						Vector3 placementPosition = PlacementManager.GetPlayerPlacementPosition(m_accessPier.characterObject.transform, fieldCharacter.characterIndex);
						fieldCharacter.MoveToPos(walkSpeed, placementPosition, null, null);
					}
					m_spinning = new bool[FieldPartyManager.instance.characterCount];
					m_state++;
					break;
				}
				case 3:
				{
					for (int i = 0; i < FieldPartyManager.instance.characterCount; i++)
					{
						// A member starts spinning only after its walk ends, and the step moves on
						// once every flag is set.
						if (!m_spinning[i])
						{
							FieldCharacter fieldCharacter = FieldPartyManager.instance.characterList[i];
							if (!fieldCharacter.transMoveCtrl.moving)
							{
								fieldCharacter.SpinToAngle(540f, m_accessPier.characterObject.transform.eulerAngles.y);
								m_spinning[i] = true;
							}
						}
					}
					if (Array.FindIndex(m_spinning, (bool spinning) => !spinning) < 0)
					{
						m_state++;
					}
					break;
				}
				case 4:
					// Waits until no character is still spinning.
					if (FieldPartyManager.instance.characterList.FindIndex((FieldCharacter character) => true == character.transMoveCtrl.spinning) < 0)
					{
						m_state++;
					}
					break;
				case 5:
					FieldPartyManager.instance.SetFadeAlpha(1f, 0f, CHARACTER_FADE_TIME);
					m_state++;
					break;
				case 6:
					// Once the fade-out ends the party is moved to (0, 100, 0) and the camera
					// glides to the ship, because positionReset is false.
					if (!FieldPartyManager.instance.IsFadeAlpha())
					{
						FieldGimmickManager.instance.isShipRide = true;
						FieldPartyManager.instance.SetPosition(0f, 100f, 0f);
						m_isKeepRadius = MainCameraManager.instance.isKeepRadius;
						MainCameraManager.instance.isKeepRadius = false;
						MainCameraManager.instance.SetTarget(ship.transform, positionReset: false);
						m_state++;
					}
					break;
				case 7:
					// After the glide ends the target is set again with the default reset, and the
					// saved keep-radius is put back.
					if (!MainCameraManager.instance.moving)
					{
						MainCameraManager.instance.SetTarget(ship.transform);
						MainCameraManager.instance.isKeepRadius = m_isKeepRadius;
						string defaultShipBgmId = GameManager.instance.GetDefaultShipBgmId();
						if (!defaultShipBgmId.IsNullOrEmpty())
						{
							SoundManager.instance.PlayBgm(defaultShipBgmId);
						}
						SetPierCheckShip(true);
						SetPierColliderEnable(false);
						SetPierColliderEnable(true);
						// Step 7 ends by moving m_state to 8, which is Skip.
						UiManager.instance.uiAnnounceWindow.Open(initAreaNameFlag: false);
						m_state++;
					}
					break;
				case 9:
					// Disembarking starts by turning off pier ship checks and colliders and
					// stopping the move sound and the UI icons.
					SetPierCheckShip(false);
					SetPierColliderEnable(false);
					SoundManager.instance.StopSeLoop(m_playMoveSe);
					m_playMoveSe = -1;
					UiManager.instance.uiButtonHelpWindow.Close();
					UiManager.instance.uiAccessIconWindow.Close();
					m_state++;
					break;
				case 10:
					m_state++;
					break;
				case 11:
				{
					for (int i = 0; i < FieldPartyManager.instance.characterCount; i++)
					{
						FieldCharacter fieldCharacter = FieldPartyManager.instance.characterList[i];
						int placementIndex = fieldCharacter.characterIndex;
						// Placement slots 0 and 3 are swapped while 1 and 2 stay the same; for
						// example member 0 stands at slot 3. Any other index is used unchanged.
						switch (placementIndex)
						{
						case 0:
							placementIndex = 3;
							break;
						case 1:
							placementIndex = 1;
							break;
						case 2:
							placementIndex = 2;
							break;
						case 3:
							placementIndex = 0;
							break;
						}
						Vector3 position = PlacementManager.GetPlayerPlacementPosition(m_berthingPier.characterObject.transform, placementIndex);
						fieldCharacter.SetPosition(position);
						// Members face opposite the pier anchor's yaw, so an anchor at 90° gives
						// -90°.
						fieldCharacter.transform.eulerAngles = new Vector3(m_berthingPier.characterObject.transform.eulerAngles.x, m_berthingPier.characterObject.transform.eulerAngles.y - 180f, m_berthingPier.characterObject.transform.eulerAngles.z);
					}
					MainCameraManager.instance.SetTarget(FieldPartyManager.instance.controlCharacter.transform, positionReset: false);
					FieldGimmickManager.instance.isShipRide = false;
					m_state++;
					break;
				}
				case 12:
					FieldPartyManager.instance.SetFadeAlpha(0f, 1f, CHARACTER_FADE_TIME);
					// Fades the party back in and ends the state in the same frame.
					return true;
				case 200:
					UiCommon.ShowYesNoSelectWindow(MasterDataManager.instance.GetStaticTextData("FLD0402"), 0, isEnableCancel: true);
					m_state++;
					break;
				case 201:
					if (!UiCommon.IsYesNoSelectWindowShowing())
					{
						// Choosing No ends the state at once, leaving the ship where it is.
						if (UiCommon.IsSelectNo())
						{
							return true;
						}
						m_state++;
					}
					break;
				case 202:
					UiManager.instance.uiFadeMaskBack.StartFade(0f, 1f, 1f);
					m_state++;
					break;
				case 203:
					if (!UiManager.instance.uiFadeMaskBack.fading)
					{
						// While the screen is black the ship moves to the pier's ship anchor; the
						// state then ends after fading back, without boarding.
						ship.SetPosition(m_accessPier.shipObject.transform.position);
						ship.transform.rotation = m_accessPier.shipObject.transform.rotation;
						m_state++;
					}
					break;
				case 204:
					UiManager.instance.uiFadeMaskBack.StartFade(1f, 0f, 1f);
					m_state++;
					break;
				case 205:
					if (!UiManager.instance.uiFadeMaskBack.fading)
					{
						return true;
					}
					break;
				default:
					switch (state)
					{
					case 100:
						UiManager.instance.uiSystemWindow.Open(MasterDataManager.instance.GetStaticTextData("FLD0401"));
						m_state++;
						break;
					case 101:
						if (!UiManager.instance.uiSystemWindow.showing)
						{
							return true;
						}
						break;
					}
					break;
				}
			}
			if (SceneChangeManager.isWorldMap)
			{
				GameManager.instance.ForwardGameTime();
			}
			return false;
		}

		private void InputMove()
		{
			// Does nothing when the frame's deltaTime is zero or negative.
			if (!(GameManager.instance.deltaTime <= 0f))
			{
				Vector2 stickInput = UiManager.instance.GetStickInputDeviceOrVirtual();
				// Stopping the stick fades the wake and stops the loop once, using m_isPlayMoveSe
				// as the guard.
				if (stickInput.magnitude <= 0f)
				{
					if (m_isPlayMoveSe)
					{
						EffectManager.instance.AlphaFade(m_renderEffectUnit, 1f, 0f, EFFECT_FADE_TIME);
						SoundManager.instance.StopSeLoop(m_playMoveSe);
						m_playMoveSe = -1;
						m_isPlayMoveSe = false;
					}
				}
				else
				{
					FieldGimmickShip ship = FieldGimmickManager.instance.ship;
					if (!m_isPlayMoveSe)
					{
						if (null == m_renderEffectUnit)
						{
							m_renderEffectUnit = EffectManager.instance.Play(EFFECT_GRAPHICS_ID, ship.transform, Common.VECTOR3_ZERO);
						}
						else
						{
							EffectManager.instance.StopAlphaFade(m_renderEffectUnit);
							m_renderEffectUnit.ReplayParticle();
							m_renderEffectUnit.alpha = 1f;
						}
						if (null != m_playMoveSeAtomSource)
						{
							// Any source left over from an earlier loop is stopped with no
							// fade-out before the new loop begins.
							if (m_playMoveSeAtomSource.status != CriAtomSource.Status.Stop)
							{
								m_playMoveSeAtomSource.player.SetFadeOutTime(0);
								m_playMoveSeAtomSource.player.Stop();
							}
							m_playMoveSeAtomSource = null;
						}
						m_playMoveSe = SoundManager.instance.PlaySeLoop(se_sys.SHIP_MOVE, delegate(CriAtomSource atomSource)
						{
							m_playMoveSeAtomSource = atomSource;
						});
						m_isPlayMoveSe = true;
					}
					stickInput.Normalize();
					// The stick is normalized, so the speed does not depend on how far it is
					// pushed; the direction is made relative to the camera and scaled by 15 and
					// deltaTime.
					Vector3 moveDirection = MainCameraManager.instance.BlendStickInput(stickInput);
					ship.transMoveCtrl.SpinToPos(540f, (ship.transform.position + moveDirection).x, (ship.transform.position + moveDirection).z);
					Vector3 add = moveDirection * 15f * GameManager.instance.deltaTime;
					ship.navMeshCtrl.SetAgentEnable(true);
					ship.navMeshCtrl.AddPosition(ref add);
					if (m_rangeLT != Common.VECTOR3_ZERO && m_rangeRB != Common.VECTOR3_ZERO)
					{
						Vector3 position = ship.transform.position;
						// The edges wrap by the span |LT|+|RB| on each axis. With LT.x = -500 and
						// RB.x = 500, a ship at x = -510 moves to x = 490.
						if (position.x < m_rangeLT.x)
						{
							position.x += Mathf.Abs(m_rangeLT.x) + Mathf.Abs(m_rangeRB.x);
						}
						if (position.z > m_rangeLT.z)
						{
							position.z -= Mathf.Abs(m_rangeLT.z) + Mathf.Abs(m_rangeRB.z);
						}
						if (position.x > m_rangeRB.x)
						{
							position.x -= Mathf.Abs(m_rangeLT.x) + Mathf.Abs(m_rangeRB.x);
						}
						if (position.z < m_rangeRB.z)
						{
							position.z += Mathf.Abs(m_rangeLT.z) + Mathf.Abs(m_rangeRB.z);
						}
						ship.SetPosition(position);
					}
					MainCameraManager.instance.SetTarget(ship.transform);
				}
			}
		}

		public override void OnActivate(int prevState)
		{
			// On return from an event state the pier colliders are switched on again.
			switch (prevState)
			{
			case STATE_EVENT:
			case STATE_EVENT_CHECK:
				SetPierColliderEnable(true);
				break;
			}
		}

		private void SetPierColliderEnable(bool enable)
		{
			List<FieldGimmick> gimmickList = FieldGimmickManager.instance.GetGimmickList<FieldGimmickPier>();
			for (int i = 0; i < gimmickList.Count; i++)
			{
				FieldGimmickPier fieldGimmickPier = gimmickList[i] as FieldGimmickPier;
				fieldGimmickPier.SetColliderEnable(enable);
			}
		}

		private void SetPierCheckShip(bool isCheckShip)
		{
			List<FieldGimmick> gimmickList = FieldGimmickManager.instance.GetGimmickList<FieldGimmickPier>();
			for (int i = 0; i < gimmickList.Count; i++)
			{
				FieldGimmickPier fieldGimmickPier = gimmickList[i] as FieldGimmickPier;
				fieldGimmickPier.isCheckShip = isCheckShip;
			}
		}

		public override void OnDeactivate(int nextState)
		{
			// Stops the wake and the loop sound when another state takes over, so they do not keep
			// playing under it.
			if (m_isPlayMoveSe)
			{
				EffectManager.instance.AlphaFade(m_renderEffectUnit, 1f, 0f, EFFECT_FADE_TIME);
				SoundManager.instance.StopSeLoop(m_playMoveSe);
				m_playMoveSe = -1;
				m_isPlayMoveSe = false;
			}
		}

		public override BaseState Uninitialize()
		{
			// Saves the ship and clears the saved scene state, so a later load does not resume in
			// this state.
			SaveDataManager.instance.SaveShip();
			SaveDataManager.instance.mainSceneState = STATE_INVALID;
			EffectManager.instance.UnloadAndClearPool(EFFECT_GRAPHICS_ID, -1);
			return null;
		}

		public override int GetState()
		{
			return STATE_SHIP;
		}
	}
}
