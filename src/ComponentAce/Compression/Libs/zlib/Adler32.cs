/*
 * Computes the Adler-32 checksum used by zlib streams, continuing from a previous value so data
 * can be fed in pieces.
 */
namespace ComponentAce.Compression.Libs.zlib
{
	internal sealed class Adler32
	{
		private const int BASE = 65521;

		private const int NMAX = 5552;

		internal long adler32(long adler, byte[] buf, int index, int len)
		{
			if (buf == null)
			{
				return 1L;
			}
			// The running value packs two sums, s1 in the low 16 bits and s2 in the high 16;
			// starting from 1 and adding byte 97 gives s1 = 98 and s2 = 98.
			long s1 = adler & 65535L;
			long s2 = adler >> 16 & 65535L;
			while (len > 0)
			{
				// Reducing modulo 65521 after at most NMAX bytes keeps the sums bounded; the inner
				// loop is unrolled by 16 and the remainder is handled after it.
				int k = (len < NMAX) ? len : NMAX;
				len -= k;
				while (k >= 16)
				{
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					s1 += buf[index++] & 0xff;
					s2 += s1;
					k -= 16;
				}
				if (k != 0)
				{
					do
					{
						s1 += buf[index++] & 0xff;
						s2 += s1;
					}
					while (--k != 0);
				}
				s1 %= BASE;
				s2 %= BASE;
			}
			return s2 << 16 | s1;
		}
	}
}
