/*
 * Builds zip archives in memory or in a new file, and extracts one entry by name. Entries use
 * optimal compression and UTF-8 names. The builders that take files map each entry path to a
 * source file, skip sources that are 2 GB or larger or that cannot be opened exclusively, and can
 * read through LimitedSpeedFileStream to throttle disk reads. The archive is opened with
 * leaveOpen, and its disposal writes the central directory, so the bytes are taken only after the
 * inner using block ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace CommonUtils.IO.Zip
{
	public static class ZipHelper
	{
		public static byte[] ZipDataLimitedSpeed(byte[] data, string file_name)
		{
			using (var zip_stream = new MemoryStream())
			{
				using (var zip_archive = new ZipArchive(zip_stream, ZipArchiveMode.Create, true, Encoding.UTF8))
				{
					var entry = zip_archive.CreateEntry(file_name, CompressionLevel.Optimal);
					using (var entry_stream = entry.Open())
					using (var data_stream = new MemoryStream(data))
					{
						data_stream.CopyTo(entry_stream);
					}
				}

				// Runs after the archive is disposed; reading earlier would miss the central
				// directory and give an unreadable zip.
				return zip_stream.ToArray();
			}
		}


		public static byte[] UnzipData(byte[] archive_data, string file_name)
		{
			using (var zip_stream = new MemoryStream(archive_data))
			using (var zip_arch = new ZipArchive(zip_stream, ZipArchiveMode.Read, true, Encoding.UTF8))
			{
				// Matches Name, the part after the last slash, so an entry inside a folder is
				// found by file name alone; the first match wins, and no match returns null.
				var entry = zip_arch.Entries.FirstOrDefault(x => x.Name == file_name);
				if (entry == null)
				{
					return null;
				}

				using (var stream = entry.Open())
				using (var ms = new MemoryStream())
				{
					stream.CopyTo(ms);
					return ms.ToArray();
				}
			}
		}


		public static byte[] ZipDataLimitedSpeed(Dictionary<string, byte[]> files)
		{
			using (var zip_stream = new MemoryStream())
			{
				using (var zip_archive = new ZipArchive(zip_stream, ZipArchiveMode.Create, true, Encoding.UTF8))
				{
					foreach (var key in files.Keys)
					{
						// Invalid characters, separators included, are stripped from keys, so a
						// key with folders becomes a flat name, for example a/b.txt becomes
						// ab.txt.
						var file_path = Helpers.FileHelper.GetValidFilePath(key);
						var entry = zip_archive.CreateEntry(file_path, CompressionLevel.Optimal);
						using (var entry_stream = entry.Open())
						using (var data_stream = new MemoryStream(files[key]))
						{
							data_stream.CopyTo(entry_stream);
						}
					}
				}

				return zip_stream.ToArray();
			}
		}


		public static byte[] ZipDataInMemory(Dictionary<string, string> files, bool limit_speed)
		{
			using (var zip_stream = new MemoryStream())
			{
				using (var zip_archive = new ZipArchive(zip_stream, ZipArchiveMode.Create, true, Encoding.UTF8))
				{
					var buffer = new byte[25 * 1024];

					foreach (var kvp in files)
					{
						var file_path = kvp.Key;
						var file_name = kvp.Value;

						// Length throws FileNotFoundException for a missing source, before the
						// lock check can skip it.
						if (new FileInfo(file_name).Length <= int.MaxValue)
						{
							// Files that cannot be opened exclusively are skipped without notice,
							// so the archive may lack some entries.
							if (!IsFileLocked(new FileInfo(file_name)))
							{
								var normalized_key = file_path.TrimStart('/', '\\'); // у entry не должно потом быть такого
								var entry = zip_archive.CreateEntry(normalized_key, CompressionLevel.Optimal);
								using (var entry_stream = entry.Open())
								using (var file_stream = limit_speed ? new Streams.LimitedSpeedFileStream(file_name, FileMode.Open, FileAccess.Read) : new FileStream(file_name, FileMode.Open, FileAccess.Read))
								{
									int length;
									// Copies in 25 KB pieces; with throttling on, each piece is
									// read through the stream's own 1024-byte chunks.
									while ((length = file_stream.Read(buffer, 0, 25 * 1024)) != 0)
									{
										entry_stream.Write(buffer, 0, length);
									}
								}
							}
						}
					}
				}

				return zip_stream.ToArray();
			}
		}


		public static bool ZipData(string archive_path, Dictionary<string, string> files, bool limit_speed)
		{
			// Returns false without writing when the archive exists; CreateNew still throws if the
			// file appears in between.
			if (File.Exists(archive_path))
			{
				return false;
			}

			using (var zip_stream = new FileStream(archive_path, FileMode.CreateNew))
			{
				// leaveOpen is true, so the outer using closes the file only after the archive has
				// written its directory.
				using (var zip_archive = new ZipArchive(zip_stream, ZipArchiveMode.Create, true, Encoding.UTF8))
				{
					var buffer = new byte[25 * 1024];

					foreach (var kvp in files)
					{
						var file_path = kvp.Key;
						var file_name = kvp.Value;

						if (new FileInfo(file_name).Length <= int.MaxValue)
						{
							if (!IsFileLocked(new FileInfo(file_name)))
							{
								var normalized_key = file_path.TrimStart('/', '\\'); // у entry не должно потом быть такого
								var entry = zip_archive.CreateEntry(normalized_key, CompressionLevel.Optimal);
								using (var entry_stream = entry.Open())
								using (var file_stream = limit_speed ? new Streams.LimitedSpeedFileStream(file_name, FileMode.Open, FileAccess.Read) : new FileStream(file_name, FileMode.Open, FileAccess.Read))
								{
									int length;
									while ((length = file_stream.Read(buffer, 0, 25 * 1024)) != 0)
									{
										entry_stream.Write(buffer, 0, length);
									}
								}
							}
						}
					}
				}
			}

			return true;
		}


		/// <summary>
		/// Tries an exclusive read open and closes it at once; any IOException, including a missing
		/// file, counts as locked.
		/// </summary>
		private static bool IsFileLocked(FileInfo file)
		{
			FileStream stream = null;

			try
			{
				stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
			}
			catch (IOException)
			{
				return true; //the file is unavailable because it is:... still being written to or being processed by another thread...or does not exist (has already been processed)
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}

			return false;
		}
	}
}
