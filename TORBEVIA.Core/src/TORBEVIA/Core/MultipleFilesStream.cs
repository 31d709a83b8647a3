/*
 * Presents several files as one forward-only, read-only stream, read in list order, optionally
 * inserting a marker byte after each file. As Read exhausts a file, it closes the file, raises
 * FileCompleted with the file's name and clears its slot. After the last file, every Read returns
 * 0. Files are opened with FileShare.ReadWrite, so other processes may keep writing to them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TORBEVIA.Core
{
    public class FileCompletedEventArgs : EventArgs
    {
        public string FileName;

        public FileCompletedEventArgs()
            : base()
        { }
    }

    public class MultipleFilesStream : Stream
    {
        #region fields

        /// <summary>
        /// Slots become null once their file is finished, which is why Dispose skips null entries.
        /// </summary>
        private List<FileStream> fileStreams;
        private FileStream currentStream;
        private int currentStreamIndex;
        private long position;
        /// <summary>
        /// Set after the last file is finished; from then on Read returns 0.
        /// </summary>
        private bool endReached;

        #endregion

        #region events

        public event EventHandler<FileCompletedEventArgs> FileCompleted;

        protected virtual void OnFileCompleted(FileCompletedEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot leave a null invocation.
            var handler = FileCompleted;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region properties

        /// <summary>
        /// Optional character that will be put after each file
        /// </summary>
        public char? FileEndMarker { get; set; }

        /// <summary>
        /// -1 means the files have not yet been summed.
        /// </summary>
        private long length = -1;

        #endregion

        #region ctors

        /// <summary>
        /// Create from FileStreams
        /// </summary>
        public MultipleFilesStream(List<FileStream> streams)
        {
            Init(streams);
        }

        /// <summary>
        /// Create from Files
        /// </summary>
        public MultipleFilesStream(List<string> files)
        {
            // Every file is opened now, in list order, rather than when the stream reaches it.
            Init((from file in files
                  select File.Open(file, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite)).ToList());
        }

        /// <summary>
        /// Create from Directory content
        /// </summary>
        public MultipleFilesStream(DirectoryInfo directory)
            : this(directory, "*.*")
        {
        }

        public MultipleFilesStream(DirectoryInfo directory, string searchPattern)
        {
            // Files follow the order GetFiles returns, which is not specified to be sorted.
            var files = directory.GetFiles(searchPattern);
            Init((from file in files
                  select file.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite)).ToList());
        }

        void Init(List<FileStream> streams)
        {
            // A null or empty list throws IOException.
            if (streams == null || streams.Count == 0)
                throw new IOException("No streams provided.");

            fileStreams = streams;
            currentStreamIndex = 0;
            currentStream = fileStreams[currentStreamIndex];
            // Summed now, while every file is still open: Read closes each file and drops its slot.
            length = Length;
        }
        #endregion

        public override void Flush()
        {
            if (currentStream != null)
                currentStream.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && fileStreams != null)
            {
                foreach (var stream in fileStreams)
                    if (stream != null)
                        stream.Dispose();
            }
            base.Dispose(disposing);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new InvalidOperationException("Stream is not seekable.");
        }

        /// <summary>
        /// Changes only the reported Length; the files are untouched.
        /// </summary>
        public override void SetLength(long value)
        {
            length = value;
        }

        /// <summary>
        /// Takes data from stream
        /// </summary>
        /// <returns>Amount of data taken</returns>

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Once the end is reached, the requested range is zero-filled and 0 is returned.
            if (endReached)
            {
                for (int i = offset; i < offset + count; i++)
                    buffer[i] = 0;
                return 0;
            }
            int result = 0;
            int readPos = offset;

            // Keeps filling the buffer across file boundaries until count bytes are placed or the
            // last file ends. Any read shorter than requested is treated as the end of the current
            // file.
            while (count > 0)
            {
                int bytesRead = currentStream.Read(buffer, readPos, count);
                result += bytesRead;
                readPos += bytesRead;
                // Position counts file bytes only, not markers. For example, files of 3 and 2
                // bytes with marker '\n' and Read(buffer, 0, 10) give 3 bytes, a marker, 2 bytes
                // and a marker. The call returns 7 and leaves Position at 5.
                position += bytesRead;
                if (bytesRead <= count)
                    count -= bytesRead;
                if (count > 0)
                {
                    if (FileEndMarker != null)
                    {
                        // The char is truncated to its low byte. The write stays inside the
                        // requested range because count is still positive here.
                        buffer[readPos] = (byte)FileEndMarker.Value;
                        readPos++;
                        count--;
                        result++;
                    }
                    // For a file that is not last, the next stream becomes current before the
                    // event fires, and the name is read before the slot is cleared.
                    if (currentStreamIndex < fileStreams.Count - 1)
                    {
                        fileStreams[currentStreamIndex].Close();
                        if (currentStream != null)
                            currentStream.Dispose();

                        currentStream = fileStreams[++currentStreamIndex];

                        RaiseCompletedEvent(fileStreams[currentStreamIndex - 1].Name);
                        fileStreams[currentStreamIndex - 1] = null;
                    }
                    else
                    {
                        // The last file raises its event and then ends reading; the loop exits
                        // even if count is still positive.
                        fileStreams[currentStreamIndex].Close();
                        RaiseCompletedEvent(fileStreams[currentStreamIndex].Name);
                        fileStreams[currentStreamIndex].Dispose();
                        fileStreams[currentStreamIndex] = null;
                        endReached = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns length of stream
        /// </summary>
        public override long Length
        {
            // Summed from all files when the stream is made (see Init); it excludes end markers.
            get
            {
                // After this first sum, later growth of the files is not reflected in Length.
                if (length == -1)
                {
                    length = 0;
                    foreach (var stream in fileStreams)
                        length += stream.Length;
                }
                return length;
            }
        }

        /// <summary>
        /// Returns position in stream
        /// </summary>
        public override long Position
        {
            get
            {
                return position;
            }
            set
            {
                // Position can be read but not set.
                throw new NotImplementedException();
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new InvalidOperationException("Stream is not writable");
        }

        /// <summary>
        /// Indicates if stream can be read.
        /// </summary>
        public override bool CanRead
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates if stream can seek.
        /// </summary>
        public override bool CanSeek
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates if stream can be written.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// Raised synchronously on the thread calling Read.
        /// </summary>
        private void RaiseCompletedEvent(string path)
        {
            FileCompletedEventArgs args = new FileCompletedEventArgs();
            args.FileName = path;
            OnFileCompleted(args);
        }
    }
}
