/*
 * Runs a child camera that adds a second pass onto the map camera's texture once the parent
 * RenderCameraMapTexture has captured the heights. It shares the parent's target texture and draws
 * no layers itself. While the parent's flagSub and isReady both hold, it blits the target onto
 * itself through the init material before opaque rendering.
 */
using UnityEngine;
namespace Garveto
{
	public class RenderCameraMapTextureSub : MonoBehaviour
	{
		[System.NonSerialized]
		RenderCameraMapTexture m_renderMapTexture;
		[System.NonSerialized]
		Camera m_camera;
		[System.NonSerialized]
		Camera m_targetCamera;
		[System.NonSerialized]
		bool m_prevFlagSub;
		[System.NonSerialized]
		UnityEngine.Rendering.CommandBuffer m_commandBuffer;
		[System.NonSerialized]
		Shader m_replaceShader;
		[System.NonSerialized]
		Material m_replaceMaterial;
		void Awake()
		{
			// Searches this object and its parents; if no map component is found, the whole object
			// is removed.
			m_renderMapTexture = gameObject.GetComponentInParent<RenderCameraMapTexture>();
			if (m_renderMapTexture == null)
			{
				GameObject.Destroy(gameObject);
				return;
			}
			m_replaceShader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.SYSTEM_MAP_TEXTURE_INIT);
			if (m_replaceShader != null)
			{
				m_replaceMaterial = new Material(m_replaceShader);
			}
		}
		// Start is called before the first frame update
		void Start()
		{
			m_camera = GetComponent<Camera>();
			if (m_camera == null)
			{
				GameObject.Destroy(gameObject);
				return;
			}
			m_targetCamera = null;
			// The parent object's Camera is the target whose texture and render settings this pass
			// copies.
			if (m_camera != null && transform.parent != null && transform.parent.gameObject.GetComponent<Camera>() != null)
			{
				m_targetCamera = transform.parent.gameObject.GetComponent<Camera>();
			}
			if (m_targetCamera == null)
			{
				GameObject.Destroy(gameObject);
				return;
			}
			m_camera.enabled = false;
			m_camera.targetTexture = m_targetCamera.targetTexture;
			// Depth -25 runs after the map camera at -26. A culling mask of 0 means no scene
			// geometry is drawn.
			m_camera.depth = -25;
			m_camera.cullingMask = 0;
			if (m_replaceShader != null)
			{
				m_camera.SetReplacementShader(m_replaceShader, "GarvetoMapTexture");
			}
		}
		void LateUpdate()
		{
			// On the rising edge of flagSub, copies the parent's camera settings and texture
			// again, since ChangeSceneSub may have replaced the texture.
			if (!m_prevFlagSub && m_renderMapTexture.flagSub)
			{
				RenderCameraUtility.CopyCameraRenderParameter(m_targetCamera, m_camera);
				m_camera.clearFlags = CameraClearFlags.Nothing;
				m_camera.targetTexture = m_targetCamera.targetTexture;
			}
			m_camera.enabled = m_renderMapTexture.flagSub;
			m_prevFlagSub = m_renderMapTexture.flagSub;
			// The command buffer is added only when the camera has none, so there is one blit per
			// render. Whenever the pass is off, all buffers are removed, and a new one is built
			// the next time it turns on.
			if (m_camera.enabled && m_renderMapTexture.isReady)
			{
				if (m_camera.commandBufferCount <= 0)
				{
					m_commandBuffer = new UnityEngine.Rendering.CommandBuffer();
					m_commandBuffer.Blit(UnityEngine.Rendering.BuiltinRenderTextureType.CameraTarget, UnityEngine.Rendering.BuiltinRenderTextureType.CameraTarget, m_replaceMaterial);
					m_camera.AddCommandBuffer(UnityEngine.Rendering.CameraEvent.BeforeForwardOpaque, m_commandBuffer);
				}
			}
			else
			{
				m_commandBuffer = null;
				m_camera.RemoveAllCommandBuffers();
			}
		}
	}
}
