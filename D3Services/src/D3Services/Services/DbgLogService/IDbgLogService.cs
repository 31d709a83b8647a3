using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using D3Services.Base.Interfaces;
using TORBEVIA.Core;

namespace D3Services.Services.DbgLogService
{
    /// <summary>
    /// Sessions are required because the contract declares a callback.
    /// </summary>
    [ServiceContract(Namespace = "http://solrovan.ru",
                   CallbackContract = typeof(IDbgLogServiceCallback),
                   SessionMode = SessionMode.Required)]
	public interface IDbgLogService : IServiceBase
	{
        /// <summary>
        /// Get debug log stream names
        /// </summary>
        [OperationContract]
        ICollection<string> GetDebugLogStreams();
        /// <summary>
        /// Get debug log description
        /// </summary>
        [OperationContract]
        DebugLogDescription GetLogDescription (string streamId);
        /// <summary>
        /// Get debug log description dictionary
        /// </summary>
        [OperationContract]
        List<DebugLogDescription> GetDebugLogDescriptions ();
        /// <summary>
        /// Get debug log stream
        /// </summary>
        [OperationContract]
        Stream GetLogStream (IFilter filter);
	}

    /// <summary>
    /// One-way callback, so the service never blocks on the client.
    /// </summary>
    [ServiceContract(Namespace = "http://solrovan.ru")]
    public interface IDbgLogServiceCallback
    {
        [OperationContract (IsOneWay = true)]
        void Test ();
    }
}
