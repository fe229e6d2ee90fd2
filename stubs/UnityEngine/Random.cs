// Stand-in for the Unity engine's Random: uniform random numbers from one shared generator.
namespace UnityEngine
{
	public class Random
	{
		static readonly System.Random s_random = new System.Random();

		public static float value
		{
			get { return (float)s_random.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An int from min to max, max excluded.
		public static int Range(int min, int max)
		{
			return min < max ? s_random.Next(min, max) : min;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Range(0f, 2f * Mathf.PI), radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 point;
				do
				{
					point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (point.sqrMagnitude > 1f);
				return point;
			}
		}
	}
}
