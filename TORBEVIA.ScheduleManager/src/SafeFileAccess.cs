/*
 * Wraps common file-system calls so that an exception is caught, logged to
 * MediaScheduleServerManager.DebugStream and turned into a null return, or into nothing for
 * Refresh. Callers must therefore check every result for null rather than catch exceptions. The
 * one-argument OpenFile differs from the others: it opens for reading with read sharing and
 * discards its exception without logging.
 */
using TORBEVIA.Core;
using System.Collections.Generic;
using System.IO;

namespace TORBEVIA.ScheduleManager
{
    //из-за нюансов работы с файловой системой(разные случаи и исключения) будем добавлчять библиотку-обертку на основне FileStream
    public class SafeFileAccess
    {
        /// <summary>
        /// Returns null on failure rather than an empty array, so null and empty mean different
        /// things to callers.
        /// </summary>
        public static FileInfo[] GetFiles(DirectoryInfo dirInfo, string searchPattern)
        {
            try
            {
                return dirInfo.GetFiles(searchPattern);
            }
            catch (System.Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, "GetFiles exception");
            }
            return null;
        }
        /// <summary>
        /// Only exceptions thrown when the lazy sequence is created are caught here; errors raised
        /// later while iterating reach the caller.
        /// </summary>
        public static IEnumerable<FileInfo> EnumerateFiles(DirectoryInfo dirInfo, string searchPattern)
        {
            try
            {
                return dirInfo.EnumerateFiles(searchPattern);
            }
            catch (System.Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, "EnumerateFiles exception");
            }
            return null;
        }
        /// <summary>
        /// Lazy like EnumerateFiles: failures during iteration are not caught by this wrapper.
        /// </summary>
        public static IEnumerable<DirectoryInfo> EnumerateDirectories(DirectoryInfo rootDir)
        {
            try
            {
                return rootDir.EnumerateDirectories();
            }
            catch (System.Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, "EnumerateDirectories exception");
            }
            return null;
        }
        /// <summary>
        /// Directory.CreateDirectory returns the existing directory when it is already present, so
        /// null here means the call failed.
        /// </summary>
        public static DirectoryInfo CreateDirectory(string path)
        {
            try
            {
                return Directory.CreateDirectory(path);
            }
            catch (System.Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, "CreateDirectory exception");
            }
            return null;
        }
        /// <summary>
        /// The FileInfo constructor throws for a null or malformed path, which this turns into a
        /// logged null.
        /// </summary>
        public static FileInfo CreateFileInfo(string path)
        {
            try
            {
                return new FileInfo(path);
            }
            catch (System.Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, "CreateFileInfo exception");
            }
            return null;
        }
        /// <summary>
        /// The caller owns the returned stream and must dispose it.
        /// </summary>
        public static FileStream OpenFile(string path, FileMode mode, FileAccess access, FileShare share)
        {
            try
            {
                return File.Open(path, mode, access, share);
            }
            catch (System.Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, "OpenFile exception");
            }
            return null;
        }
        /// <summary>
        /// A null dir raises NullReferenceException, which is caught and logged like any other
        /// failure, giving null.
        /// </summary>
        public static string FullName(DirectoryInfo dir)
        {
            try
            {
                return dir.FullName;
            }
            catch (System.Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, "Get directory FullName exception");
            }
            return null;
        }
        public static string FullName(FileInfo fileInfo)
        {
            try
            {
                return fileInfo.FullName;
            }
            catch (System.Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, "Get file FullName exception");
            }
            return null;
        }
        /// <summary>
        /// Failures are only logged, so the caller cannot tell whether the directory state was
        /// refreshed.
        /// </summary>
        public static void Refresh(DirectoryInfo dir)
        {
            try
            {
                dir.Refresh();
            }
            catch (System.Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, "Refresh DirectoryInfo exception");
            }
        }

        /// <summary>
        /// Opens with OpenOrCreate, read access and read sharing. Unlike the four-argument
        /// overload, a failure is not logged.
        /// </summary>
        public static FileStream OpenFile(string path)
        {
            try
            {
                return File.Open(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
            }
            catch (System.Exception)
            {
            }
            return null;
        }    
    }
}
