/*
 * Animates a RenderCharacter's statusColor and alpha over time. SetFade and SetPingPong record the
 * from and to values, the duration and a mode. Run must be called every frame; it advances m_time
 * by GameManager's deltaTime and writes the interpolated value. Fades end by invoking their finish
 * callback, while ping-pongs run until Stop or another setter replaces them. An optional delegate
 * can override the starting time and direction. Initialize supplies the renderer; without it the
 * setters do nothing visible, though the animation state still advances.
 */
using UnityEngine;

namespace Garveto
{
	public class CharacterColorController
	{
		/// <summary>
		/// Target set by Initialize; every write is skipped while it is null.
		/// </summary>
		private RenderCharacter m_renderer;



		//============================================================================
		// アニメーション系
		//============================================================================
		private enum Animation
		{
			None,

			FadeColor,
			FadeAlpha,

			PingPongColor,
			PingPongAlpha,
		}

		private Animation m_animation;

		private Color m_to;
		private Color m_from;
		/// <summary>
		/// Elapsed time in seconds within the current leg, kept between 0 and m_totalTime by Run.
		/// </summary>
		private float m_time;
		private float m_totalTime;
		/// <summary>
		/// False while moving from m_from toward m_to, true while moving back.
		/// </summary>
		private bool m_pingPongSwitch;
		/// <summary>
		/// Optional source of a starting time and direction, applied by every setter after its own
		/// reset.
		/// </summary>
		private GetDefaultState m_defaultState;

		private System.Action m_fadeFinish;

		//============================================================================
		// プロパティ
		//============================================================================
		public float alpha { get { return m_renderer != null ? m_renderer.alpha : 1f; } }
		public float time { get { return m_time; } }
		public bool pingPoingSwitch { get { return m_pingPongSwitch; } }
		public bool isAnimation { get { return m_animation != Animation.None; } }

		//============================================================================
		// イニシャライズ
		//============================================================================
		public void Initialize(RenderCharacter renderer)
		{
			m_renderer = renderer;
		}

		public void Run()
		{
			switch (m_animation)
			{
				case Animation.FadeColor:
					// Clamped at the total, so the last step lerps at exactly 1. With a 0.5 s fade
					// and 0.2 s frames, the ratios are 0.4, 0.8 and 1.0.
					m_time = Mathf.Min(m_time + SingletonMonoBehaviour<GameManager>.instance.deltaTime, m_totalTime);
					SetColor(Color.Lerp(m_from, m_to, m_time / m_totalTime));
					if (m_time >= m_totalTime)
					{
						// The callback is cleared before the mode returns to None, so it fires
						// once per fade.
						m_fadeFinish.Call(); m_fadeFinish = null;
						m_animation = Animation.None;
					}
					break;

				case Animation.FadeAlpha:
					m_time = Mathf.Min(m_time + SingletonMonoBehaviour<GameManager>.instance.deltaTime, m_totalTime);
					SetAlpha(Mathf.Lerp(m_from.a, m_to.a, m_time / m_totalTime));
					if (m_time >= m_totalTime)
					{
						// A fade that ends fully transparent also deactivates the renderer
						// objects.
						if (m_to.a <= 0f) SetActive(false);
						m_fadeFinish.Call(); m_fadeFinish = null;
						m_animation = Animation.None;
					}
					break;

				case Animation.PingPongColor:
					if (!m_pingPongSwitch)
					{
						m_time = Mathf.Min(m_time + SingletonMonoBehaviour<GameManager>.instance.deltaTime, m_totalTime);
						SetColor(Color.Lerp(m_from, m_to, m_time / m_totalTime));
						if (m_time >= m_totalTime) m_pingPongSwitch = true;
					}
					else
					{
						// The return leg counts back to 0 and then turns forward, so one full
						// cycle takes twice the duration.
						m_time = Mathf.Max(m_time - SingletonMonoBehaviour<GameManager>.instance.deltaTime, 0f);
						SetColor(Color.Lerp(m_from, m_to, m_time / m_totalTime));
						if (m_time <= 0f) m_pingPongSwitch = false;
					}
					break;

				case Animation.PingPongAlpha:
					if (!m_pingPongSwitch)
					{
						m_time = Mathf.Min(m_time + SingletonMonoBehaviour<GameManager>.instance.deltaTime, m_totalTime);
						SetAlpha(Mathf.Lerp(m_from.a, m_to.a, m_time / m_totalTime));
						if (m_time >= m_totalTime) m_pingPongSwitch = true;
					}
					else
					{
						m_time = Mathf.Max(m_time - SingletonMonoBehaviour<GameManager>.instance.deltaTime, 0f);
						SetAlpha(Mathf.Lerp(m_from.a, m_to.a, m_time / m_totalTime));
						if (m_time <= 0f) m_pingPongSwitch = false;
					}
					break;
			}
		}

