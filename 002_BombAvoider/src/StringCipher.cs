/// <summary>
/// Decrypts a byte array in place and returns that same array. Each byte is XORed with key[1], the
/// previous input byte plus 3, and one byte of a linear congruential generator that advances every
/// second byte.
/// </summary>
internal static class StringCipher
{
	public static byte[] Decrypt(byte[] key, byte[] data)
	{
		byte keyByte = key[1];
		int length = data.Length;
		byte previous = (byte)(length + 11 ^ (keyByte + 7));
		uint state = (uint)(((int)key[0] | ((int)key[2] << 8)) + ((int)previous << 3));
		ushort bits = 0;
		int index = 0;
		while (index < length)
		{
			if ((index & 1) == 0)
			{
				state = state * 214013u + 2531011u;
				bits = (ushort)(state >> 16);
			}
			byte mask = (byte)bits;
			bits >>= 8;
			byte current = data[index];
			data[index] = (byte)(current ^ keyByte ^ (previous + 3) ^ mask);
			previous = current;
			index++;
		}
		return data;
	}
}
