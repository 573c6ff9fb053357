/*
 * Holds a flat row-major color array with its width and height so pixels can be read by (x, y), as
 * from a texture's GetPixels.
 */
using UnityEngine;

public class BitmapData
{
		public int height;
		public int width;
		Color[] pixels;

		public BitmapData(Color[] _pixels, int _width, int _height)
		{
				this.height = _height;
				this.width = _width;
				this.pixels = _pixels;
		}

		public BitmapData(Texture2D texture)
		{
		this.height = texture.height;
				this.width = texture.width;
		this.pixels = texture.GetPixels ();
		}

		public Color getPixelColor(int x, int y)
		{
		// Coordinates clamp to the nearest edge, so with width 4, x 7 reads column 3.
		if (x >= this.width)
				x = this.width - 1;
		if (y >= this.height)
				y = this.height -1;
		if (x < 0)
			x = 0;
		if (y < 0)
			y = 0;
		return this.pixels[y * this.width + x];
		}
}
