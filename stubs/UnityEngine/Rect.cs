// Stand-in for the Unity engine's Rect: a 2D rectangle from its corner and size.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
		{
		}

		public float x { get; set; }

		public float y { get; set; }

		public float width { get; set; }

		public float height { get; set; }

		public Vector2 position
		{
			get { return new Vector2(x, y); }
			set { x = value.x; y = value.y; }
		}

		public Vector2 size
		{
			get { return new Vector2(width, height); }
			set { width = value.x; height = value.y; }
		}

		public Vector2 center
		{
			get { return new Vector2(x + width / 2f, y + height / 2f); }
		}

		public bool Contains(Vector2 point)
		{
			// Here a negative width or height still contains points, whereas Unity's one-argument
			// Contains finds none in such a rect unless allowInverse is passed.
			return point.x >= Mathf.Min(x, x + width) && point.x < Mathf.Max(x, x + width) && point.y >= Mathf.Min(y, y + height) && point.y < Mathf.Max(y, y + height);
		}

		public override string ToString() { return $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})"; }
	}
}
