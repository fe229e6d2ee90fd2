/*
 * Each LateUpdate, this component fits a pose and size for a shadow camera around the part of the
 * scene the main camera can see. UpdateSceneBounds must have succeeded first: it collects the
 * bounds of shadow-casting static renderers and caches the box's corners, inward face planes and
 * edge rays. UpdateCameraVector then builds four corner directions for the main camera view, and
 * UpdateViewBounds clips the scene box to that view. LateUpdate places the shadow camera 50 units
 * back along this transform's forward from the view-bounds centre. It sets rendererCount to 1 when
 * a view bound was found and to 0 otherwise.
 */
using UnityEngine;

namespace Garveto
{
	public class RenderShadowLight : BaseMonoBehaviour
	{
		/// <summary>
		/// Stays false until UpdateSceneBounds has seeded m_sceneBounds; while it is false,
		/// UpdateViewBounds adds nothing, so LateUpdate reports rendererCount 0.
		/// </summary>
		bool m_sceneBoundsEnable;
		Bounds m_sceneBounds;
		bool m_viewBoundsEnable;
		Bounds m_viewBounds;
		Vector3 m_cameraPosition;
		Quaternion m_cameraRotation;
		/// <summary>
		/// These caches are filled by UpdateSceneBounds and read each frame by UpdateViewBounds.
		/// Ray i has its length in m_sceneBoundsRayLength[i], so the two arrays must keep the same
		/// size and order.
		/// </summary>
		Vector3[] m_sceneBoundsPoints = new Vector3[8];
		Plane[] m_sceneBoundsInPlanes = new Plane[6];
		Ray[] m_sceneBoundsRay = new Ray[12];
		float[] m_sceneBoundsRayLength = new float[12];
		/// <summary>
		/// Starts at -1, so the first call with a positive field of view always builds the local
		/// corner vectors.
		/// </summary>
		float m_cameraFov = -1.0f;
		Vector3[] m_cameraVectorLocal = new Vector3[4];
		Vector3[] m_cameraVectorWorld = new Vector3[4];
		/// <summary>
		/// Stays -1 until LateUpdate computes a size, so cameraSize reads 0 times the scale before
		/// then.
		/// </summary>
		float m_cameraSize = -1.0f;
		int m_rendererCount;
		Light m_light;
		/// <summary>
		/// Set only after a successful UpdateSceneBounds, and cleared in Awake; while it is set,
		/// further calls return at once and keep the first bounds.
		/// </summary>
		bool m_isUpdateSceneBounding;

		/// <summary>
		/// The result pads the half-size by one unit and then scales it. For example, m_cameraSize
		/// 20 with m_shadowCameraSizeScale 1.5 gives 31.5; a scale of zero or less falls back to 1,
		/// giving 21.
		/// </summary>
		public float cameraSize
		{
			get
			{
				float rate = 1.0f;
				RenderGlobalParameter gp = RenderManager.GlobalParameter;
				if (gp != null && gp.m_parameter != null)
				{
					rate = gp.m_parameter.m_shadowCameraSizeScale > 0 ? gp.m_parameter.m_shadowCameraSizeScale : 1.0f;
				}
				return (m_cameraSize + 1.0f) * rate;
			}
		}

		public Vector3 cameraPosition
		{
			get
			{
				return m_cameraPosition;
			}
		}

		public Quaternion cameraRotation
		{
			get
			{
				return m_cameraRotation;
			}

			set
			{
				m_cameraRotation = value;
			}
		}

		public int rendererCount
		{
			get
			{
				return m_rendererCount;
			}
		}

		public Color directionalLightColor
		{
			get
			{
				// Without a Light on this GameObject, the getters return clear and 0, and the
				// setters do nothing.
				if (m_light == null) return Color.clear;
				return m_light.color;
			}

			set
			{
				if (m_light != null) m_light.color = value;
			}
		}

