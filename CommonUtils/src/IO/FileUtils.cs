using System.IO;
using System.Text;

namespace CommonUtils.IO
{
    public static class FileUtils
    {
        /// <summary>
        /// Проверка файла - свободен он или нет
        /// </summary>
        /// <param name="file">Путь к файлу</param>
        public static bool FileIsFree(string file)
        {
            FileStream stream = null;

            try
            {
                // FileShare.None fails while any other handle is open, so success means no one
                // else holds the file.
                stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                // Every IOException gives false, a missing file included. Other exceptions, such
                // as denied access, propagate.
                return false;
            }
            finally
            {
                // Closed straight away, so the check itself does not keep the file locked.
                if (stream != null)
                    stream.Close();
            }
            //file is not locked
            return true;
        }

        /// <summary>
        /// Получение кодировки файла
        /// </summary>
        /// <param name="src_file">Путь к файлу</param>
        /// <returns>Кодировка</returns>
        public static Encoding GetEncoding(string src_file)
        {
            // *** Use Default of Encoding.Default (Ansi CodePage)
            var encoding = Encoding.Default;

            // *** Detect byte order mark if any - otherwise assume default
            var buffer = new byte[10];
            // A missing file throws here; nothing in this method is caught.
            var file = new FileStream(src_file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // Read may return fewer than 10 bytes. Unread slots stay zero, so an empty file falls
            // through to Encoding.Default.
            file.Read(buffer, 0, 10);
            file.Close();

            // Checks run in order and the first match wins; if none matches, the default stays.
            if (buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf)
                encoding = Encoding.UTF8;
            else if (buffer[0] == 0xff && buffer[1] == 0xfe)
                encoding = Encoding.Unicode;
            else if (buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0xfe && buffer[3] == 0xff)
                encoding = new UTF32Encoding(true, true);
            else if (buffer[0] == 0x2b && buffer[1] == 0x2f && buffer[2] == 0x76)
                encoding = Encoding.UTF7;
            else if (buffer[0] == 0xfe && buffer[1] == 0xff)
                encoding = Encoding.GetEncoding(1201);
            else if (buffer[0] == 0xff && buffer[1] == 0xfe)
                encoding = Encoding.GetEncoding(1200);

            return encoding;
        }
    }
}
