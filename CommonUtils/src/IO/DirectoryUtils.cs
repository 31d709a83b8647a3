/*
 * Static helpers that copy a directory tree, empty a directory and count its files, working
 * directly on the file system through System.IO. CopyDirectories and ClearDirectory swallow
 * exceptions and report failure by returning false, while CountFilesInDirectory throws when the
 * folder is missing. The methods share no state.
 */
using System;
using System.IO;
using System.Linq;

namespace CommonUtils.IO
{
    public static class DirectoryUtils
    {
        /// <summary>
        /// Копирование одной папки, со всем иерархиями и файлами
        /// </summary>
        /// <param name="source_path">Исходная папка</param>
        /// <param name="destination_path">Конечная папка</param>
        public static bool CopyDirectories(string source_path, string destination_path)
        {
            // Both folders must already exist; otherwise nothing is copied and false is returned.
            if (!Directory.Exists(source_path) || !Directory.Exists(destination_path)) return false;
            try
            {
                // Folders are created first, so every target directory exists before files are
                // copied into it; each target path replaces the source text, e.g. C:\a\sub becomes
                // D:\b\sub for source C:\a and destination D:\b.
                foreach (var dirPath in Directory.GetDirectories(source_path, "*", SearchOption.AllDirectories))
                    Directory.CreateDirectory(dirPath.Replace(source_path, destination_path));
                // The overwrite flag is true, so files already present at the destination are
                // replaced.
                foreach (var file_path in Directory.GetFiles(source_path, "*.*", SearchOption.AllDirectories))
                    File.Copy(file_path, file_path.Replace(source_path, destination_path), true);
                return true;
            }
            catch (Exception)
            {
                // An exception stops the copy midway; anything already created or copied stays in
                // place.
                return false;
            }
        }
        /// <summary>
        /// Очистка папки
        /// </summary>
        /// <param name="target_path">Путь к папке которую нужно очистить</param>
        public static bool ClearDirectory(string target_path)
        {
            try
            {
                if (!Directory.Exists(target_path))
                {
                    // A missing folder counts as already cleared.
                    return true;
                }

                var files = Directory.GetFiles(target_path);
                var dirs = Directory.GetDirectories(target_path);

                foreach (var file in files)
                {
                    // Resets attributes such as read-only first, because File.Delete fails on a
                    // read-only file.
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }

                foreach (var dir in dirs)
                {
                    // Subfolders are deleted recursively, but the target folder itself is kept.
                    Directory.Delete(dir, true);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Получение количество файлов в папке
        /// </summary>
        /// <param name="target_path">Путь к папке</param>
        /// <exception cref="DirectoryNotFoundException">Если папки не существует, то выбрасывается исключение</exception>
        /// <returns>Количество файлов в папке</returns>
        public static int CountFilesInDirectory(string target_path, bool with_subfolders = true)
        {
            if (!Directory.Exists(target_path))
            {
                throw new DirectoryNotFoundException();
            }

            var count = Directory.GetFiles(target_path).Length;
            if (!with_subfolders) return count;

            // Recurses with the default with_subfolders of true, so every depth is counted; e.g. 2
            // files at the top plus 3 in one subfolder gives 5.
            count += Directory.GetDirectories(target_path).Sum(dir => CountFilesInDirectory(dir));

            return count;
        }
    }
}
