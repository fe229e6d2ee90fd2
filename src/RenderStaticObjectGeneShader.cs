/*
 * Applies the resource cache's default gene colours to all child renderers at Start and lets
 * callers turn them off and on again. m_isEnableGeneShader stores what RenderUtility returned, so
 * Enable does nothing once it has succeeded and Disable runs only while it is set.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// 遺伝カラーシェーダ用制御コンポーネント
	/// </summary>
	public class RenderStaticObjectGeneShader : PauseMonoBehaviour
	{
		Renderer[] m_renderers;

		bool m_isEnableGeneShader;

		/// <summary>
		/// 起動
		/// </summary>
		public void EnableGeneShader()
		{
			if (!this.m_isEnableGeneShader)
			{
				// デフォルトの遺伝カラーを適用
				RenderGeneColorObject geneColorBase = null;
				RenderResourceCache resourceCache = RenderManager.ResourceCache;
				if (resourceCache != null)
				{
					geneColorBase = resourceCache.m_geneColorBase;
				}

				if (geneColorBase != null)
				{
					this.m_isEnableGeneShader = RenderUtility.EnableGeneShader(
								this.m_renderers,
								geneColorBase.m_color1st,
								geneColorBase.m_color2nd,
								1.0f,
								this.gameObject
							);
				}
			}
		}

		/// <summary>
		/// 無効化
		/// </summary>
		public void DisableGeneShader()
		{
			if (this.m_isEnableGeneShader)
			{
				this.m_isEnableGeneShader = RenderUtility.DisableGeneShader(this.m_renderers, this.gameObject);
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// Collected once in Awake, so renderers added later are not affected.
			this.m_renderers = this.GetComponentsInChildren<Renderer>();
		}

		void Start()
		{
			this.EnableGeneShader();
		}

	}
}
