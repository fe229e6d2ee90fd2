/*
 * Temporarily replaces a material's _MainTex and restores it later by material. ReplaceTexture
 * records the texture currently on the material, sets the replacement and appends the record;
 * RevertTexture writes the recorded texture back for every record of that material. Records stay
 * in the list after reverting.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{

	// レンダリングテクスチャー更新クラス
	public class RenderTextureHolder
	{
		// テクスチャ情報データ
		public struct HolderData
		{
			public Material m_material;				// マテリアル
			public UnityEngine.Texture m_originalTexture;	// 変更する前のテクスチャ
			public UnityEngine.Texture m_changeTexture;		// レンダリング時は、変更したいテクスチャ
		    // コンストラクタ関数
            public HolderData(Material m, UnityEngine.Texture t)
            {
                m_material = m;
                m_originalTexture = null;
                m_changeTexture = t;
            }

			// テクスチャ更新
			public void ChangeTexture()
			{
				if(m_material == null)
				{
					return;
				}

				// レンダリング用のテクスチャに変更する
				int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MainTex);
				// The original texture is captured at swap time, not at construction.
				m_originalTexture = m_material.GetTexture(id);
				m_material.SetTexture(id, m_changeTexture);
			}

			// テクスチャ復元
			public void RevertTexture()
			{
				if(m_material == null)
				{
					return;
				}

				// テクスチャを戻す
				int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MainTex);
				m_material.SetTexture(id, m_originalTexture);
				m_changeTexture = null;
			}
		}

		public List<HolderData> m_holdDataList = new List<HolderData>();

		// テクスチャ差し替え
		public bool ReplaceTexture(Material material, UnityEngine.Texture texture)
		{
			if(m_holdDataList == null)
			{
				return false;
			}

			// 変更用データの作成
			HolderData data = new HolderData(material, texture);

			// テクスチャの変更作業
			data.ChangeTexture();

			// リストに追加
			m_holdDataList.SafeAdd(data);

			return true;
		}

		// テクスチャを元に戻す
		public void RevertTexture(Material material)
		{
			if(material == null)
			{
				return;
			}
			// Records are reverted in list order, so with two records for one material the later
			// record's saved texture is the one that remains.
			for(int i = 0; i < m_holdDataList.Count; i++)
			{
				HolderData data = m_holdDataList[i];
				if(data.m_material == material)
				{
					m_holdDataList[i].RevertTexture();
				}
			}
		}
	};

}
