/*
 * Baseline JPEG (JFIF) encoder after ITU T.81: each 8x8 block of the picture goes to YCbCr, through
 * the DCT and quantisation with the Annex K tables (scaled by quality as the IJG does), and is
 * Huffman coded with the Annex K tables. Unity gives the bottom row first; the file has the top
 * row first.
 */
using System;
using UnityEngine;

public class JPGEncoder
{
	static readonly int[] ZigZag = {
		0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
		35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };

	static readonly int[] LuminanceQuant = {
		16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
		18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };

	static readonly int[] ChrominanceQuant = {
		17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
		99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99 };

	static readonly byte[] DcValues = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
	static readonly byte[] DcLuminanceBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
	static readonly byte[] DcChrominanceBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
	static readonly byte[] AcLuminanceBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
	static readonly byte[] AcLuminanceValues = {
		0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07,
		0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08, 0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0,
		0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
		0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49,
		0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69,
		0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
		0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7,
		0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5,
		0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
		0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
		0xf9, 0xfa };
	static readonly byte[] AcChrominanceBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
	static readonly byte[] AcChrominanceValues = {
		0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71,
		0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91, 0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0,
		0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
		0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48,
		0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68,
		0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
		0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5,
		0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3,
		0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
		0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
		0xf9, 0xfa };

	/// <summary>
	/// cos[u * 8 + x] = C(u) / 2 * cos((2x + 1) u pi / 16), with C(0) = 1 / sqrt(2), else 1.
	/// </summary>
	static readonly float[] cos = new float[64];

	public bool isDone;

	BitmapData image;
	int quality;
	ByteArray bytes = new ByteArray();
	int bitBuffer;
	int bitCount;

	static JPGEncoder()
	{
		for (int u = 0; u < 8; u++)
			for (int x = 0; x < 8; x++)
				cos[u * 8 + x] = (float)((u == 0 ? Math.Sqrt(0.5) : 1) / 2 * Math.Cos((2 * x + 1) * u * Math.PI / 16));
	}

	public JPGEncoder(Color[] pixels, int width, int height, float quality)
	{
		this.image = new BitmapData(pixels, width, height);
		this.quality = Math.Min(100, Math.Max(1, (int)quality));
	}

	public byte[] GetBytes()
	{
		return bytes.GetAllBytes();
	}

