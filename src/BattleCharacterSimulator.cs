using UnityEngine;
using System;
using System.Collections.Generic;



namespace Garveto
{
/// <summary>
/// Simulate Battle Character.
/// </summary>
public class BattleCharacterSimulator : BaseMonoBehaviour
{
	private BattleCharacter m_battleChara = null;
	private List<BattleCharacter> m_obstacleCharaList = null;

	private Transform m_shadowModelTransform = null;
	private Transform m_shadowModelStatusTransformBottom = null;
	private AnimationController m_shadowModelAnimCtrl = null;
	private Renderer[] m_shadowModelRenderers = null;

	static private readonly Color SHADOW_MODEL_COLOR = new Color32(0, 0, 128, 160);

	private bool m_isInvisible = false;	// For Photo Battle



	#region Accessor

	public bool showing
	{
		get{ return (m_shadowModelTransform != null); }
	}

	public bool freeRunning
	{
		get;
		private set;
	}

	public BattleCharacter simulateBattleChara
	{
		get{ return (m_battleChara); }
	}

	public Transform shadowModelTransform
	{
		get{ return (m_shadowModelTransform); }
	}

	public Transform shadowModelStatusTransformBottom
	{
		get{ return (m_shadowModelStatusTransformBottom); }
	}

	#endregion	// Accessor



	#region Battle

	/// <summary>
	/// Updates this instance.
	/// </summary>
	private void Update()
	{
		// Do not update invisible character and paused instance.
		if (m_isInvisible || m_shadowModelTransform == null || m_battleChara == null || PauseManager.instance.isAnyPause)
		{
			return;
		}

		UpdateShadowModelPosition();
	}

	#endregion	// Battle



	#region Public

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
	}

	/// <summary>
	/// Uninitialize this instance.
	/// </summary>
	public void Uninitialize()
	{
		Hide();
	}

	/// <summary>
	/// Show the specified battleChara and isInvisible.
	/// </summary>
	/// <param name="battleChara">Battle chara.</param>
	/// <param name="obstacleCharaList">Obstacle chara list.</param>
	/// <param name="defaultPosition">Default position.</param>
	/// <param name="defaultAngle">Default angle.</param>
	/// <param name="isInvisible">If set to <c>true</c> is invisible (for Photo Battle).</param>
	public void Show(BattleCharacter battleChara, List<BattleCharacter> obstacleCharaList, Vector3 defaultPosition, Vector3 defaultAngle, bool isInvisible)
	{
		m_isInvisible = isInvisible;

		m_battleChara = battleChara;
		m_obstacleCharaList = obstacleCharaList;

		// Create shadow model.
		CreateShadowModel(defaultPosition, defaultAngle);
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		m_battleChara = null;

		// Clear character list. (Do not destroy character objects.)
		if (m_obstacleCharaList.IsNullOrEmpty() == false)
		{
			m_obstacleCharaList.Clear();
		}

		m_obstacleCharaList = null;

		// Destroy shadow model.
		DestroyShadowModel();

		// Cleared here so a hidden simulator never reports itself as moving.
		freeRunning = false;
	}

	#endregion	// Public



	#region Animation

	/// <summary>
	/// Creates the shadow model.
	/// </summary>
	/// <param name="defaultPosition">Default position.</param>
	/// <param name="defaultAngle">Default angle.</param>
	private void CreateShadowModel(Vector3 defaultPosition, Vector3 defaultAngle)
	{
		// Destroy first.
		DestroyShadowModel();

		// Create.
		GameObject instance = null;
		// With isInvisible set, a bare GameObject is used, so there is no AnimationController and
		// the play calls do nothing.
		if (m_isInvisible == true)
		{
			// Create empty instance. (Not have AnimationController.)
			instance = new GameObject(this.GetType().Name);
			m_shadowModelTransform = instance.transform;
			m_shadowModelTransform.parent = BattleManager.instance.transform;
		}
		else
		{
			instance = Common.CreateGameObject(m_battleChara.prefabModel, BattleManager.instance.transform, false, false, false, false);
			instance.name = this.GetType().Name;
			m_shadowModelTransform = instance.transform;
		}

		m_shadowModelAnimCtrl = instance.GetComponent<AnimationController>();
		// Falls back to the root when the model has no "PG_STATUS_02" child, so the accessor never
		// returns null while showing.
		m_shadowModelStatusTransformBottom = m_shadowModelTransform.FindInChildren("PG_STATUS_02");
		if (m_shadowModelStatusTransformBottom == null)
		{
			m_shadowModelStatusTransformBottom = m_shadowModelTransform;
		}

		// Add components.
		Rigidbody rigidBody = instance.AddComponent<Rigidbody>();
		// A kinematic body lets the model take part in physics contacts while only this code moves
		// it.
		rigidBody.isKinematic = true;
		instance.AddComponent<UiPauseController>();

		// Set position and angle.
		SetShadowModelPosition(defaultPosition);
		SetShadowModelAngle(defaultAngle);

		// Blend shader material.
		m_shadowModelRenderers = m_shadowModelTransform.GetComponentsInChildren<Renderer>();
		if (m_shadowModelRenderers.IsNullOrEmpty() == false)
		{
			for (int rendererIndex = 0; rendererIndex < m_shadowModelRenderers.Length; rendererIndex++)
			{
				int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._StatusColor);
				// Reading materials gives per-renderer instances, so tinting here does not change
				// the shared materials of the real character.
				Material[] materials = m_shadowModelRenderers[rendererIndex].materials;
				for (int materialIndex = 0; materialIndex < materials.Length; materialIndex++)
				{
					// Only materials with _StatusColor are tinted; others keep their look.
					if (materials[materialIndex].HasProperty(id) == true)
					{
						materials[materialIndex].SetColor(id, SHADOW_MODEL_COLOR);
					}
				}
			}
		}

