/*
 * Makes map objects such as foliage sway when a character walks into them. The nested controller
 * collects materials from child renderers that allow vertex animation. Each Update, it advances a
 * ping-pong interpolation and writes shader values only when they change. OnEnter works out a
 * horizontal push direction from the character and starts a new swing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// 干渉物 マップオブジェクトの頂点アニメーションをする
	/// </summary>
	public class FieldInteractionMapVertex : FieldInteraction
	{
		protected class FieldMapVertexAnimatorController
		{
			[System.NonSerialized]	private		float							m_rate						= 0.0f;

			private List<Material>					m_materialList				= new List<Material>();

			private RenderInterporateTime			m_interporateTime			= new RenderInterporateTime();

			private Vector3							m_hitDir					= Vector3.forward;

			[System.NonSerialized]	private		float							m_responseTime				= 0.3f;	// ＜コンテンツ毎＞当たった時の応答時間
			[System.NonSerialized]	private		float							m_swingPower				= 3.0f;	// ＜コンテンツ毎＞触れた際に離れる強さ
			[System.NonSerialized]	private		float							m_swingKeepTime				= 0.3f;	// ＜コンテンツ毎＞弾み開始から弾み終了までの時間

			/// <summary>
			/// The -1 start differs from any real rate, so the first OnUpdate writes values even
			/// when the rate is 0.
			/// </summary>
			[System.NonSerialized]	private		float							m_ratePrev					= -1.0f;

			[System.NonSerialized]	private		float							m_animationRate				= 1.0f;
			[System.NonSerialized]	private		float							m_animationRatePrev			= -1.0f;

			//--------------------------------------------------------

			public	float	responseTime
			{
				get	{ return m_responseTime; }
				set	{ m_responseTime = value; }
			}

			public	float	swingPower
			{
				get	{ return m_swingPower; }
				set	{ m_swingPower = value; }
			}

			public	float	swingKeepTime
			{
				get	{ return m_swingKeepTime; }
				set	{ m_swingKeepTime = value; }
			}

			//------------------------------------------------

			public	float	rate
			{
				get { return m_rate; }
			}

			public	float	animationRate
			{
				get	{ return m_animationRate; }
				set	{ m_animationRate = value; }
			}

			//--------------------------------------------------------
			// インタフェース

			public void OnStart( GameObject gameObject )
			{
				// Collects materials once. Renderers added later are not animated.
				m_interporateTime.Initialize();

				Renderer[]			rendererArray							= gameObject.GetComponentsInChildren<Renderer>();
				if(rendererArray != null)
				{
					for(int i = 0 ; i < rendererArray.Length ; ++ i)
					{
						if(RenderMapVertexAnimatorSub.IsEnableAnimation(rendererArray[i].gameObject))
						{
							for(int j = 0 ; j < rendererArray[i].materials.Length ; ++ j)
							{
								// Renderer.materials gives this renderer its own material
								// instances, so shader changes affect only this object.
								Material		material							= rendererArray[i].materials[j];
								if(material != null)
								{
									m_materialList.SafeAdd( material );
								}
							}
						}
					}
				}
			}

			public void OnUpdate()
			{
				//------------------------------------------------
				// 補間

				if(m_interporateTime.IsInterporate() == true)
				{
					// The rate only advances while an interpolation runs. Afterwards it keeps its
					// last value and no shader writes happen.
					float	deltaTime	= RenderUtility.GetDeltaTime();

					bool	isFinish;
					m_rate	= m_interporateTime.Update(deltaTime, out isFinish);
				}

				//------------------------------------------------
				// 基本フェード

				if(m_ratePrev != m_rate)
				{
					int		vectorRateShaderPropertyId	= RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVextexAnimationVectorRate);
					int		contactDirShaderPropertyId	= RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationContactDir);
					int		contactRateShaderPropertyId	= RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationContactRate);

					// Pushes the rate, swing power and hit direction into every collected
					// material. This happens only on frames where the rate changed.
					for(int i = 0 ; i < m_materialList.Count ; ++ i)
					{
						RenderUtility.SetMaterialFloat	(m_materialList[i], RenderShaderPropertyID.ShaderPropertyID._MapVextexAnimationVectorRate, m_rate, vectorRateShaderPropertyId);
						RenderUtility.SetMaterialFloat	(m_materialList[i], RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationContactDir, swingPower, contactRateShaderPropertyId);
						m_materialList[i].SetVector		(contactDirShaderPropertyId, m_hitDir);
					}

					m_ratePrev	= m_rate;
				}

				//------------------------------------------------
				// アニメーションタイムフェード

				if(m_animationRatePrev != m_animationRate)
				{
					int		animationShaderPropertyId	= RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationRate);

					for(int i = 0 ; i < m_materialList.Count ; ++ i)
					{
						RenderUtility.SetMaterialFloat	(m_materialList[i], RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationRate, m_animationRate, animationShaderPropertyId);
					}

					m_animationRatePrev	= m_animationRate;
				}
			}

			/// <summary>
			/// アニメーション開始
			/// </summary>
			/// <param name="hitDir"></param>
			public void PlayOneShotAnimation(ref Vector3 hitDir)
			{
				m_hitDir	= hitDir;

				// A hit during a running swing passes the interpolator's current m_time as the new
				// start instead of 0. Either way it runs to 1 over responseTime and back in
				// ping-pong, using swingKeepTime.
				if(m_interporateTime.IsInterporate() == true)
				{
					float	time	= m_interporateTime.m_time;
					m_interporateTime.SetParameter(time, 1.0f, responseTime, Ease.Linear, RenderInterporateTime.InterporateType.PingPong, swingKeepTime);
				}
				else
				{
					m_interporateTime.SetParameter(0.0f, 1.0f, responseTime, Ease.Linear, RenderInterporateTime.InterporateType.PingPong, swingKeepTime);
				}
			}
		}

		//--------------------------------------------------------
		// 大域変数

		[System.NonSerialized]	protected								FieldMapVertexAnimatorController		m_mapVertexAnimatorController	= null;

		[SerializeField]						protected				float									m_contactResponseTime			= 0.0f;	// ＜コンテンツ毎＞当たった時の応答時間
		[SerializeField]						protected				float									m_contactSwingPower				= 0.0f;	// ＜コンテンツ毎＞触れた際に離れる強さ
		[SerializeField]						protected				float									m_contactSwingKeepTime			= 0.0f;	// ＜コンテンツ毎＞弾み開始から弾み終了までの時間

		//--------------------------------------------------------

		public float	animationRate
		{
			// Writes are dropped until Awake has created the controller.
			set
			{
				if(m_mapVertexAnimatorController != null)
				{
					m_mapVertexAnimatorController.animationRate	= value;
				}
			}
		}

		//--------------------------------------------------------

		public void SetContactParameter(float contactResponseTime, float contactSwingPower, float contactSwingKeepTime)
		{
			// These values reach the controller only when Start copies them, so calls made after
			// Start have no effect on the swing.
			m_contactResponseTime	= contactResponseTime;
			m_contactSwingPower		= contactSwingPower;
			m_contactSwingKeepTime	= contactSwingKeepTime;
		}

		//--------------------------------------------------------
		// Mono継承関数

		protected override void Awake()
		{
			base.Awake();

			m_mapVertexAnimatorController	= new FieldMapVertexAnimatorController();
		}

		protected void Start()
		{
			if(m_mapVertexAnimatorController != null)
			{
				// The serialized per-object values replace the controller's defaults of 0.3, 3.0
				// and 0.3. Fields left at 0 give zero response time and power.
				m_mapVertexAnimatorController.responseTime	= m_contactResponseTime;
				m_mapVertexAnimatorController.swingPower	= m_contactSwingPower;
				m_mapVertexAnimatorController.swingKeepTime	= m_contactSwingKeepTime;
				m_mapVertexAnimatorController.OnStart(this.gameObject);
			}
		}

		protected void Update()
		{
			if(m_mapVertexAnimatorController != null)
			{
				m_mapVertexAnimatorController.OnUpdate();
			}
		}

		protected override void OnEnter(Collider other)
		{
			Vector3				center					= transform.position;
			Bounds				bounds					= new Bounds(center, new Vector3(0.1f, 0.1f, 0.1f));
			// A 0.1-unit box at the object's position is tested against the camera planes. Hits on
			// objects off screen start no swing.
			if(RenderCameraUtility.TestPlanesAABB(bounds)== false)
			{
				return;
			}

			// Both points are flattened to y = 0, so the push direction is horizontal and points
			// from the character toward the object.
			center.y									= 0.0f;

			Vector3				hitPos					= other.gameObject.transform.position;
			hitPos.y									= 0.0f;

			Vector3				hitDir					= (center - hitPos).normalized;
			// When the character stands exactly on the object's position, normalizing gives a zero
			// vector. The direction then falls back to (1, 0, 0).
			if(hitDir.sqrMagnitude < 0.0001f)
			{
				hitDir.x								= 1.0f;
			}

			//----------------------------

			if(m_mapVertexAnimatorController != null)
			{
				m_mapVertexAnimatorController.PlayOneShotAnimation(ref hitDir);
			}
		}
	}
}
