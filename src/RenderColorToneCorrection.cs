/*
 * Models colour corrections as 4x4 matrices applied to an RGB colour with w = 1, so column 3 holds
 * a constant offset. The base class owns the matrix and a strength Rate, and each subclass
 * rebuilds the matrix in UpdateMatrix whenever Rate, its colour or its float value changes, and
 * once in each constructor. The static YUV matrices stay identity until InitializeColorMatrix
 * runs, and Contrast's static helpers stay all zero until InitializeTemporaryMatrix runs, so both
 * must be called before constructing Brightness or Contrast instances.
 */
using UnityEngine;

namespace Garveto
{
	public class RenderColorToneCorrectionAddition : RenderColorToneCorrectionBaseColor
	{
		public RenderColorToneCorrectionAddition()
		{
			this.UpdateMatrix();
		}

		public RenderColorToneCorrectionAddition(Color color)
		{
			this.m_srcColor = color;
			this.UpdateMatrix();
		}

		/// <summary>
		/// Adds the source colour scaled by its alpha and Rate: colour (1, 0.5, 0, 0.5) at Rate 1
		/// adds (0.5, 0.25, 0). The default clear colour leaves the matrix at identity.
		/// </summary>
		protected override void UpdateMatrix()
		{
			float a = this.m_srcColor.a * this.m_rate;
			Vector4 offset = new Vector4(this.m_srcColor.r * a, this.m_srcColor.g * a, this.m_srcColor.b * a, 1f);
			this.m_colorMatrix = Matrix4x4.identity;
			this.m_colorMatrix.SetColumn(3, offset);
		}
	}

	public abstract class RenderColorToneCorrectionBase
	{
		public static void InitializeColorMatrix()
		{
			// Rows map RGB to Y, U and V. The Y weights sum to 1, so a grey of level g gives Y = g
			// and U = V = 0; the second matrix maps YUV back to RGB approximately.
			RenderColorToneCorrectionBase.s_matrixRGB2YUV.SetRow(0, new Vector4(0.299f, 0.587f, 0.114f, 0f));
			RenderColorToneCorrectionBase.s_matrixRGB2YUV.SetRow(1, new Vector4(-0.169f, -0.331f, 0.5f, 0f));
			RenderColorToneCorrectionBase.s_matrixRGB2YUV.SetRow(2, new Vector4(0.5f, -0.419f, -0.081f, 0f));
			RenderColorToneCorrectionBase.s_matrixYUV2RGB.SetRow(0, new Vector4(1f, 0f, 1.402f, 0f));
			RenderColorToneCorrectionBase.s_matrixYUV2RGB.SetRow(1, new Vector4(1f, -0.344f, -0.714f, 0f));
			RenderColorToneCorrectionBase.s_matrixYUV2RGB.SetRow(2, new Vector4(1f, 1.772f, 0f, 0f));
		}

		protected static Matrix4x4 MatrixRGB2YUV
		{
			get
			{
				return RenderColorToneCorrectionBase.s_matrixRGB2YUV;
			}
		}

		protected static Matrix4x4 MatrixYUV2RGB
		{
			get
			{
				return RenderColorToneCorrectionBase.s_matrixYUV2RGB;
			}
		}

		/// <summary>
		/// Must rebuild m_colorMatrix entirely from the current fields, since it runs from
		/// constructors and from every setter that changes a value.
		/// </summary>
		protected abstract void UpdateMatrix();

		private static Matrix4x4 s_matrixRGB2YUV = Matrix4x4.identity;

		private static Matrix4x4 s_matrixYUV2RGB = Matrix4x4.identity;

		protected Matrix4x4 m_colorMatrix = Matrix4x4.identity;

		protected float m_rate = 1f;

		public Matrix4x4 ColorMatrix
		{
			get
			{
				return this.m_colorMatrix;
			}
		}

