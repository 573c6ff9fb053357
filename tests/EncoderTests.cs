/*
 * Encodes made-up Unity pixel arrays with JPGEncoder and decodes the bytes with ImageSharp,
 * checking size, orientation and colours within a tolerance, and that a lower quality yields fewer
 * bytes.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Color = UnityEngine.Color;
using Xunit;

public class EncoderTests {
	static byte[] Encode(Color[] pixels, int width, int height, float quality) {
		JPGEncoder encoder = new JPGEncoder(pixels, width, height, quality);
		encoder.doEncoding();
		// GetBytes is read straight after doEncoding, so encoding must have finished within that
		// call.
		Assert.True(encoder.isDone);
		return encoder.GetBytes();
	}

	/// <summary>
	/// Bottom row first, as Unity gives them: a gradient below, one colour in the top eight rows.
	/// </summary>
	static Color[] Picture(int width, int height) {
		Color[] pixels = new Color[width * height];
		for (int y = 0; y < height; y++)
			for (int x = 0; x < width; x++)
				pixels[y * width + x] = y >= height - 8 ? new Color(0.9f, 0.2f, 0.1f) : new Color(x / (float)width, 0.5f, y / (float)height);
		return pixels;
	}

	[Fact]
	public void PixelsComeBackUprightWithinJpegsErrorForAnySize() {
		// Neither 13 nor 21 is a multiple of JPEG's 8-pixel blocks, so the edge blocks are only
		// partly filled.
		Color[] pixels = Picture(13, 21);
		using (var image = Image.Load<Rgb24>(Encode(pixels, 13, 21, 90))) {
			Assert.Equal(13, image.Width);
			Assert.Equal(21, image.Height);
			for (int y = 0; y < 21; y++)
				for (int x = 0; x < 13; x++) {
					Color c = pixels[y * 13 + x];
					// Decoded rows run from the top, so source row y, counted from the bottom, is
					// image row 20 - y.
					Rgb24 p = image[x, 20 - y];
					Assert.InRange(p.R, c.r * 255 - 20, c.r * 255 + 20);
					Assert.InRange(p.G, c.g * 255 - 20, c.g * 255 + 20);
					Assert.InRange(p.B, c.b * 255 - 20, c.b * 255 + 20);
				}
		}
	}

	[Fact]
	public void ALowerQualityGivesASmallerFile() {
		Color[] pixels = Picture(64, 64);
		Assert.True(Encode(pixels, 64, 64, 30).Length < Encode(pixels, 64, 64, 90).Length);
	}
}
