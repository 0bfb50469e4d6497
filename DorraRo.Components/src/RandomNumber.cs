using System;
using System.Security.Cryptography;

namespace DorraRo.Components
{
	/// <summary>
	/// 生成随机数
	/// </summary>
	public sealed class RandomNumber
	{
		private static RNGCryptoServiceProvider _Random = new RNGCryptoServiceProvider();

        private static byte[] bytes = new byte[4];

        /// <summary>
        /// Private so the class is used only through the static Next.
        /// </summary>
        private RandomNumber()
		{
		}

		/// <summary>
		/// 随机取得一个数
		/// </summary>
		/// <param name="max">最大数</param>
		/// <returns>获得数</returns>
		public static int Next(int max)
		{
			if (max <= 0)
			{
				throw new ArgumentOutOfRangeException("max");
			}

			int n;
			// The shared buffer is filled and read by one thread at a time.
			lock (bytes)
			{
				_Random.GetBytes(bytes);
				// The sign is flipped after the remainder, so the result is 0 to max - 1. Bytes
				// reading -7 with max 5 give -2, then 2.
				n = BitConverter.ToInt32(bytes, 0) % max;
			}
			if (n < 0)
			{
				n = -n;
			}
			return n;
		}
	}
}
