// Replacement for the Moments plug-in's GIF encoder (Moments.Encoder.GifEncoder): collects the frames and writes an animated GIF89a through the Sdcb.SimdCodecs.Gif package.
using System;
using System.Collections.Generic;
using System.IO;
using Sdcb.SimdCodecs.Gif;
using UnityEngine;

namespace Moments.Encoder
{
	public class GifEncoder
	{
		private readonly List<GifAnimationFrame> Frames = new List<GifAnimationFrame>();

		private readonly int Repeat;

		private int DelayMs;

		private string FilePath;

		private int Width;

		private int Height;

		/// <summary>
		/// repeat: -1 plays once, 0 loops forever, n &gt; 0 plays n more times. quality (1-100) is not
		/// used: the package has one way to build the palette.
		/// </summary>
		public GifEncoder(int repeat, int quality)
		{
			Repeat = repeat;
		}

		/// <summary>
		/// How long each frame added from now on is shown, in milliseconds (GIF keeps hundredths).
		/// </summary>
		public void SetDelay(int ms)
		{
			DelayMs = Math.Max(0, ms);
		}

		/// <summary>
		/// Starts a new animation to be written to path by Finish.
		/// </summary>
		public void Start(string path)
		{
			FilePath = path;
			Frames.Clear();
			Width = 0;
			Height = 0;
		}

		/// <summary>
		/// Adds a Moments.Encoder.GifFrame (Width, Height, Data: Color32 rows from the bottom up, as
		/// Unity's GetPixels32 gives them). The frame type lives with the game's code, so it is read
		/// by its members. Every frame must have the first frame's size.
		/// </summary>
		public void AddFrame(dynamic frame)
		{
			AddFrame((int)frame.Width, (int)frame.Height, (Color32[])frame.Data);
		}

		private void AddFrame(int width, int height, Color32[] data)
		{
			if (width <= 0 || height <= 0 || data == null || data.Length < width * height)
			{
				throw new ArgumentException("GIF frame size does not match its pixels");
			}
			if (Frames.Count == 0)
			{
				Width = width;
				Height = height;
			}
			else if (width != Width || height != Height)
			{
				throw new ArgumentException(string.Format("GIF frame is {0}x{1}, the animation is {2}x{3}", width, height, Width, Height));
			}
			// GIF rows run top down; alpha is dropped, as a screen capture is opaque.
			byte[] rgb = new byte[width * height * 3];
			int o = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				int row = y * width;
				for (int x = 0; x < width; x++)
				{
					Color32 c = data[row + x];
					rgb[o++] = c.r;
					rgb[o++] = c.g;
					rgb[o++] = c.b;
				}
			}
			Frames.Add(new GifAnimationFrame(rgb, TimeSpan.FromMilliseconds(DelayMs)));
		}

		/// <summary>
		/// Writes the animation to the path given to Start. Nothing is written without a path or frames.
		/// </summary>
		public void Finish()
		{
			if (string.IsNullOrEmpty(FilePath) || Frames.Count == 0)
			{
				return;
			}
			GifEncodeOptions options = new GifEncodeOptions
			{
				LoopCount = Repeat < 0 ? 1 : (Repeat == 0 ? 0 : Repeat + 1)
			};
			byte[] gif = Sdcb.SimdCodecs.Gif.GifEncoder.EncodeAnimation(Frames, Width, Height, 3, options);
			File.WriteAllBytes(FilePath, gif);
			Frames.Clear();
		}
	}
}
