/*
 * Drives the world map's global bend shader values and the shadow brightness of static scenery
 * from the airship's height. CreateRendererList collects every material under each
 * RenderStaticObjectGroup with the high pixel real-time shadow receive setting and marks the
 * manager ready. LateUpdate then, while ready and enabled, scales the bend vectors by the
 * airship's height rate, pivots them on the airship position, and updates the shadow rate on the
 * collected materials only when the height rate changed. DeleteRendererList clears the list and
 * stops updates; Terminate writes zero bend and bias.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Garveto
{
	/// <summary>
	/// ワールドマップ、レンダリング関係管理
	/// </summary>
	[Serializable]
	public class RenderWorldMapManager
	{
		/// <summary>
		/// Full bend at height rate 1; LateUpdate multiplies it by the rate, so rate 0.5 sends
		/// (-0.5, 0, -0.75, 0).
		/// </summary>
		[SerializeField] Vector4 m_bend = new Vector4(-1.0f, 0.0f, -1.5f, 0.0f);
		[SerializeField] Vector4 m_bendBias = Vector4.zero;
		[SerializeField] Vector4 m_bendPivot = Vector4.zero;
		[NonSerialized]
		float m_interporate = 0.0f;
		/// <summary>
		/// Reset to -1 in CreateRendererList, so the next LateUpdate treats any rate other than -1
		/// as changed and writes the shadow rate.
		/// </summary>
		[NonSerialized]
		float m_interporateOld = -1.0f;
		[NonSerialized]
		bool m_initialized = false;
		[NonSerialized] //!< 高影表示用マテリアルリスト
		List <Material>		m_shadowHighMaterials = new List<Material>();
		/// <summary>
		/// Set false to stop LateUpdate from writing bend and shadow values while keeping the
		/// collected list.
		/// </summary>
		[NonSerialized]
		bool m_isEnableUpdate = true;

		/// <summary>
		/// ベンドデータ
		/// </summary>
		public Vector4 bend { get { return m_bend; } }

		/// <summary>
		/// ベンドバイアスデータ
		/// </summary>
		public Vector4 bendBias { get { return m_bendBias; } }

		/// <summary>
		/// 独自更新可否
		/// </summary>
		public bool isEnableUpdate { set { m_isEnableUpdate = value; } }


		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			// なし
		}

		/// <summary>
		/// 終了化
		/// </summary>
		public void Terminate()
		{
			Vector4 bend = Vector4.zero;
			Vector4 bendBias = Vector4.zero;
			Vector4 bendPivot = Vector4.zero;

			UpdateBendShader(ref bend, ref bendBias, ref bendPivot);
		}


		/// <summary>
		/// レンダラーリスト作成
		/// </summary>
		public void CreateRendererList()
		{
			// 静止オブジェクトの情報を取得します. 
			var staticList = GameObject.FindObjectsOfType<RenderStaticObjectGroup>();
			if (staticList != null)
			{
				for (int i = 0; i < staticList.Length; ++i)
				{
					// 子供も含めてRendererを持っているGameObjectを探します. 
					var objList = staticList[i].GetComponentsInChildren<Renderer>(true);
					foreach (var r in objList)
					{
						// マテリアルを列挙します. 
						var materialList = r.materials;
						if (materialList != null)
						{
							for (int j = 0; j < materialList.Length; ++j)
							{
								// 影表示が有効になっているものを登録します. 
								if (RenderShaderDefine.IsEnabled(materialList[j], RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common_RealTimeShadowRecieve.pixel_H))
								{
									// A material is added once per renderer slot where it appears,
									// and the list is not cleared here, so a second call without
									// DeleteRendererList adds entries again.
									m_shadowHighMaterials.Add(materialList[j]);
								}
							}
						}
					}
				}
			}

			// 初期化完了
			m_interporateOld = -1.0f;
			// LateUpdate does nothing until this flag is set.
			m_initialized = true;
		}

		/// <summary>
		/// レンダラーリスト削除
		/// </summary>
		public void DeleteRendererList()
		{
			// Cleared before the list so LateUpdate stops using it.
			m_initialized = false;

			// クリア
			if (m_shadowHighMaterials != null)
			{
				m_shadowHighMaterials.Clear();
			}
		}


		/// <summary>
		/// シェーダーパラメータをデフォルトに戻す. 
		/// </summary>
		public void SetDefault()
		{
			// 現在はなし
		}


		/// <summary>
		/// 更新
		/// </summary>
		public void LateUpdate()
		{
			if( m_initialized == false || m_isEnableUpdate == false ) {
				return;
			}

			var airShip = FieldGimmickManager.instance.airShip;
			// 月に行っている間は、フィールド用の計算は行わない
			if (airShip != null && !airShip.movingToMoon)
			{
				// While the airship exists and is not heading to the moon, its position and height
				// rate drive the bend; otherwise the last values are kept and still sent every
				// frame.
				m_bendPivot = airShip.transform.position;

				// ベンド処理を更新します. 
				m_interporate = airShip.GetHeightRate();
			}


			// 高さ情報によって背景物の影マテリアルの明るさを設定を行います.
			bool interporateDirty = m_interporateOld != m_interporate;
			m_interporateOld = m_interporate;

			// Scaling by the rate means rate 0 sends zero bend and zero bias.
			Vector4 bend = m_bend * m_interporate;
			Vector4 bendBias = m_bendBias * m_interporate;
			
			// ベンド用の変数を更新します.
			UpdateBendShader(ref bend, ref bendBias ,ref m_bendPivot);

			// Only rate changes reach the materials; rate 0.25 with base 0.1 gives Clamp01(1 -
			// 0.25 + 0.1) = 0.85, and rate 1 with base 0 gives 0.
			if( interporateDirty ) 
			{
				// 影の濃さを更新
				float baseRate = 0.0f;

				var renderWorldMapParam = RenderManager.RenderWorldMapParameter;
				// Without a world map parameter object the base stays 0.
				if(renderWorldMapParam != null)
				{
					baseRate = renderWorldMapParam.m_shadowColorRateHigh;
				}

				// BaseRateによってRateB値を変更する. (0で元の明るさ、1.0で少し明るくなる)
				float shadowColorRateB = Mathf.Clamp01(1.0f - m_interporate + baseRate);

				// マテリアルに設定する
				var propertyId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateB);
				var mat_index = 0;
				// The same value goes to every collected material through the cached property id.
				while (mat_index < m_shadowHighMaterials.Count)
				{
					RenderUtility.SetMaterialFloat(m_shadowHighMaterials[mat_index], RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateB, shadowColorRateB, propertyId);
					++mat_index;
				}
			}
		}


		/// <summary>
		/// ベンド用の値を更新を行います
		/// </summary>
		private void UpdateBendShader(ref Vector4 bend, ref Vector4 bendBias, ref Vector4 bendPivot)
		{
			var bendValueId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gBendValue);
			// These are global shader vectors, so every shader reading them is affected, not only
			// the collected materials.
			Shader.SetGlobalVector(bendValueId, bend);

			var bendBiasId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gBendBias);
			Shader.SetGlobalVector(bendBiasId, bendBias);

			var bendPivotPointId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gBendPivotPoint);
			Shader.SetGlobalVector(bendPivotPointId, m_bendPivot);
		}
		
	}
}
