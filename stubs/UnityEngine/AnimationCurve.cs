// Stand-in for the Unity engine's AnimationCurve: Hermite segments between keys, wrapped before and
// after the keys as the wrap modes say.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		/// <summary>
		/// Unlike Unity, whose keys property hands out a copy, this field holds the very array
		/// given to the constructor, so changing an element of it changes the curve.
		/// </summary>
		public Keyframe[] keys;
		public WrapMode preWrapMode = WrapMode.ClampForever;
		public WrapMode postWrapMode = WrapMode.ClampForever;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public int length
		{
			get { return keys.Length; }
		}

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
			{
				return 0f;
			}
			float start = keys[0].time, end = keys[keys.Length - 1].time, span = end - start;
			WrapMode wrap = time < start ? preWrapMode : time > end ? postWrapMode : WrapMode.ClampForever;
			if (span > 0f && (wrap == WrapMode.Loop || wrap == WrapMode.PingPong))
			{
				float period = wrap == WrapMode.Loop ? span : span * 2f;
				float t = ((time - start) % period + period) % period;
				time = start + (t > span ? period - t : t);
			}
			time = Mathf.Clamp(time, start, end);
			int i = 1;
			while (i < keys.Length - 1 && keys[i].time < time)
			{
				i++;
			}
			if (keys.Length == 1)
			{
				return keys[0].value;
			}
			Keyframe a = keys[i - 1], b = keys[i];
			float dt = b.time - a.time;
			if (dt <= 0f || float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
			{
				return dt <= 0f || time < b.time ? a.value : b.value;
			}
			float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}
}