		public float Rate
		{
			get
			{
				return this.m_rate;
			}

			set
			{
				// Setting the same value skips the rebuild, so equal assignments cost nothing.
				if (this.m_rate != value)
				{
					this.m_rate = value;
					this.UpdateMatrix();
				}
			}
		}
	}

	public abstract class RenderColorToneCorrectionBaseColor : RenderColorToneCorrectionBase
	{
		public Color srcColor
		{
			get
			{
				return this.m_srcColor;
			}

			set
			{
				// Compared per channel so that only a real change rebuilds the matrix.
				if (this.m_srcColor.r != value.r || this.m_srcColor.g != value.g || this.m_srcColor.b != value.b || this.m_srcColor.a != value.a)
				{
					this.m_srcColor = value;
					this.UpdateMatrix();
				}
			}
		}

		protected Color m_srcColor = Color.clear;
	}

	public abstract class RenderColorToneCorrectionBaseFloat : RenderColorToneCorrectionBase
	{
		public float Value
		{
			get
			{
				return this.m_value;
			}

			set
			{
				if (this.m_value != value)
				{
					this.m_value = value;
					this.UpdateMatrix();
				}
			}
		}

		protected float m_value;
	}

	public class RenderColorToneCorrectionBlend : RenderColorToneCorrectionBaseColor
	{
		public RenderColorToneCorrectionBlend()
		{
			this.UpdateMatrix();
		}

		public RenderColorToneCorrectionBlend(Color color)
		{
			this.m_srcColor = color;
			this.UpdateMatrix();
		}

		/// <summary>
		/// Scales the input by 1 - a and adds the colour times a, blending toward srcColor: with a
		/// = 0.25 the output is 0.75 times the input plus 0.25 times the colour.
		/// </summary>
		protected override void UpdateMatrix()
		{
			float a = this.m_srcColor.a * this.m_rate;
			Vector3 s = new Vector3(1f - a, 1f - a, 1f - a);
			this.m_colorMatrix = Matrix4x4.Scale(s);
			Vector4 offset = new Vector4(this.m_srcColor.r * a, this.m_srcColor.g * a, this.m_srcColor.b * a, 1f);
			this.m_colorMatrix.SetColumn(3, offset);
		}
	}

	public class RenderColorToneCorrectionBrightness : RenderColorToneCorrectionBaseFloat
	{
		public RenderColorToneCorrectionBrightness()
		{
			this.UpdateMatrix();
		}

		public RenderColorToneCorrectionBrightness(float param)
		{
			this.m_value = param;
			this.UpdateMatrix();
		}

		protected override void UpdateMatrix()
		{
			this.m_colorMatrix = Matrix4x4.identity;
			// Value is in 0 to 255 units and is added to Y only. The product reads right to left:
			// RGB to YUV, shift Y, back to RGB. Value 51 at Rate 1 adds 0.2 to Y, and since every
			// YUV2RGB row starts with 1, R, G and B each rise by 0.2.
			this.m_colorMatrix.SetColumn(3, new Vector4(this.m_value * this.m_rate / 255f, 0f, 0f, 1f));
			this.m_colorMatrix = RenderColorToneCorrectionBase.MatrixYUV2RGB * this.m_colorMatrix * RenderColorToneCorrectionBase.MatrixRGB2YUV;
		}
	}

	public class RenderColorToneCorrectionContrast : RenderColorToneCorrectionBaseFloat
	{

		public RenderColorToneCorrectionContrast()
		{
			this.UpdateMatrix();
		}

		public RenderColorToneCorrectionContrast(float param)
		{
			this.m_value = param;
			this.UpdateMatrix();
		}

		public static void InitializeTemporaryMatrix()
		{
			RenderColorToneCorrectionContrast.s_tmpMatrix0 = Matrix4x4.identity;
			RenderColorToneCorrectionContrast.s_tmpMatrix0.SetColumn(3, new Vector4(0.5f, 0.5f, 0.5f, 1f));
			RenderColorToneCorrectionContrast.s_tmpMatrix1 = Matrix4x4.identity;
			RenderColorToneCorrectionContrast.s_tmpMatrix1.SetColumn(3, new Vector4(-0.5f, -0.5f, -0.5f, 1f));
		}

