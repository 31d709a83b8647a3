/*
 * Message contract for uploading media: the stream travels as the message body, while the file
 * name, archive, partition, category and voice-track flag travel as headers. The five-argument
 * constructor fills the archive fields. The two-argument one marks the upload as a voice track and
 * leaves those fields at zero. Disposing closes the body stream.
 */
using System;
using System.IO;
using System.ServiceModel;

using TORBEVIA.Schedule.TypesFactory;

namespace MediaStreamBase
{
    [MessageContract]
    public class D3UploadStream : IDisposable
    {
        public D3UploadStream() { }
        public D3UploadStream(Stream input_stream, string file_name, int archive, int partition, int category)
            : this()
        {
            MediaStream = input_stream;
            FileName = file_name;
            Archive = archive;
            Partition = partition;
            Category = category;
        }
        public D3UploadStream(Stream input_stream, string file_name)
            : this()
        {
            IsVoiceTrack = true;
            MediaStream = input_stream;
            FileName = file_name;
        }

        [MessageBodyMember]
        public Stream MediaStream { get; set; }

        [MessageHeader]
        public string FileName { get; set; }

        [MessageHeader]
        public int Archive { get; set; }

        [MessageHeader]
        public int Partition { get; set; }

        [MessageHeader]
        public int Category { get; set; }

        [MessageHeader]
        public bool IsVoiceTrack { get; set; }

        public void Dispose()
        {
            // Nulling the stream after closing it makes a second Dispose call do nothing.
            if (MediaStream != null)
            {
                MediaStream.Close();
                MediaStream = null;
            }
        }
    }
}
