/*
 * Drives a Unity effect object and every particle system, trail, animator, renderer and light
 * beneath it. Initialize runs from Awake unless an NcEffectMain is present. It destroys the object
 * when m_quality compares above RenderQuality.kind; otherwise it registers the unit in static
 * per-draw-layer lists, caches each component's starting values and applies speed, alpha, layer
 * and scale. Each Update pushes speed and alpha changes, runs a pending replay, counts down a stop
 * and stops the effect once nothing is still alive. Stop either destroys the object or, when
 * reuseFlag is set, hides and stops everything so that Replay can restart it in place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// @brief エフェクトのコンポーネントクラス
	///
	/// エフェクトには必須 エフェクト基本処理関数郡
	///  \~japanese @class               RenderEffectUnit
	///  \~japanese @brief               エフェクトのコンポーネントクラス
	public class RenderEffectUnit : PauseMonoBehaviour
	{
		/// < キャッシュ用
		public enum Tag
		{
			/// @~japanese< 通常
			Normal,
			/// @~japanese< マップエフェクト 頂点アニメーション
			MapVertexAnimation,
		};

		/// < ビルボード
		public enum BillboardMode
		{
			/// @~japanese< 通常
			None,
			/// @~japanese< フル
			Full,
			/// @~japanese< Y（左右）のみ
			AxisY,
		};

		/// < 描画レイヤー
		public enum DrawLayer
		{
			/// <summary>
			/// Each value is also an index into s_drawLayerNumber, which is sized from the number
			/// of names here, and UpdateDrawLayer maps each value to a Unity layer name, so adding
			/// or reordering values changes both.
			/// </summary>
			Normal,
			Near,
			Distortion,
			BlendBuffer,
			MapTexture,
			Distortion2D,
			UI_back,
			UI_front,
		};

		/// < ライトプローブの色更新設定
		public enum LightProbesUpdate
		{
			/// @~japanese< 更新しない
			None,
			/// @~japanese< 生成直後に一回だけ更新
			Awake,
			/// @~japanese< 常に毎フレーム更新
			Always,
		};

		/// <　パーティクルシステム
		private struct ParticleSystemInfo
		{
			/// <summary>
			/// Base values captured once in Initialize: emission rate constantMax,
			/// startSize.constant, startSpeed.constant and the material's _EffectUnitAlpha (1 when
			/// absent). Emission, scale and alpha are always applied as multiples of these, so they
			/// must not be re-read after changes.
			/// </summary>
			public ParticleSystem m_particleSystem;
			public float m_emissionRate;
			public float m_startSize;
			public float m_startSpeed;
			public float m_effectAlpha;
		};

		/// <　レンダラー
		private struct RendererSystemInfo
		{
			/// <summary>
			/// One entry per material of the renderer, holding that material's starting
			/// _EffectUnitAlpha, or 1 when the property is missing.
			/// </summary>
			public Renderer m_renderer;
			public float[] m_effectAlphaArray;
		};

		private ParticleSystemInfo[] m_particleSystemInfo;
		/// <summary>
		/// Two-slot arrays, also used by m_particleScale: slot 0 is the wanted multiplier and slot
		/// 1 the last one pushed, so particle systems are written only when the slots differ.
		/// </summary>
		private float[] m_emissionRate;
		private float[] m_particleScale;
		private Animator[] m_animators;
		/// <summary>
		/// Per animator and per layer, the full path hash of the state playing at Initialize;
		/// replay restarts each layer at that state from time 0.
		/// </summary>
		private int[][] m_animatorLayerHashs;
		/// <summary>
		/// m_renderers holds only non-trail renderers that were enabled at gather time and is
		/// toggled on stop and replay and faded by alpha. m_renderersAll holds every renderer,
		/// including inactive ones, and is only scanned for Grab3D.
		/// </summary>
		private RendererSystemInfo[] m_renderers;
		private RendererSystemInfo[] m_renderersAll;
		private RenderEffectTrailRendererUnit[] m_trailRenderers;
		private RenderEffectLight[] m_effectLights;

		/// <summary>
		/// Countdown of Update calls set to 3 by Stop; while non-zero, isPlaying stays true and
		/// Update skips the alive check.
		/// </summary>
		private int m_stopOrder = 0;

		private bool m_isLoop;				///< ループするか false＝しない true＝する
		private bool m_reuseFlag = false;	///< エフェクトを再利用するか、破棄するか
		/// <summary>
		/// Set by Replay and consumed by the next Update.
		/// </summary>
		private bool m_replay;
		private bool m_isDiscard;			///< 破棄する予定か

		/// <summary>
		/// Set by UpdateDrawLayer; false for Distortion2D and both UI layers, which leaves particle
		/// size and speed unscaled there.
		/// </summary>
		private bool m_particleScaleFlag = true;
		/// <summary>
		/// True when any material on any renderer has Grab3D enabled; decides membership in
		/// s_grab3dNumber.
		/// </summary>
		private bool m_grab3d;

		/// <summary>
		/// m_effectAnimBehaviours holds only behaviours with bCheckAnimationEnd and feeds the end
		/// check; the All array is reset on replay.
		/// </summary>
		private NcEffectAniBehaviour[] m_effectAnimBehaviours;
		private NcEffectAniBehaviour[] m_effectAnimBehavioursAll;

		/// <summary>
		/// The stop callback runs only when StopInner destroys the object; the destroy callback
		/// runs from OnDestroy.
		/// </summary>
		private System.Action m_stopCallback;
		private System.Action m_destroyCallback;

		public Tag m_effectTag;
		public RenderQuality.QualityKind m_quality;						/// < 品質
		/// <　ライトプローブの色更新
		public LightProbesUpdate m_useLightProbes;
		public Transform m_anchorLightProbes;
		/// <summary>
		/// Blend from white at 0 to the full light probe color at 1, used in UpdateColor.
		/// </summary>
		[Range(0.0f, 1.0f)] public float m_lightProbesRate = 1.0f;
		public bool m_traceMainCameraPosition;															///< true = cameraの座標を自身の座標とする false = それ以外
		public bool m_traceMainCameraRotation;															///< true = cameraの回転を自身の回転とする false = それ以外
		public DrawLayer m_drawLayer = DrawLayer.Normal;
		public BillboardMode m_billboardMode = BillboardMode.None;

		/// < ポーズを無視する処理を追加
		[EnumFlags] public PauseFlag m_pauseIgnoreFlag;

		private bool m_isPlaying = true;
		/// <summary>
		/// m_speedInner is m_speed times the base class's m_pauseTimeScale. The previous-value
		/// fields start at -1 so that the first UpdateSpeed and UpdateAlpha always push their
		/// values.
		/// </summary>
		private float m_speed = 1.0f;				///< speed
		private float m_speedInner = 1.0f;
		private float m_speedPrev = -1.0f;
		private float m_alpha = 1.0f;
		private float m_alphaPrev = -1.0f;
		/// <summary>
		/// Compared with RenderCameraUtility.cutNumberMainCamera; for camera-tracing effects a
		/// change replays the particles.
		/// </summary>
		private int m_mainCameraCutNum = -1;
		/// <summary>
		/// Drives fades started by SetInterporateAlpha.
		/// </summary>
		private RenderInterporateTime m_interporateAlpha = new RenderInterporateTime();

		/////////////////////////
		// プロパティ
		////

		public bool reuseFlag {
			get { return m_reuseFlag; }
			set { m_reuseFlag = value; }
		}
		/// <summary>
		/// Also true while a replay is pending or a stop is counting down, so Replay is refused
		/// until the countdown ends.
		/// </summary>
		public bool isPlaying { get { return m_isPlaying || m_replay || (m_stopOrder != 0); } }
		public bool isLoop { get { return m_isLoop; } }
		public bool isDiscard { get { return m_isDiscard; } }
		public float speed { get { return m_speed; } set { m_speed = value; } }
		public float alpha { get { return m_alpha; } set { m_alpha = value; } }

		/// <summary>
		/// One list per DrawLayer, created by the first Initialize and shared by all units; the
		/// counts are read through GetDrawLayerNumber and GetGrab3dNumber.
		/// </summary>
		static private List<RenderEffectUnit>[] s_drawLayerNumber = null;
		static private List<RenderEffectUnit> s_grab3dNumber = new List<RenderEffectUnit>();

		/// @~japanese @brief 初期化
		public void Initialize()
		{
			// An effect needing higher quality than the current setting is destroyed before it
			// registers or caches anything.
			if (m_quality > RenderQuality.kind)
			{
				Object.Destroy(this.gameObject);
				return;
			}

			SetIgnorePauseFlag(m_pauseIgnoreFlag);

			m_isPlaying = true;

			// Lazily builds one empty list per DrawLayer name, shared by every instance.
			if (null == s_drawLayerNumber)
			{
				var enumNameArray = System.Enum.GetNames(typeof(DrawLayer));
				s_drawLayerNumber = new List<RenderEffectUnit>[enumNameArray.Length];
				for (int i = 0; i < s_drawLayerNumber.Length; i++)
				{
					s_drawLayerNumber[i] = new List<RenderEffectUnit>();
				}
				if (null == s_drawLayerNumber)
				{
					Destroy(this);
					return;
				}
			}
			AddDrawLayerNumber();

			// The true argument includes inactive children, so particle systems on disabled
			// objects are tracked too. The count variable is reused as the write index.
			ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
			int numParticlesystemInfo = particleSystems.Length;
			if (0 < numParticlesystemInfo)
			{
				m_particleSystemInfo = new ParticleSystemInfo[numParticlesystemInfo];
				numParticlesystemInfo = 0;
				for (int i = 0; i < particleSystems.Length; i++)
				{
					m_particleSystemInfo[numParticlesystemInfo].m_particleSystem = particleSystems[i];
					// Base values are recorded before any scaling. For example, startSize 0.5
					// under lossy scale (2, 1, 3) later becomes 1.5 in UpdateParticleScale.
					var emissionRate = RenderUtility.GetEmissionRate(particleSystems[i]);
					m_particleSystemInfo[numParticlesystemInfo].m_emissionRate = emissionRate.constantMax;
					var main = m_particleSystemInfo[numParticlesystemInfo].m_particleSystem.main;
					m_particleSystemInfo[numParticlesystemInfo].m_startSize = main.startSize.constant;
					m_particleSystemInfo[numParticlesystemInfo].m_startSpeed = main.startSpeed.constant;

					float effectAlpha = 1.0f;
					var renderer = particleSystems[i].gameObject.GetComponent<Renderer>();
					if (null != renderer)
					{
						// Renderer.material gives this renderer its own material instance, so the
						// alpha read here and later written belongs to this effect only.
						var material = renderer.material;
						if (null != material && material.HasProperty(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._EffectUnitAlpha)))
						{
							effectAlpha = material.GetFloat(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._EffectUnitAlpha));
						}
					}
					m_particleSystemInfo[numParticlesystemInfo].m_effectAlpha = effectAlpha;

					// Camera-tracing systems that play on awake are restarted at time zero before
					// Play.
					if (m_traceMainCameraPosition || m_traceMainCameraRotation)
					{
						if (main.playOnAwake)
						{
							particleSystems[i].Simulate(0);
						}
					}
					particleSystems[i].Play();
					numParticlesystemInfo++;
				}
			}
			// Applies camera tracing and billboarding once before the rest of setup. With tracing
			// on, the -1 cut number also triggers ReplayParticle here.
			UpdateTransform();
			// Every active trail renderer without a RenderEffectTrailRendererUnit gets one, so
			// that all trails are played, stopped and faded through that wrapper.
			var trailRenderers = this.gameObject.GetComponentsInChildren<TrailRenderer>();
			for (int i = 0; i < trailRenderers.Length; i++)
			{
				if (null == trailRenderers[i].GetComponent<RenderEffectTrailRendererUnit>())
				{
					trailRenderers[i].gameObject.AddComponent<RenderEffectTrailRendererUnit>();
				}
			}
			m_trailRenderers = this.gameObject.GetComponentsInChildren<RenderEffectTrailRendererUnit>();
			// Only active animators are collected, and their layer state hashes are recorded at
			// this moment.
			m_animators = this.gameObject.GetComponentsInChildren<Animator>();
			if (0 < m_animators.Length)
			{
				m_animatorLayerHashs = new int[m_animators.Length][];
				for (int i = 0; i < m_animators.Length; i++)
				{
					var animator = m_animators[i];
					m_animatorLayerHashs[i] = new int[animator.layerCount];
					for (int j = 0; j < animator.layerCount; j++)
					{
						m_animatorLayerHashs[i][j] = animator.GetCurrentAnimatorStateInfo((j)).fullPathHash;
					}
				}
			}

			// Both gatherers return early when already filled, so a second Initialize keeps the
			// first lists.
			GetEffectAnimBehaviours();
			GetRenderers();

			m_grab3d = false;
			// The scan ends at the first material with Grab3D enabled.
			for (int i = 0; i < m_renderersAll.Length; i++)
			{
				for (int j = 0; j < m_renderersAll[i].m_renderer.materials.Length; j++)
				{
					if (RenderShaderDefine.IsEnabled(m_renderersAll[i].m_renderer.materials[j], RenderShaderDefine.Category.Effect, (ulong)RenderShaderDefine.Effect.Grab3D))
					{
						m_grab3d = true;
						break;
					}
				}
				if (m_grab3d)
				{
					break;
				}
			}
			if (m_grab3d)
			{
				AddGrab3dNumber();
			}

			m_effectLights = this.gameObject.GetComponentsInChildren<RenderEffectLight>();

			m_interporateAlpha.Initialize();

			// Awake and Always modes color once here; Always also recolors every playing Update.
			if (LightProbesUpdate.None != m_useLightProbes)
			{
				UpdateColor();
			}
			// m_isLoop becomes true when any cached particle system has main.loop set.
			UpdateLoopFlag();

			// Both slots start at 1, so UpdateEmissionRate writes nothing until SetEmissionRate
			// changes slot 0.
			m_emissionRate = new float[2];
			m_emissionRate[0] = 1.0f;
			m_emissionRate[1] = 1.0f;
			UpdateEmissionRate();

			// Slot 0 is recomputed from lossyScale on every call, so a scale other than 1 is
			// applied right away.
			m_particleScale = new float[2];
			m_particleScale[0] = 1.0f;
			m_particleScale[1] = 1.0f;
			UpdateParticleScale();

			// Sets the layer on this object and, recursively, on all children.
			UpdateDrawLayer(this.gameObject);

			UpdateSpeed();
			UpdateAlpha();

			// Map vertex animation effects start hidden: with reuse on, StopInner stops rather
			// than destroys them, and since m_stopOrder stays 0, Replay is accepted at once.
			if (Tag.MapVertexAnimation == m_effectTag)
			{
				reuseFlag = true;
				m_isPlaying = false;
				StopInner();
			}
		}

		protected override void Awake()
		{
			base.Awake();

			// 外部から呼ばれる可能性を考慮
			if (null == gameObject.GetComponent<NcEffectMain>())
			{
				// When NcEffectMain is present, Initialize is left to be called from outside.
				Initialize();
			}
		}

		public void Update()
		{
			// Speed and alpha are pushed every frame, even while stopped.
			UpdateSpeed();
			UpdateAlpha();

			// Replay block: re-registers the unit if it was removed, resets anim behaviours,
			// restarts particles from time 0, plays trails, restarts animators at their recorded
			// states, re-enables renderers and lights, and recolors.
			if (m_replay)
			{
				if (!m_isPlaying)
				{
					AddDrawLayerNumber();
					if (m_grab3d)
					{
						AddGrab3dNumber();
					}
					m_isPlaying = true;
				}
				if (m_effectAnimBehavioursAll != null)
				{
					for (int i = 0; i < m_effectAnimBehavioursAll.Length; i++)
					{
						m_effectAnimBehavioursAll[i].OnReset();
					}
				}
				if ((m_particleSystemInfo != null) && (0 < m_particleSystemInfo.Length))
				{
					for (int i = 0; i < m_particleSystemInfo.Length; i++)
					{
						if (null == m_particleSystemInfo[i].m_particleSystem)
						{
							continue;
						}
						m_particleSystemInfo[i].m_particleSystem.time = 0;
						m_particleSystemInfo[i].m_particleSystem.Play();
					}
				}
				for (int i = 0; i < m_trailRenderers.Length; i++)
				{
					m_trailRenderers[i].Play();
				}
				for (int i = 0; i < m_animators.Length; i++)
				{
					for (int j = 0; j < m_animators[i].layerCount; j++)
					{
						m_animators[i].Play(m_animatorLayerHashs[i][j], j, 0);
					}
				}
				SetAllRendererFlag(true);
				SetAllEffectLightFlag(true);
				if (LightProbesUpdate.None != m_useLightProbes)
				{
					UpdateColor();
				}
				m_replay = false;
			}

			// Trace: Stop sets 3; the next Updates count it to 2, then 1, then 0. On that third
			// Update the unit leaves the layer and Grab3D lists and isPlaying becomes false.
			if (0 < m_stopOrder)
			{
				if (0 == --m_stopOrder)
				{
					m_isPlaying = false;
					RemoveDrawLayerNumber();
					RemoveGrab3dNumber();
				}
			}
			// Stopped or counting down: the alive check, recoloring, emission and scale are all
			// skipped.
			if (!m_isPlaying || (0 != m_stopOrder))
			{
				return;
			}

			//Auto Destory if All Particle System dead
			bool isAnyParticleAlive = false;
			{
				// checkStopFlag becomes true only when some tracked component kind exists, so an
				// effect with none of them is never auto-stopped. Each kind is checked only while
				// nothing alive has been found.
				bool checkStopFlag = false;
				if ((null != m_particleSystemInfo) && (0 < m_particleSystemInfo.Length))
				{
					checkStopFlag = true;
					for (int i = 0; i < m_particleSystemInfo.Length; i++)
					{
						if (null == m_particleSystemInfo[i].m_particleSystem)
						{
							continue;
						}
						// A particle object that is inactive counts as alive, so a system still
						// waiting to be activated does not end the effect.
						if (!m_particleSystemInfo[i].m_particleSystem.gameObject.activeSelf ||
							m_particleSystemInfo[i].m_particleSystem.IsAlive())
						{
							isAnyParticleAlive = true;
							break;
						}
					}
				}
				if (!isAnyParticleAlive && (0 < m_trailRenderers.Length))
				{
					checkStopFlag = true;
					for (int i = 0; i < m_trailRenderers.Length; i++)
					{
						if (m_trailRenderers[i].IsPlaying)
						{
							isAnyParticleAlive = true;
							break;
						}
					}
				}

				if (!isAnyParticleAlive && (0 < m_animators.Length))
				{
					checkStopFlag = true;
					for (int i = 0; i < m_animators.Length; i++)
					{
						for (int j = 0; j < m_animators[i].layerCount; j++)
						{
							if (m_animators[i].IsInTransition(j))
							{
								isAnyParticleAlive = true;
								break;
							}
							else
							{
								var info = m_animators[i].GetCurrentAnimatorStateInfo(j);
								// A layer still runs while its state is below normalizedTime 1 or
								// is a looping state.
								if (info.normalizedTime < 1.0f || info.loop)
								{
									isAnyParticleAlive = true;
									break;
								}
							}
						}
						if (isAnyParticleAlive)
						{
							break;
						}
					}
				}

				if (!isAnyParticleAlive & (m_effectAnimBehaviours.Length > 0))
				{
					checkStopFlag = true;
					for (int i = 0; i < m_effectAnimBehaviours.Length; i++)
					{
						if (!m_effectAnimBehaviours[i].IsEndAnimation())
						{
							isAnyParticleAlive = true;
							break;
						}
					}
				}

				// Nothing alive: Stop with no callback starts the countdown, and the rest of this
				// frame's updates are skipped.
				if (checkStopFlag && !isAnyParticleAlive)
				{
					Stop();
					return;
				}
			}

			if (LightProbesUpdate.Always == m_useLightProbes)
			{
				UpdateColor();
			}
			UpdateEmissionRate();
			UpdateParticleScale();
		}

		public void LateUpdate()
		{
			// Runs after every Update in the frame, applying camera tracing and billboarding.
			UpdateTransform();
		}

		protected override void OnDestroy()
		{
			// The destroy callback runs before the base teardown and before removal from the
			// static lists.
			if (null != m_destroyCallback)
			{
				OtherExtension.Call(m_destroyCallback);
			}

			base.OnDestroy();
			// Removing the unit keeps destroyed units out of the layer and Grab3D counts.
			RemoveDrawLayerNumber();
			RemoveGrab3dNumber();
		}

		public void SetDestroyCallBack(System.Action destoryCallback = null)
		{
			m_destroyCallback = destoryCallback;
		}

		private void AddDrawLayerNumber()
		{
			// The Contains check stops repeated registrations from Initialize and replay from
			// counting a unit twice.
			if (!s_drawLayerNumber[(int)m_drawLayer].Contains(this))
			{
				s_drawLayerNumber[(int)m_drawLayer].Add(this);
			}
		}
		private void RemoveDrawLayerNumber()
		{
			if (null == s_drawLayerNumber)
			{
				return;
			}
			// Removal uses the current m_drawLayer, so Add and Remove must see the same value.
			s_drawLayerNumber[(int)m_drawLayer].Remove(this);
		}
		private void AddGrab3dNumber()
		{
			if (!s_grab3dNumber.Contains(this))
			{
				s_grab3dNumber.Add(this);
			}
		}
		private void RemoveGrab3dNumber()
		{
			s_grab3dNumber.Remove(this);
		}

		private void GetEffectAnimBehaviours()
		{
			if ((null != m_effectAnimBehaviours) && (null != m_effectAnimBehavioursAll))
			{
				return;
			}

			var list = new List<NcEffectAniBehaviour>();
			var listAll = new List<NcEffectAniBehaviour>();
			// Includes inactive children.
			var effectAnimBehaviours = gameObject.GetComponentsInChildren<NcEffectAniBehaviour>(true);
			for (int i = 0; i < effectAnimBehaviours.Length; i++)
			{
				if ((null != effectAnimBehaviours[i]) && (effectAnimBehaviours[i].bCheckAnimationEnd))
				{
					list.Add(effectAnimBehaviours[i]);
				}
				listAll.Add(effectAnimBehaviours[i]);
			}
			m_effectAnimBehaviours = list.ToArray();
			m_effectAnimBehavioursAll = listAll.ToArray();
		}
		
		private void GetRenderers()
		{
			// Only m_renderers is checked, and both arrays are filled together below.
			if (null != m_renderers)
			{
				return;
			}

			var list = new List<Renderer>();
			var listAll = new List<Renderer>();
			var renderers = gameObject.GetComponentsInChildren<Renderer>(true);
			for (int i = 0; i < renderers.Length; i++)
			{
				listAll.Add(renderers[i]);
				// Trails and renderers disabled at gather time are left out of m_renderers, so
				// SetAllRendererFlag never turns on a renderer that started disabled.
				if ((renderers[i] is TrailRenderer) || !renderers[i].enabled)
				{
				}
				else
				{
					list.Add(renderers[i]);
				}
			}

			int _EffectUnitAlpha = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._EffectUnitAlpha);

			m_renderers = new RendererSystemInfo[list.Count];
			if (null != m_renderers)
			{
				for (int i = 0; i < list.Count; i++)
				{
					m_renderers[i].m_renderer = list[i];
					m_renderers[i].m_effectAlphaArray = new float[list[i].materials.Length];
					if (!m_renderers[i].m_effectAlphaArray.IsNullOrEmpty())
					{
						for (int j = 0; j < list[i].materials.Length; j++)
						{
							var material = list[i].materials[j];
							if (material.HasProperty(_EffectUnitAlpha))
							{
								m_renderers[i].m_effectAlphaArray[j] = material.GetFloat(_EffectUnitAlpha);
							}
							else
							{
								m_renderers[i].m_effectAlphaArray[j] = 1.0f;

							}
						}
					}
				}
			}
			// Same per-material alpha capture, for every renderer.
			m_renderersAll = new RendererSystemInfo[listAll.Count];
			if (null != m_renderersAll)
			{
				for (int i = 0; i < listAll.Count; i++)
				{
					m_renderersAll[i].m_renderer = listAll[i];
					m_renderersAll[i].m_effectAlphaArray = new float[listAll[i].materials.Length];
					if (!m_renderersAll[i].m_effectAlphaArray.IsNullOrEmpty())
					{
						for (int j = 0; j < listAll[i].materials.Length; j++)
						{
							var material = listAll[i].materials[j];
							if (material.HasProperty(_EffectUnitAlpha))
							{
								m_renderersAll[i].m_effectAlphaArray[j] = material.GetFloat(_EffectUnitAlpha);
							}
							else
							{
								m_renderersAll[i].m_effectAlphaArray[j] = 1.0f;

							}
						}
					}
				}
			}
		}

		private void SetAllRendererFlag(bool flag)
		{
			if (null != m_renderers)
			{
				for (int i = 0; i < m_renderers.Length; i++)
				{
					// Renderers destroyed since gathering compare equal to null and are skipped.
					if (null == m_renderers[i].m_renderer)
					{
						continue;
					}
					m_renderers[i].m_renderer.enabled = flag;
				}
			}
		}

		private void UpdateLoopFlag()
		{
			// Recomputed from the particle systems' own loop settings.
			m_isLoop = false;
			if (!m_isLoop && (null != m_particleSystemInfo) && (0 < m_particleSystemInfo.Length))
			{
				for (int i = 0; i < m_particleSystemInfo.Length; i++)
				{
					if (null == m_particleSystemInfo[i].m_particleSystem)
					{
						continue;
					}
					if (m_particleSystemInfo[i].m_particleSystem.main.loop)
					{
						m_isLoop = true;
						break;
					}
				}
			}
		}
		private void SetLoopFlag(bool flag)
		{
			// Used by FadeOut: each system's loop setting is overwritten, so with false the
			// systems end after their current cycle and the alive check in Update can then stop
			// the effect.
			m_isLoop = false;
			if ((null != m_particleSystemInfo) && (0 < m_particleSystemInfo.Length)) {
				for (int i = 0; i < m_particleSystemInfo.Length; i++) {
					if (null == m_particleSystemInfo[i].m_particleSystem) {
						continue;
					}
					var main = m_particleSystemInfo[i].m_particleSystem.main;
					main.loop = flag;
				}
			}
		}
		private void SetAllEffectLightFlag(bool flag)
		{
			// Fetched lazily when Initialize has not cached the lights.
			if (null == m_effectLights)
			{
				m_effectLights = this.gameObject.GetComponentsInChildren<RenderEffectLight>();
			}
			if (null != m_effectLights)
			{
				for (int i = 0; i < m_effectLights.Length; i++)
				{
					m_effectLights[i].enabled = flag;
				}
			}
		}

		private void UpdateTransform()
		{
			var cameraBase = RenderCameraUtility.mainCamera;
			if (null != cameraBase)
			{
				if (m_traceMainCameraPosition)
				{
					// The unit takes the main camera's position and rotation when the trace flags
					// are set.
					this.transform.position = (cameraBase.gameObject.transform.position);
				}
				if (m_traceMainCameraRotation)
				{
					this.transform.rotation = (cameraBase.gameObject.transform.rotation);
				}
				var cutNum = RenderCameraUtility.cutNumberMainCamera;
				if (m_mainCameraCutNum != cutNum)
				{
					// Only tracing effects replay and record the new cut, so a non-tracing effect
					// never records it.
					if (m_traceMainCameraPosition || m_traceMainCameraRotation)
					{
						ReplayParticle();
						m_mainCameraCutNum = cutNum;
					}
				}
			}
			switch (m_billboardMode)
			{
				case BillboardMode.Full:
					{
						if (null != cameraBase)
						{
							// Full billboard: faces the camera using the camera's up vector.
							this.transform.LookAt(cameraBase.transform, cameraBase.transform.up);
						}
						break;
					}
				case BillboardMode.AxisY:
					{
						if (null != cameraBase)
						{
							Vector3 camppos;
							var tmpPos = cameraBase.transform.position;
							// The target takes the camera's x and z with this object's own y, so
							// the unit turns only about the vertical axis. For example, self at y
							// 2 and camera at (5, 10, 3) gives a target of (5, 2, 3).
							camppos = new Vector3(tmpPos.x, this.transform.position.y, cameraBase.transform.position.z);
							this.transform.LookAt(camppos, Vector3.up);
						}
						break;
					}
			}
		}
		private void UpdateDrawLayer(GameObject obj)
		{
			if (null == obj)
			{
				return;
			}

			// Sets both the Unity layer and whether particles follow the transform scale; called
			// once per object in the hierarchy.
			switch (m_drawLayer)
			{
				case DrawLayer.Normal:
					obj.layer = LayerMask.NameToLayer("Default");
					m_particleScaleFlag = true;
					break;
				case DrawLayer.Near:
					obj.layer = LayerMask.NameToLayer("RenderNear");
					m_particleScaleFlag = true;
					break;
				case DrawLayer.Distortion:
					obj.layer = LayerMask.NameToLayer("RenderDistortion");
					m_particleScaleFlag = true;
					break;
				case DrawLayer.BlendBuffer:
					obj.layer = LayerMask.NameToLayer("RenderBlendBuffer");
					m_particleScaleFlag = true;
					break;
				case DrawLayer.MapTexture:
					obj.layer = LayerMask.NameToLayer("RenderMapTexture");
					m_particleScaleFlag = true;
					break;
				case DrawLayer.Distortion2D:
					obj.layer = LayerMask.NameToLayer("RenderDistortion2D");
					m_particleScaleFlag = false;
					break;
				case DrawLayer.UI_back:
					obj.layer = LayerMask.NameToLayer("UI_Back");
					m_particleScaleFlag = false;
					break;
				case DrawLayer.UI_front:
					obj.layer = LayerMask.NameToLayer("UI_Front");
					m_particleScaleFlag = false;
					break;
			}
			// The recursion reaches every child, including inactive ones.
			for (int i = 0; i < obj.transform.childCount; i++)
			{
				UpdateDrawLayer(obj.transform.GetChild(i).gameObject);
			}
		}

		private void UpdateSpeed()
		{
			// For example, speed 2 with a pause scale of 0 gives 0 and freezes particles and
			// animators. The compare with m_speedPrev skips the writes when nothing changed.
			m_speedInner = m_speed * m_pauseTimeScale;
			if (m_speedPrev == m_speedInner)
			{
				return;
			}
			m_speedPrev = m_speedInner;
			if ((null != m_particleSystemInfo) && (0 < m_particleSystemInfo.Length))
			{
				for (int i = 0; i < m_particleSystemInfo.Length; i++)
				{
					if (null == m_particleSystemInfo[i].m_particleSystem)
					{
						continue;
					}

					var main = m_particleSystemInfo[i].m_particleSystem.main;
					main.simulationSpeed = m_speedInner;
				}
			}
			for (int i = 0; i < m_animators.Length; i++)
			{
				m_animators[i].speed = m_speedInner;
			}
		}

		private void UpdateAlpha()
		{
			// A running fade sets alpha before the change check, so every fading frame is pushed.
			if (m_interporateAlpha.IsInterporate())
			{
				var deltaTime = RenderUtility.GetDeltaTime();
				bool endFlag = false;
				alpha = m_interporateAlpha.Update(deltaTime, out endFlag);
			}
			if (m_alphaPrev == m_alpha)
			{
				return;
			}
			m_alphaPrev = m_alpha;
			int _EffectUnitAlpha = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._EffectUnitAlpha);
			if ((null != m_particleSystemInfo) && (0 < m_particleSystemInfo.Length))
			{
				for (int i = 0; i < m_particleSystemInfo.Length; i++)
				{
					if (null == m_particleSystemInfo[i].m_particleSystem)
					{
						continue;
					}
					var renderer = m_particleSystemInfo[i].m_particleSystem.gameObject.GetComponent<Renderer>();
					if (null != renderer)
					{
						var material = renderer.material;
						if (null != material)
						{
							// Final alpha is the captured base times m_alpha, for example 0.8 ×
							// 0.5 = 0.4; multiplying the base keeps repeated updates from
							// compounding.
							var alpha = m_particleSystemInfo[i].m_effectAlpha * m_alpha;
							material.SetFloat(_EffectUnitAlpha, alpha);
						}
					}
				}
			}
			for (int i = 0; i < m_trailRenderers.Length; i++)
			{
				m_trailRenderers[i].Alpha = m_alpha;
			}
			for (int i = 0; i < m_renderers.Length; i++)
			{
				// Renderers carrying a ParticleSystem are skipped here because the loop above
				// already set their alpha.
				var particleSystem = m_renderers[i].m_renderer.gameObject.GetComponent<ParticleSystem>();
				if (null != particleSystem)
				{
					continue;
				}
				for (int j = 0; j < m_renderers[i].m_renderer.materials.Length; j++)
				{
					var alpha = m_renderers[i].m_effectAlphaArray[j] * m_alpha;
					m_renderers[i].m_renderer.materials[j].SetFloat(_EffectUnitAlpha, alpha);
				}
			}
		}

		private void UpdateColor()
		{
			if (null == LightmapSettings.lightProbes)
			{
				return;
			}
			var pos = transform.position;
			if (null != m_anchorLightProbes)
			{
				pos = m_anchorLightProbes.position;
			}
			Color color;
			// A rate of 0 or below gives white and 1 or above gives the probe color. Between them
			// Lerp blends, so 0.25 moves white a quarter of the way toward the probe color.
			if (m_lightProbesRate <= 0.0f)
			{
				color = Color.white;
			}
			else if (m_lightProbesRate >= 1.0f)
			{
				color = GetLightProbesColor(pos, GetComponent<Renderer>());
			}
			else
			{
				color = Color.Lerp(Color.white, GetLightProbesColor(pos, GetComponent<Renderer>()), m_lightProbesRate);
			}
			// Only particle system renderers receive _ProbesColor; other renderers are untouched.
			if (null == m_particleSystemInfo)
			{
				return;
			}
			for (int i = 0; i < m_particleSystemInfo.Length; i++)
			{
				if (null == m_particleSystemInfo[i].m_particleSystem)
				{
					continue;
				}
				m_particleSystemInfo[i].m_particleSystem.gameObject.GetComponent<Renderer>().material.SetColor(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._ProbesColor), color);
			}

		}
		private Color GetLightProbesColor(Vector3 pos, Renderer r)
		{
			if (null == LightmapSettings.lightProbes || LightmapSettings.lightProbes.count <= 0)
			{
				return Color.white;
			}

			UnityEngine.Rendering.SphericalHarmonicsL2 shl2;
			// Samples the spherical harmonics at pos, using the renderer as a hint. Each channel
			// is built from coefficients in its own row (0 red, 1 green, 2 blue), and alpha is
			// fixed at 1.
			LightProbes.GetInterpolatedProbe(pos, r, out shl2);
			float R32 = shl2[0, 2];
			float R10 = shl2[0, 0] - shl2[0, 6];
			float R21 = shl2[1, 2];
			float R11 = shl2[1, 0] - shl2[1, 6];
			float R30 = shl2[2, 2];
			float R1_1 = shl2[2, 0] - shl2[2, 6];
			float R20 = shl2[0, 6] * 3.0f;
			float R2_1 = shl2[1, 6] * 3.0f;
			float R2_2 = shl2[2, 6] * 3.0f;
			Color color = new Color(R10 - R32 + R20, R11 - R21 + R2_1, R1_1 - R30 + R2_2, 1.0f);
			return color;
		}

		public void ReplayParticle()
		{
			// Restarts every cached system from time zero; used when the camera cut changes.
			if (null != m_particleSystemInfo)
			{
				for (int i = 0; i < m_particleSystemInfo.Length; i++)
				{
					if (null == m_particleSystemInfo[i].m_particleSystem)
					{
						continue;
					}
					m_particleSystemInfo[i].m_particleSystem.Simulate(0);
					m_particleSystemInfo[i].m_particleSystem.Play();

				}
			}
		}

		public void SetEmissionRate(float rate)
		{
			// Stores only the multiplier; a playing Update applies it later. This must follow
			// Initialize, which creates the array.
			m_emissionRate[0] = rate;
		}
		private void UpdateEmissionRate()
		{
			if ((null == m_particleSystemInfo) || (0 >= m_particleSystemInfo.Length))
			{
				return;
			}
			if (m_emissionRate[0] == m_emissionRate[1])
			{
				return;
			}
			for (int i = 0; i < m_particleSystemInfo.Length; i++)
			{
				// For example, a base rate of 20 with multiplier 0.5 gives 10. Slot 1 then records
				// 0.5, so the value is not pushed again.
				RenderUtility.SetEmissionRate(m_particleSystemInfo[i].m_particleSystem, m_particleSystemInfo[i].m_emissionRate * m_emissionRate[0]);
			}
			m_emissionRate[1] = m_emissionRate[0];
		}

		private void UpdateParticleScale()
		{
			if (!m_particleScaleFlag)
			{
				return;
			}
			if ((null == m_particleSystemInfo) || (0 >= m_particleSystemInfo.Length))
			{
				return;
			}
			// The largest axis of lossyScale scales both start size and start speed.
			m_particleScale[0] = Mathf.Max(transform.lossyScale.x, Mathf.Max(transform.lossyScale.y, transform.lossyScale.z));
			if (m_particleScale[0] == m_particleScale[1])
			{
				return;
			}
			for (int i = 0; i < m_particleSystemInfo.Length; i++)
			{
				if (null == m_particleSystemInfo[i].m_particleSystem)
				{
					continue;
				}
				var main = m_particleSystemInfo[i].m_particleSystem.main;
				main.startSize = m_particleSystemInfo[i].m_startSize * m_particleScale[0];
				main.startSpeed = m_particleSystemInfo[i].m_startSpeed * m_particleScale[0];
			}
			m_particleScale[1] = m_particleScale[0];
		}


		public bool Replay()
		{
			// Refused while playing, while a replay is pending or during the stop countdown.
			// Success clears m_isDiscard, so a later stop takes effect again.
			if (isPlaying)
			{
				return false;
			}
			m_replay = true;
			m_isDiscard = false;
			return true;
		}
		public void FadeOut()
		{
			SetLoopFlag(false);
		}
		private void StopInner()
		{
			// m_isDiscard makes a second stop a no-op until Replay.
			if (m_isDiscard)
			{
				return;
			}
			if (!m_reuseFlag)
			{
				// Without reuse, the object is destroyed. Object.Destroy is deferred until after
				// the current update loop, so the stop callback runs while the object still
				// exists.
				GameObject.Destroy(this.gameObject);
				if (null != m_stopCallback)
				{
					OtherExtension.Call(m_stopCallback);
				}
			}
			else
			{
				// With reuse, renderers and lights are hidden and particles and trails stopped,
				// but the object is kept for Replay.
				SetAllRendererFlag(false);
				SetAllEffectLightFlag(false);
				if (null != m_particleSystemInfo)
				{
					for (int i = 0; i < m_particleSystemInfo.Length; i++)
					{
						if (null == m_particleSystemInfo[i].m_particleSystem)
						{
							continue;
						}
						m_particleSystemInfo[i].m_particleSystem.Stop();
					}
				}
				for (int i = 0; i < m_trailRenderers.Length; i++)
				{
					m_trailRenderers[i].Stop();
				}
			}
			m_isDiscard = true;
		}

		public void Stop(System.Action stopCallback = null)
		{
			m_stopCallback = stopCallback;
			// The countdown restarts on every Stop, even when StopInner returns early because the
			// unit is already discarded.
			m_stopOrder = 3;
			StopInner();
		}

		public void SetInterporateAlpha(float srcAlpha, float dstAlpha, float time)
		{
			// Linear one-shot fade from srcAlpha to dstAlpha over time. The immediate UpdateAlpha
			// call already advances the fade by one delta time.
			m_interporateAlpha.SetParameter(srcAlpha, dstAlpha, time, Ease.Linear, RenderInterporateTime.InterporateType.OneShot);
			UpdateAlpha();
		}

		public static int GetDrawLayerNumber(DrawLayer layer)
		{
			if (null != s_drawLayerNumber)
			{
				// Number of units currently registered on that layer, or 0 before any unit has
				// initialized.
				return s_drawLayerNumber[(int)layer].Count;
			}
			return 0;
		}
		public static int GetGrab3dNumber()
		{
			if (null != s_grab3dNumber)
			{
				return s_grab3dNumber.Count;
			}
			return 0;
		}

		public override void OnPause()
		{
			// OnPause and OnResume only forward to the base class.
			base.OnPause();
		}

		public override void OnResume()
		{
			base.OnResume();
		}
	}
}
