/*
 * Reads and writes a single-payload file made of a fixed header, a tail holding a machine name,
 * the payload, and optionally a CRC record at the end. ReadContent opens the file read-only under
 * a shared lock, checks the header and the optional CRC, returns the payload and closes the
 * stream. BeginEdit opens the file for writing under an exclusive lock and hands back a Session;
 * the stream and the lock stay held until the Session saves, cancels or is disposed. Saving
 * rewrites the whole file from offset 0 with the revision raised by one. Header, name, CRC flag
 * and payload bounds are instance state filled by ReadHeader and used by GetContent and
 * writeHeader.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using NetHelpers;
using NetHelpers.Serialization;

namespace BELTEZO
{
    public class ProtectedFile : IDisposable
    {
        static readonly UInt32 FCC_TRKT = FCCHelper.ToFourCC("TRKT");
        public static readonly UInt32 FCC_blok = FCCHelper.ToFourCC("blok");
        static readonly UInt32 FCC_v8_0 = FCCHelper.ToFourCC("v8.0");
        static readonly UInt32 FCC_CRC = FCCHelper.ToFourCC("CRC=");
        String fileName;
        _FileHeader Header;
        FileStream fileStream;

   
        /// <summary>
        /// Stored as four consecutive UInt32 values, 16 bytes with Pack = 1, at the very start of
        /// the file; ReadHeader reads the fields one by one in declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct _FileHeader
        {
            public UInt32 Signature;
            public UInt32 Type;
            public UInt32 FmtVersion;
            public UInt32 Revision;
            /// <summary>
            /// Resets to the values a new file gets: the TRKT signature, format v8.0, and type and
            /// revision 0.
            /// </summary>
            public void Clear()
            {
                Signature = FCC_TRKT;
                Type = 0;
                FmtVersion = FCC_v8_0;
                Revision = 0;
            }
            public static Int32 Sizeof = Marshal.SizeOf(typeof(_FileHeader));
        };

        /// <summary>
        /// Carries header and tail values in and out of ReadContent and WriteContentDebug; Empty
        /// gives the defaults of a new file, with CRC on and this machine's name.
        /// </summary>
        public struct ProtectedFileInfo
        {
            public UInt32 Type;
            public UInt32 Revision;
            public bool UseCRC;
            public String LastEditCompName;
            public static ProtectedFileInfo Empty
            {
                get
                {
                    return new ProtectedFileInfo
                    {
                        Type = 0,
                        Revision = 0,
                        UseCRC = true,
                        LastEditCompName = Environment.MachineName
                    };
                }
            }
        }

        /// <summary>
        /// Builds a fresh snapshot from the header and tail fields, so it reflects whatever
        /// ReadHeader or the current edit last set.
        /// </summary>
        internal ProtectedFileInfo Info
        {
            get
            {
                return new ProtectedFileInfo
                {
                    Revision = Header.Revision,
                    Type = Header.Type,
                    UseCRC = UseCRC,
                    LastEditCompName = LastEditCompName
                };
            }
        }


        /// <summary>
        /// Ties an edit begun by BeginEdit to its end: Save writes and closes, Cancel closes
        /// without writing, and Dispose cancels if neither ran. Both Save and Cancel clear
        /// targetFile, so GetContent and Info work only before that point.
        /// </summary>
        public class Session : IDisposable
        {

            ProtectedFile targetFile;
            internal Session(ProtectedFile file)
            {
                targetFile = file;
            }

            public void Dispose()
            {
                if (targetFile != null)
                {
                    Cancel();
                }
            }

            /// <summary>
            /// The bytes from offset to offset + size become the new payload; the file is closed
            /// afterwards even if writing throws, because EndEdit ends in CancelEdit.
            /// </summary>
            public void Save(byte[] content, int offset, int size)
            {
                targetFile.EndEdit(content, offset, size);
                targetFile = null;
            }

            public void Cancel()
            {
                targetFile.CancelEdit();
                targetFile = null;
            }

            public byte[] GetContent() {
                return targetFile.GetContent();
            }

            public ProtectedFileInfo Info
            {
                get
                {
                    return targetFile.Info;
                }
            } 
        };

        /// <summary>
        /// Non-null only between BeginEdit and the end of that edit; BeginEdit refuses a second
        /// edit while it is set.
        /// </summary>
        Session Transaction;

        public ProtectedFile(String file_name)
        {
            fileName = file_name;
        }

        /// <summary>
        /// type 0 accepts any stored type, while a non-zero type must match the stored header or
        /// the call throws. present picks whether the file must exist, may be created, or must be
        /// new.
        /// </summary>
        public Session BeginEdit(UInt32 type = 0, OpenModes present = OpenModes.Open)
        {
            if (Transaction != null)
            {
                throw new Exception("BeginEdit already was called");
            }
 
            OpenStream(Operations.Write, present);
            LockForWrite();

            try
            {
                // An empty file, as OpenOrCreate or CreateNew can leave it, gets a fresh header
                // with the requested type instead of being parsed.
                if(fileStream.Length > 0)
                { 
                    ReadHeader();
                }
                else
                {
                    Header.Clear();
                    Header.Type = type;
                }



                if (type!= 0 && Header.Type != type)
                {
                    throw new Exception("File has other type than expected");
                }
                return Transaction = new Session(this);
            }
            catch (Exception)
            {
                // Closes the stream and clears the lock flags, so after a failed BeginEdit the
                // object can start over.
                CancelEdit();
                throw;
            }
 
        }

        /// <summary>
        /// The flags track only this instance's locks; any failure, including these checks, closes
        /// the stream through CancelEdit.
        /// </summary>
        void LockForRead()
        {
            try
            {
                if (readLocked)
                {
                    throw new Exception("Double read lock is not allowed");
                }

                if (writeLocked)
                {
                    throw new Exception("Read on write lock is not allowed");
                }

                SimpleProtectedFile.LockFileStreamShared(fileStream);
                readLocked = true;
            }
            catch (Exception)
            {
                CancelEdit();
                throw;
            }
        }

        void LockForWrite()
        {
            try
            {
                if (writeLocked)
                {
                    throw new Exception("Double write lock is not allowed");
                }

                if (readLocked)
                {
                    throw new Exception("Read lock on write lock is not allowed");
                }

                SimpleProtectedFile.LockFileStreamExclusively(fileStream);
                writeLocked = true;
            }
            catch (Exception)
            {
                CancelEdit();
                throw;
            }
        }

        /// <summary>
        /// Releases the range through Locker.UnLock and clears both flags; on failure CancelEdit
        /// closes the stream before the exception goes on.
        /// </summary>
        void Unlock()
        {
            try
            {
                if (!(writeLocked || readLocked))
                {
                    throw new Exception("Unlock of not locked file");
                }

                if (!Locker.UnLock(fileStream))
                {
                    throw new Exception("Can not unlock file:" + fileName);
                }
                writeLocked = readLocked = false;

            }
            catch (Exception)
            {
                CancelEdit();
                throw;
            }
        }
        /// <summary>
        /// writeData rewrites the header from offset 0 and truncates the file at the new end, so a
        /// shorter payload leaves no old bytes behind.
        /// </summary>
        internal void EndEdit(byte[] content, int offset, int size)
        {
            if (Transaction == null)
            {
                throw new Exception("BeginEdit was not found");
            }

            try
            {
                // Disposing here closes the handle that held the exclusive lock.
                using (fileStream)
                {
                    if (!writeLocked)
                    {
                        throw new Exception("File is not locked for cache");
                    }

                    fileStream.Seek(0, SeekOrigin.Begin);
                    // Each save raises the revision by one: a file read at revision 4 is written
                    // back as revision 5.
                    ++Header.Revision;

                    writeData(content, offset, size);
                }
            }
            finally
            {

                CancelEdit();
                Transaction = null;
                fileStream = null;
            }
        }

        /// <summary>
        /// Each step checks its own state first, so a second call, or a call with nothing open,
        /// ends in the same cleared state.
        /// </summary>
        internal void CancelEdit()
        {
            if (Transaction != null)
            {
                Transaction = null;
            }
            if (fileStream != null)
            {
                fileStream.Dispose();
                fileStream = null;
            }

            readLocked = writeLocked = false;
        }

        /// <summary>
        /// Header is reset before opening, so a file that is never parsed, such as an empty one,
        /// starts from new-file values.
        /// </summary>
        void OpenStream(Operations oper, OpenModes present)
        {
            if (fileStream != null)
            {
                throw new Exception("File is already open");
            }

            Header.Clear();
            fileStream = SimpleProtectedFile.OpenProtectedStream(fileName, oper, present);
        }

        /// <summary>
        /// Depends on PayloadOffset and PayloadSize from the last ReadHeader; a single Read must
        /// return the whole payload or it throws.
        /// </summary>
        internal byte[] GetContent()
        {
            byte[] data = new byte[PayloadSize];
            fileStream.Seek(PayloadOffset, SeekOrigin.Begin);
            var size = fileStream.Read(data, 0, data.Length);
            if (size != data.Length)
            {
                throw new Exception("Read less than required");
            }

            return data;
        }

        /// <summary>
        /// Writes the given info and payload from offset 0 without taking a lock and without
        /// raising the revision, storing file_info.Revision as given; an empty name falls back to
        /// this machine's name.
        /// </summary>
        public void WriteContentDebug(byte[] data, int offset, int size, ProtectedFileInfo file_info)
        {
            OpenStream(Operations.Write, OpenModes.OpenOrCreate);
            using (fileStream)
            {
                Header.Revision = file_info.Revision;
                Header.Type = file_info.Type;
                LastEditCompName = file_info.LastEditCompName;
                if (String.IsNullOrEmpty(LastEditCompName))
                {
                    LastEditCompName = Environment.MachineName;
                }
                UseCRC = file_info.UseCRC;
                writeData(data, offset, size);
            }
            // The using block already disposed the stream; clearing the field lets OpenStream run
            // again.
            fileStream = null;
        }
        /// <summary>
        /// The stream is opened, locked shared and closed within this one call; file_info receives
        /// the stored header and tail values.
        /// </summary>
        public byte[] ReadContent(ref ProtectedFileInfo file_info)
        {
            byte[] data;
            OpenStream(Operations.Read, OpenModes.Open);
            try
            {
                LockForRead();
                ReadHeader();

                file_info.Type = Header.Type;
                file_info.Revision = Header.Revision;
                file_info.UseCRC = UseCRC;
                file_info.LastEditCompName = LastEditCompName;
                data = GetContent();
            }
            finally
            {
                CancelEdit();
            }
            return (data);
        }


        string LastEditCompName = Environment.MachineName;
        bool UseCRC = true;

        /// <summary>
        /// Values of the UInt32 tag that follows the name: 0 means no CRC record at the end, 1
        /// means one is present, and any other value makes ReadHeader throw.
        /// </summary>
        const Int32 fcc_isUncrc = 0;
        const Int32 fcc_isCrc32 = 1;

        /// <summary>
        /// Parses from the current position, which is 0 right after opening. The reader is not
        /// disposed, since disposing a BinaryReader closes its stream.
        /// </summary>
        void ReadHeader()
        {
            BinaryReader reader = new BinaryReader(fileStream, Encoding.Default);
            Header.Signature = reader.ReadUInt32();
            Header.Type = reader.ReadUInt32();
            Header.FmtVersion = reader.ReadUInt32();
            Header.Revision = reader.ReadUInt32();

            if (Header.Signature != FCC_TRKT)
            {
                throw new Exception("Wrong signature");
            }

            Int32 tail_length = reader.ReadInt32(); //tail length, include compName length data + 1/0 + 4/0 - tag length (4)
            // Example: a 3-character name is stored with a tail length of 3 + 1 + 4 = 8, and 8 - 5
            // gives back 3.
            Int32 comp_name_length = tail_length - 5;

            LastEditCompName = new String(reader.ReadChars(comp_name_length));
            reader.ReadByte(); //eat 0

            UInt32 tail_tag = reader.ReadUInt32();
            if (tail_tag == (UInt32)fcc_isUncrc)
            {
                UseCRC = false;
            }
            else if (tail_tag != fcc_isCrc32)
            {
                throw new Exception("Unknown tail format tag:" + ((UInt32)tail_tag).ToString());
            }
            else
            {
                UseCRC = true;
            }

 
            // The payload starts right after the tail; for a 3-character name that is 16 + 4 + 3 +
            // 1 + 4 = 28.
            PayloadOffset = Convert.ToInt32(fileStream.Position);
            if (!UseCRC)
            {
                PayloadSize = Convert.ToInt32(fileStream.Length - PayloadOffset);
                return;
            }


            // The CRC record is the last 8 bytes, the CRC= tag followed by the checksum. With a
            // 136-byte file and a payload offset of 28, crcOffset is 128 and PayloadSize is 100.
            fileStream.Seek(-8, System.IO.SeekOrigin.End);
            Int32 crcOffset = (int)fileStream.Position;
            PayloadSize = Convert.ToInt32(fileStream.Position - PayloadOffset);

  
            UInt32 tag = reader.ReadUInt32();
            if (tag != FCC_CRC)
            {
                throw new Exception("No CRC tail tag");
            }
             
            UInt32 fileCheckSum = reader.ReadUInt32();
            fileStream.Seek(0, SeekOrigin.Begin);

            // The checksum covers every byte before the record, header and payload together,
            // starting from UInt32.MaxValue.
            var toVerify = reader.ReadBytes(crcOffset);

            var check = NetHelpers.CRC.CalcCrc(toVerify, UInt32.MaxValue);
            if (fileCheckSum != check)
            {
                throw new Exception("Bad CRC");
            }
        }


        /// <summary>
        /// Builds the header and tail in memory and writes them at the stream's current position.
        /// It then returns their CRC, or 0 without CRC, for writeData to continue over the payload.
        /// </summary>
        UInt32 writeHeader()
        {
            // The size counts one byte per name character, matching the tail length written below.
            Int32 strHeadSize = _FileHeader.Sizeof + sizeof(Int32) 
                     + LastEditCompName.Length + 1 + sizeof(Int32);

       
            byte[] data = new byte[strHeadSize];
            MemoryStream ms = null;
            BinaryWriter writer = null;
            try 
            {
                ms = new MemoryStream(data);
                writer = new BinaryWriter(ms, Encoding.Default);

                writer.Write(StructHelper.StructToByte(Header));
                // Tail length is the name length plus the zero byte plus the 4-byte tag, the value
                // from which ReadHeader subtracts 5.
                writer.Write((Int32)LastEditCompName.Length + 1 + 4);
                writer.Write(LastEditCompName.ToCharArray(), 0, LastEditCompName.Length);
                writer.Write((Byte)0);
                writer.Write((UInt32)(UseCRC ? fcc_isCrc32 : fcc_isUncrc));

                writer.Flush();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Dispose();
                }

                if (ms != null)
                {
                    ms.Dispose();
                }
            }

            fileStream.Write(data, 0, data.Length);
            if (!UseCRC)
            {
                return 0;
            }

            UInt32 fileChcSum = NetHelpers.CRC.CalcCrc(data, UInt32.MaxValue);

            return fileChcSum;
        }
        /// <summary>
        /// Writes the header and the payload. With CRC on, it then adds the CRC= tag and a checksum
        /// continued from the header's, and finally cuts the file at the current position.
        /// </summary>
        void writeData(byte[] data, Int32 offset, Int32 size)
        {
            UInt32 fileChcSum = writeHeader();

            fileStream.Write(data, offset, size);
            if (UseCRC)
            {
                // leaveOpen is true so disposing the writer does not close fileStream, which
                // SetLength and Flush still need.
                using (BinaryWriter writer = new BinaryWriter(fileStream, Encoding.Default, true))
                {
                    fileChcSum = NetHelpers.CRC.CalcCrc(data, offset, size, fileChcSum);

                    writer.Write(FCC_CRC);
                    writer.Write(fileChcSum);
                }
            }
            // Truncation drops bytes that a longer earlier version left past the new end.
            fileStream.SetLength(fileStream.Position);
            fileStream.Flush();
        }
        /// <summary>
        /// Closes only the stream; Transaction and the lock flags are left as they are.
        /// </summary>
        public void Dispose()
        {
            if (fileStream!= null)
            {
                fileStream.Dispose();
                fileStream = null;
            }
        }

        /// <summary>
        /// Set by ReadHeader and read by GetContent.
        /// </summary>
        Int32 PayloadOffset;
        Int32 PayloadSize;
        Boolean readLocked = false;
        Boolean writeLocked = false;


    }
}
