// Stand-in for the Unity engine's Matrix4x4, with the real maths (column vectors, fields stored
// column by column as the engine does).
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		/// <summary>
		/// No range check here: an index outside 0 to 15 reads or writes memory past the struct,
		/// where Unity throws an IndexOutOfRangeException.
		/// </summary>
		public float this[int index]
		{
			get { return Unsafe.Add(ref m00, index); }
			set { Unsafe.Add(ref m00, index) = value; }
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity
		{
			get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; }
		}

		public void SetColumn(int index, Vector4 column)
		{
			for (int row = 0; row < 4; row++)
			{
				this[row, index] = column[row];
			}
		}

		public void SetRow(int index, Vector4 row)
		{
			for (int column = 0; column < 4; column++)
			{
				this[index, column] = row[column];
			}
		}

		public static Matrix4x4 Scale(Vector3 vector)
		{
			return new Matrix4x4 { m00 = vector.x, m11 = vector.y, m22 = vector.z, m33 = 1f };
		}

		/// <summary>
		/// Private here; in Unity Translate is a public static method.
		/// </summary>
		static Matrix4x4 Translate(Vector3 vector)
		{
			Matrix4x4 m = identity;
			m.m03 = vector.x;
			m.m13 = vector.y;
			m.m23 = vector.z;
			return m;
		}

		/// <summary>
		/// Internal here; in Unity Rotate is a public static method.
		/// </summary>
		internal static Matrix4x4 Rotate(Quaternion q)
		{
			float x = q.x * 2f, y = q.y * 2f, z = q.z * 2f;
			float xx = q.x * x, yy = q.y * y, zz = q.z * z, xy = q.x * y, xz = q.x * z, yz = q.y * z;
			float wx = q.w * x, wy = q.w * y, wz = q.w * z;
			return new Matrix4x4
			{
				m00 = 1f - (yy + zz), m10 = xy + wz, m20 = xz - wy,
				m01 = xy - wz, m11 = 1f - (xx + zz), m21 = yz + wx,
				m02 = xz + wy, m12 = yz - wx, m22 = 1f - (xx + yy),
				m33 = 1f,
			};
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			return Translate(pos) * Rotate(q) * Scale(s);
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			var result = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int column = 0; column < 4; column++)
				{
					result[row, column] = a[row, 0] * b[0, column] + a[row, 1] * b[1, column] + a[row, 2] * b[2, column] + a[row, 3] * b[3, column];
				}
			}
			return result;
		}

		public static Vector4 operator *(Matrix4x4 m, Vector4 v)
		{
			return new Vector4(
				m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w,
				m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
				m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w,
				m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);
		}

		public Vector3 MultiplyPoint(Vector3 point)
		{
			Vector4 v = this * new Vector4(point.x, point.y, point.z, 1f);
			return new Vector3(v.x, v.y, v.z) / v.w;
		}

		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			return this * new Vector4(point.x, point.y, point.z, 1f);
		}

		public Vector3 MultiplyVector(Vector3 vector)
		{
			return this * new Vector4(vector.x, vector.y, vector.z, 0f);
		}

		// The inverse by Gauss-Jordan elimination; a singular matrix gives the zero matrix.
		public Matrix4x4 inverse
		{
			get
			{
				Matrix4x4 a = this;
				Matrix4x4 result = identity;
				for (int column = 0; column < 4; column++)
				{
					int pivot = column;
					for (int row = column + 1; row < 4; row++)
					{
						pivot = Math.Abs(a[row, column]) > Math.Abs(a[pivot, column]) ? row : pivot;
					}
					if (Math.Abs(a[pivot, column]) < 1E-12f)
					{
						return zero;
					}
					for (int k = 0; k < 4; k++)
					{
						(a[column, k], a[pivot, k]) = (a[pivot, k], a[column, k]);
						(result[column, k], result[pivot, k]) = (result[pivot, k], result[column, k]);
					}
					float scale = 1f / a[column, column];
					for (int k = 0; k < 4; k++)
					{
						a[column, k] *= scale;
						result[column, k] *= scale;
					}
					for (int row = 0; row < 4; row++)
					{
						float factor = a[row, column];
						if (row != column && factor != 0f)
						{
							for (int k = 0; k < 4; k++)
							{
								a[row, k] -= factor * a[column, k];
								result[row, k] -= factor * result[column, k];
							}
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Exact here, element by element; Unity's == compares the columns with its approximate
		/// Vector4 equality, and only Equals is exact.
		/// </summary>
		public static bool operator ==(Matrix4x4 a, Matrix4x4 b) { return a.Equals(b); }

		public static bool operator !=(Matrix4x4 a, Matrix4x4 b) { return !a.Equals(b); }

		public bool Equals(Matrix4x4 other)
		{
			for (int i = 0; i < 16; i++)
			{
				if (this[i] != other[i])
				{
					return false;
				}
			}
			return true;
		}

		public override bool Equals(object other) { return other is Matrix4x4 m && Equals(m); }

		public override int GetHashCode() { return HashCode.Combine(m00, m11, m22, m33, m03, m13, m23); }
	}
}
