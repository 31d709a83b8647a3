/*
 * Static helpers that open a file stream, lock it through the inherited Locker, and read or append
 * raw bytes. OpenProtectedStream is where files are opened, with FileShare.ReadWrite, so other
 * handles may open the same file and only the byte-range locks keep readers and writers apart.
 * Both lock helpers throw when Lock reports failure. The read and append helpers take their lock
 * inside a using block and never unlock explicitly.
 */
using System;
using System.IO;
using NetHelpers;
using Microsoft.Win32.SafeHandles;

namespace BELTEZO
{
    public class SimpleProtectedFile : Locker
    {
       
        /// <summary>
        /// Write asks for ReadWrite access, which edits need because they read the header before
        /// rewriting it; Read asks for read-only access. An OpenModes value outside the three cases
        /// throws.
        /// </summary>
        public static FileStream OpenProtectedStream(string filename, 
                                                    Operations operation, 
                                                    OpenModes present = OpenModes.Open)
        {
            FileMode file_mode;
            switch(present)
            {
                case OpenModes.OpenOrCreate:
                    file_mode = FileMode.OpenOrCreate;
                    break;
                case OpenModes.CreateNew:
                    file_mode = FileMode.CreateNew;
                    break;
                 case OpenModes.Open:
                    file_mode = FileMode.Open;
                    break;
                default:
                    throw new Exception("Unknown OpenModes value");
             }
              
            
             FileStream file_stream = File.Open(filename, 
                                                 file_mode, 
                                                 operation == Operations.Write ? FileAccess.ReadWrite:FileAccess.Read,
                                                 FileShare.ReadWrite
             );
               
            return file_stream;
        }


        /// <summary>
        /// Returns null for an empty file. Otherwise it returns every byte from seekOffset to the
        /// end under a shared lock, and a seekOffset equal to or past the length throws. Example: a
        /// 10-byte file with seekOffset 4 yields 6 bytes.
        /// </summary>
        public static byte[] ReadContent(string fileName, Int64 seekOffset = 0)
        {

        FileStream fileStream = OpenProtectedStream(fileName, Operations.Read);
           
            using (fileStream)
            {
                if(fileStream.Length == 0)
                {
                    return null;
                }

                LockFileStreamShared(fileStream);
            
                if(seekOffset >= fileStream.Length)
                {
                    throw new Exception("Seek offset failed");
                }

                var content = new byte[fileStream.Length - seekOffset];
                fileStream.Seek(seekOffset, SeekOrigin.Begin);

                // A single Read must fill the whole buffer, otherwise the call throws.
                var size = fileStream.Read(content, 0, content.Length);
                if (size != content.Length)
                {
                    throw new Exception("Read less than required");
                }

                return content;
            }
        
        }

        /// <summary>
        /// Turns a false result from Lock into an exception, so callers need not check a return
        /// value.
        /// </summary>
        public static void LockFileStreamShared(FileStream fileStream)
        {
            if (!Lock(fileStream, LOCK_TYPES.Shared))
            {
                throw new Exception("Can't lock file");
            }
        }

        public static void LockFileStreamExclusively(FileStream fileStream)
        {
            if (!Lock(fileStream, LOCK_TYPES.Exclusive))
            {
                throw new Exception("Can't lock file");
            }
        }

        /// <summary>
        /// Creates the file if it is missing, then appends data after the current end while holding
        /// an exclusive lock.
        /// </summary>
        public static void WriteContentToEnd(string fileName, byte[] data)
        {
            FileStream fileStream = OpenProtectedStream(fileName, 
                                                        Operations.Write,
                                                        OpenModes.OpenOrCreate
                    );
                                        
            using(fileStream)
            {
                LockFileStreamExclusively(fileStream);
            
                fileStream.Seek(0, SeekOrigin.End);
                fileStream.Write(data, 0, data.Length);
            }                                                                
        }


      
    }


}
