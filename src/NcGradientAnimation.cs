/*
 * Animates one or two shader color properties on the renderer's material along Gradient curves
 * over a set duration. Start records the start time and either hides the renderer until the delay
 * ends or starts the timer right away. Each LateUpdate turns timer time into a rate relative to
 * the duration and passes it to UpdateAnimation. UpdateAnimation evaluates the gradients into the
 * material. Once the rate passes 1, it ends the animation, then deactivates or destroys the
 * object. Replay resets restore the transform captured in Awake and start the animation again.
 */
using UnityEngine;
using Garveto;

public class NcGradientAnimation : NcEffectAniBehaviour
{
	[SerializeField]
	public GRADIENT_COLOR_MODE			m_GradientMode;
	
	public float						m_fDelayTime = 0.0f;
	public float						m_fDurationTime = 0.6f;
	public bool							m_bAutoDestruct = true;

	protected float						m_fStartTime = 0.0f;
	/// <summary>
	/// Offset that moves the start earlier and is added to timer time. With a duration of 0.6 and
	/// an offset of 0.3, the first rate is 0.5.
	/// </summary>
	public float						m_fAddElapsedTime = 0.0f;

	public Gradient						m_Gradient1 = new Gradient();
	public Gradient						m_Gradient2 = new Gradient();

	protected float						m_fElapsedRate = 0.0f;

	protected string					m_ColorName1st;
	protected string					m_ColorName2nd;

	protected Material					m_MainMaterial = null;
	protected MeshFilter				m_MainMeshFilter = null;
	protected MeshFilter[]				m_ChildMeshFilters = null;
	
	protected NcUvAnimation				m_NcUvAnimation = null;
	
	protected NcTransformTool			m_NcTansform;
	
	protected bool						m_bSavedOriginalValue = false;


	public enum GRADIENT_COLOR_MODE
	{
		COLOR_1ST = 0,
		COLOR_2ND = 1,
		COLOR_ALL = 2,
	}


	public override void OnReset()
	{
		base.OnReset();
	}

	/// <summary>
	/// Returns -1 when the component is disabled or inactive. Returns 1 when the animation has not
	/// started (start time still zero) or has not ended. Otherwise, or when the duration is not
	/// positive, it returns 0.
	/// </summary>
	public override int GetAnimationState()
	{
		int nState = -1;

		// 非アクティブ状態では動作させない
		if (!enabled || !NcEffectBehaviour.IsActive(gameObject))
		{
			return nState;
		}

		nState = 0;
		if (0.0f < m_fDurationTime)
		{
			if (m_fStartTime == 0.0f || !IsEndAnimation())
			{
				nState = 1;
			}
		}

		return nState;
	}
	
	
	public void ResetPosition()
	{
		m_NcTansform = new NcTransformTool(transform);
	}
	
	/// <summary>
	/// Restores the local transform snapshot and recomputes the start time. It then applies the
	/// start colors at once with rate 0.
	/// </summary>
	public override void ResetAnimation()
	{
		m_NcTansform.CopyToLocalTransform(transform);

		m_fStartTime = NcEffectBehaviour.GetEngineTime() - m_fAddElapsedTime;
		
		base.ResetAnimation();
		

		// With a delay, the timer is dropped; LateUpdate creates a new one through
		// InitAnimationTimer once the delay has elapsed.
		if (0.0f < m_fDelayTime)
		{
			m_Timer = null;
		}

		InitAnimation();
		UpdateAnimation(0.0f);
	}
	
	public void AdjustfElapsedTime( float fAddStartTime )
	{
		m_fAddElapsedTime = fAddStartTime;
	}
	
	public float GetRepeatedRate()
	{
		return m_fElapsedRate;
	}

