/*
 * Makes a random eight-digit uppercase hex string from four cryptographic random bytes; it becomes
 * a new block file's name.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
	public class BlockFileIdGenerator
	{
		public static string Generate()
		{
			byte[] b = new byte[4];
			using (var random = RandomNumberGenerator.Create())
			{
				random.GetBytes(b);
			}
			int value = BitConverter.ToInt32(b, 0);
			return string.Format("{0:X8}", value);
		}
	}
}
