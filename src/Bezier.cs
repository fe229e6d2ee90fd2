/*
 * Evaluates quadratic and cubic Bézier curves at a parameter clamped to 0..1, and estimates a
 * curve's length by summing straight chords between sampled points. The movement controller uses
 * the length to turn a speed into a duration, and the point to place an object each frame.
 */
using UnityEngine;

namespace Garveto
{
	public static class Bezier
	{
		public static Vector3 GetCurvePoint(Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			t = Mathf.Clamp01(t);
			// For example, t = 0.5 weights p1, p2 and p3 by 0.25, 0.5 and 0.25.
			Vector3 c1 = Mathf.Pow(1f - t, 2) * p1;
			Vector3 c2 = 2 * (1f - t) * t * p2;
			Vector3 c3 = (Mathf.Pow(t, 2) * p3);
			return c1 + c2 + c3;
		}

		public static Vector3 GetCurvePoint(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t)
		{
			t = Mathf.Clamp01(t);
			Vector3 c1 = Mathf.Pow(1f - t, 3) * p1;
			Vector3 c2 = 3 * Mathf.Pow(1f - t, 2) * t * p2;
			Vector3 c3 = 3 * (1f - t) * Mathf.Pow(t, 2) * p3;
			Vector3 c4 = Mathf.Pow(t, 3) * p4;
			return c1 + c2 + c3 + c4;
		}

		public static float GetCurveDistance(Vector3 p1, Vector3 p2, Vector3 p3, float accuracy = 100)
		{
			float increment = 1f / accuracy;
            float lastT = 0f;
            Vector3 lastVec = p1;
            float distance = 0;
            // Samples past t = 1 clamp to the end point and add no length. Accuracy 0 makes the
            // step infinite, so the result is the single chord from p1 to the end point.
            while (lastT <= 1f)
			{
				lastT += increment;
				Vector3 newVec = GetCurvePoint(p1, p2, p3, lastT);
				distance += Vector3.Distance(lastVec, newVec);
                lastVec = newVec;
			}
			return distance;
		}

        public static float GetCurveDistance(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float accuracy = 100)
		{
			float increment = 1f / accuracy;
            float lastT = 0f;
            Vector3 lastVec = p1;
            float distance = 0;
            while (lastT <= 1f)
			{
				lastT += increment;
				Vector3 newVec = GetCurvePoint(p1, p2, p3, p4, lastT);
				distance += Vector3.Distance(lastVec, newVec);
                lastVec = newVec;
			}
			return distance;
		}
	}
}
