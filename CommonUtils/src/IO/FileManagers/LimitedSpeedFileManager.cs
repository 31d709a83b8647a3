/*
 * Routes file access through LimitedSpeedFileStream, so reads and writes share that stream's
 * process-wide byte budget. Reads open with OpenOrCreate, so reading a missing path creates an
 * empty file and returns empty data. WriteZip builds the archive in memory, then writes it through
 * the same throttled Write.
 */
using System;
using System.IO;
using CommonUtils.IO.Streams;

namespace CommonUtils.IO.FileManagers
{
	public class LimitedSpeedFileManager : IFileManager
	{
		public string ReadText(string path)
		{
			var encoding = FileUtils.GetEncoding(path);
			using (var sr = new StreamReader(new LimitedSpeedFileStream(path, FileMode.OpenOrCreate), encoding, true, 1024 * 1024))
			{
				var text = sr.ReadToEnd();

				return text;
			}
		}


		public byte[] ReadBytes(string path)
		{
			byte[] result;
			using (var fsSource = new LimitedSpeedFileStream(path, FileMode.OpenOrCreate))
			{
				result = new byte[fsSource.Length];
				// One Read call is enough, because the stream's Read loops until the requested
				// count arrives or throws at end of file.
				fsSource.Read(result, 0, (int)fsSource.Length);
			}

			return result;
		}


		public byte[] ReadBytes(string path, int offset, int count)
		{
			byte[] result;
			using (var fsSource = new LimitedSpeedFileStream(path, FileMode.OpenOrCreate))
			{
				var buf = new byte[count];

				// Position must be set before the first Read, because the stream captures the
				// remaining length on that call.
				fsSource.Position = offset;

				// The result is sized to the bytes actually read, so reading near the end returns
				// a shorter array.
				result = new byte[fsSource.Read(buf, 0, count)];

				Array.Copy(buf, result, result.Length);
			}

			return result;
		}


		public void Write(string path, byte[] data, int offset = 0, int count = 0)
		{
			if (data == null)
			{
				throw new ArgumentNullException(nameof(data));
			}

			using (var fs = new LimitedSpeedFileStream(path, FileMode.Create))
			{
				var byte_readed = offset;

				long n = data.Length;

				if (n > int.MaxValue)
				{
					throw new IOException("IO.IO_FileTooLong2GB");
				}

				// count is ignored; everything from offset to the end is written in pieces of at
				// most 1024 bytes, well under the stream's per-call limit. For example, 2500 bytes
				// give 1024, 1024 and 452.
				var buffer_length = (int)(n - offset);
				while (buffer_length > 0)
				{
					var chunk = Math.Min(1024, buffer_length);
					fs.Write(data, byte_readed, chunk);
					if (chunk == 0)
					{
						throw new EndOfStreamException("IO.EOF_ReadBeyondEOF");
					}
					byte_readed += chunk;
					buffer_length -= chunk;
				}
			}
		}


		public void DeleteFile(string path)
		{
			File.Delete(path);
		}


		public void WriteZip(string path, string file_name, byte[] data)
		{
			var zip_data = Zip.ZipHelper.ZipDataLimitedSpeed(data, file_name);
			Write(path, zip_data);
		}
	}
}