		public float directionalLightIntensity
		{
			get
			{
				if (m_light == null) return 0.0f;
				return m_light.intensity;
			}

			set
			{
				if (m_light != null) m_light.intensity = value;
			}
		}

		public void UpdateSceneBounds()
		{
			if (m_isUpdateSceneBounding) return;

			bool isMapTargeting = false;
			float ypos = 0.0f;
			m_sceneBoundsEnable = false;
			// FindObjectsOfType only returns active objects, so groups that are inactive at this
			// call add nothing to the bounds.
			RenderStaticObjectGroup[] rsos = (RenderStaticObjectGroup[])FindObjectsOfType(typeof(RenderStaticObjectGroup));
			if (rsos != null && rsos.Length > 0)
			{
				for (int p = 0; p < rsos.Length; p++)
				{
					Renderer[] renderers = rsos[p].childRenderers;
					for (int i = 0; i < renderers.Length; i++)
					{
						bool isCastShadows = false;

						Material[] materials = renderers[i].sharedMaterials;
						foreach (var mat in materials)
						{
							if (RenderShaderDefine.IsEnabled(mat, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.RealTimeShadowCast))
							{
								isCastShadows = true;
							}

							if (RenderShaderDefine.IsEnabled(mat, RenderShaderDefine.Category.Map, (ulong)RenderShaderDefine.Map.Ground))
							{
								if (isMapTargeting && ypos <= renderers[i].bounds.min.y) continue;
								ypos = renderers[i].bounds.min.y;
								isMapTargeting = true;
							}
						}

						// A renderer counts only when at least one of its shared materials has the
						// real-time shadow-cast flag.
						if (!isCastShadows) continue;

						if (!m_sceneBoundsEnable)
						{
							// The first caster seeds a zero-size box at its own centre;
							// encapsulating into a default Bounds would also pull in the world
							// origin.
							m_sceneBounds = new Bounds(renderers[i].bounds.center, Vector3.zero);
							m_sceneBoundsEnable = true;
						}
						m_sceneBounds.Encapsulate(renderers[i].bounds);
					}
				}
			}
			else
			{
				if (!m_sceneBoundsEnable)
				{
					m_sceneBounds = new Bounds(Vector3.zero, Vector3.zero);
					m_sceneBoundsEnable = true;
				}

				// With no groups at all, a fixed box centred on the origin is used instead,
				// spanning -50 to 50 in x and z and -75 to 75 in y.
				Bounds b = new Bounds(Vector3.zero, new Vector3(100, 150, 100));
				m_sceneBounds.Encapsulate(b);
			}
			// This is reached when groups exist but none of them casts shadows. The flag is left
			// unset, so the next call searches again.
			if (!m_sceneBoundsEnable)
			{
				return;
			}

			float ex = 0.0f;
			float ey = 10.0f;
			float ez = 0.0f;
			// Since ex and ez are zero, this only raises the top by 10; for example, a max.y of 20
			// becomes 30.
			m_sceneBounds.Encapsulate(new Vector3(m_sceneBounds.max.x + ex, m_sceneBounds.max.y + ey, m_sceneBounds.max.z + ez));

			RenderGlobalParameter gp = RenderManager.GlobalParameter;
			if (gp != null && gp.m_parameter != null)
			{
				// A value of float.MinValue turns the floor off. Otherwise the box is kept from
				// reaching below ymin.
				float ymin = gp.m_parameter.m_shadowBoundsYMin;
				if (ymin > float.MinValue)
				{
					// A box lying wholly below the floor becomes a flat slab at ymin with the same
					// x and z span. For example, y from -8 to -2 with ymin 0 gives y from 0 to 0.
					if (m_sceneBounds.max.y < ymin)
					{
						Vector3 bmin = m_sceneBounds.min;
						Vector3 bmax = m_sceneBounds.max;
						m_sceneBounds = new Bounds(new Vector3(bmax.x, ymin, bmax.z), Vector3.zero);
						m_sceneBounds.Encapsulate(new Vector3(bmin.x, ymin, bmin.z));
					}
					else if (m_sceneBounds.min.y < ymin)
					{
						// A box that straddles the floor keeps its top and has its bottom raised.
						// For example, y from -5 to 30 with ymin 0 becomes 0 to 30.
						Vector3 bmin = m_sceneBounds.min;
						Vector3 bmax = m_sceneBounds.max;
						m_sceneBounds = new Bounds(bmax, Vector3.zero);
						m_sceneBounds.Encapsulate(new Vector3(bmin.x, ymin, bmin.z));
					}
				}
			}

			if (m_sceneBoundsPoints != null)
			{
				// The index bits pick the corner: bit 2 selects max x, bit 1 max y and bit 0 max
				// z. So index 5 (binary 101) is (max.x, min.y, max.z).
				m_sceneBoundsPoints[0] = new Vector3(m_sceneBounds.min.x, m_sceneBounds.min.y, m_sceneBounds.min.z);
				m_sceneBoundsPoints[1] = new Vector3(m_sceneBounds.min.x, m_sceneBounds.min.y, m_sceneBounds.max.z);
				m_sceneBoundsPoints[2] = new Vector3(m_sceneBounds.min.x, m_sceneBounds.max.y, m_sceneBounds.min.z);
				m_sceneBoundsPoints[3] = new Vector3(m_sceneBounds.min.x, m_sceneBounds.max.y, m_sceneBounds.max.z);
				m_sceneBoundsPoints[4] = new Vector3(m_sceneBounds.max.x, m_sceneBounds.min.y, m_sceneBounds.min.z);
				m_sceneBoundsPoints[5] = new Vector3(m_sceneBounds.max.x, m_sceneBounds.min.y, m_sceneBounds.max.z);
				m_sceneBoundsPoints[6] = new Vector3(m_sceneBounds.max.x, m_sceneBounds.max.y, m_sceneBounds.min.z);
				m_sceneBoundsPoints[7] = new Vector3(m_sceneBounds.max.x, m_sceneBounds.max.y, m_sceneBounds.max.z);
			}

			if (m_sceneBoundsInPlanes != null)
			{
				// Each normal points into the box, so GetSide returns true for a point on the
				// inner side of that face.
				m_sceneBoundsInPlanes[0] = new Plane(Vector3.left, m_sceneBounds.max);
				m_sceneBoundsInPlanes[1] = new Plane(Vector3.right, m_sceneBounds.min);
				m_sceneBoundsInPlanes[2] = new Plane(Vector3.down, m_sceneBounds.max);
				m_sceneBoundsInPlanes[3] = new Plane(Vector3.up, m_sceneBounds.min);
				m_sceneBoundsInPlanes[4] = new Plane(Vector3.back, m_sceneBounds.max);
				m_sceneBoundsInPlanes[5] = new Plane(Vector3.forward, m_sceneBounds.min);
			}

			if (m_sceneBoundsRay != null)
			{
				// Rays 0 to 3 walk the bottom rectangle in a loop, rays 4 to 7 walk the top
				// rectangle, and rays 8 to 11 run up the four vertical edges.
				m_sceneBoundsRay[0] = new Ray(new Vector3(m_sceneBounds.min.x, m_sceneBounds.min.y, m_sceneBounds.min.z), Vector3.forward);
				m_sceneBoundsRay[1] = new Ray(new Vector3(m_sceneBounds.min.x, m_sceneBounds.min.y, m_sceneBounds.max.z), Vector3.right);
				m_sceneBoundsRay[2] = new Ray(new Vector3(m_sceneBounds.max.x, m_sceneBounds.min.y, m_sceneBounds.max.z), Vector3.back);
				m_sceneBoundsRay[3] = new Ray(new Vector3(m_sceneBounds.max.x, m_sceneBounds.min.y, m_sceneBounds.min.z), Vector3.left);

				m_sceneBoundsRay[4] = new Ray(new Vector3(m_sceneBounds.min.x, m_sceneBounds.max.y, m_sceneBounds.min.z), Vector3.forward);
				m_sceneBoundsRay[5] = new Ray(new Vector3(m_sceneBounds.min.x, m_sceneBounds.max.y, m_sceneBounds.max.z), Vector3.right);
				m_sceneBoundsRay[6] = new Ray(new Vector3(m_sceneBounds.max.x, m_sceneBounds.max.y, m_sceneBounds.max.z), Vector3.back);
				m_sceneBoundsRay[7] = new Ray(new Vector3(m_sceneBounds.max.x, m_sceneBounds.max.y, m_sceneBounds.min.z), Vector3.left);

				m_sceneBoundsRay[8] = new Ray(new Vector3(m_sceneBounds.min.x, m_sceneBounds.min.y, m_sceneBounds.min.z), Vector3.up);
				m_sceneBoundsRay[9] = new Ray(new Vector3(m_sceneBounds.min.x, m_sceneBounds.min.y, m_sceneBounds.max.z), Vector3.up);
				m_sceneBoundsRay[10] = new Ray(new Vector3(m_sceneBounds.max.x, m_sceneBounds.min.y, m_sceneBounds.max.z), Vector3.up);
				m_sceneBoundsRay[11] = new Ray(new Vector3(m_sceneBounds.max.x, m_sceneBounds.min.y, m_sceneBounds.min.z), Vector3.up);
			}

			if (m_sceneBoundsRayLength != null)
			{
				// Every direction is a unit axis vector, so exactly one branch matches, and the
				// length is the box size along that axis. For example, ray 1 points right and gets
				// size.x.
				for (int i = 0; i < m_sceneBoundsRayLength.Length; i++)
				{
					if (m_sceneBoundsRay[i].direction.x < -0.5f || m_sceneBoundsRay[i].direction.x > 0.5f)
					{
						m_sceneBoundsRayLength[i] = m_sceneBounds.size.x;
					}
					else if (m_sceneBoundsRay[i].direction.y < -0.5f || m_sceneBoundsRay[i].direction.y > 0.5f)
					{
						m_sceneBoundsRayLength[i] = m_sceneBounds.size.y;
					}
					else if (m_sceneBoundsRay[i].direction.z < -0.5f || m_sceneBoundsRay[i].direction.z > 0.5f)
					{
						m_sceneBoundsRayLength[i] = m_sceneBounds.size.z;
					}
				}
			}

			m_isUpdateSceneBounding = true;
		}

