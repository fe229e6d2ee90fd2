// Stand-in for the Unity engine's textures: size, format, settings and pixels kept; nothing is
// drawn. Texture2D encodes its pixels as PNG for real.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		static Texture2D s_blackTexture;
		readonly Color[] m_pixels = new Color[0];

		// A blank placeholder, as an asset of missing art is loaded.
		Texture2D()
		{
		}

		/// <summary>
		/// mipChain and linear are ignored, so only one level of pixels is kept, whereas Unity also
		/// builds the mip levels when mipChain is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear = false)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
			m_pixels = new Color[width * height];
		}

		public TextureFormat format { get; }

		public static Texture2D blackTexture
		{
			get
			{
				if (s_blackTexture == null)
				{
					s_blackTexture = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "BlackTexture" };
					s_blackTexture.SetPixels(Array.ConvertAll(new Color[16], c => new Color(0f, 0f, 0f, 0f)));
				}
				return s_blackTexture;
			}
		}

		public void SetPixel(int x, int y, Color color)
		{
			m_pixels[y * width + x] = color;
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, m_pixels, m_pixels.Length);
		}

		/// <summary>
		/// The body is empty: Unity uploads the pixels to the GPU here, while this class keeps them
		/// only in memory.
		/// </summary>
		public void Apply()
		{
		}

		// Nothing is rendered, so the render target holds no pixels to read.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public byte[] EncodeToPNG()
		{
			var rows = new MemoryStream();
			using (var zlib = new ZLibStream(rows, CompressionLevel.Optimal, true))
			{
				for (int y = height - 1; y >= 0; y--)
				{
					zlib.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color c = m_pixels[y * width + x];
						zlib.Write(new byte[] { ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a) });
					}
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			WriteBigEndian(header, 0, (uint)width);
			WriteBigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", rows.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float value)
		{
			return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
		}

		static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			for (int i = 0; i < 4; i++)
			{
				buffer[offset + i] = (byte)(value >> (24 - 8 * i));
			}
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			var chunk = new byte[data.Length + 12];
			WriteBigEndian(chunk, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)type[i];
			}
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			WriteBigEndian(chunk, data.Length + 8, ~crc);
			png.Write(chunk);
		}
	}

	public class Cubemap : Texture
	{
		// A blank placeholder, as an asset of missing art is loaded.
		Cubemap()
		{
		}

		public Cubemap(int width, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			height = width;
		}
	}
}
