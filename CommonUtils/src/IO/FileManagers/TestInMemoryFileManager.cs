/*
 * Test file manager that keeps files as byte arrays in a dictionary keyed by path; reading a
 * missing path throws KeyNotFoundException, and writes store a copied slice.
 */
using System.Collections.Generic;
using System.IO;
using CommonUtils.Common;

namespace CommonUtils.IO.FileManagers
{
	public class TestInMemoryFileManager : IFileManager
	{
		public Dictionary<string, byte[]> InMemoryFileSystem { get; set; } = new Dictionary<string, byte[]>();


		public string ReadText(string path)
		{
			// Without an explicit encoding, StreamReader uses a byte order mark if present and
			// otherwise reads UTF-8.
			using (var reader = new StreamReader(new MemoryStream(InMemoryFileSystem[path])))
			{
				return reader.ReadToEnd();
			}
		}


		public byte[] ReadBytes(string path)
		{
			// Returns the stored array itself, so a caller changing it changes the stored file.
			return InMemoryFileSystem[path];
		}


		public byte[] ReadBytes(string path, int offset, int count)
		{
			var data = InMemoryFileSystem[path];
			// Clamps count to the bytes left: a 10-byte file read at offset 8 with count 5 gives 2
			// bytes.
			return data.SubArray(offset, System.Math.Max(0, System.Math.Min(count, data.Length - offset)));
		}


		public void Write(string path, byte[] data, int offset = 0, int count = 0)
		{
			// count 0 means up to the end: 10 bytes of data with offset 3 store 7 bytes.
			var updated = count == 0 ? data.SubArray(offset, data.Length - offset) : data.SubArray(offset, count);
			InMemoryFileSystem[path] = updated;
		}


		public void DeleteFile(string path)
		{
			InMemoryFileSystem.Remove(path);
		}


		public void WriteZip(string path, string file_name, byte[] data)
		{
			var zip_data = Zip.ZipHelper.ZipDataLimitedSpeed(data, file_name);
			Write(path, zip_data);
		}


		/// <summary>
		/// Reports every file as free without touching the file system.
		/// </summary>
		public bool FileIsFree(FileInfo file)
		{
			return true;
		}
		

		public void ClearInMemoryFileManager()
		{
			InMemoryFileSystem.Clear();
		}
	}
}