		// Animation
		PlayBattleIdleLoopAnimation();
	}

	/// <summary>
	/// Destroys the shadow model.
	/// </summary>
	private void DestroyShadowModel()
	{
		// Destroy materials.
		if (m_shadowModelRenderers.IsNullOrEmpty() == false)
		{
			for (int rendererIndex = 0; rendererIndex < m_shadowModelRenderers.Length; rendererIndex++)
			{
				// These are the instanced materials from creation and must be destroyed by hand,
				// or they stay loaded after the model is gone.
				Material[] materials = m_shadowModelRenderers[rendererIndex].materials;
				if (materials.IsNullOrEmpty() == false)
				{
					for (int materialIndex = 0; materialIndex < materials.Length; materialIndex++)
					{
						if (materials[materialIndex] != null)
						{
							UnityEngine.Object.Destroy(materials[materialIndex]);
							materials[materialIndex] = null;
						}
					}
				}
				m_shadowModelRenderers[rendererIndex] = null;
			}
		}

		m_shadowModelRenderers = null;
		m_shadowModelAnimCtrl = null;

		// Destroy.
		if (m_shadowModelTransform != null)
		{
			GameObject.Destroy(m_shadowModelTransform.gameObject);
		}
		m_shadowModelTransform = null;
	}

	/// <summary>
	/// Plays the battle idle loop animation.
	/// </summary>
	private void PlayBattleIdleLoopAnimation()
	{
		if (m_shadowModelAnimCtrl == null)
		{
			return;
		}

		m_shadowModelAnimCtrl.PlaySimple("b_idleLoop", true, 1.0f);
	}

	/// <summary>
	/// Plays the battle run loop animation.
	/// </summary>
	private void PlayBattleRunLoopAnimation()
	{
		if (m_shadowModelAnimCtrl == null)
		{
			return;
		}

		m_shadowModelAnimCtrl.PlaySimple("b_runLoop", true, BattleManager.instance.globalBattleData.m_freeRunMotionSpeed);
	}

	#endregion	// Animation



	#region Private

	/// <summary>
	/// Sets the shadow model position.
	/// </summary>
	/// <param name="position">Position.</param>
	private void SetShadowModelPosition(Vector3 position)
	{
		// The height always follows the real character, so only X and Z come from the caller or
		// the stick.
		position.y = m_battleChara.transform.position.y;

		// Only XZ within battle range.
		BattleCommon.ClampBattleRange(ref position);

		m_shadowModelTransform.position = position;
	}

	/// <summary>
	/// Sets the shadow model angle.
	/// </summary>
	/// <param name="angle">Angle.</param>
	private void SetShadowModelAngle(Vector3 angle)
	{
		m_shadowModelTransform.SetEulerAnglesY(angle.y);
	}

	/// <summary>
	/// Updates the shadow model position.
	/// </summary>
	private void UpdateShadowModelPosition()
	{
		// Get input from device or virtual.
		Vector2 stickInput = UiManager.instance.GetStickInputDeviceOrVirtual(true, true);

		// If neither on device nor virtual, get input from invisible virtual.
		Vector2 invisibleVirtualStickInput = UiManager.instance.GetStickInputDeviceOrVirtual(false, false);

		Vector3 position = m_shadowModelTransform.position;

		// Move simulator by stick input.
		Vector3 direction;
		// A stick below 0.1 counts as released, so small drift plays idle and leaves freeRunning
		// false.
		if (stickInput.magnitude >= 0.1f)
		{
			// Normalising means a half-pushed stick moves as fast as a full one; only direction is
			// taken from the input.
			stickInput.Normalize();
			direction = MainCameraManager.instance.BlendStickInput(stickInput);
			m_shadowModelTransform.LookAt(position + direction);
			float moveSpeed = BattleManager.instance.globalBattleData.m_freeRunMoveSpeed;
			// Speed is scaled by the game's delta time, so distance per second stays the same at
			// any frame rate.
			direction *= moveSpeed * GameManager.instance.deltaTime;
			position += direction;

			// Update animation.
			PlayBattleRunLoopAnimation();

			freeRunning = true;
		}
		else if (invisibleVirtualStickInput.magnitude >= 0.1f && UiManager.instance.uiBattleWindow.disableTargetSelect == true)
		{
			invisibleVirtualStickInput.Normalize();
			direction = MainCameraManager.instance.BlendStickInput(invisibleVirtualStickInput);
			m_shadowModelTransform.LookAt(position + direction);
			float moveSpeed = BattleManager.instance.globalBattleData.m_freeRunMoveSpeed;
			direction *= moveSpeed * GameManager.instance.deltaTime;
			position += direction;

			// Update animation.
			PlayBattleRunLoopAnimation();

			freeRunning = true;
		}
		else
		{
			// Update animation.
			PlayBattleIdleLoopAnimation();

			freeRunning = false;
		}

		// Adjust overlap position with other character.
		if (BattleCommon.CheckOverlapOtherChara(m_battleChara, m_obstacleCharaList, position, out direction) == true)
		{
			// Position is pushed once out of an overlap and then checked again.
			position += direction;

			// Pushed out of the overlap, treat as moving.
			freeRunning = true;

			// If still collide, rollback position.
			if (BattleCommon.CheckOverlapOtherChara(m_battleChara, m_obstacleCharaList, position, out direction) == true)
			{
				// If the push still overlaps, the model stays where it was this frame, so it never
				// ends up inside another fighter.
				position = m_shadowModelTransform.position;

				freeRunning = false;
			}
		}

		// Arena clamping runs after the overlap push, so the final spot always lies inside the
		// battle range.
		SetShadowModelPosition(position);
	}

	#endregion	// Private
}
}