	public void doEncoding()
	{
		int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
		int[] yTable = ScaleTable(LuminanceQuant, scale), uvTable = ScaleTable(ChrominanceQuant, scale);
		BitString[] yDc = Codes(DcLuminanceBits, DcValues), yAc = Codes(AcLuminanceBits, AcLuminanceValues);
		BitString[] uvDc = Codes(DcChrominanceBits, DcValues), uvAc = Codes(AcChrominanceBits, AcChrominanceValues);

		WriteWord(0xFFD8);
		WriteWord(0xFFE0);
		WriteWord(16);
		foreach (byte b in new byte[] { (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 })
			bytes.writeByte(b);

		WriteWord(0xFFDB);
		WriteWord(2 + 2 * 65);
		WriteTable(0, yTable);
		WriteTable(1, uvTable);

		WriteWord(0xFFC0);
		WriteWord(17);
		bytes.writeByte(8);
		WriteWord(image.height);
		WriteWord(image.width);
		bytes.writeByte(3);
		for (int c = 1; c <= 3; c++) {
			bytes.writeByte((byte)c);
			bytes.writeByte(0x11);
			bytes.writeByte((byte)(c == 1 ? 0 : 1));
		}

		WriteWord(0xFFC4);
		WriteWord(2 + 4 * 17 + 2 * 12 + 2 * 162);
		WriteHuffman(0x00, DcLuminanceBits, DcValues);
		WriteHuffman(0x10, AcLuminanceBits, AcLuminanceValues);
		WriteHuffman(0x01, DcChrominanceBits, DcValues);
		WriteHuffman(0x11, AcChrominanceBits, AcChrominanceValues);

		WriteWord(0xFFDA);
		WriteWord(12);
		bytes.writeByte(3);
		foreach (byte b in new byte[] { 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0 })
			bytes.writeByte(b);

		float[] y = new float[64], u = new float[64], v = new float[64];
		int yDcLast = 0, uDcLast = 0, vDcLast = 0;
		for (int top = 0; top < image.height; top += 8) {
			for (int left = 0; left < image.width; left += 8) {
				for (int i = 0; i < 64; i++) {
					Color c = image.getPixelColor(left + i % 8, image.height - 1 - (top + i / 8));
					float r = c.r * 255, g = c.g * 255, b = c.b * 255;
					y[i] = 0.299f * r + 0.587f * g + 0.114f * b - 128;
					u[i] = -0.16874f * r - 0.33126f * g + 0.5f * b;
					v[i] = 0.5f * r - 0.41869f * g - 0.08131f * b;
				}
				yDcLast = EncodeBlock(y, yTable, yDcLast, yDc, yAc);
				uDcLast = EncodeBlock(u, uvTable, uDcLast, uvDc, uvAc);
				vDcLast = EncodeBlock(v, uvTable, vDcLast, uvDc, uvAc);
			}
		}
		if (bitCount > 0)
			WriteBits(8 - bitCount, (1 << (8 - bitCount)) - 1);

		WriteWord(0xFFD9);
		isDone = true;
	}

	static int[] ScaleTable(int[] table, int scale)
	{
		int[] res = new int[64];
		for (int i = 0; i < 64; i++)
			res[i] = Math.Min(255, Math.Max(1, (table[i] * scale + 50) / 100));
		return res;
	}

	/// <summary>
	/// The codes of a table given by its count of codes of each length and its values (T.81 Annex C).
	/// </summary>
	static BitString[] Codes(byte[] bits, byte[] values)
	{
		BitString[] codes = new BitString[256];
		int code = 0, k = 0;
		for (int len = 1; len <= 16; len++) {
			for (int i = 0; i < bits[len - 1]; i++)
				codes[values[k++]] = new BitString { len = len, val = code++ };
			code <<= 1;
		}
		return codes;
	}

	void WriteWord(int value)
	{
		bytes.writeByte((byte)(value >> 8));
		bytes.writeByte((byte)value);
	}

	void WriteTable(int id, int[] table)
	{
		bytes.writeByte((byte)id);
		for (int i = 0; i < 64; i++)
			bytes.writeByte((byte)table[ZigZag[i]]);
	}

	void WriteHuffman(int id, byte[] bits, byte[] values)
	{
		bytes.writeByte((byte)id);
		foreach (byte b in bits)
			bytes.writeByte(b);
		foreach (byte b in values)
			bytes.writeByte(b);
	}

	/// <summary>
	/// Writes bits high bit first; a 0xFF byte in the coded data is followed by a stuffed zero.
	/// </summary>
	void WriteBits(int len, int val)
	{
		for (int i = len - 1; i >= 0; i--) {
			bitBuffer = (bitBuffer << 1) | ((val >> i) & 1);
			if (++bitCount == 8) {
				bytes.writeByte((byte)bitBuffer);
				if (bitBuffer == 0xFF)
					bytes.writeByte(0);
				bitBuffer = bitCount = 0;
			}
		}
	}

	void WriteCode(BitString code)
	{
		WriteBits(code.len, code.val);
	}

	/// <summary>
	/// Writes a value's size category with the code for it, then the value's low bits (a negative
	/// value as value - 1). The code is chosen by run * 16 + size for AC values.
	/// </summary>
	void WriteValue(int value, int run, BitString[] codes)
	{
		int size = 0;
		for (int a = Math.Abs(value); a > 0; a >>= 1)
			size++;
		WriteCode(codes[run * 16 + size]);
		WriteBits(size, value < 0 ? value + (1 << size) - 1 : value);
	}

	/// <summary>
	/// DCT, quantisation and coding of one block; returns its DC value for the next block's
	/// difference.
	/// </summary>
	int EncodeBlock(float[] data, int[] table, int lastDc, BitString[] dcCodes, BitString[] acCodes)
	{
		float[] rows = new float[64];
		int[] zz = new int[64];
		for (int y = 0; y < 8; y++)
			for (int u = 0; u < 8; u++) {
				float sum = 0;
				for (int x = 0; x < 8; x++)
					sum += cos[u * 8 + x] * data[y * 8 + x];
				rows[y * 8 + u] = sum;
			}
		for (int i = 0; i < 64; i++) {
			int n = ZigZag[i], v = n / 8, u = n % 8;
			float sum = 0;
			for (int y = 0; y < 8; y++)
				sum += cos[v * 8 + y] * rows[y * 8 + u];
			zz[i] = (int)Math.Round(sum / table[n]);
		}

		WriteValue(zz[0] - lastDc, 0, dcCodes);
		int end = 63;
		while (end > 0 && zz[end] == 0)
			end--;
		int run = 0;
		for (int i = 1; i <= end; i++) {
			if (zz[i] == 0) {
				run++;
				continue;
			}
			for (; run > 15; run -= 16)
				WriteCode(acCodes[0xF0]);
			WriteValue(zz[i], run, acCodes);
			run = 0;
		}
		if (end < 63)
			WriteCode(acCodes[0x00]);
		return zz[0];
	}
}