		/// <summary>
		/// The local vectors are rebuilt only when the field of view changes, but the world vectors
		/// are recomputed on every call. With a null transform, the local vectors are used as world
		/// vectors.
		/// </summary>
		void UpdateCameraVector(float fov, Transform mainCameraTransform)
		{
			if (m_cameraFov != fov && m_cameraVectorLocal != null)
			{
				m_cameraFov = fov;

				// The horizontal half-angle comes from a fixed 16:9 ratio, not from the camera's
				// aspect. For example, a fov of 60 gives ty ≈ 0.577 and tx ≈ 1.026, and the four
				// vectors are (±tx, ±ty, 1) normalized.
				float ty = Mathf.Tan((fov * 0.5f) * Mathf.Deg2Rad);
				float tx = ty * 16.0f / 9.0f;

				m_cameraVectorLocal[0] = Vector3.Normalize(new Vector3(tx, ty, 1.0f));
				m_cameraVectorLocal[1] = new Vector3(-m_cameraVectorLocal[0].x, m_cameraVectorLocal[0].y, m_cameraVectorLocal[0].z);
				m_cameraVectorLocal[2] = new Vector3(m_cameraVectorLocal[0].x, -m_cameraVectorLocal[0].y, m_cameraVectorLocal[0].z);
				m_cameraVectorLocal[3] = new Vector3(-m_cameraVectorLocal[0].x, -m_cameraVectorLocal[0].y, m_cameraVectorLocal[0].z);
			}

			if (m_cameraVectorWorld != null)
			{
				if (mainCameraTransform != null)
				{
					for (int i = 0; i < m_cameraVectorWorld.Length; i++)
					{
						// TransformVector applies the transform's rotation and scale but not its
						// position, so these are directions from the camera.
						m_cameraVectorWorld[i] = mainCameraTransform.TransformVector(m_cameraVectorLocal[i]);
					}
				}
				else
				{
					for (int i = 0; i < m_cameraVectorWorld.Length; i++)
					{
						m_cameraVectorWorld[i] = m_cameraVectorLocal[i];
					}
				}
			}
		}

