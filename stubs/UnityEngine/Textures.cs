// Stand-in for Unity's textures and sprites (Texture, Texture2D, RenderTexture, Sprite): a Texture2D keeps a real
// pixel buffer (blank by default) and encodes it to PNG; nothing is rendered, so ReadPixels reads an opaque black frame.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture : Object
	{
		protected int Width;
		protected int Height;

		public virtual int width { get { return Width; } }

		public virtual int height { get { return Height; } }
	}

	public class Texture2D : Texture
	{
		private Color32[] Pixels;
		private TextureFormat Format;

		// A blank placeholder, as for missing art.
		private Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			if (width < 0 || height < 0)
			{
				throw new ArgumentException("Texture size cannot be negative");
			}
			Width = width;
			Height = height;
			Format = textureFormat;
			Pixels = new Color32[width * height];
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])Pixels.Clone();
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && x < Width && y >= 0 && y < Height)
			{
				Pixels[y * Width + x] = color;
			}
		}

		// Reads the given area of the active render target into the texture at (destX, destY). Nothing is rendered
		// here, so the area read is opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			Color32 black = new Color32(0, 0, 0, 255);
			for (int y = Math.Max(0, destY); y < Math.Min(Height, destY + h); y++)
			{
				for (int x = Math.Max(0, destX); x < Math.Min(Width, destX + w); x++)
				{
					Pixels[y * Width + x] = black;
				}
			}
		}

		// Uploads the pixels to the GPU in Unity; the buffer here is already what is read.
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			bool alpha = Format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			byte[] raw = new byte[Height * (1 + Width * channels)];
			int i = 0;
			// Row 0 of the buffer is the bottom of the image; PNG starts at the top.
			for (int y = Height - 1; y >= 0; y--)
			{
				raw[i++] = 0;
				for (int x = 0; x < Width; x++)
				{
					Color32 c = Pixels[y * Width + x];
					raw[i++] = c.r;
					raw[i++] = c.g;
					raw[i++] = c.b;
					if (alpha)
					{
						raw[i++] = c.a;
					}
				}
			}

			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				byte[] header = new byte[13];
				WriteBigEndian(header, 0, (uint)Width);
				WriteBigEndian(header, 4, (uint)Height);
				header[8] = 8;
				header[9] = (byte)(alpha ? 6 : 2);
				WriteChunk(png, "IHDR", header);
				using (MemoryStream packed = new MemoryStream())
				{
					using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
					{
						z.Write(raw, 0, raw.Length);
					}
					WriteChunk(png, "IDAT", packed.ToArray());
				}
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		// JPEG encoding is not part of this stand-in (the game never saves a JPEG); PNG is.
		public byte[] EncodeToJPG(int quality)
		{
			throw new NotSupportedException("Texture2D.EncodeToJPG is not supported by the engine stand-in; use EncodeToPNG");
		}

		private static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteBigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
			{
				head[4 + i] = (byte)type[i];
			}
			stream.Write(head, 0, 8);
			stream.Write(data, 0, data.Length);
			uint crc = Crc(head, 4, 4, 0xFFFFFFFFu);
			crc = Crc(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			WriteBigEndian(tail, 0, crc);
			stream.Write(tail, 0, 4);
		}

		private static uint Crc(byte[] data, int offset, int count, uint crc)
		{
			for (int i = offset; i < offset + count; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
				}
			}
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		// A blank placeholder, as for missing art.
		private RenderTexture() : this(1, 1, 0)
		{
		}

		public RenderTexture(int width, int height, int depth)
		{
			Width = width;
			Height = height;
			Depth = depth;
		}

		private int Depth;

		public static RenderTexture active { get; set; }
	}

	public sealed class Sprite : Object
	{
		// A blank placeholder, as for missing art (the game only assigns and compares sprites).
		public Sprite()
		{
		}
	}
}
