/*
 * Shows the picture of the item selected in the record item window, but only for consumption items
 * flagged as food. On each selection change Update builds an Item, shows or hides the food panel
 * by its category, and restarts a one-second countdown. After the countdown UpdateTexture starts
 * LoadTextureCoroutine. Its callback shows the image or, if the load was cancelled in the
 * meantime, unloads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiRecordFoodTexture : UiBaseMonoBehaviour
	{
		private const float LOAD_GRAPHIC_WAIT_TIME = 1.0f;

		[SerializeField]
		private GameObject m_goFood = null;

		[SerializeField]
		private RawImage m_imgFood = null;

		[SerializeField]
		private UiRecordWindowItem m_uiRecordWindowItem = null;

		public bool showing { get { return gameObject.activeSelf; } }

		/// <summary>
		/// Built fresh on every selection change and set to null when hidden; UpdateTexture unloads
		/// whenever it is null.
		/// </summary>
		private Item m_item;
		private string m_itemId;
		private string m_textureId;
		private bool m_isLoadingTexture;
		private float m_loadTextureStartTime;

		protected void Awake()
		{
		}

		protected void Update()
		{
			if (!m_uiRecordWindowItem.showing || m_uiRecordWindowItem.selectingId.IsNullOrEmpty())
			{
				m_isLoadingTexture = false;
				m_item = null;
				m_itemId = string.Empty;
				UnloadFoodTexture();
				m_goFood.SetActive(false);
				return;
			}

			m_loadTextureStartTime = Mathf.Max(m_loadTextureStartTime - SingletonMonoBehaviour<GameManager>.instance.deltaTime, 0.0f);

			if (m_itemId != m_uiRecordWindowItem.selectingId)
			{
				m_itemId = m_uiRecordWindowItem.selectingId;
				m_isLoadingTexture = false;
				UnloadFoodTexture();
				m_loadTextureStartTime = LOAD_GRAPHIC_WAIT_TIME;
				m_textureId = string.Empty;

				// The item is built here once per selection so that Update and UpdateTexture can
				// both read its category and parameters.
				m_item = new Item();
				m_item.Initialize(m_itemId);

				switch (m_item.category)
				{
					case ItemCategory.Consumption:
						{
							var p = m_item.GetParameter<ItemConsumptionParameter>();

							if (!p.isFoodItem)
							{
								m_goFood.SetActive(false);
								// This early return skips UpdateTexture for one frame; on the next
								// frame the id matches and UpdateTexture unloads because the item
								// is not food.
								return;
							}
							m_goFood.SetActive(true);
						}
						break;
					default:
						m_goFood.SetActive(false);
						break;
				}
			}

			UpdateTexture();
		}

		private void UpdateTexture()
		{
			if (m_item == null)
			{
				UnloadFoodTexture();
				return;
			}

			if (!m_isLoadingTexture && m_loadTextureStartTime <= 0.0f)
			{
				switch (m_item.category)
				{
					case ItemCategory.Consumption:
						{
							var p = m_item.GetParameter<ItemConsumptionParameter>();

							if (!p.isFoodItem)
							{
								UnloadFoodTexture();
								return;
							}

							var graphicId = p.masterData.m_graphicId;
							// The master graphic id only detects a change, while the coroutine
							// requests the sprite by m_itemId.
							if (m_textureId != graphicId)
							{
								UnloadFoodTexture();
								m_textureId = graphicId;
								m_isLoadingTexture = true;

								SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(LoadTextureCoroutine());
							}
						}
						break;
					default:
						UnloadFoodTexture();
						break;
				}
			}
		}

		private IEnumerator LoadTextureCoroutine()
		{
			yield return UiCommon.GetFoodSprite(m_itemId, m_imgFood, ResourcesLoadCategory.Menu, () =>
			{
				// A hide or a new selection during the load cleared the flag, so the texture that
				// arrived is released.
				if (!m_isLoadingTexture)
				{
					UnloadFoodTexture();
					return;
				}
				m_imgFood.gameObject.SetActive(true);
				m_isLoadingTexture = false;
			});
		}

		private void UnloadFoodTexture()
		{
			if (m_imgFood.texture != null)
			{
				SingletonMonoBehaviour<ResourcesManager>.instance.UnloadFoodTexture(m_imgFood.texture.name, ResourcesLoadCategory.Menu);
			}
			m_imgFood.texture = null;
			m_imgFood.gameObject.SetActive(false);
		}
	}
}
