using System;

// Summary: Byte copy used to build and read the user record.
public static class BufferTool
{
	// Copies count bytes from src[srcOffset] to dst[dstOffset]; the destination comes first.
	public static void CopyMemory(byte[] dst, int dstOffset, byte[] src, int srcOffset, int count)
	{
		Buffer.BlockCopy(src, srcOffset, dst, dstOffset, count);
	}
}