	/// <summary>
	/// The transform is captured here, before anything moves it, so ResetAnimation can return to
	/// it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		ResetPosition();
	}

	private void Start ()
	{
		m_fStartTime = NcEffectBehaviour.GetEngineTime() - m_fAddElapsedTime;

		InitAnimation();

		if (0.0f < m_fDelayTime)
		{
			if (GetComponent<Renderer>())
			{
				GetComponent<Renderer>().enabled = false;
			}
		}
		else
		{
			InitAnimationTimer();
			UpdateAnimation(0.0f);
		}
	}

	private void LateUpdate ()
	{
		// A zero start time is taken to mean Start has not run yet.
		if (m_fStartTime == 0)
		{
			return;
		}

		if (!IsStartAnimation() && m_fDelayTime != 0.0f)
		{
			if ((NcEffectBehaviour.GetEngineTime()) < (m_fStartTime + m_fDelayTime))
			{
				return;
			}
		
			InitAnimationTimer();
			
			if (GetComponent<Renderer>())
			{
				GetComponent<Renderer>().enabled = true;
			}
		}

		// Example: 0.3 s on the timer, no offset and a duration of 0.6 give a rate of 0.5. With a
		// zero duration, raw seconds are used.
		float time		 = m_Timer.GetTime() + m_fAddElapsedTime;
		float elapsedTime = time;
		if (m_fDurationTime != 0.0f)
		{
			elapsedTime = time / m_fDurationTime;
		}

		UpdateAnimation(elapsedTime);
	}


	private void InitAnimation()
	{
		m_fElapsedRate = 0.0f;

		m_ColorName1st = "_Color1st";
		m_ColorName2nd = "_Color2nd";

		m_bSavedOriginalValue = true;
	}
	
	
	private void UpdateAnimation( float fElapsedRate )
	{
		m_fElapsedRate = fElapsedRate;
		

		// マテリアルを変更
		if (m_MainMaterial == null)
		{
			// Renderer.material returns this renderer's own material instance, so the color
			// changes do not touch the shared asset.
			m_MainMaterial = GetComponent<Renderer>().material;
			AddRuntimeMaterial(m_MainMaterial);
		}
		
		// グラデーション制御
		if (m_MainMaterial != null)
		{
			float fRate = fElapsedRate;
			Mathf.Clamp(fRate, 0.0f, 1.0f);

			// COLOR_1ST writes only the first property and COLOR_2ND only the second; any other
			// mode writes both.
			if (m_GradientMode == GRADIENT_COLOR_MODE.COLOR_1ST)
			{
				Color oColor = m_Gradient1.Evaluate(fRate);
				
				// 値を代入
				m_MainMaterial.SetColor(m_ColorName1st, oColor);
			}
			else if (m_GradientMode == GRADIENT_COLOR_MODE.COLOR_2ND)
			{
				Color oColor = m_Gradient2.Evaluate(fRate);
				
				// 値を代入
				m_MainMaterial.SetColor(m_ColorName2nd, oColor);
			}
			else
			{
				Color oColor = m_Gradient1.Evaluate(fRate);
				
				// 値を代入
				m_MainMaterial.SetColor(m_ColorName1st, oColor);

				oColor = m_Gradient2.Evaluate(fRate);
				
				// 値を代入
				m_MainMaterial.SetColor(m_ColorName2nd, oColor);
			}
		}

		// The end is reached only with a nonzero duration and a rate above 1. The IsEndAnimation
		// guard keeps OnEndAnimation from firing again.
		if( 0.0f != m_fDurationTime && 1.0f < m_fElapsedRate )
		{
			if (!IsEndAnimation())
			{
				OnEndAnimation();
			}
			
			// 削除.
			if (m_bAutoDestruct)
			{
				// In replay state the object is only deactivated, so OnResetReplayStage can
				// restart it.
				if( m_bReplayState )
				{
					NcEffectBehaviour.SetActiveRecursively(gameObject, false);
				}
				else
				{
					NcExtension.DestroyObject(gameObject);
				}
			}
		}
	}
	
	public float GetElapsedRate()
	{
		return m_fElapsedRate;
	}
	
	/// <summary>
	/// Example: a speed rate of 2 turns a duration of 0.6 into 0.3 and halves the delay.
	/// </summary>
	public override void OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
	{
		m_fDelayTime	 /= fSpeedRate;
		m_fDurationTime  /= fSpeedRate;
	}
	
	public override void OnSetReplayState()
	{
		base.OnSetReplayState();
	}
	
	public override void OnResetReplayStage( bool bClearOldParticle )
	{
		base.OnResetReplayStage(bClearOldParticle);
		
		ResetAnimation();
	}
}
