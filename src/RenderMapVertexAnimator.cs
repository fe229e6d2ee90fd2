/*
 * Drives a small animation texture from an AnimationCurve so that many child objects can sway,
 * each reading one column of it. When no scene texture is set, Awake finds the curve's key-time
 * range and loop mode, bakes the curve into a table of colors, and gives each of 64 columns its
 * own start time and speed. It then attaches a RenderMapVertexAnimatorSub, pointed at one column,
 * to every accepted object at the chosen depth, and passes the contact settings to its
 * FieldInteractionMapVertex. Each LateUpdate advances every column's time, copies the matching
 * baked color and uploads the texture. The static speed rate scales every instance and triggers a
 * rebake when it changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{

public class RenderMapVertexAnimator : PauseMonoBehaviour
{
	/// <summary>
	/// Key-time range and loop flag of a curve, filled by GetCurveInfo; for PingPong, m_endTime
	/// covers the forward pass and the return pass.
	/// </summary>
	[Serializable] public struct CurveInfo
	{
		public AnimationCurve	m_curve;
		public float			m_startTime;
		public float			m_endTime;
		public bool				m_loop;
	}

	public enum AlphaWrite : int
	{
		None,
		AxisY,
		AxisX,
	}

	/// <summary>
	/// Shared by every instance: it scales the time step in UpdateCurveTime and sets the bake step
	/// in UpdateTextureCurveColor, so changing it rebakes each table on its next use.
	/// </summary>
	public	static	float	speedRate
	{
		set
		{
			s_speedRate = value;
		}
		get
		{
			return s_speedRate;
		}
	}

	public Texture2D	animationTexture
	{
		get
		{
			return m_animationTexture;
		}
	}

			/// <summary>
			/// Either the serialized scene texture or a new 64 by 1 texture; each sub takes its U
			/// coordinate from this texture's width.
			/// </summary>
			Texture2D	m_animationTexture	= null;

	public		Vector3				m_animationVector			= Vector3.right;		//!<アニメーションさせる方向。
	public		int					m_componentLevel			= 0;					//!<アニメーション割当を行なうオブジェクトの参照深度。
	public		AnimationCurve		m_curve;													//!<アニメーションに使うカーブ。
	public		bool				m_curveRandomStart;											//!<アニメーションをランダムの時間から開始させるか。
	public		bool				m_curveRandomRate;											//!<アニメーションのアクションレート値をランダム決定させるか。
	public		float				m_curveRandomRateMin		= 0.5f;									//!<ランダムレートの最小値。
	public		float				m_curveRandomRateMax		= 1.0f;									//!<ランダムレートの最大値。
	public		bool				m_curveRandomSpeed;											//!<アニメーションの再生速度をランダム決定させるか。
	public		float				m_curveRandomSpeedMin		= 0.5f;									//!<アニメーションの再生速度の最小値。
	public		float				m_curveRandomSpeedMax		= 1.0f;									//!<アニメーションの再生速度の最大値。
	
	public		float				m_curveRate					= 1.0f;								//!<アニメーションに使うカーブのアクションレート。
	[HideInInspector]	public	CurveInfo			m_curveInfo = new CurveInfo();					//!<アニメーションに使うカーブの情報。

	public		AlphaWrite			m_alphaWrite				= AlphaWrite.None;						//!<アルファに使うカーブ。
	public		AnimationCurve		m_alphaCurve				= null;					//!<アルファに使うカーブの情報。

	public		float				m_contactResponseTime		= 0.1f;								//!<オブジェクト接触時のアニメーション反応時間。
	public		float				m_contactSwingPower			= 3.0f;								//!<オブジェクト接触時のアニメーション変動の大きさ。
	public		float				m_contactSwingKeepTime		= 1.0f;								//!<オブジェクト接触時のアニメーションの反応リセット時間。

	[HideInInspector]	public	Texture2D			m_animationTextureScene;					//!<ビルド時の動的生成アニメーション情報リソース。
	[HideInInspector]	public	Color[]				m_textureColor;								//!<アニメーションの動的生成に使う色情報。

	/// <summary>
	/// Speed products from the last bake; any mismatch causes a rebake.
	/// </summary>
	private		float				m_textureCurveTimeMin = -1.0f;								//!<実際に入力したアニメーションカーブ情報の参照時間を切替えるタイミングを管理する変数。
	private		float				m_textureCurveTimeMax = -1.0f;								//!<実際に入力したアニメーションカーブ情報の参照時間を切替えるタイミングを管理する変数。
	/// <summary>
	/// Curve seconds between two baked samples.
	/// </summary>
	private		float				m_textureCurveLength = 1.0f;								//!<実際に入力したアニメーションカーブ情報の参照時間の情報量。
	[HideInInspector]	public	Color[]				m_textureCurveColor;						//!<設定されているアニメーションカーブ情報を情報長に合わせて色情報化した変換したもの。

	[HideInInspector]	public	float[]				m_textureTime;								//!<アニメーションの参照時刻。
	[HideInInspector]	public	float[]				m_textureSpeed;								//!<アニメーションの再生速度。

	[HideInInspector]	public	float				m_randomValue = 1.0f;						//!<ランダムアクションレートの一時宣言用変数。

	private static float s_speedRate = 1.0f;

	/// <summary>
	/// 初期化関数。
	/// </summary>
	protected override void Awake()
	{
		base.Awake();


		if (m_animationTextureScene != null)
		{
			m_animationTexture = m_animationTextureScene;
		}
		else
		{
			m_animationTexture = CreateEmptyAnimationTexture();
		}

		// Everything below runs only when no scene texture was supplied; with a scene texture the
		// serialized arrays are used as they are.
		if (m_animationTextureScene == null)
		{

			if (m_curve != null)
			{
				// A missing curve or one with no keys removes this component, because each later
				// step reads the time range in m_curveInfo.
				if (GetCurveInfo(ref m_curveInfo, m_curve) == false)
				{
					Destroy(this);
					return;
				}
			}
			else
			{
				Destroy(this);
				return;
			}

			UpdateTextureCurveColor();

			{
				// Matches the width made by CreateEmptyAnimationTexture, so there is one array
				// entry per texture column.
				int textureSize = 64;
				m_textureColor	= new Color[textureSize];
				m_textureTime	= new float[textureSize];
				m_textureSpeed	= new float[textureSize];

				if (m_animationTexture != null && m_textureColor != null)
				{
					// Point filtering and clamping keep each sub's sample from blending with the
					// columns next to it.
					m_animationTexture.filterMode = FilterMode.Point;
					m_animationTexture.wrapMode = TextureWrapMode.Clamp;
				}
				else
				{
					m_animationTexture	= null;
					m_textureColor		= null;
				}

				// Each column gets its own start time and speed, so objects that share a column
				// move together while different columns stay out of step.
				for (int loop = 0; loop < textureSize; ++loop)
				{
					m_textureTime[loop] = GetCurveRandomStartTime();
					m_textureSpeed[loop] = GetCurveRandomSpeed();
				}

				List<GameObject> list = new List<GameObject>();
				GetGameObjectList(ref list, m_componentLevel);
				int listCount = list.Count;
				for (int loop = 0; loop < listCount; ++loop)
				{
					RenderMapVertexAnimatorSub sub = list[loop].AddComponent<RenderMapVertexAnimatorSub>();
					if (sub != null)
					{
						// Objects past 64 wrap around: object 70 gets column 6, and U = (6 + 0.5)
						// / 64 ≈ 0.1016, the centre of that texel.
						int doTextureSize = loop % textureSize;
						sub.animator = this;
						sub.textureU = (doTextureSize + 0.5f) / animationTexture.width;
					}

					// An existing interaction component is reused; otherwise one is added, and
					// either way it receives the contact settings.
					FieldInteractionMapVertex interaction = list[loop].GetComponent<FieldInteractionMapVertex>();
					if (interaction == null)
					{
						interaction = list[loop].AddComponent<FieldInteractionMapVertex>();
					}
					if (interaction != null)
					{
						interaction.SetContactParameter(m_contactResponseTime, m_contactSwingPower, m_contactSwingKeepTime);
					}
				}
			}
		}
	}

	/// <summary>
	/// 更新時に行う処理。
	/// </summary>
	private void LateUpdate()
	{
		// Each column's time is advanced, then its color is written; SetPixels needs the 64 colors
		// to match the texture's 64 by 1 size.
		for (int loop = 0; loop < m_textureTime.Length; ++loop)
		{
			UpdateCurveTime(ref m_textureTime[loop], m_textureSpeed[loop]);
			SetAnimationTextureFromTime(loop, m_textureTime[loop]);
		}

		if (m_animationTexture != null)
		{
			m_animationTexture.SetPixels(m_textureColor);
			m_animationTexture.Apply();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// アニメーション情報がNULLの場合、情報取得。アニメーション情報のみで処理が必要ならばこれと同等の処理を呼出し側に使用する



	/// </summary>
	public float GetCurveRandomStartTime()
	{
		// Fills m_curveInfo on demand, so the method also works before Awake has run.
		if (m_curveInfo.m_curve == null)
		{
			// アニメーション情報ができないなら
			if (GetCurveInfo(ref m_curveInfo, m_curve) == false)
			{
				return (0.0f);
			}
		}

		if (m_curveInfo.m_curve == null)
		{
			return (0.0f);
		}

		float randomStartTime = 0.0f;
		if (m_curveRandomStart)
		{
			float randomValue = Common.RandomRange(0.0f,1.0f);
			// With start 0, end 2 and a random value of 0.25, the start time is 0.5; without
			// random start the result is 0 whatever the start key is.
			randomStartTime = randomValue * (m_curveInfo.m_endTime - m_curveInfo.m_startTime) + m_curveInfo.m_startTime;
		}
		return (randomStartTime);
	}

	/// <summary>
	/// アニメーション情報がNULLの場合、情報取得。アニメーション情報のみで処理が必要ならばこれと同等の処理を呼出し側に使用する



	/// </summary>
	public float GetCurveRandomRate()
	{
		if (m_curveInfo.m_curve == null)
		{
			// アニメーション情報ができないなら
			if (GetCurveInfo(ref m_curveInfo, m_curve) == false)
			{
				return (1.0f);
			}
		}

		if (m_curveInfo.m_curve == null)
		{
			return (1.0f);
		}

		float randomRate = 1.0f;
		if (m_curveRandomRate)
		{
			float randomValue = Common.RandomRange(0.0f,1.0f);
			// With min 0.5, max 1.0 and a random value of 0.5, the rate is 0.75.
			randomRate = randomValue * (m_curveRandomRateMax - m_curveRandomRateMin) + m_curveRandomRateMin;
		}
		return (randomRate);
	}

	/// <summary>
	/// アニメーション情報がNULLの場合、情報取得。アニメーション情報のみで処理が必要ならばこれと同等の処理を呼出し側に使用する



	/// </summary>
	public float GetCurveRandomSpeed()
	{
		if (m_curveInfo.m_curve == null)
		{
			// アニメーション情報ができないなら
			if (GetCurveInfo(ref m_curveInfo, m_curve) == false)
			{
				return (1.0f);
			}
		}

		if (m_curveInfo.m_curve == null)
		{
			return (1.0f);
		}

		float randomSpeed = 1.0f;
		if (m_curveRandomSpeed)
		{
			float randomValue = Common.RandomRange(0.0f,1.0f);
			// Same mapping as the rate: min 0.5, max 1.0 and a random value of 0.2 give 0.6.
			randomSpeed = randomValue * (m_curveRandomSpeedMax - m_curveRandomSpeedMin) + m_curveRandomSpeedMin;
		}
		return (randomSpeed);
	}

	/// <summary>
	/// アニメーション時間更新関数。
	/// </summary>
	public void UpdateCurveTime(ref float time, float speed)
	{
		// Uses unscaled time, so the game's time scale does not slow this animation; only the
		// speed factors do.
		float deltaTime = RenderUtility.GetUnscaledDeltaTime();
		// For example, a delta of 0.016 with speed 0.5, m_curveRate 1 and s_speedRate 2 adds
		// 0.016.
		time += deltaTime * speed * m_curveRate * s_speedRate;
		if (time > m_curveInfo.m_endTime)
		{
			if (m_curveInfo.m_loop)
			{
				// The overshoot is carried over: with start 0 and end 2, a time of 2.1 becomes
				// 0.1.
				time = m_curveInfo.m_startTime + (time - m_curveInfo.m_endTime);
			}
			else
			{
				time = m_curveInfo.m_endTime;
			}
		}
	}

	/// <summary>
	/// アニメーション更新関数。
	/// </summary>
	public void SetAnimationTextureFromTime(int index, float time)
	{
		// アニメーションカーブからアニメーションテクスチャを生成して限界を出す



		UpdateTextureCurveColor();

		// The sample index is the time divided by the step and truncated: at a step of 1/120, a
		// time of 0.5 reads sample 60. Indexes past the end fall back to the last sample.
		int animationSamplingTime = (int)(time / m_textureCurveLength);
		if (animationSamplingTime >= m_textureCurveColor.Length)
		{
			animationSamplingTime = m_textureCurveColor.Length - 1;
		}
		m_textureColor[index] = m_textureCurveColor[animationSamplingTime];
	}

	/// <summary>
	/// アニメーションカーブ情報取得関数。
	/// </summary>
	private bool GetCurveInfo(ref CurveInfo info, AnimationCurve curve)
	{
		info.m_curve = curve;
		if (curve == null)
		{
			return (false);
		}

		if (curve.keys == null)
		{
			return (false);
		}

		if (curve.keys.Length <= 0)
		{
			return (false);
		}

	    // A start above the end marks the range as unset, so the first key sets both ends.
	    info.m_startTime = +1.0f;
	    info.m_endTime   = -1.0f;

		foreach (var keyframe in info.m_curve.keys)
		{
			if (info.m_startTime > info.m_endTime)
			{
				info.m_startTime = keyframe.time;
				info.m_endTime   = keyframe.time;
			}

			if (info.m_startTime > keyframe.time)
			{
				info.m_startTime = keyframe.time;
			}

			if (info.m_endTime < keyframe.time)
			{
				info.m_endTime = keyframe.time;
			}
		}

		// Wrap modes not listed here leave m_loop as it was.
		switch (info.m_curve.postWrapMode)
		{
		case WrapMode.Default:
		case WrapMode.Once:
		case WrapMode.ClampForever:
			info.m_loop = false;
			break;
		case WrapMode.Loop:
			info.m_loop = true;
			break;
		case WrapMode.PingPong:
			info.m_loop = true;

			// ピンポンの経由時間まで加算する
			info.m_endTime += (info.m_endTime - info.m_startTime);
			break;
		}
		return (true);
	}

	/// <summary>
	/// アニメーションカーブ更新関数。
	/// </summary>
	private void UpdateTextureCurveColor()
	{
		// Only the lower product sets the step, so the step shrinks as the slowest possible column
		// slows.
		float curveTimeMin = s_speedRate;
		float curveTimeMax = s_speedRate;
		if (m_curveRandomSpeed)
		{
			curveTimeMin *= m_curveRandomSpeedMin;
			curveTimeMax *= m_curveRandomSpeedMax;
		}

		if (m_textureCurveTimeMin != curveTimeMin || m_textureCurveTimeMax != curveTimeMax || m_textureCurveColor == null)
		{
			// 再生スピード変更
			m_textureCurveTimeMin = curveTimeMin;
			m_textureCurveTimeMax = curveTimeMax;
			// With s_speedRate 1 and a random speed min of 0.5, the step is 0.5/120; a zero or
			// negative product falls back to 1/120.
			m_textureCurveLength =  (1.0f / 120.0f) * m_textureCurveTimeMin;
			if (m_textureCurveLength <= 0.0f)
			{
				m_textureCurveLength = 1.0f / 120.0f;
			}

			// 小数点以下の切り上げ天井上げでアクセスを保障する
			int arrayLength = (int)(m_curveInfo.m_endTime / m_textureCurveLength) + 1;

			m_textureCurveColor = new Color[arrayLength];

			for (int loop = 0; loop < arrayLength; loop++)
			{
				float curveValue = m_curveInfo.m_curve.Evaluate(loop * m_textureCurveLength);
				// Maps curve values from -1 to 1 onto 0 to 254/255; a value of 0 becomes 127/255 ≈
				// 0.498.
				curveValue = (127f + curveValue * 127f) / 255f;
                // XYどちらも同一の計算を行う
				m_textureCurveColor[loop] = new Color(curveValue, curveValue, curveValue, curveValue);
			}
		}
	}

	/// <summary>
	/// オブジェクト情報取得関数。
	/// </summary>
	private void GetGameObjectList(ref List<GameObject> list, int targetLevel)
	{
		list.Clear();
		Transform self = gameObject.transform;
		Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
		for (int index = 0; index < trans.Length; index++)
		{
			Transform child = trans[index];
			// Walks targetLevel parents up from each transform; the object is kept only if that
			// ancestor is this object. Level 0 keeps only this object and level 1 keeps its direct
			// children.
			for (int loop = 0; loop < targetLevel; ++loop)
			{
				child = child.parent;
				if (child == null)
				{
					break;
				}
			}
			// Also requires the sub's own check to accept the object, and skips objects already in
			// the list.
			if ((self == child) && RenderMapVertexAnimatorSub.IsEnableAnimation(trans[index].gameObject) && (list.Contains(trans[index].gameObject) == false))
			{
				list.Add(trans[index].gameObject);
			}
		}
	}

	/// <summary>
	/// 空っぽのアニメーションテクスチャを作成する関数。
	/// </summary>
	private static Texture2D CreateEmptyAnimationTexture()
	{
		TextureFormat format = TextureFormat.RGBA32;
		// Alpha8 is used where supported, otherwise RGBA32; no mipmaps, so Apply uploads a single
		// level.
		if (SystemInfo.SupportsTextureFormat(TextureFormat.Alpha8))
		{
			format = TextureFormat.Alpha8;
		}

		int size = 64;
		Texture2D texture = new Texture2D(size, 1, format, false);

		return (texture);
	}
}
}
