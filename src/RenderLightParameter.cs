/*
 * Hands its serialized probe set to the light manager on Awake, where RegisterLightInfo later
 * picks it up as the default.
 */
using UnityEngine;

namespace Garveto
{
	//============================================================
	/** 描画に使用される光源のパラメータ */

	public class RenderLightParameter : BaseMonoBehaviour
	{
		public					LightProbes					m_lightProbes;					// ライトプローブ

		/// <summary>
		/// アクティブになった時の処理.
		/// </summary>
		protected void	Awake()
		{
			// ライトプローブ登録
			if( m_lightProbes != null )
			{
				RenderLightManager	renderLightManager = RenderManager.LightManager;
				if( renderLightManager != null )
				{
					// Only stores the reference; probes change when RegisterLightInfo runs.
					renderLightManager.externalLightProbes = m_lightProbes;
				}
			}
		}
	}
}
