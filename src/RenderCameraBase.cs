/*
 * Base component that wraps a Unity Camera. The Setup methods fetch the Camera on the same object,
 * or destroy this component if there is none. They then configure perspective or orthographic
 * projection and cache the resulting culling mask and clear flags. Each LateUpdate decides from
 * RenderManager's global flag and this camera's target whether to draw. SetRenderFlag then either
 * restores the cached mask and flags or toggles enabled, depending on m_disableMode.
 * TestPlanesAABB uses planes from UpdateTestPlanes, which must run first. In debug builds
 * OnPostRender can copy the rendered image into a texture that CaptureFile saves as PNG.
 */
using UnityEngine;
using System;

namespace Garveto
{
	public class RenderCameraBase : BaseMonoBehaviour
	{
		/// <summary>
		/// AllCulling keeps the camera enabled but has it draw and clear nothing, while
		/// EnabledFlagOff switches Camera.enabled. The default is EnabledFlagOff.
		/// </summary>
		protected enum DisableMode
		{
			AllCulling,		// カリング全部
			EnabledFlagOff,	// enableをfalse
		}
		
		[NonSerialized]
		protected Camera m_camera = null;
		
		/// <summary>
		/// Cached values that SetRenderFlag(true) restores in AllCulling mode. The Setup methods
		/// and the cullingMask setter fill them.
		/// </summary>
		[NonSerialized]
		protected CameraClearFlags m_cameraClearFlags;
		[NonSerialized]
		protected int m_cameraCullingMask;
		[NonSerialized]
		protected Matrix4x4 m_billboardMatrix;
		[NonSerialized]
		protected Plane[] m_frustumPlanes = null;

		[NonSerialized]
		public bool m_linkUpdate3dRenderFlag = false;
		
		[SerializeField]
		protected RenderTexture m_renderTarget = null;
		[SerializeField]
		protected Texture2D m_captureTexture = null;
		[NonSerialized]
		protected bool m_captureFlag = false;

		[NonSerialized]
		protected DisableMode m_disableMode = DisableMode.EnabledFlagOff;

		public Camera camera
		{
			get{ return m_camera; }
		}
		
		public int cameraCullingMask
		{
			get{ return m_cameraCullingMask; }
			// The cache is updated even with no camera, but the next Setup call overwrites it with
			// the camera's actual mask.
			set
			{
				m_cameraCullingMask = value;
				if( m_camera != null )
				{
					m_camera.cullingMask = m_cameraCullingMask;
				}
			}
		}
		
		public Transform cameraTransform
		{
			get
			{
				if( m_camera == null )
				{
					return null;
				}
				return m_camera.transform;
			}
		}
		
		/// <summary>
		/// Has no null check, so m_camera must already be set by a Setup method.
		/// </summary>
		protected void SetRenderFlag( bool flag )
		{
			// disable時のカメラの動きに対応
			if( flag == true )
			{
				if( m_disableMode == DisableMode.AllCulling )
				{
					m_camera.cullingMask = m_cameraCullingMask;
					m_camera.clearFlags = m_cameraClearFlags;
				}
				else
				{
					m_camera.enabled = true;
				}
			}
			else
			{
				if( m_disableMode == DisableMode.AllCulling )
				{
					// A mask of 0 with no clearing leaves the target untouched while the camera
					// stays enabled.
					m_camera.cullingMask = 0;
					m_camera.clearFlags = CameraClearFlags.Nothing;
				}
				else
				{
					m_camera.enabled = false;
				}
			}
		}
		
		/// <summary>
		/// Each target setter records m_renderTarget only when a camera exists; LateUpdate compares
		/// that field with RenderManager.MainBuffer.
		/// </summary>
		protected void SetTargetBuffer( RenderTexture renderTarget )
		{
			if( m_camera != null )
			{
				m_camera.targetTexture = renderTarget;
				m_renderTarget = renderTarget;
			}
		}
		
		protected void SetTargetBuffers( RenderTexture renderTarget )
		{
			if( m_camera != null )
			{
				// Binds the texture's color and depth buffers directly instead of assigning
				// targetTexture.
				m_camera.SetTargetBuffers( renderTarget.colorBuffer, renderTarget.depthBuffer );
				m_renderTarget = renderTarget;
			}
		}
		
		protected void SetTargetBuffers( RenderTexture renderTarget, RenderBuffer colorBuffer, RenderBuffer depthBuffer )
		{
			if( m_camera != null )
			{
				m_camera.SetTargetBuffers( colorBuffer, depthBuffer );
				m_renderTarget = renderTarget;
			}
		}

		protected void UpdateTestPlanes()
		{
			// Cleared first, so a missing or disabled camera leaves no stale planes and
			// TestPlanesAABB returns false.
			m_frustumPlanes = null;
			if( m_camera == null )
			{
				return;
			}
			if( m_camera.enabled == false )
			{
				return;
			}

			m_frustumPlanes = GeometryUtility.CalculateFrustumPlanes( m_camera );
		}

