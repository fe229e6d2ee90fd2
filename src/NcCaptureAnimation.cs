/*
 * Runs a timed effect that, on the frame its elapsed rate reaches the capture point, copies the
 * main render buffer and applies the copy to this object's renderers as their main texture. Start
 * or ResetAnimation sets a start time shifted back by the added elapsed time. Update waits out any
 * delay, then turns timer time into a fraction of the duration. It then runs the capture step and
 * ends the animation once that fraction exceeds 1.
 */
using UnityEngine;

public class NcCaptureAnimation : NcEffectAniBehaviour {
	#region member variable
	[SerializeField]
	public float m_fDelayTime;
	public float m_fDurationTime = 0.6f;
	public float m_fCaptureTime;	// capture image

	protected float m_fStartTime;
	public float m_fAddElapsedTime;			// time to increase playback time forcefully
	protected float m_fElapsedRate;
	#endregion member variable

	#region NcEffectAniBehaviour implementation
	public override void OnReset() {
		base.OnReset();
	}
	/// <summary>
	/// Returns -1 when disabled or inactive, 1 while not yet started or still running with a
	/// positive duration, and otherwise 0.
	/// </summary>
	public override int GetAnimationState() {
		if(enabled == false || NcEffectBehaviour.IsActive(gameObject) == false)
			return -1;

		if(0.0f < m_fDurationTime) {
			if(m_fStartTime == 0.0f || IsEndAnimation() == false) {
				return 1;
			}
		}

		return 0;
	}
	public override void ResetAnimation() {
		m_fStartTime = NcEffectBehaviour.GetEngineTime() - m_fAddElapsedTime;
		base.ResetAnimation();
		// With a delay, the timer is cleared so that Update waits the delay again before it
		// restarts the timer.
		if(0.0f < m_fDelayTime)
			m_Timer = null;

		InitAnimation();
		UpdateAnimation(0.0f);
	}
	#endregion NcEffectAniBehaviour implementation

	public void AdjustfElapsedTime(float fAddStartTime) {
		m_fAddElapsedTime = fAddStartTime;
	}
	public float GetRepeatedRate() {
		return m_fElapsedRate;
	}

	#region MonoBehaviour implementation
	void Start() {
		m_fStartTime = NcEffectBehaviour.GetEngineTime() - m_fAddElapsedTime;
		InitAnimation();
		if(0.0f >= m_fDelayTime) {
			InitAnimationTimer();
			UpdateAnimation(0.0f);
		}

		m_renderers = GetComponents<Renderer>();
	}
	void Update() {
		// A start time of zero means neither Start nor ResetAnimation has run yet.
		if(m_fStartTime == 0.0f)
			return;

		if(IsStartAnimation() == false && m_fDelayTime != 0.0f) {
			if(NcEffectBehaviour.GetEngineTime() < m_fStartTime + m_fDelayTime)
				return;

			InitAnimationTimer();
		}

		float fElapsedTime = m_Timer.GetTime() + m_fAddElapsedTime;
		// With zero duration the rate is raw seconds. With the 0.6 default, 0.3 seconds gives a
		// rate of 0.5.
		float fElapsedRate = fElapsedTime;
		if(m_fDurationTime != 0.0f)
			fElapsedRate = fElapsedTime / m_fDurationTime;
		UpdateCapture(fElapsedRate);
		UpdateAnimation(fElapsedRate);
	}
	#endregion MonoBehaviour implementation

	private void InitAnimation() {
		m_fElapsedRate = 0.0f;
	}

	protected UnityEngine.Renderer[] m_renderers;
	public RenderTexture m_captureTexture;
	void UpdateCapture( float fElapsedRate )
	{
		// m_fElapsedRate still holds the previous frame's rate, so the copy fires only when the
		// rate reaches or crosses m_fCaptureTime. UpdateAnimation must therefore run after this
		// call.
		if (m_fElapsedRate <= m_fCaptureTime && m_fCaptureTime <= fElapsedRate)
		{
			Garveto.RenderManager.CopyMainBuffer();
		}
		// Reassigned and pushed to the renderers every frame, not only on capture frames.
		m_captureTexture = Garveto.RenderManager.MainCopyBuffer;
		Garveto.RenderUtility.ApplyShaderParameterTraverse(m_renderers, Garveto.RenderShaderPropertyID.ShaderPropertyID._MainTex, m_captureTexture);
	}
	private void UpdateAnimation(float fElapsedRate) {
		m_fElapsedRate = fElapsedRate;
		if(0.0f != m_fDurationTime && 1.0f < m_fElapsedRate) {
			if(IsEndAnimation() == false) {
				OnEndAnimation();
			}
		}
	}
	public float GetElapsedRate() { return m_fElapsedRate; }

	#region 캐릭터 애니메이션 완료율에 연동하여 이펙트 재생 속도 갱신 기능
	public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) {
		// A rate of 2 halves a 0.6 duration to 0.3. Repeated calls compound.
		m_fDelayTime /= fSpeedRate;
		m_fDurationTime /= fSpeedRate;
	}
	#endregion 캐릭터 애니메이션 완료율에 연동하여 이펙트 재생 속도 갱신 기능

	#region ui replay
	public override void OnSetReplayState() {
		base.OnSetReplayState();
	}
	public override void OnResetReplayStage(bool bClearOldParticle) {
		base.OnResetReplayStage(bClearOldParticle);

		ResetAnimation();
	}
	#endregion ui replay
}