		/// <summary>
		/// The first point after a reset seeds a zero-size box, so the world origin is never pulled
		/// in.
		/// </summary>
		void EncapsulateViewBounds(Vector3 pos)
		{
			// 設定
			if (m_viewBoundsEnable)
			{
				m_viewBounds.Encapsulate(pos);
			}
			else
			{
				m_viewBounds = new Bounds(pos, Vector3.zero);
				m_viewBoundsEnable = true;
			}
		}

		/// <summary>
		/// The view bounds are cleared on each call and rebuilt from three sources. These are the
		/// scene-box corners inside the camera view, the points where the corner rays meet the box
		/// and, when some corner ray misses the box, the points where the box edges cross the
		/// camera planes.
		/// </summary>
		void UpdateViewBounds(ref Vector3 mainCameraPosition)
		{
			// カメラ範囲内をとる
			#region かなり複雑
			m_viewBoundsEnable = false;
			if (!m_sceneBoundsEnable) return;

			// Frusutumに入っている場合は、それをBoundsに含める
			for (int i = 0; i < m_sceneBoundsPoints.Length; i++)
			{
				// Only the corners that RenderCameraUtility.TestPlanesPoint accepts are added
				// here.
				if (RenderCameraUtility.TestPlanesPoint(m_sceneBoundsPoints[i]))
				{
					EncapsulateViewBounds(m_sceneBoundsPoints[i]);
				}
			}

			// Raycastを使う テストした限り全部入る
			Vector3 mainCameraPosition2 = mainCameraPosition;
			// When the camera is inside the box, the camera itself is added. So is the nearest
			// forward hit of each corner ray on the six inward planes, which is where that ray
			// leaves the box.
			if (m_sceneBounds.Contains(mainCameraPosition2))
			{
				EncapsulateViewBounds(mainCameraPosition2);

				for (int j = 0; j < m_cameraVectorWorld.Length; j++)
				{
					Ray worldcameraRay = new Ray(mainCameraPosition2, m_cameraVectorWorld[j]);

					float dist = -1.0f;
					for (int i = 0; i < m_sceneBoundsInPlanes.Length; i++)
					{
						float hitDist;
						if (m_sceneBoundsInPlanes[i].Raycast(worldcameraRay, out hitDist) && hitDist >= 0.0f)
						{
							if (dist < 0.0f || dist > hitDist)
							{
								// カメラに近そうな平面のベースを取る
								dist = hitDist;
							}
						}
					}
					if (dist >= 0.0f)
					{
						EncapsulateViewBounds(mainCameraPosition2 + m_cameraVectorWorld[j] * dist);
					}
				}
			}
			else
			{
				// Stays true only if every corner ray hits the box; a single miss turns on the
				// edge-crossing pass below.
				bool isSceneBoundsInCameraRay = true;
				for (int j = 0; j < m_cameraVectorWorld.Length; j++)
				{
					Ray worldcameraRay = new Ray(mainCameraPosition2, m_cameraVectorWorld[j]);

					float dist = -1.0f;
					// IntersectRay gives the distance at which the ray enters the box, and that
					// entry point is added first.
					if (m_sceneBounds.IntersectRay(worldcameraRay, out dist))
					{
						if (dist >= 0.0f)
						{
							// カメラの座標から平面の間は入っていると見なす
							EncapsulateViewBounds(mainCameraPosition2 + m_cameraVectorWorld[j] * dist);

							// ubounds内にあるカメラからみて自分より奥にあるのを、きびす返しのようにとる
							float tempDist = -1.0f;
							for (int i = 0; i < m_sceneBoundsInPlanes.Length; i++)
							{
								// Only faces whose inner side holds the camera are tested. A
								// camera left of the box skips the min-x face and uses the max-x
								// face, so the nearest such hit is roughly where the ray leaves
								// the box.
								if (!m_sceneBoundsInPlanes[i].GetSide(mainCameraPosition2))
								{
									// 判定する平面と同じ方向に立っている場合は除外する
									continue;
								}

								if (m_sceneBoundsInPlanes[i].Raycast(worldcameraRay, out dist) && dist >= 0.0f)
								{
									if (tempDist < 0) tempDist = dist;
									else if (tempDist > dist)
									{
										tempDist = dist;
									}
								}
							}
							if (tempDist >= 0.0f)
							{
								EncapsulateViewBounds(mainCameraPosition2 + m_cameraVectorWorld[j] * tempDist);
							}
						}
					}
					else
					{
						isSceneBoundsInCameraRay = false;
					}
				}

				if (!isSceneBoundsInCameraRay)
				{
					// カメラの座標から平面の間に含まれない場合はそのまま平面とのレイで当たり判定して
					// その8x2のうちカメラ座標の外の作り出す六面体のその面内にある座標をBoundsに含める

					Plane[] cameraPlanes = RenderCameraUtility.mainCameraPlanes;
					// Each box edge is cast against each camera plane from
					// RenderCameraUtility.mainCameraPlanes.
					for (int j = 0; j < m_sceneBoundsRay.Length; j++)
					{
						for (int i = 0; i < cameraPlanes.Length; i++)
						{
							float dist = 0.0f;
							if (cameraPlanes[i].Raycast(m_sceneBoundsRay[j], out dist))
							{
								dist = Mathf.Abs(dist);

								// The hit must lie on the edge segment itself. For example, on an
								// edge of length 40, a hit at 25 is kept and one at 45 is dropped.
								if (dist <= m_sceneBoundsRayLength[j])
								{
									Vector3 pos = m_sceneBoundsRay[j].origin + m_sceneBoundsRay[j].direction * dist;

									// Despite its name, this stays true only when the point is on
									// the positive side of every other camera plane, and only then
									// is the point added.
									bool isInvalid = true;
									for (int k = 0; k < cameraPlanes.Length; k++)
									{
										if (i == k) continue;
										if (!cameraPlanes[k].GetSide(pos))
										{
											isInvalid = false;
											break;
										}
									}

									if (isInvalid)
									{
										EncapsulateViewBounds(pos);
									}
								}
							}
						}
					}
				}
			}
			#endregion
		}

