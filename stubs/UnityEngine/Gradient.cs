// Stand-in for the Unity engine's Gradient: colour and alpha keys blended linearly (white when empty).
using System;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public class Gradient
	{
		/// <summary>
		/// Plain fields shared with whoever assigns the array; Unity's colorKeys and alphaKeys are
		/// properties that copy, and Unity also has a Fixed mode that this stub lacks.
		/// </summary>
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public Color Evaluate(float time)
		{
			Color color = Blend(colorKeys.Select(k => (k.time, (Vector4)k.color)).ToArray(), time);
			color.a = Blend(alphaKeys.Select(k => (k.time, new Vector4(k.alpha, 0f, 0f, 0f))).ToArray(), time).x;
			return color;
		}

		static Vector4 Blend((float time, Vector4 value)[] keys, float time)
		{
			if (keys.Length == 0)
			{
				return Vector4.one;
			}
			int i = Array.FindIndex(keys, k => k.time >= time);
			if (i <= 0)
			{
				return keys[i < 0 ? keys.Length - 1 : 0].value;
			}
			var (from, to) = (keys[i - 1], keys[i]);
			float t = to.time > from.time ? (time - from.time) / (to.time - from.time) : 1f;
			return from.value + (to.value - from.value) * t;
		}
	}

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color color, float time)
		{
			this.color = color;
			this.time = time;
		}
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}
}
