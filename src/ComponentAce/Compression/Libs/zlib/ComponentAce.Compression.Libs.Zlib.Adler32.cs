namespace ComponentAce.Compression.Libs.zlib
{
	/// <summary>
	/// Adler-32 checksum. Start with 1, and feed the returned value back in to continue over more
	/// data.
	/// </summary>
	internal sealed class Adler32
	{
		private const int BASE = 65521;

		private const int NMAX = 5552;

		internal long adler32(long adler, byte[] buf, int index, int len)
		{
			if (buf == null)
			{
				// A null buffer yields 1, the Adler-32 starting value, whatever adler was passed.
				return 1L;
			}
			// The low 16 bits hold the byte sum and the high 16 bits hold the sum of those sums.
			long num = adler & 65535L;
			long num2 = adler >> 16 & 65535L;
			while (len > 0)
			{
				// At most 5552 bytes are summed before reducing mod 65521, which keeps the running
				// sums from overflowing between reductions.
				int num3 = (len < 5552) ? len : 5552;
				len -= num3;
				// Unrolled by 16. The loop below handles the remaining 1 to 15 bytes.
				while (num3 >= 16)
				{
					num += (long)((int)buf[index++] & 0xff);
					num2 += num;
					num += (long)((int)buf[index++] & 0xff);
					num2 += num;
					num += (long)((int)buf[index++] & 0xff);
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num += (int) buf[index++] & 0xff;
					num2 += num;
					num3 -= 16;
				}
				if (num3 != 0)
				{
					int remaining;
					do
					{
						num += (int) buf[index++] & 0xff;
						num2 += num;
						remaining = num3 - 1;
						num3 = remaining;
					}
					while (remaining != 0);
				}
				num %= 65521L;
				num2 %= 65521L;
			}
			return num2 << 16 | num;
		}
	}
}
