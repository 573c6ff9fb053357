/*
 * Collects bytes in a memory stream through a binary writer, and GetAllBytes copies out everything
 * written so far.
 */
using System.IO;
public class ByteArray
{
	private System.IO.MemoryStream stream;
	private System.IO.BinaryWriter writer;
	public ByteArray()
	{                  
		this.stream = new System.IO.MemoryStream();
		this.writer = new System.IO.BinaryWriter(stream);
	}	
	public void writeByte(byte value)
	{
		this.writer.Write(value);
	}

	public byte[] GetAllBytes() {
		byte[] res = new byte[stream.Length];
		// Rewinds first, because each write leaves the position at the end.
		stream.Position = 0;
		stream.Read (res, 0, res.Length);
		return res;
	}
}

class BitString
{
	public int len;
	public int val;
}