		/// <summary>
		/// False with no camera, a disabled camera or no computed planes. Otherwise true when the
		/// bounds lie inside or cross the frustum.
		/// </summary>
		public bool TestPlanesAABB( Bounds bounds )
		{
			if( m_camera == null )
			{
				return false;
			}
			if( m_camera.enabled == false )
			{
				return false;
			}
			if( m_frustumPlanes == null )
			{
				return false;
			}
			return GeometryUtility.TestPlanesAABB( m_frustumPlanes, bounds );
		}

		/// <summary>
		/// Negative optional arguments keep the camera's current value; for example, fieldOfView -1
		/// leaves the FOV unchanged.
		/// </summary>
		protected void SetupCameraPerspective( float depth, CameraClearFlags clearFlag, Color clearColor, int cullingMask=-1, float fieldOfView=-1, float nearClip=-1, float farClip=-1, float aspect=-1 )
		{
			if( m_camera == null )
			{
				m_camera = GetComponent<Camera>();
				if( m_camera == null )
				{
					// Destroys only this component; m_camera stays null, so later calls that need
					// it fail.
					GameObject.Destroy( this );
					return;
				}
			}
			m_camera.depth = depth;
			m_camera.clearFlags = clearFlag;
			m_camera.backgroundColor = clearColor;
			// Occlusion culling is turned off only here; the orthographic setup leaves it as it
			// is.
			m_camera.useOcclusionCulling = false;

			if( cullingMask >= 0 ){ m_camera.cullingMask = cullingMask; }
			
			m_camera.orthographic = false;
			if( fieldOfView >= 0 ){ m_camera.fieldOfView = fieldOfView; }
			if( nearClip >= 0 ){ m_camera.nearClipPlane = nearClip; }
			if( farClip >= 0 ){ m_camera.farClipPlane = farClip; }
			if( aspect >= 0 ){ m_camera.aspect = aspect; }
			
			// Read back after setup, so when cullingMask was -1 the cache holds the camera's
			// existing mask.
			m_cameraCullingMask = m_camera.cullingMask;
			m_cameraClearFlags = m_camera.clearFlags;
		}
		
		protected void SetupCameraOrthographic( float depth, CameraClearFlags clearFlag, Color clearColor, int cullingMask=-1, float orthographicsSize=-1, float nearClip=-1, float farClip=-1,float aspect=-1  )
		{
			if( m_camera == null )
			{
				m_camera = GetComponent<Camera>();
				if( m_camera == null )
				{
					GameObject.Destroy( this );
					return;
				}
			}
			m_camera.depth = depth;
			m_camera.clearFlags = clearFlag;
			m_camera.backgroundColor = clearColor;

			if( cullingMask >= 0 ){ m_camera.cullingMask = cullingMask; }
			
			m_camera.orthographic = true;
			if( orthographicsSize >= 0 ){ m_camera.orthographicSize = orthographicsSize; }
			if( nearClip >= 0 ){ m_camera.nearClipPlane = nearClip; }
			if( farClip >= 0 ){ m_camera.farClipPlane = farClip; }
			if( aspect >= 0 ){ m_camera.aspect = aspect; }
			
			m_cameraCullingMask = m_camera.cullingMask;
			m_cameraClearFlags = m_camera.clearFlags;
		}
		
		protected virtual void LateUpdate()
		{
			// The global flag set forces drawing. Otherwise cameras linked to it or rendering into
			// the main buffer stop drawing, and all others draw.
			if( RenderManager.Update3dRenderFlag == true )
			{
				SetRenderFlag( true );
			}
			else if( m_linkUpdate3dRenderFlag == true || m_renderTarget == RenderManager.MainBuffer )
			{
				SetRenderFlag( false );
			}
			else
			{
				SetRenderFlag( true );
			}
		}

		protected virtual void OnPostRender()
		{
			// Captures only in debug builds with the flag set and a created target. Otherwise it
			// drops the texture reference, so GetCaptureTexture returns null.
			if( Debug.isDebugBuild == true && m_captureFlag == true && m_renderTarget != null && m_renderTarget.IsCreated() == true )
			{
				if( m_captureTexture == null )
				{
					// Sized from RenderTexture.active at first capture, then reused by later
					// frames.
					m_captureTexture = new Texture2D( RenderTexture.active.width, RenderTexture.active.height, TextureFormat.RGB24, false );
				}
				if( m_captureTexture != null )
				{
					// ReadPixels copies from the currently active render texture, and Apply
					// uploads the pixels to the texture.
					m_captureTexture.ReadPixels( new Rect( 0,0,RenderTexture.active.width,RenderTexture.active.height ), 0,0 );
					m_captureTexture.Apply();
				}
			}
			else
			{
				m_captureTexture = null;
			}
		}

		public void SetCaptureFlag( bool flag )
		{
			m_captureFlag = flag;
		}

		public Texture2D GetCaptureTexture()
		{
			return m_captureTexture;
		}

		public void CaptureFile( string filename )
		{
			if( m_captureTexture != null )
			{
				byte[] bytes = m_captureTexture.EncodeToPNG();
				// Writes one directory above Application.dataPath, and does nothing until a
				// capture exists.
				System.IO.File.WriteAllBytes( UnityEngine.Application.dataPath + "/../" + filename, bytes );
			}
		}
	}
}
