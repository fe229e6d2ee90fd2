/*
 * Keeps the default light probe set and switches Unity's global LightmapSettings.lightProbes
 * between that default, an externally supplied set and a UI set. The default is captured in
 * RegisterLightInfo: it is the external set if one was assigned beforehand, otherwise the scene's
 * current probes. EnableUILightProbes applies the UI set, and DisableUILightProbes restores the
 * default only if the UI set is still applied. The rim light and specular objects are only stored
 * here and handed out through properties.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// 光の管理.
	/// </summary>
	public class RenderLightManager
	{
		//────────────────────────────────────────────────
		// [SerializeField Field] - SerializeField内部変数

		// Hack 無効だが残しておく
		[System.NonSerialized]
		private UnityEngine.LightProbes			m_defaultLightProbes;		// デフォルトのライトプローブ
		// Hack 無効だが残しておく
		[System.NonSerialized]
		private UnityEngine.LightProbes			m_externalLightProbes;		// 外から指定可能なライトプローブ
		// Hack Serializeしないとinspector上で初期化の値が反映されない
		[System.NonSerialized]
		public UnityEngine.LightProbes[]		m_subLightProbes;			// サブのライトプローブ

		// Hack 無効だが残しておく
		[System.NonSerialized]
		private UnityEngine.LightProbes			m_uiLightProbes;				// UIの描画に使用するライトプローブ

		// Hack SerializeにするとCreateScene(PVの渋谷のみ)で参照が戻る。なぜ。
		[System.NonSerialized]
		private RenderCharacterRimLight							m_rimLight;				// 共用リムライト
		// Hack SerializeにするとCreateScene(PVの渋谷のみ)で参照が戻る。なぜ。
		[System.NonSerialized]
		private RenderSpecularLight							m_specularLight;		// 共用スペキュラ

		//────────────────────────────────────────────────
		// [Property] - プロパティ

		// 外部指定の光情報
		public UnityEngine.LightProbes			externalLightProbes	{	get { return m_externalLightProbes; }	set { m_externalLightProbes = value; } }
		
		// UI用の光情報
		public UnityEngine.LightProbes			uiLightProbes		{	get { return m_uiLightProbes; }			set { m_uiLightProbes = value; } }

		// キャラの共用リムライト
		public RenderCharacterRimLight					characterRimLight	{	get { return m_rimLight; }			set { m_rimLight = value; } }
		// 共用スペキュラパラメータ
		public RenderSpecularLight					specularLight		{	get { return m_specularLight; }			set { m_specularLight = value; } }

		/// <summary>
		/// 初期化.
		/// </summary>
		public void		Initialize()
		{
		}

		/// <summary>
		/// デフォルトの値を設定.
		/// </summary>
		public void		SetDefault()
		{
		}

		/// <summary>
		/// メインの処理.
		/// </summary>
		public void		Update()
		{
		}

		/// <summary>
		/// 光情報の登録.
		/// </summary>
		public void		RegisterLightInfo()
		{
			// An external set, typically assigned by RenderLightParameter.Awake, becomes the
			// default and is applied at once; without one, the scene's current probes are recorded
			// and nothing is changed.
			if( m_externalLightProbes != null )
			{
				m_defaultLightProbes = m_externalLightProbes;
				ResetLightProbes();
			}
			else
			{
				m_defaultLightProbes = UnityEngine.LightmapSettings.lightProbes;
			}
		}

		/// <summary>
		/// 光情報の登録解除.
		/// </summary>
		public void		UnRegisterLightInfo()
		{
			// Clearing the external set makes the next RegisterLightInfo fall back to scene
			// probes; the default is read back from whatever LightmapSettings holds right now.
			m_externalLightProbes = null;
			m_defaultLightProbes = UnityEngine.LightmapSettings.lightProbes;
		}

		/// <summary>
		/// ライトプローブを初期状態に戻す.
		/// </summary>
		public void		ResetLightProbes()
		{
			// Writes the stored default into the global setting that all probe-lit renderers read.
			UnityEngine.LightmapSettings.lightProbes = m_defaultLightProbes;
		}

		/// <summary>
		/// Uiライトプローブを有効にする.
		/// </summary>
		public void		EnableUILightProbes()
		{
			// The UI set is fetched from the resource cache once and then kept; if no cache or no
			// set is available, the global probes are left untouched.
			if( m_uiLightProbes == null )
			{
				RenderResourceCache	resourceCache = RenderManager.ResourceCache;
				if( resourceCache != null )
				{
					m_uiLightProbes = resourceCache.GetUILightProbes();
				}
			}

			if( m_uiLightProbes != null )
			{
				UnityEngine.LightmapSettings.lightProbes = m_uiLightProbes;
			}
		}

		/// <summary>
		/// Uiライトプローブを無効にする.
		/// </summary>
		public void		DisableUILightProbes()
		{
			if( m_uiLightProbes != null )
			{
				// The default is restored only while the UI set is still applied, so a probe set
				// applied elsewhere after EnableUILightProbes is not overwritten.
				if( UnityEngine.LightmapSettings.lightProbes == m_uiLightProbes )
				{
					UnityEngine.LightmapSettings.lightProbes = m_defaultLightProbes;
				}
			}
		}
	}
}
