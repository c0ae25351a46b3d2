/*
 * Holds one frame's pixel colors together with its width and height.
 */
using UnityEngine;

namespace Moments.Encoder
{
	public class GifFrame
	{
		public int Width;
		public int Height;
		public Color32[] Data;
	}
}
