/*
 * Writes and reads files directly through the File class, with no throttling.
 */
using System.IO;
using CommonUtils.IO.Zip;

namespace CommonUtils.IO.FileManagers
{
	public class SimpleFileManager : IFileManager
	{
		public string ReadText(string path)
		{
			return File.ReadAllText(path);
		}


		public byte[] ReadBytes(string path)
		{
			return File.ReadAllBytes(path);
		}


		/// <summary>
		/// Returns up to count bytes starting at offset.
		/// </summary>
		public byte[] ReadBytes(string path, int offset, int count)
		{
			using (var fs = File.OpenRead(path))
			{
				fs.Seek(offset, SeekOrigin.Begin);
				var buffer = new byte[count];
				int read = 0;
				// Read may return fewer bytes than asked, so the loop repeats until count is
				// reached or a zero read signals end of file.
				while (read < count)
				{
					int n = fs.Read(buffer, read, count - read);
					if (n == 0)
						break;
					read += n;
				}
				// Shrinks the buffer to the bytes read, so a request past the end returns only
				// what exists.
				if (read < count)
					System.Array.Resize(ref buffer, read);
				return buffer;
			}
		}


		public void Write(string path, byte[] data, int offset = 0, int count = 0)
		{
			// offset and count are ignored; the whole array replaces the file.
			File.WriteAllBytes(path, data);
		}


		public void DeleteFile(string path)
		{
			File.Delete(path);
		}


		public void WriteZip(string path, string file_name, byte[] data)
		{
			// The helper only compresses in memory, and the resulting write uses File directly, so
			// nothing here is throttled.
			var zip_data = ZipHelper.ZipDataLimitedSpeed(data, file_name);
			Write(path, zip_data);
		}
	}
}
