/*
 * Array helpers: concatenating two byte arrays, shallow slicing, and slicing with a deep copy made
 * by a binary serialize and deserialize round trip.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CommonUtils.Common
{
	public static class ByteArraysCombiner
	{
		public static byte[] CombineArrays(this byte[] source, byte[] additional)
		{
			return source.CombineArrays(additional, additional.Length);
		}


		/// <summary>
		/// Copies all of source, then only the first number_of_byte_readed bytes of additional; a
		/// 3-byte source with count 2 gives a 5-byte array.
		/// </summary>
		public static byte[] CombineArrays(this byte[] source, byte[] additional, int number_of_byte_readed)
		{
			var target = new byte[source.Length + number_of_byte_readed];
			Buffer.BlockCopy(source, 0, target, 0, source.Length);
			Buffer.BlockCopy(additional, 0, target, source.Length, number_of_byte_readed);

			return target;
		}


		public static T[] SubArray<T>(this T[] data, int index, int length)
		{
			var result = new T[length];
			Array.Copy(data, index, result, 0, length);

			return result;
		}


		/// <summary>
		/// Elements must be serializable for BinaryFormatter; the round trip returns new element
		/// objects, detached from the originals.
		/// </summary>
		public static T[] SubArrayDeepClone<T>(this T[] data, int index, int length)
		{
			var arrCopy = new T[length];
			Array.Copy(data, index, arrCopy, 0, length);
			using (var ms = new MemoryStream())
			{
				var bf = new BinaryFormatter();
				bf.Serialize(ms, arrCopy);
				ms.Position = 0;
				return (T[])bf.Deserialize(ms);
			}
		}
	}
}
