// Stand-in for the Unity engine's Camera: keeps its settings and computes its projection maths
// (matrices, screen and viewport points); it renders nothing.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> s_cameras = new List<Camera>();
		readonly List<CommandBuffer> m_commandBuffers = new List<CommandBuffer>();
		float? m_aspect;
		Matrix4x4? m_worldToCameraMatrix;
		Shader m_replacementShader;

		public Camera()
		{
			s_cameras.Add(this);
		}

		// The first live, enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				s_cameras.RemoveAll(c => c == null);
				return s_cameras.Find(c => c.isActiveAndEnabled && c.tag == "MainCamera");
			}
		}

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public bool hdr { get; set; }
		public bool useOcclusionCulling { get; set; } = true;
		public int commandBufferCount { get { return m_commandBuffers.Count; } }

		public int pixelWidth
		{
			get { return (int)((targetTexture != null ? targetTexture.width : Screen.width) * rect.width); }
		}

		public int pixelHeight
		{
			get { return (int)((targetTexture != null ? targetTexture.height : Screen.height) * rect.height); }
		}

		// Follows the pixel size until set.
		public float aspect
		{
			get { return m_aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
			set { m_aspect = value; }
		}

		// View space looks down -z, as the engine's is; follows the transform until set.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return m_worldToCameraMatrix ?? Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
			set { m_worldToCameraMatrix = value; }
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				var m = new Matrix4x4();
				float depthRange = farClipPlane - nearClipPlane;
				if (orthographic)
				{
					m.m00 = 1f / (orthographicSize * aspect);
					m.m11 = 1f / orthographicSize;
					m.m22 = -2f / depthRange;
					m.m23 = -(farClipPlane + nearClipPlane) / depthRange;
					m.m33 = 1f;
					return m;
				}
				float focal = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				m.m00 = focal / aspect;
				m.m11 = focal;
				m.m22 = -(farClipPlane + nearClipPlane) / depthRange;
				m.m23 = -2f * farClipPlane * nearClipPlane / depthRange;
				m.m32 = -1f;
				return m;
			}
		}

		public void ResetWorldToCameraMatrix()
		{
			m_worldToCameraMatrix = null;
		}

		// x and y run from 0 to 1 across the camera's rect; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
			return new Vector3((clip.x / clip.w + 1f) * 0.5f, (clip.y / clip.w + 1f) * 0.5f, -view.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(ScreenLeft + viewport.x * pixelWidth, ScreenBottom + viewport.y * pixelHeight, viewport.z);
		}

		// The screen point's z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = ((position.x - ScreenLeft) / pixelWidth) * 2f - 1f;
			float y = ((position.y - ScreenBottom) / pixelHeight) * 2f - 1f;
			float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			var view = new Vector3(x * halfHeight * aspect, y * halfHeight, -position.z);
			return cameraToWorldMatrix.MultiplyPoint3x4(view);
		}

		float ScreenLeft
		{
			get { return rect.x * (targetTexture != null ? targetTexture.width : Screen.width); }
		}

		float ScreenBottom
		{
			get { return rect.y * (targetTexture != null ? targetTexture.height : Screen.height); }
		}

		// Takes the other camera's settings, place and layer.
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			depth = other.depth;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			rect = other.rect;
			targetTexture = other.targetTexture;
			renderingPath = other.renderingPath;
			hdr = other.hdr;
			useOcclusionCulling = other.useOcclusionCulling;
			m_aspect = other.m_aspect;
			m_worldToCameraMatrix = other.m_worldToCameraMatrix;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		/// <summary>
		/// The event is ignored and all buffers go into one list, whereas Unity keeps each buffer
		/// under the event it was added for and executes it at that point of rendering.
		/// </summary>
		public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
		{
			m_commandBuffers.Add(buffer);
		}

		public void RemoveAllCommandBuffers()
		{
			m_commandBuffers.Clear();
		}

		/// <summary>
		/// The replacement tag is ignored and the shader is only stored, whereas Unity uses the tag
		/// to choose which subshader replaces each object's shader.
		/// </summary>
		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			m_replacementShader = shader;
		}

		public void ResetReplacementShader()
		{
			m_replacementShader = null;
		}

		/// <summary>
		/// The buffers are dropped, so targetTexture and the pixel sizes are unchanged, whereas
		/// Unity makes the camera render into them.
		/// </summary>
		public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer)
		{
		}

		/// <summary>
		/// This always reports success and writes nothing into the cubemap, whereas Unity renders
		/// the chosen faces and can return false.
		/// </summary>
		public bool RenderToCubemap(Cubemap cubemap, int faceMask)
		{
			return true;
		}
	}
}
