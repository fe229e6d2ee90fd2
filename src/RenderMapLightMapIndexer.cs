/*
 * Stores lightmap index and scale-offset values and writes them into this object's Renderer,
 * removing itself as soon as a write succeeds. It tries in Awake, Start and Update, and keeps
 * retrying until a Renderer is present. In vertex-lightmap mode it writes index 0 with a zero
 * offset instead, and enables a vertex-color lightmap keyword on materials that pass a
 * Map-category check. It runs in edit mode too. ReadLightMapData and CopyFrom fill the fields from
 * a renderer or from another indexer.
 */
using UnityEngine;

namespace Garveto
{
	//============================================================
	/** LightMap設定情報 */

	[ExecuteInEditMode]
	public class RenderMapLightMapIndexer : MonoBehaviour
	{
		public int lightmapIndex = 0;
		public Vector4 lightmapScaleOffset = new Vector4(0, 0, 0, 0);
		public int realtimeLightmapIndex;
		public Vector4 realtimeLightmapScaleOffset = new Vector4(0, 0, 0, 0);

		public bool m_isEnableVertexLightMap = false;


		/// <summary>
		/// LightMap情報をRendererに書き込む.
		/// </summary>
		private bool			WriteLightMapData()
		{
			Renderer	renderer = GetComponent<Renderer>();
			// Returning false keeps the component alive, so the write is tried again on the next
			// Awake, Start or Update.
			if( renderer == null ) { return false; }

			if( m_isEnableVertexLightMap )
			{
				// Vertex mode ignores the stored index and offset and points the renderer at index
				// 0 with a zero scale-offset.
				renderer.lightmapIndex = 0;
				renderer.lightmapScaleOffset = new Vector4(0,0,0,0);

				// キーワードを追加
				foreach( Material material in renderer.materials )
				{
					// Only materials for which IsEnabled reports the given Map flag get the
					// keyword; other materials are left as they are.
					if( RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Map, 12288ul) )
					{
						material.EnableKeyword("GARVETO_SHADER_ENABLE_VERTEX_LIGHTMAP_VERTEX_COLOR");
					}
				}
			}
			else
			{
				renderer.lightmapIndex = lightmapIndex;
				renderer.lightmapScaleOffset = lightmapScaleOffset;
			}

			// The realtime scale-offset is written in both modes.
			renderer.realtimeLightmapScaleOffset = realtimeLightmapScaleOffset;

			return true;
		}

		
		private void	Awake()
		{
			// Once the data is applied, the component removes itself so the later callbacks do not
			// write again.
			if( WriteLightMapData() ) { Destroy(this); return; }
		}

		private void Start()
		{
			if( WriteLightMapData() ) { Destroy(this); return; }
		}

		private void	Update()
		{
			if( WriteLightMapData() ) { Destroy(this); return; }
		}

		/// <summary>
		/// Rendererから情報を読み込む.
		/// </summary>
		public bool ReadLightMapData()
		{
			Renderer	renderer = GetComponent<Renderer>();
			if( renderer == null ) { return false; }

			// The vertex-lightmap flag is not read from the renderer; only CopyFrom transfers it.
			lightmapIndex = renderer.lightmapIndex;
			lightmapScaleOffset = renderer.lightmapScaleOffset;
			realtimeLightmapIndex = renderer.realtimeLightmapIndex;
			realtimeLightmapScaleOffset = renderer.realtimeLightmapScaleOffset;

			return true;
		}
		
		/// <summary>
		/// 値のコピー.
		/// </summary>
		public void				CopyFrom(RenderMapLightMapIndexer other)
		{
			// Requires a non-null source.
			lightmapIndex = other.lightmapIndex;
			lightmapScaleOffset = other.lightmapScaleOffset;
			realtimeLightmapIndex = other.realtimeLightmapIndex;
			realtimeLightmapScaleOffset = other.realtimeLightmapScaleOffset;
			m_isEnableVertexLightMap = other.m_isEnableVertexLightMap;
		}
	}
}
