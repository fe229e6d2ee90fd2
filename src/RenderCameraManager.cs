/*
 * Holds one reference to each specialised render camera, so other code can find them through
 * RenderManager.CameraManager. For example, RenderCameraBlendBufferMask reads blendBuffer from it
 * every frame. Every property is a plain get and set with no checks, and each reference stays null
 * until something assigns it.
 */
using UnityEngine;


namespace Garveto
{
	/// <summary>
    /// カメラ管理役
    /// </summary>
	public class RenderCameraManager
	{
		RenderCameraShadow m_shadow = null;
		RenderCameraBloom m_bloom = null;
		RenderCameraTransparent m_transparent = null;
		RenderCameraBlendBuffer m_blendBuffer = null;
		RenderCameraBlendBufferMask m_blendBufferMask = null;
		RenderCameraDistortion2D m_distortion2D = null;
		RenderCameraDistantView m_distantView = null;
		RenderCameraReflection m_reflection = null;
		RenderCameraEnvironment m_environment = null;
		RenderCameraUIBlur m_uiBlur = null;
		RenderCameraDistortion3D m_distortion3D = null;
		RenderCameraRipple m_ripple = null;

		/// <summary>
		/// 影用レンダリングカメラ
		/// </summary>
		public RenderCameraShadow shadow
		{
			get
			{
				return m_shadow;
			}
			set
			{
				m_shadow = value;
			}
		}

		/// <summary>
		/// Bloom用レンダリングカメラ
		/// </summary>
		public RenderCameraBloom bloom
		{
			get
			{
				return m_bloom;
			}
			set
			{
				m_bloom = value;
			}
		}

		/// <summary>
		/// 透過用レンダリングカメラ
		/// </summary>
		public RenderCameraTransparent transparent
		{
			get
			{
				return m_transparent;
			}
			set
			{
				m_transparent = value;
			}
		}

		/// <summary>
		/// AOA用レンダリングカメラ
		/// </summary>
		public RenderCameraBlendBuffer blendBuffer
		{
			get
			{
				return m_blendBuffer;
			}
			// Read each frame by RenderCameraBlendBufferMask to switch isEnableMask; while this is
			// null, that switching is skipped.
			set
			{
				m_blendBuffer = value;
			}
		}

		/// <summary>
		/// AOAマスク用レンダリングカメラ
		/// </summary>
		public RenderCameraBlendBufferMask blendBufferMask
		{
			get
			{
				return m_blendBufferMask;
			}
			set
			{
				m_blendBufferMask = value;
			}
		}

		/// <summary>
		/// 2D歪み用レンダリングカメラ
		/// </summary>
		public RenderCameraDistortion2D distortion2D
		{
			get
			{
				return m_distortion2D;
			}
			set
			{
				m_distortion2D = value;
			}
		}

		/// <summary>
		/// 遠景用レンダリングカメラ
		/// </summary>
		public RenderCameraDistantView distantView
		{
			get
			{
				return m_distantView;
			}
			set
			{
				m_distantView = value;
			}
		}
		
		/// <summary>
		/// 反射用レンダリングカメラ
		/// </summary>
		public RenderCameraReflection reflection
		{
			get
			{
				return m_reflection;
			}
			set
			{
				m_reflection = value;
			}
		}
		
		/// <summary>
		/// 環境用レンダリングカメラ
		/// </summary>
		public RenderCameraEnvironment environment
		{
			get
			{
				return m_environment;
			}
			set
			{
				m_environment = value;
			}
		}
		
		/// <summary>
		/// UIBlur用レンダリングカメラ
		/// </summary>
		public RenderCameraUIBlur uiBlur
		{
			get
			{
				return m_uiBlur;
			}
			set
			{
				m_uiBlur = value;
			}
		}
		
		/// <summary>
		/// 歪み用レンダリングカメラ
		/// </summary>
		public RenderCameraDistortion3D distortion3D
		{
			get
			{
				return m_distortion3D;
			}
			set
			{
				m_distortion3D = value;
			}
		}

		/// <summary>
		/// 波紋用レンダリングカメラ
		/// </summary>
		public RenderCameraRipple ripple
		{
			get
			{
				return m_ripple;
			}
			set
			{
				m_ripple = value;
			}
		}

		/// <summary>
		/// Sets the shadow, bloom, transparent, blend buffer, mask, 2D distortion, distant view,
		/// reflection and UI blur references back to null, so stale components from earlier are no
		/// longer returned.
		/// </summary>
		public void Initialize()
		{
			m_shadow = null;
			m_bloom = null;
			m_transparent = null;
			m_blendBuffer = null;
			m_blendBufferMask = null;
			m_distortion2D = null;
			m_distantView = null;
			m_reflection = null;
			m_uiBlur = null;
		}

		public void SetDefault()
		{
		}

		public void Update()
		{
		}
	}
}
