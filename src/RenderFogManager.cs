/*
 * Blends a main and a sub fog setting into a current one and sends it to the global shader state.
 * Update copies the main setting into the current one and interpolates toward the sub setting by
 * the blend rate when that rate is positive. It then either disables the global fog keyword, or
 * enables it and publishes the fog parameters and color. The static coroutine ramps the blend rate
 * over time through SetSubParameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
/// <summary>
/// フォグ描画処理用のクラス
/// </summary>
[Serializable]
public class RenderFogManager
{
	/// <summary>
	/// デフォルトのフォグ設定
	/// </summary>
	[SerializeField]
	private RenderFogParameter m_mainParameter = null;

	/// <summary>
	/// サブのフォグ設定
	/// </summary>
	[SerializeField]
	private RenderFogParameter m_subParameter = null;

	/// <summary>
	/// メインとサブを合算した現在のフォグ設定
	/// </summary>
	[SerializeField]
	private RenderFogParameter m_currentParameter = null;

	/// <summary>
	/// サブのフォグ設定をブレンドする割合
	/// </summary>
	[SerializeField]
	private float m_blendRate = 0.0f;

	/// <summary>
	/// フォグの強さによる係数
	/// </summary>
	[SerializeField]
	private float m_fogRate = 1.0f;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Replaces all three settings with new instances, discarding any serialized values; Update
		// and SetSubParameter rely on them being non-null.
		m_mainParameter = new RenderFogParameter();
		m_subParameter = new RenderFogParameter();
		m_currentParameter = new RenderFogParameter();
	}

	/// <summary>
	/// メインのフォグ設定を取得/設定
	/// </summary>
	public RenderFogParameter mainParameter
	{
		get { return m_mainParameter; }
		set { m_mainParameter = value; }
	}

	/// <summary>
	/// 現在のフォグ設定を取得
	/// </summary>
	public RenderFogParameter currentParameter
	{
		get { return m_currentParameter; }
	}

	/// <summary>
	/// サブのフォグ設定をブレンドする割合を取得/設定
	/// </summary>
	public float blendRate
	{
		get { return m_blendRate; }
		set { m_blendRate = value; }
	}

	/// <summary>
	/// フォグの強さによる係数を取得/設定
	/// </summary>
	public float fogRate
	{
		get { return m_fogRate; }
		set { m_fogRate = value; }
	}

	/// <summary>
	/// 設定を初期化
	/// </summary>
	public void SetDefault()
	{

	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		// Unity's built-in fog is turned off on every Update, leaving fog to the shader keyword
		// path.
		RenderSettings.fog = false;
        RenderParameterManager paramManager = RenderManager.ParameterManager;

		this.m_currentParameter.CopyParameter(ref m_mainParameter);
		if(0.0f < m_blendRate)
		{
			RenderFogParameter.Lerp(m_currentParameter, m_mainParameter, m_subParameter, m_blendRate);
		}

		// Fog is off when flag, color alpha or fogRate makes the product zero or negative: flag 1,
		// alpha 0.5 and fogRate 0 give 0, so the keyword is disabled and the color cleared.
		if((m_currentParameter.m_flag * m_currentParameter.m_color.a * m_fogRate) <= 0.0f)
		{
			Shader.DisableKeyword("GARVETO_SHADER_ENABLE_GLOBAL_FOG");
            if(paramManager != null)
            {
                paramManager.SetParameterColor(RenderParameterManager.ID._gFogColor, Color.clear);
            }
			return; // 必要ないので計算しない。
		}

		Shader.EnableKeyword("GARVETO_SHADER_ENABLE_GLOBAL_FOG");
        if(paramManager != null)
        {
            paramManager.SetParameterVector4(RenderParameterManager.ID._gFogParameter, m_currentParameter.GetFogParameter());
        }
        if(paramManager != null)
        {
            paramManager.SetParameterColor(RenderParameterManager.ID._gFogColor, m_currentParameter.m_color);
        }
	}

	public void SetSubParameter(float start, float end, Color color, float rate)
	{
		m_subParameter.m_start = start;
		m_subParameter.m_end = end;
		// The sub setting is always marked enabled here.
		m_subParameter.m_flag = 1.0f;
		m_subParameter.m_color = color;
		m_blendRate = rate;
	}

	public void ClearSubParameter()
	{
		// Only the rate is zeroed; the sub values stay for the next SetSubParameter.
		m_blendRate = 0.0f;
	}

	/// <summary>
	/// フォグ変更を実行する
	/// </summary>
	/// <param name="start">画面からフォグ開始までの距離。</param>
	/// <param name="end">画面からフォグ終了までの距離。</param>
	/// <param name="color">フォグの色。</param>
	/// <param name="time">更新時間。</param>
	/// <returns>IEnumerator</returns>
	public static IEnumerator UpdateFogCoroutine(float start, float end, Color color, float time, float startRate, float endRate)
	{
		startRate = Mathf.Clamp(startRate, 0.0f, 1.0f);
		endRate = Mathf.Clamp(endRate, 0.0f, 1.0f);

		// A zero duration applies endRate at once, ignoring startRate.
		if(time == 0f)
        {
            var fogManager = RenderManager.Fog;
            if(fogManager != null)
            {
        		fogManager.SetSubParameter(start, end, color, endRate);
    	    }
            yield break;
        }

		var dist = endRate - startRate;
		{
			bool finish = false;
			float progress = 0.0f;
			while(!finish)
			{
				// While paused, the loop waits one extra frame per iteration but still advances
				// progress afterwards.
				if(SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
				{
					yield return null;
				}

				progress += Time.deltaTime;
				if(time <= progress)
				{
					progress = time;
					finish = true;
				}

				// Linear ramp from startRate to endRate: with rates 0 and 1 and time 2, progress
				// 0.5 gives 0.25. The last step clamps progress to time, so the end rate is
				// reached exactly.
				float rate = progress / time;
				float result = startRate + (rate * dist);

				var fogManager = RenderManager.Fog;
				if(fogManager != null)
				{
					fogManager.SetSubParameter(start, end, color, result);
				}

				yield return null;
			}
		}
	}
}
}
