/*
 * Service contract for moving media: two operations return raw streams, one uploads a
 * D3UploadStream and returns the created item, and one builds an item from a path. MediaItem is
 * declared a known type so IMediaItem values serialize.
 */
using System.IO;
using System.ServiceModel;

using TORBEVIA.Service;
using TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.Schedule.Types;

namespace MediaStreamBase
{
    [ServiceContract]
    [ServiceKnownType(typeof(MediaItem))]
    public interface IStreamService
    {
        [OperationContract]
        [CustomDataContractSerializer(true, 2000000)]
        Stream GetStreamMedia(IMediaItem media_item);

        [OperationContract]
        [CustomDataContractSerializer(true, 2000000)]
        Stream GetStreamFile(string file_path);

        [OperationContract]
        [CustomDataContractSerializer(true, 2000000)]
        D3UploadResponse SendStream(D3UploadStream to_server);

        [OperationContract]
        [CustomDataContractSerializer(true, 2000000)]
        IMediaItem CreateMediaItem(string file_path);
    }
}
