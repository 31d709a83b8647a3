/*
 * Message contract returned by SendStream, carrying the resulting media item as its body.
 */
using System.ServiceModel;

using TORBEVIA.Schedule.TypesFactory;

namespace MediaStreamBase
{
    [MessageContract]
    public class D3UploadResponse
    {
        [MessageBodyMember]
        public TORBEVIA.Schedule.Types.IMediaItem MediaItem { get; set; }
    }
}
