// Stand-in for Unity's UnityEngine.Rect: a 2D rectangle from a corner position and a size.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			return string.Format(inv, "(x:{0}, y:{1}, width:{2}, height:{3})", x.ToString("F2", inv), y.ToString("F2", inv), width.ToString("F2", inv), height.ToString("F2", inv));
		}
	}
}