		//============================================================================
		// モデルコントローラ
		//============================================================================
		public void SetColor(Color color)
		{
			if (m_renderer == null) return;
			m_renderer.statusColor = color;
		}

		public void ClearColor()
		{
			SetColor(Color.clear);
		}

		public void ResetAlpha()
		{
			SetAlpha(1f);
		}

		public void SetAlpha(float alpha)
		{
			if (m_renderer == null) return;
			m_renderer.alpha = alpha;
		}

		//============================================================================
		// アニメーション
		//============================================================================
		public void SetFade(ref Color from, ref Color to, float time, System.Action finish = null)
		{
			// A non-positive duration sets the target color and returns. The current mode is left
			// unchanged and finish is not called.
			if (time <= 0f)
			{
				SetColor(to);
				return;
			}
			SetColor(from);

			m_from = from;
			m_to = to;
			m_time = 0f;
			m_totalTime = time;

			// The delegate may replace the starting time set just above; fades ignore the
			// direction flag it writes.
			if (m_defaultState != null) m_defaultState(out m_time, out m_pingPongSwitch);

			m_fadeFinish = finish;

			m_animation = Animation.FadeColor;
		}

		public void SetFade(float from, float to, float time, System.Action finish = null)
		{
			// Renderers are activated before any positive target, so a fade-in from a hidden state
			// is visible.
			if (to > 0f) SetActive(true);

			if (time <= 0f)
			{
				SetAlpha(to);
				if (to <= 0f) SetActive(false);
				// An instant alpha fade still reports completion and cancels any running
				// animation.
				finish.Call(); m_fadeFinish = null;
				m_animation = Animation.None;
				return;
			}
			SetAlpha(from);

			// Only the alpha channels are written; the color channels keep earlier values, which
			// alpha modes never read.
			m_from.a = from;
			m_to.a = to;
			m_time = 0f;
			m_totalTime = time;

			if (m_defaultState != null) m_defaultState(out m_time, out m_pingPongSwitch);

			m_fadeFinish = finish;

			m_animation = Animation.FadeAlpha;
		}

		public void SetPingPong(ref Color from, ref Color to, float time)
		{
			// A non-positive duration just shows the from color and leaves the current mode
			// running.
			if (time <= 0f)
			{
				SetColor(from);
				return;
			}
			SetColor(from);

			m_from = from;
			m_to = to;
			m_time = 0f;
			m_totalTime = time;
			// Starts on the forward leg unless the delegate below overrides it.
			m_pingPongSwitch = false;

			if (m_defaultState != null) m_defaultState(out m_time, out m_pingPongSwitch);

			m_animation = Animation.PingPongColor;
		}

		public void SetPingPong(float from, float to, float time)
		{
			if (time <= 0f)
			{
				SetAlpha(from);
				return;
			}
			SetAlpha(from);

			m_from.a = from;
			m_to.a = to;
			m_time = 0f;
			m_totalTime = time;
			m_pingPongSwitch = false;

			if (m_defaultState != null) m_defaultState(out m_time, out m_pingPongSwitch);

			m_animation = Animation.PingPongAlpha;
		}

		public void Stop()
		{
			m_animation = Animation.None;
		}

		public delegate void GetDefaultState(out float time, out bool pingPoingSwitch);

		public void SetDefaultStateDelegate(GetDefaultState defaultState)
		{
			m_defaultState = defaultState;
		}

		//============================================================================
		private void SetActive(bool active)
		{
			if (m_renderer == null) return;
			// Inactive renderers are included, so a later fade-in can reactivate what a fade-out
			// disabled.
			Renderer[] renderers = m_renderer.GetComponentsInChildren<Renderer>(true);
			if (renderers.IsNullOrEmpty()) return;
			for (int i = 0; i < renderers.Length; i++)
			{
				bool stencil = false;
				// A renderer is toggled only if at least one of its materials uses a shader
				// accepted by IsGarvetoBaseShader; the others keep their active state.
				for (int j = 0; j < renderers[i].materials.Length; j++)
				{
					if (RenderShaderDefine.IsGarvetoBaseShader(renderers[i].materials[j].shader))
					{
						stencil = true;
						break;
					}
				}
				if (!stencil) continue;
				renderers[i].gameObject.SetActive(active);
			}
		}
	}
}