		#region MonoBehaviour Functions
		/// <summary>
		/// The transform's pose is the starting shadow-camera pose until LateUpdate first finds a
		/// view bound.
		/// </summary>
		private void Awake()
		{
			m_cameraPosition = transform.position;
			m_cameraRotation = transform.rotation;
			m_light = gameObject.GetComponent<Light>();
			m_isUpdateSceneBounding = false;
		}

		private void LateUpdate()
		{
			// When there is no camera manager or no camera, the count drops to 0 and the previous
			// pose and size are kept.
			MainCameraManager mainCameraContainer = SingletonMonoBehaviour<MainCameraManager>.instance;
			if (mainCameraContainer == null)
			{
				m_rendererCount = 0;
				return;
			}

			Camera mainCamera = mainCameraContainer.camera;
			if (mainCamera == null)
			{
				m_rendererCount = 0;
				return;
			}

			// The same unlocked camera transform gives both the corner-ray directions and their
			// origin.
			UpdateCameraVector(mainCamera.fieldOfView, mainCameraContainer.transCameraUnlock);
			Vector3 mainCameraPosition = mainCameraContainer.transCameraUnlock.position;
			UpdateViewBounds(ref mainCameraPosition);

			if (!m_viewBoundsEnable)
			{
				m_rendererCount = 0;
				return;
			}

			Vector3 viewforward = transform.forward;
			float camlen = 50.0f;
			// 0.9999619 is the cosine of about half a degree, so a forward this close to straight
			// down snaps to exactly down. A 90-degree turn about x maps +Z onto -Y, and the view
			// axes then line up with world x and z.
			if (Vector3.Dot(viewforward, Vector3.down) > 0.9999619f)
			{
				viewforward = Vector3.down;

				Quaternion rot = Quaternion.AngleAxis(90.0f, Vector3.right);
				// The camera sits 50 units back against the light direction. For example, a centre
				// at the origin with a downward forward gives a position of (0, 50, 0).
				Vector3 pos = m_viewBounds.center - (viewforward * camlen);
				m_cameraRotation = rot;
				m_cameraPosition = pos;
				m_cameraSize = Mathf.Max(m_viewBounds.extents.x, m_viewBounds.extents.z);
			}
			else
			{
				// ViewForwardに対してViewBoundsの8つの座標をViewの座標調整し最大と最小を出す
				Quaternion rot = Quaternion.FromToRotation(Vector3.forward, viewforward);
				Vector3 pos = m_viewBounds.center - (viewforward * camlen);
				m_cameraRotation = rot;
				m_cameraPosition = pos;

				// The inverse of the light camera's pose matrix takes the world corners into its
				// view space. The larger of the x and y extents sets the half-size.
				Matrix4x4 world2viewmtx = Matrix4x4.TRS(pos, rot, Vector3.one).inverse;
				float l = m_viewBounds.min.x;
				float r = m_viewBounds.max.x;
				float b = m_viewBounds.min.y;
				float t = m_viewBounds.max.y;
				float f = m_viewBounds.min.z;
				float a = m_viewBounds.max.z;

				// These are the eight corners of the world-space view bounds, which go into the
				// light's view space to measure its footprint.
				Vector3 point0 = new Vector3(l, b, f);
				Vector3 point1 = new Vector3(r, b, f);
				Vector3 point2 = new Vector3(l, t, f);
				Vector3 point3 = new Vector3(r, t, f);
				Vector3 point4 = new Vector3(l, b, a);
				Vector3 point5 = new Vector3(r, b, a);
				Vector3 point6 = new Vector3(l, t, a);
				Vector3 point7 = new Vector3(r, t, a);

				point0 = world2viewmtx.MultiplyPoint3x4(point0);
				point1 = world2viewmtx.MultiplyPoint3x4(point1);
				point2 = world2viewmtx.MultiplyPoint3x4(point2);
				point3 = world2viewmtx.MultiplyPoint3x4(point3);
				point4 = world2viewmtx.MultiplyPoint3x4(point4);
				point5 = world2viewmtx.MultiplyPoint3x4(point5);
				point6 = world2viewmtx.MultiplyPoint3x4(point6);
				point7 = world2viewmtx.MultiplyPoint3x4(point7);

				Bounds viewbounds = new Bounds(point0, Vector3.zero);
				viewbounds.Encapsulate(point1);
				viewbounds.Encapsulate(point2);
				viewbounds.Encapsulate(point3);
				viewbounds.Encapsulate(point4);
				viewbounds.Encapsulate(point5);
				viewbounds.Encapsulate(point6);
				viewbounds.Encapsulate(point7);

				// The depth extent is ignored. For example, view-space extents of 12 in x and 18
				// in y give a size of 18, which cameraSize reports as 19 at a scale of 1.
				m_cameraSize = Mathf.Max(viewbounds.extents.x, viewbounds.extents.y);
			}

			// This marks that a valid pose and size were computed this frame.
			m_rendererCount = 1;
		}
		#endregion
	}
}