		protected override void UpdateMatrix()
		{
			// Value 127.5 at Rate 1 gives scale 2 and -255 gives 0.5; value times Rate must stay
			// below 255, where the divisor reaches zero.
			float scale = 1f / (1f - this.m_value * this.m_rate / 255f);
			Matrix4x4 scaleMatrix = Matrix4x4.identity;
			scaleMatrix.m00 = scale;
			scaleMatrix.m11 = scale;
			scaleMatrix.m22 = scale;
			// Moves mid grey to the origin, scales, then moves it back, so 0.5 stays fixed: with
			// scale 2, 0.75 becomes 1.0.
			this.m_colorMatrix = RenderColorToneCorrectionContrast.s_tmpMatrix0 * scaleMatrix * RenderColorToneCorrectionContrast.s_tmpMatrix1;
		}

		private static Matrix4x4 s_tmpMatrix0;

		private static Matrix4x4 s_tmpMatrix1;
	}

	public class RenderColorToneCorrectionMonochrome : RenderColorToneCorrectionBaseFloat
	{
		public RenderColorToneCorrectionMonochrome()
		{
			this.UpdateMatrix();
		}

		public RenderColorToneCorrectionMonochrome(float param)
		{
			this.m_value = param;
			this.UpdateMatrix();
		}

		protected override void UpdateMatrix()
		{
			// Each RGB row becomes luma weights times strength plus the remaining strength on the
			// diagonal, blending between the input and its grey: strength 1 gives pure luma and 0
			// gives identity. All rows are overwritten before the diagonal additions, so they
			// never accumulate across calls.
			Vector4 luma = RenderColorToneCorrectionMonochrome.s_tmpVector0 * this.m_value * this.m_rate;
			float keep = 1f - this.m_value * this.m_rate;
			this.m_colorMatrix.SetRow(0, luma);
			this.m_colorMatrix.SetRow(1, luma);
			this.m_colorMatrix.SetRow(2, luma);
			this.m_colorMatrix.SetRow(3, RenderColorToneCorrectionMonochrome.s_tmpVector1);
			this.m_colorMatrix.m00 += keep;
			this.m_colorMatrix.m11 += keep;
			this.m_colorMatrix.m22 += keep;
		}

		private static Vector4 s_tmpVector0 = new Vector4(0.299f, 0.587f, 0.114f, 0f);

		private static Vector4 s_tmpVector1 = new Vector4(0f, 0f, 0f, 1f);
	}

	public class RenderColorToneCorrectionSepia : RenderColorToneCorrectionBaseFloat
	{
		public RenderColorToneCorrectionSepia()
		{
			this.UpdateMatrix();
		}

		public RenderColorToneCorrectionSepia(float param)
		{
			this.m_value = param;
			this.UpdateMatrix();
		}

		protected override void UpdateMatrix()
		{
			Vector4 luma = RenderColorToneCorrectionSepia.s_tmpVector0 * this.m_value * this.m_rate;
			float keep = 1f - this.m_value * this.m_rate;
			// Tints the luma per channel, so at full strength white maps to about (0.94, 0.78,
			// 0.57).
			this.m_colorMatrix.SetRow(0, luma * 0.941176474f);
			this.m_colorMatrix.SetRow(1, luma * 0.7843137f);
			this.m_colorMatrix.SetRow(2, luma * 0.5686275f);
			this.m_colorMatrix.SetRow(3, RenderColorToneCorrectionSepia.s_tmpVector1);
			this.m_colorMatrix.m00 += keep;
			this.m_colorMatrix.m11 += keep;
			this.m_colorMatrix.m22 += keep;
		}

		private static Vector4 s_tmpVector0 = new Vector4(0.299f, 0.587f, 0.114f, 0f);

		private static Vector4 s_tmpVector1 = new Vector4(0f, 0f, 0f, 1f);
	}
}
