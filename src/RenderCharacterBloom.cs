/*
 * Gathers every material used by any Renderer under a model, inactive children included, into a
 * list of RenderMaterial entries. Each call to OnSetModel appends to that list without clearing
 * it, so entries from earlier models stay in it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class RenderCharacterBloom
	{
		private struct RenderMaterial
		{
			public Material m_material;
		}

		public RenderCharacterBloom()
		{
		}

		/// <summary>
		/// A null model returns at once and leaves the list as it was. Entries are stored in
		/// renderer order, then in each renderer's material slot order.
		/// </summary>
		public void OnSetModel(GameObject model)
		{
			if (model == null)
			{
				return;
			}

			List<Renderer> list = new List<Renderer>();
			if (list != null)
			{
				model.GetComponentsInChildren<Renderer>(true, list);
				for (int i = 0; i < list.Count; i++)
				{
					for (int j = 0; j < list[i].materials.Length; j++)
					{
						Material material = list[i].materials[j];
						RenderCharacterBloom.RenderMaterial item = default(RenderCharacterBloom.RenderMaterial);
						item.m_material = material;

						this.m_materials.Add(item);
					}
				}
			}
		}

		private bool m_isEnableNoDraw;

		private List<RenderCharacterBloom.RenderMaterial> m_materials = new List<RenderCharacterBloom.RenderMaterial>();
	}
}
