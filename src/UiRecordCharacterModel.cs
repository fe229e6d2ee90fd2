/*
 * Shows a 3D preview of the entry selected in the record character window, and reads the model,
 * its placement and its weapon from master data according to the window's type. Each frame Update
 * checks the window's selection and lets the right horizontal input spin the model. On every
 * selection change it restarts a one-second countdown, so only a selection that stays put gets
 * loaded. UpdateModel then collects the graphic id, offset, scale, angle and extras and starts
 * LoadModelCoroutine, which builds the model under m_transModel, applies those settings and clears
 * the loading flag. DestroyModel unloads and removes whatever is shown and restores the starting
 * rotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiRecordCharacterModel : UiBaseMonoBehaviour
	{
		/// <summary>
		/// Seconds a selection must stay unchanged before its model is requested, so scrolling
		/// quickly through the list does not start a load for every row passed.
		/// </summary>
		private const float LOAD_MODEL_WAIT_TIME = 1.0f;

		private const string WEAPON_NAME_PLAYER_0001 = "wp_0001_01";
		private const string WEAPON_NAME_PLAYER_0002 = "wp_0002_01";
		private const string WEAPON_NAME_PLAYER_0003 = "wp_0003_01";
		private const string WEAPON_NAME_PLAYER_0004 = "wp_0004_01";
		private const string WEAPON_NAME_PLAYER_0005 = "wp_0005_01";
		private const string WEAPON_NAME_PLAYER_0006 = "wp_0006_01";
		private const string WEAPON_NAME_PLAYER_0007 = "wp_0007_01";
		private const string WEAPON_NAME_PLAYER_0008 = "wp_0008_01";
		private const string WEAPON_NAME_PLAYER_0009 = "wp_0009_01";

		/// <summary>
		/// Pivot that receives the record Y offset, the record angle and the player's rotation;
		/// DestroyModel puts its Y rotation back to the value captured in Awake.
		/// </summary>
		[SerializeField]
		private RectTransform m_transModelRotPos = null;

		/// <summary>
		/// Parent of the instantiated model; its scale is set to zero to hide the model while
		/// loading or while nothing is selected.
		/// </summary>
		[SerializeField]
		private RectTransform m_transModel = null;

		[SerializeField]
		private GameObject m_goWeapon = null;

		[SerializeField]
		private UiRecordWindowCharacter m_uiRecordWindowCharacter = null;

		public bool showing { get { return gameObject.activeSelf; } }

		private string m_characterId;
		private string m_modelId;
		/// <summary>
		/// True from the moment a load coroutine starts until it finishes; Update clears it early
		/// to tell a running coroutine to throw its result away.
		/// </summary>
		private bool m_isLoadingModel;
		/// <summary>
		/// Despite the name, holds the seconds still remaining in the countdown, and a load may
		/// begin only at 0.
		/// </summary>
		private float m_loadModelStartTime;
		private bool m_isDisableRotate;

		private float m_initRotationY;

		protected void Awake()
		{
			// Captured once so that every DestroyModel can undo both the record angle and any
			// rotation the player applied.
			m_initRotationY = m_transModelRotPos.localEulerAngles.y;
		}

		protected void Update()
		{
			// With the window hidden or no id selected, the model is hidden; it is destroyed only
			// when no load is running, because a running coroutine cleans up after itself.
			if (!m_uiRecordWindowCharacter.showing || m_uiRecordWindowCharacter.selectingId.IsNullOrEmpty())
			{
				m_transModel.SetLocalScale(0.0f, 0.0f, 0.0f);

				if (!m_isLoadingModel)
				{
					DestroyModel();
				}

				// Clearing the id makes the next shown selection count as a change, which reloads
				// the model.
				m_characterId = string.Empty;
				return;
			}

			// Counts the wait down by the game's frame time, clamped at 0; after a change, loading
			// starts once roughly 1.0 second of deltaTime has added up.
			m_loadModelStartTime = Mathf.Max(m_loadModelStartTime - SingletonMonoBehaviour<GameManager>.instance.deltaTime, 0.0f);

			if (!m_isDisableRotate)
			{
				// The rotation applied each frame is the negated input value, not scaled by frame
				// time; enemies with m_recordRotateDisable set skip this step.
				if (SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal > 0.0f)
				{
					m_transModelRotPos.AddEulerAnglesY(-SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal);
				}
				else if (SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal < 0.0f)
				{
					m_transModelRotPos.AddEulerAnglesY(-SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal);
				}
			}

			// A new selection drops the current model and resets m_modelId, so UpdateModel always
			// requests a load for it even if the graphic id matches.
			if (m_characterId != m_uiRecordWindowCharacter.selectingId)
			{
				m_characterId = m_uiRecordWindowCharacter.selectingId;

				if (!m_isLoadingModel)
				{
					DestroyModel();
				}
				// Clearing the flag here makes any coroutine still running destroy its model when
				// it returns instead of showing it.
				m_isLoadingModel = false;

				m_loadModelStartTime = LOAD_MODEL_WAIT_TIME;
				m_modelId = string.Empty;
			}

			UpdateModel();
		}

		private void UpdateModel()
		{
			if (!m_isLoadingModel && m_loadModelStartTime <= 0.0f)
			{
				var graphicId = string.Empty;
				var position = new Vector3(0.0f, 0.0f, 0.0f);
				var scale = new Vector3(0.0f, 0.0f, 0.0f);
				var angle = 0.0f;

				var isAlbedo = false;
				Action<UiMenuCharacter> onFinishCreateModel = null;
				var weaponName = string.Empty;
				var weaponType = ExcelDefine.WeaponType.None;

				// Reset for every load; only the Enemy branch can turn rotation off again.
				m_isDisableRotate = false;

				switch (m_uiRecordWindowCharacter.type)
				{
					case UiRecordWindowCharacter.Type.CharacterMain:
						{
							var characterMainData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData(m_characterId);
							graphicId = characterMainData.m_graphicId;
							position.y = characterMainData.m_recordPositionY;
							scale = new Vector3(characterMainData.m_recordScale, characterMainData.m_recordScale, characterMainData.m_recordScale);
							angle = characterMainData.m_recordAngle;

							// Main characters take their weapon from this fixed id table; an id
							// not listed here, or CP_0002, loads with no weapon name, and entries
							// that set no type keep WeaponType.None.
							switch (m_characterId)
							{
								case "CP_0001":
									weaponName = WEAPON_NAME_PLAYER_0001;
									break;
								case "CP_0002":
									break;
								case "CP_0003":
									weaponName = WEAPON_NAME_PLAYER_0003;
									weaponType = ExcelDefine.WeaponType.Fist;
									break;
								case "CP_0004":
									weaponName = WEAPON_NAME_PLAYER_0004;
									weaponType = ExcelDefine.WeaponType.Spear;
									break;
								case "CP_0005":
									weaponName = WEAPON_NAME_PLAYER_0005;
									weaponType = ExcelDefine.WeaponType.Bow;
									break;
								case "CP_0006":
									weaponName = WEAPON_NAME_PLAYER_0006;
									break;
								case "CP_0007":
									weaponName = WEAPON_NAME_PLAYER_0007;
									weaponType = ExcelDefine.WeaponType.Handgun;
									break;
								case "CP_0009":
									weaponName = WEAPON_NAME_PLAYER_0009;
									weaponType = ExcelDefine.WeaponType.Crossbow;
									break;
								case "CP_0008":
									weaponName = WEAPON_NAME_PLAYER_0008;
									// For CP_0008 the head object is shown and the helmet object
									// hidden once the model has been created.
									onFinishCreateModel = (character) =>
									{
										var obj = character.gameObject.FindInChildren("headOBJ");
										if (obj != null)
										{
											obj.SetActive(true);
										}
										obj = character.gameObject.FindInChildren("helmetOBJ");
										if (obj != null)
										{
											obj.SetActive(false);
										}
									};
									break;
							}
							break;
						}
					case UiRecordWindowCharacter.Type.CharacterSub:
						{
							var characterSubData = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcData(m_characterId);
							graphicId = characterSubData.m_graphicId;
							position.y = characterSubData.m_recordPositionY;
							scale = new Vector3(characterSubData.m_recordScaleX, characterSubData.m_recordScaleY, characterSubData.m_recordScaleZ);
							angle = characterSubData.m_recordAngle;
							break;
						}
					case UiRecordWindowCharacter.Type.Machinery:
						{
							// Machinery is looked up indirectly: first the player record for the
							// selected id, then the machinery record named by its m_machineryId.
							var playerData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData(m_characterId);
							var machineryCharacterData = SingletonMonoBehaviour<MasterDataManager>.instance.GetMachineryData(playerData.m_machineryId);
							graphicId = machineryCharacterData.m_graphicId;
							position.y = machineryCharacterData.m_recordPositionY;
							scale = new Vector3(machineryCharacterData.m_recordScale, machineryCharacterData.m_recordScale, machineryCharacterData.m_recordScale);
							angle = machineryCharacterData.m_recordAngle;
							break;
						}
					case UiRecordWindowCharacter.Type.Enemy:
						{
							var enemyData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData(m_characterId);
							graphicId = enemyData.m_graphicId;
							position.y = enemyData.m_recordPositionY;
							scale = new Vector3(enemyData.m_recordScaleX, enemyData.m_recordScaleY, enemyData.m_recordScaleZ);
							angle = enemyData.m_recordAngle;

							// Only enemies carry an albedo flag, a rotation lock and a weapon of
							// their own, read straight from their master record.
							isAlbedo = enemyData.m_recordAlbedo;

							m_isDisableRotate = enemyData.m_recordRotateDisable;

							weaponName = enemyData.m_weaponGraphicId;
							weaponType = (ExcelDefine.WeaponType)enemyData.m_weaponType;
							break;
						}
					default:
						break;
				}

				// 0指定の場合は100とする

				if (scale.x <= 0.0f)
				{
					scale.x = 100.0f;
				}
				if (scale.y <= 0.0f)
				{
					scale.y = 100.0f;
				}
				if (scale.z <= 0.0f)
				{
					scale.z = 100.0f;
				}
				// Record scales are percentages, and zero or negative axes count as 100; for
				// example a record scale of 80 becomes 0.8 and 0 becomes 1.0.
				scale *= 0.01f;

				// A load starts only when the graphic id differs from the one last requested, so
				// later frames after the countdown do not request the same model again.
				if (m_modelId != graphicId)
				{
					// モデルが表示されるまでに時間がかかる際があるため、
					// 読み込みが完了するまで何もしない
					m_modelId = graphicId;
					m_isLoadingModel = true;

					// The coroutine runs on the shared CoroutineManager, so it keeps running even
					// if this object is deactivated during the load.
					SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(LoadModelCoroutine(graphicId, position, scale, angle, isAlbedo, onFinishCreateModel, weaponName, weaponType));
				}
			}
		}

		private IEnumerator LoadModelCoroutine(string fileName, Vector3 position, Vector3 scale, float angle, bool isAlbedo, Action<UiMenuCharacter> onFinishCreateModel, string weaponName = "", ExcelDefine.WeaponType weaponType = ExcelDefine.WeaponType.None)
		{
			// Hides and clears the previous model before the new one is created under the same
			// parent.
			m_transModel.SetLocalScale(0.0f, 0.0f, 0.0f);
			DestroyModel();

			string animationName = string.Empty;
			// Enemies use the "b_idleLoop" clip and the other listed types use "f_idleLoop"; any
			// other type passes an empty name.
			switch (m_uiRecordWindowCharacter.type)
			{
				case UiRecordWindowCharacter.Type.CharacterMain:
					animationName = "f_idleLoop";
					break;
				case UiRecordWindowCharacter.Type.CharacterSub:
					animationName = "f_idleLoop";
					break;
				case UiRecordWindowCharacter.Type.Enemy:
					animationName = "b_idleLoop";
					break;
				case UiRecordWindowCharacter.Type.Machinery:
					animationName = "f_idleLoop";
					break;
			}

			yield return UiCommon.CreateCharacterModel(fileName, m_transModel, animationName, onFinishCreateModel, m_goWeapon, weaponName, weaponType);

			// The flag was cleared while the model was being created, so the selection changed or
			// the flow was cut off, and the new model is removed rather than shown.
			if (!m_isLoadingModel)
			{
				DestroyModel();
				yield break;
			}
			// The X position is always 0, because UpdateModel sets only Y.
			m_transModelRotPos.SetAnchoredPosition(position.x, position.y);
			m_transModelRotPos.SetLocalEulerAnglesY(angle);
			m_transModel.SetLocalScale(scale.x, scale.y, scale.z);
			if (isAlbedo)
			{
				// Assumes the newly created model is the first child of m_transModel.
				var model = m_transModel.GetChild(0).GetComponent<UiMenuCharacter>();
				if (model != null)
				{
					// アルベド調整
					model.SetAlbedo2ndRate();
				}
			}

			m_isLoadingModel = false;
		}

		private void DestroyModel()
		{
			// Each child's weapon and character resources are released in the Menu category before
			// the object is destroyed; Unity's Destroy takes effect later, so childCount stays the
			// same during the loop.
			for (int i = 0; i < m_transModel.childCount; ++i)
			{
				var modelLoadSetting = m_transModel.GetChild(i).GetComponent<UiMenuCharacter>();

				if (modelLoadSetting.goWeapon != null)
				{
					SingletonMonoBehaviour<ResourcesManager>.instance.UnloadWeapon(modelLoadSetting.goWeapon.name, ResourcesLoadCategory.Menu);
				}
				SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCharacter(modelLoadSetting.prefabModel.name, ResourcesLoadCategory.Menu);
				Destroy(m_transModel.GetChild(i).gameObject);
			}
			// Weapon instances under m_goWeapon are destroyed separately from the model children.
			for (int i = 0; i < m_goWeapon.transform.childCount; ++i)
			{
				Destroy(m_goWeapon.transform.GetChild(i).gameObject);
			}

			// Undoes the record angle and the player's rotation, so the next model starts from the
			// pivot's original Y angle.
			m_transModelRotPos.SetLocalEulerAnglesY(m_initRotationY);
		}
	}
}
