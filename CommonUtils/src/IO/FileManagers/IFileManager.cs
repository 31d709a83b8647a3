/*
 * File access used through three implementations: reading text or bytes, partial reads, writing,
 * deleting and writing a single-entry zip.
 */
namespace CommonUtils.IO.FileManagers
{
	public interface IFileManager
	{
		string ReadText(string path);

		byte[] ReadBytes(string path);

		byte[] ReadBytes(string path, int offset, int count);

		void Write(string path, byte[] data, int offset = 0, int count = 0);

		void DeleteFile(string path);

		void WriteZip(string path, string file_name, byte[] data);
	}
}
