/*
 * Shows the record graphic for the floor selected in the record location window, and hides it when
 * that window is hidden or nothing is selected. Update restarts a one-second countdown on each
 * selection change. When the countdown runs out, UpdateTexture picks the usable master entry and
 * starts LoadTextureCoroutine. The coroutine's callback shows the image, or unloads it if
 * m_isLoadingTexture was cleared in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiRecordFloorTexture : UiBaseMonoBehaviour
	{
		private const float LOAD_GRAPHIC_WAIT_TIME = 1.0f;

		[SerializeField]
		private GameObject m_goFloor = null;

		[SerializeField]
		private RawImage m_imgFloor = null;

		[SerializeField]
		private UiRecordWindowLocation m_uiRecordWindowLocation = null;

		public bool showing { get { return gameObject.activeSelf; } }

		private string m_floorId;
		private string m_textureId;
		/// <summary>
		/// Set while a sprite request is running; Update clears it on hide or selection change so
		/// the callback discards the late texture.
		/// </summary>
		private bool m_isLoadingTexture;
		private float m_loadTextureStartTime;

		protected void Awake()
		{
		}

		protected void Update()
		{
			if (!m_uiRecordWindowLocation.showing || m_uiRecordWindowLocation.selectingId.IsNullOrEmpty())
			{
				m_isLoadingTexture = false;
				m_floorId = string.Empty;
				UnloadFloorTexture();
				m_goFloor.SetActive(false);
				return;
			}

			m_loadTextureStartTime = Mathf.Max(m_loadTextureStartTime - SingletonMonoBehaviour<GameManager>.instance.deltaTime, 0.0f);

			if (m_floorId != m_uiRecordWindowLocation.selectingId)
			{
				m_floorId = m_uiRecordWindowLocation.selectingId;
				m_isLoadingTexture = false;
				UnloadFloorTexture();
				m_loadTextureStartTime = LOAD_GRAPHIC_WAIT_TIME;
				m_textureId = string.Empty;
			}

			UpdateTexture();
		}

		private void UpdateTexture()
		{
			if (!m_isLoadingTexture && m_loadTextureStartTime <= 0.0f)
			{
				var datas = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorDataList(m_floorId);
				var floorNo = 0;

				// Masterから指定IDの情報を取得
				// ※idが変わらず表示先が複数登録されている場合があるので、*全て見て*一番番号が大きいものを使用する
				for (int i = 0; i < datas.Count; ++i)
				{
					if (!datas[i].m_disableRecord)
					{
						floorNo = i;
					}
				}
				// Uses the last entry whose m_disableRecord is false; for entries [enabled,
				// disabled, enabled, disabled] it picks index 2, and if all are disabled index 0
				// stays selected and the floor is hidden below.
				var floorData = datas[floorNo];

				// 表示指定されている場合は外す
				if (floorData.m_disableRecord)
				{
					// Leaves m_isLoadingTexture false, so this check runs again every frame while
					// the entry stays disabled.
					m_goFloor.SetActive(false);
					return;
				}
				m_goFloor.SetActive(true);

				var graphicId = floorData.m_recordGraphicId;

				if (m_textureId != graphicId)
				{
					UnloadFloorTexture();
					m_textureId = graphicId;
					m_isLoadingTexture = true;

					SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(LoadTextureCoroutine(graphicId));
				}
			}
		}

		private IEnumerator LoadTextureCoroutine(string graphicId)
		{
			yield return UiCommon.GetFloorSprite(graphicId, m_imgFloor, ResourcesLoadCategory.Menu, () =>
			{
				// The selection changed or the window closed during the load, so the texture just
				// assigned is released rather than shown.
				if (!m_isLoadingTexture)
				{
					UnloadFloorTexture();
					return;
				}
				m_imgFloor.gameObject.SetActive(true);
				m_isLoadingTexture = false;
			});
		}

		private void UnloadFloorTexture()
		{
			if (m_imgFloor.texture != null)
			{
				// The texture is released by its asset name in the Menu category, matching how
				// UiCommon loaded it.
				SingletonMonoBehaviour<ResourcesManager>.instance.UnloadFloorTexture(m_imgFloor.texture.name, ResourcesLoadCategory.Menu);
			}
			m_imgFloor.texture = null;
			m_imgFloor.gameObject.SetActive(false);
		}
	}
}
