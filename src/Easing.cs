/*
 * Maps elapsed time onto easing curves: Get turns time into a rate t, GetRate shapes t by the
 * chosen Ease, and the shaped rate interpolates from the start value to the end value. Each InOut
 * case runs the In shape on the first half of t and its mirror on the second half. Each half is
 * squeezed into half the range, so the two meet at 0.5.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// イージング計算
	/// </summary>
	public static class Easing
	{
		/// <summary>
		/// The value at _time of _totalTime on the curve from _startValue to _endValue. Time is not
		/// clamped; a total of zero or less counts as finished. _backOvershoot shapes the Back
		/// curves only.
		/// </summary>
		public static float Get(Ease m_equation, float _time, float _totalTime, float _startValue = 0f, float _endValue = 1f, float _backOvershoot = 1.70158f)
		{
			// Time 0.5 of a total of 2 gives t 0.25; InQuad makes that 0.0625, so going from 10 to
			// 20 the result is 10.625.
			float t = (_totalTime > 0f) ? _time / _totalTime : 1f;
			return _startValue + (_endValue - _startValue) * GetRate(m_equation, t, _backOvershoot);
		}

		private static float GetRate(Ease ease, float t, float s)
		{
			switch (ease)
			{
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return 1f - InPower(1f - t, 2);
				case Ease.InOutQuad: return InOut(t, 2);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - InPower(1f - t, 3);
				case Ease.InOutCubic: return InOut(t, 3);
				case Ease.InQuart: return InPower(t, 4);
				case Ease.OutQuart: return 1f - InPower(1f - t, 4);
				case Ease.InOutQuart: return InOut(t, 4);
				case Ease.InQuint: return InPower(t, 5);
				case Ease.OutQuint: return 1f - InPower(1f - t, 5);
				case Ease.InOutQuint: return InOut(t, 5);
				case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
				case Ease.OutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
				case Ease.InOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) * 0.5f;
				// Pow(2, -10) is not 0, so t 0 is returned as exactly 0; OutExp pins t 1 to
				// exactly 1 the same way.
				case Ease.InExp: return (t <= 0f) ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
				case Ease.OutExp: return (t >= 1f) ? 1f : 1f - Mathf.Pow(2f, -10f * t);
				case Ease.InOutExp:
					if (t <= 0f || t >= 1f) { return Mathf.Clamp01(t); }
					return (t < 0.5f) ? Mathf.Pow(2f, 20f * t - 10f) * 0.5f : 1f - Mathf.Pow(2f, -20f * t + 10f) * 0.5f;
				// Max keeps the root's argument from going negative, since t is not clamped.
				case Ease.InCirc: return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
				case Ease.OutCirc: return Mathf.Sqrt(Mathf.Max(0f, 1f - (1f - t) * (1f - t)));
				case Ease.InOutCirc: return (t < 0.5f) ? GetRate(Ease.InCirc, t * 2f, s) * 0.5f : 0.5f + GetRate(Ease.OutCirc, t * 2f - 1f, s) * 0.5f;
				// With s 1.70158 at t 0.5 this is 0.25 × (1.35079 − 1.70158) ≈ −0.088, a dip below
				// 0 before the curve rises to 1.
				case Ease.InBack: return t * t * ((s + 1f) * t - s);
				case Ease.OutBack: return 1f - GetRate(Ease.InBack, 1f - t, s);
				case Ease.InOutBack: return (t < 0.5f) ? GetRate(Ease.InBack, t * 2f, s) * 0.5f : 0.5f + GetRate(Ease.OutBack, t * 2f - 1f, s) * 0.5f;
				case Ease.InBounce: return 1f - GetRate(Ease.OutBounce, 1f - t, s);
				case Ease.OutBounce:
					// Four parabola pieces. At t 1 the last piece gives 7.5625 × (0.125 / 2.75)² +
					// 0.984375 = 0.015625 + 0.984375 = 1.
					if (t < 1f / 2.75f) { return 7.5625f * t * t; }
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				case Ease.InOutBounce: return (t < 0.5f) ? GetRate(Ease.InBounce, t * 2f, s) * 0.5f : 0.5f + GetRate(Ease.OutBounce, t * 2f - 1f, s) * 0.5f;
				// Any Ease without a case moves linearly.
				default: return t;
			}
		}

		private static float InPower(float t, int power)
		{
			return Mathf.Pow(t, power);
		}

		private static float InOut(float t, int power)
		{
			// With power 2, t 0.25 gives 0.5² × 0.5 = 0.125 and t 0.75 gives 1 − 0.125 = 0.875.
			return (t < 0.5f) ? InPower(t * 2f, power) * 0.5f : 1f - InPower((1f - t) * 2f, power) * 0.5f;
		}
	}
}
