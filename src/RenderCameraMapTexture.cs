/*
 * Builds a top-down height map of the scene's ground into a render texture and publishes it,
 * together with the ground bounds, as shared shader parameters. ChangeScene starts ChangeSceneSub
 * on every instance. That coroutine decides whether a map is wanted, fits the bounds (tightened to
 * the camera-lock area when locked), sizes the texture, points the camera straight down and resets
 * the frame counter. Update then runs a short per-frame sequence that renders the ground with the
 * height replacement shader, after which isReady and flagSub turn true and the camera is switched
 * off. A child RenderCameraMapTextureSub reads flagSub and isReady to run its own pass.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace Garveto
{
	public class RenderCameraMapTexture : PauseMonoBehaviour
	{
		/// <summary>
		/// True once the capture sequence has finished, and also whenever no map is wanted (m_flag
		/// false), so anything waiting on it is not held up.
		/// </summary>
		public bool isReady { get { return m_initFlag; } }
		/// <summary>
		/// Tells the child pass camera when to run: true only after capture, and only while
		/// RenderManager.Update3dRenderFlag is set.
		/// </summary>
		public bool flagSub { get { return m_flagSub; } }
		[System.NonSerialized]
		Camera m_camera;
		[System.NonSerialized]
		bool m_changeScene;
		[System.NonSerialized]
		bool m_initFlag;
		[System.NonSerialized]
		bool m_flag;
		[System.NonSerialized]
		bool m_flagSub;
		[System.NonSerialized]
		int m_counter;
		[System.NonSerialized]
		Bounds m_bounds;
		[SerializeField]
		RenderTexture m_renderTexture;
		[System.NonSerialized]
		public Shader m_heightShader;
		/// <summary>
		/// World units per texel: 0.2 normally, 0.5 when the main camera's trace distance exceeds
		/// 35, each divided by 4 on High quality.
		/// </summary>
		const float GROUND_DETAIL_NORMAL = 0.2f;
		const float GROUND_DETAIL_WORLD = 0.5f;
		protected override void Awake()
		{
			// Every scene switch clears the flags and disables the camera through
			// ActiveSceneChanged.
			SceneManager.activeSceneChanged += ActiveSceneChanged;
			base.Awake();
			m_camera = GetComponent<Camera>();
			if (m_camera == null)
			{
				// Without a Camera the component removes itself, because Update and ChangeSceneSub
				// use m_camera directly.
				GameObject.Destroy(this);
				return;
			}
			// Depth -26 makes this camera render before the child pass camera, which uses -25.
			m_camera.depth = -26;
			m_heightShader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.SYSTEM_MAP_TEXTURE_HEIGHT);
		}
		void Start()
		{
			m_counter = 0;
			m_initFlag = false;
			m_flag = false;
			m_flagSub = false;
			// m_flag is false here, so the camera stays off until ChangeSceneSub has configured
			// it.
			m_camera.enabled = m_flag;
		}
		void Update()
		{
			// While ChangeSceneSub is running, the camera stays off and isReady reports false.
			if (m_changeScene)
			{
				m_camera.enabled = false;
				m_flagSub = false;
				m_initFlag = false;
				return;
			}
			// No map is wanted, so there is nothing to render and the component reports ready at
			// once.
			if (!m_flag)
			{
				m_camera.enabled = false;
				m_flagSub = false;
				m_initFlag = true;
				return;
			}
			// Frames 2 and 3 render every layer with the height shader, drawing only objects whose
			// shaders carry a matching GarvetoGround tag value; the clear to opaque black comes
			// from ChangeSceneSub's setup.
			if (m_counter == 2)
			{
				m_camera.clearFlags = CameraClearFlags.Color;
				m_camera.cullingMask = ~0;
				m_camera.SetReplacementShader(m_heightShader, "GarvetoGround");
			}
			// Frame 4 still renders, but it clears nothing and draws no layers, so the captured
			// heights in the texture stay untouched.
			if (m_counter == 4)
			{
				m_camera.clearFlags = CameraClearFlags.Nothing;
				m_camera.cullingMask = 0;
				m_camera.ResetReplacementShader();
			}
			// Frame 5 marks the capture as done; the branch below turns the camera off in this
			// same call.
			if (m_counter == 5)
			{
				m_flagSub = true;
				m_initFlag = true;
			}
			m_counter++;
			// After capture the map camera stays off and flagSub follows
			// RenderManager.Update3dRenderFlag each frame. Before capture the camera stays on, so
			// frames 0 to 4 are rendered.
			if (m_initFlag && !RenderManager.Update3dRenderFlag)
			{
				m_camera.enabled = false;
				m_flagSub = false;
			}
			else if (m_initFlag)
			{
				m_camera.enabled = false;
				m_flagSub = true;
			}
			else
			{
				m_camera.enabled = m_flag;
				m_flagSub = false;
			}
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Frees the map texture and puts the default map texture back into the shared
			// parameters.
			RenderUtility.DeleteRenderTexture(ref m_renderTexture);
			var parameterManager = RenderManager.ParameterManager;
			if (parameterManager != null)
			{
				parameterManager.SetMapTextureDefault();
			}
		}
		/// <summary>
		/// A scene switch drops the current map. m_changeScene is left untouched, so the next
		/// Update sees m_flag false and reports ready until ChangeScene rebuilds the map.
		/// </summary>
		void ActiveSceneChanged(Scene oldScene, Scene newScene)
		{
			m_initFlag = false;
			m_flag = false;
			m_flagSub = false;
			if (m_camera != null)
			{
				m_camera.enabled = false;
			}
		}
		public static void ChangeScene()
		{
			// Each live instance rebuilds its own map in a coroutine that runs on itself.
			foreach (RenderCameraMapTexture iter in GameObject.FindObjectsOfType(typeof(RenderCameraMapTexture)))
			{
				iter.StartCoroutine(iter.ChangeSceneSub());
			}
		}
		IEnumerator ChangeSceneSub()
		{
			RenderCameraConfig cameraConfig;
			RenderParameterManager parameterManager;
			RenderSceneConfig renderSceneConfig;
			Plane[] planes;
			Vector3[] rayLs;
			float dist;
			Bounds bounds;
			bool flag;
			Vector3[] rayDs;
			float tan;
			float x;
			float d;
			float detailSizeX;
			float detailSizeZ;
			int m_detailMaxX;
			// m_changeScene keeps Update in its idle branch until the end of this coroutine.
			m_changeScene = true;
			m_initFlag = false;
			m_flag = false;
			m_flagSub = false;
			if (m_camera != null)
			{
				m_camera.enabled = false;
			}
			// Waits for three frame ends before the flags are cleared again and the scene state is
			// read.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			m_initFlag = false;
			m_flag = false;
			m_flagSub = false;
			renderSceneConfig = RenderManager.sceneConfig;
			if (renderSceneConfig != null)
			{
				// Waits until the scene config has finished initialising. Without a scene config,
				// m_flag stays false and m_bounds keeps its previous value.
				yield return new WaitWhile(delegate () { return !renderSceneConfig.m_initFlag; });
				m_bounds = renderSceneConfig.m_groundBounds;
				// High and Middle quality build the map whenever the scene has ground; other
				// qualities also need height fog or the map texture effect.
				if ((RenderQuality.kind == RenderQuality.QualityKind.High) || (RenderQuality.kind == RenderQuality.QualityKind.Middle))
				{
					if (renderSceneConfig.m_hasGround)
					{
						m_flag = true;
					}
				}
				else
				{
					if (!renderSceneConfig.m_hasGround || (!renderSceneConfig.m_useHeightFog && !renderSceneConfig.m_useMapTextureEffect))
					{
						m_flag = false;
					}
					else
					{
						m_flag = true;
					}
				}
			}
			if (m_flag)
			{
				// A missing global parameter set, or one with the map texture disabled, turns the
				// map off.
				var renderGlobalParameter = RenderManager.GlobalParameter;
				if (renderGlobalParameter != null)
				{
					if (!renderGlobalParameter.m_parameter.m_mapTextureEnable)
					{
						m_flag = false;
					}
				}
				else
				{
					m_flag = false;
				}
			}
			if (m_flag)
			{
				// カメラロックを考慮して範囲を決める
				cameraConfig = SingletonMonoBehaviour<RenderCameraConfig>.instance;
				// With the camera locked, the transform below rebuilds the main camera's pose
				// relative to its target: moved back by the trace distance, rotated by the camera
				// angles, then raised by the target offset and by the top of the ground bounds.
				if (cameraConfig != null && cameraConfig.cameraLockFlag)
				{
					// カメラの視点
					dist = SingletonMonoBehaviour<MainCameraManager>.instance.traceDistance;
					var angles = SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle;
					var offset = SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset;
					// カメラの座標、向き
					var cameraTrans = Matrix4x4.identity;
					// 半径分下げる
					cameraTrans = Matrix4x4.TRS(new Vector3(0.0f, 0.0f, -dist), Quaternion.identity, Vector3.one) * cameraTrans;
					// 傾ける
					cameraTrans = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(angles.x, angles.y, angles.z), Vector3.one) * cameraTrans;
					// 追従先のオフセットを適用
					cameraTrans = Matrix4x4.TRS(new Vector3(0.0f, offset.y, 0.0f), Quaternion.identity, Vector3.one) * cameraTrans;
					// 地面に位置する基準値
					cameraTrans = Matrix4x4.TRS(new Vector3(0.0f, m_bounds.max.y, 0.0f), Quaternion.identity, Vector3.one) * cameraTrans;
					// カメラ位置
					rayLs = new Vector3[2]
					{
						new Vector3(cameraConfig.cameraLockArea.min.x, cameraTrans.MultiplyPoint(Vector3.zero).y, cameraConfig.cameraLockArea.min.z),
						new Vector3(cameraConfig.cameraLockArea.max.x, cameraTrans.MultiplyPoint(Vector3.zero).y, cameraConfig.cameraLockArea.max.z),
					};
					// Frustum corner directions in camera space use half the vertical FOV and a
					// fixed 16:9 aspect; for example, a 60 degree FOV gives tan 0.577 and x 1.026.
					var mainCamera = RenderCameraUtility.mainCamera;
					var fov = mainCamera.fieldOfView * 0.5f;
					tan = Mathf.Tan(fov * Mathf.PI / 180f);
					x = tan * 16f / 9f;
					// 側面方向
					rayDs = new Vector3[]
					{
						new Vector3(-x, -tan, 1.0f),
						new Vector3(x, -tan, 1.0f),
						new Vector3(-x, tan, 1.0f),
						new Vector3(x, tan, 1.0f),
					};
					// MultiplyVector applies only the rotation of cameraTrans. Normalizing keeps
					// each ray's hit distance in world units.
					for (int i = 0; i < rayDs.Length; i++)
					{
						rayDs[i] = cameraTrans.MultiplyVector(rayDs[i]);
						rayDs[i] = rayDs[i].normalized;
					}
					// Rays stop at the ground box's floor, its ceiling, its min-x and max-x sides
					// and its max-z side. Plane.Raycast reports only hits in front of the ray
					// origin.
					planes = new Plane[]
					{
						new Plane(Vector3.up, m_bounds.min),
						new Plane(Vector3.up, m_bounds.max),
						new Plane(Vector3.right, m_bounds.min),
						new Plane(Vector3.left, m_bounds.max),
						new Plane(Vector3.back, m_bounds.max),
					};
					bounds = new Bounds(Vector3.zero, Vector3.zero);
					flag = false;
					// Each of the 8 rays, cast from both lock-area corners at camera height, keeps
					// only its nearest plane hit. Rays that hit no plane are skipped, and the
					// first hit seeds the box.
					for (int a = 0; a < rayLs.Length; a++)
					{
						for (int b = 0; b < rayDs.Length; b++)
						{
							dist = -1.0f;
							for (int c = 0; c < planes.Length; c++)
							{
								if (planes[c].Raycast(new Ray(rayLs[a], rayDs[b]), out var enter))
								{
									if ((dist < 0) || (dist > enter))
									{
										dist = enter;
									}
								}
							}
							if (dist < 0)
							{
								continue;
							}
							var point = rayLs[a] + rayDs[b] * dist;
							if (flag)
							{
								bounds.Encapsulate(point);
							}
							else
							{
								bounds = new Bounds(point, Vector3.zero);
								flag = true;
							}
						}
					}
					// Pads x and z by 1 unit and stretches y to the full ground height, then clips
					// the result to the ground bounds by taking the larger min and smaller max on
					// each axis.
					var add = 1.0f;
					bounds.Encapsulate(new Vector3(bounds.min.x - add, m_bounds.min.y, bounds.min.z - add));
					bounds.Encapsulate(new Vector3(bounds.max.x + add, m_bounds.max.y, bounds.max.z + add));
					var clippedBounds = new Bounds(Vector3.Max(m_bounds.min, bounds.min), Vector3.zero);
					clippedBounds.Encapsulate(Vector3.Min(m_bounds.max, bounds.max));
					m_bounds = clippedBounds;
				}
			}
			parameterManager = RenderManager.ParameterManager;
			if (parameterManager != null)
			{
				// Packed for shaders as (min x, min z, size x, size z) and (min y, max y, size y,
				// 0).
				parameterManager.SetParameterVector4(RenderParameterManager.ID._gSnowGroundBounds, new Vector4(m_bounds.min.x, m_bounds.min.z, m_bounds.size.x, m_bounds.size.z));
				parameterManager.SetParameterVector4(RenderParameterManager.ID._gSnowGroundHeight, new Vector4(m_bounds.min.y, m_bounds.max.y, m_bounds.size.y, 0.0f));
			}
			// Drops the old texture before a new one is sized.
			if (m_renderTexture != null)
			{
				m_renderTexture.Release();
				m_renderTexture = null;
			}
			if (m_flag)
			{
				d = GROUND_DETAIL_NORMAL;
				dist = SingletonMonoBehaviour<MainCameraManager>.instance.traceDistance;
				if (dist > 35f)
				{
					d = GROUND_DETAIL_WORLD;
				}
				if (RenderQuality.kind == RenderQuality.QualityKind.High)
				{
					d /= 4f;
				}
				// Texel counts are truncated; for example, a 120 by 60 box at d 0.2 gives 600 by
				// 300.
				detailSizeX = (int)(m_bounds.size.x / d);
				detailSizeZ = (int)(m_bounds.size.z / d);
				m_detailMaxX = 2048;
				if (RenderQuality.kind == RenderQuality.QualityKind.High)
				{
					m_detailMaxX = 8192;
				}
				else if (RenderQuality.kind == RenderQuality.QualityKind.Middle)
				{
					m_detailMaxX = 4096;
				}
				// The longer side is capped at 2048, or 4096 on Middle and 8192 on High, and the
				// shorter side is scaled to keep the ratio: 5000 by 2500 on Low becomes 2048 by
				// 1024.
				if (detailSizeX == detailSizeZ)
				{
					if (detailSizeX > m_detailMaxX)
					{
						detailSizeX = m_detailMaxX;
						detailSizeZ = m_detailMaxX;
					}
				}
				else if (detailSizeX > detailSizeZ)
				{
					if (detailSizeX > m_detailMaxX)
					{
						detailSizeZ = (int)((float)(detailSizeZ) * (float)(m_detailMaxX) / detailSizeX);
						detailSizeX = m_detailMaxX;
					}
				}
				else
				{
					if (detailSizeZ > m_detailMaxX)
					{
						detailSizeX = (int)((float)(detailSizeX) * (float)(m_detailMaxX) / detailSizeZ);
						detailSizeZ = m_detailMaxX;
					}
				}
				// Creates a single-channel half-float (RHalf) texture with bilinear filtering.
				m_renderTexture = RenderUtility.CreateRenderTexture((int)detailSizeX, (int)detailSizeZ, 16, RenderTextureFormat.RHalf, FilterMode.Bilinear);
			}
			// Without a texture the map is turned off, and shaders receive the default map texture
			// below.
			if (m_renderTexture == null)
			{
				m_flag = false;
			}
			else
			{
				m_camera.targetTexture = m_renderTexture;
			}
			if (m_flag)
			{
				if (parameterManager != null)
				{
					parameterManager.SetParameterTexture(RenderParameterManager.ID._gMapTexture, m_renderTexture);
				}
			}
			else
			{
				if (parameterManager != null)
				{
					parameterManager.SetMapTextureDefault();
				}
			}
			// Restarting the counter makes Update replay its capture sequence for the new map.
			m_counter = 0;
			if (m_flag)
			{
				// The camera sits 10 units above the box top at its centre and looks straight
				// down. Near 5 and far size.y + 15 span from 5 above the top to 5 below the
				// bottom.
				m_camera.transform.position = new Vector3(m_bounds.center.x, m_bounds.max.y + 10.0f, m_bounds.center.z);
				m_camera.transform.rotation = Quaternion.AngleAxis(90.0f, Vector3.right);
				m_camera.nearClipPlane = 5.0f;
				m_camera.farClipPlane = m_bounds.size.y + 10.0f + 5.0f;
				m_camera.aspect = (float)(m_renderTexture.width) / (float)(m_renderTexture.height);
				// Half the z extent fills the view height, and the texture's aspect sets the
				// width, so x and z land on the texture in the box's own proportions.
				m_camera.orthographicSize = m_bounds.extents.z;
				m_camera.rect = new Rect(0, 0, 1, 1);
				m_camera.clearFlags = CameraClearFlags.Color;
				m_camera.backgroundColor = new Color(0f,0f,0f,1f);
				m_camera.targetTexture = m_renderTexture;
				m_camera.ResetReplacementShader();
			}
			// Hands control back to Update, which begins counting from 0.
			m_camera.enabled = m_flag;
			m_changeScene = false;
			yield break;
		}
	}
}
