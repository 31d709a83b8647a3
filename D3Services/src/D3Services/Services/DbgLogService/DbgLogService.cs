/*
 * Exposes the debug log over WCF as one shared service object. It lists log streams, returns their
 * descriptions, and hands back log text built by a filter object that the client passes in. The
 * service reads from the IDebugLog it is built with, and that log must also implement
 * IDebugLogInfo. The host class wraps a WCF ServiceHost so that this same instance can be hosted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using TORBEVIA.Core;
using TORBEVIA.Media;
using System.ServiceModel.Description;
using System.Linq;
using System.ServiceModel.Channels;

namespace D3Services.Services.DbgLogService
{
    /// <summary>
    /// One instance serves all calls, and calls may run concurrently, so members must not keep
    /// per-call state in fields.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DbgLogService : ServiceBase<IDbgLogServiceCallback>, IDbgLogService
    {
        public const string Key = "DbgLogService";

        private IDebugLogInfo _debugLogInfo;
        private IDebugLogStream _debugLogStream;

        public DbgLogService(IDebugLog debugLog) : base(debugLog) 
        {
            // The cast throws InvalidCastException unless the log also implements IDebugLogInfo. A
            // null log is rejected earlier by the base constructor.
            _debugLogInfo = (IDebugLogInfo)debugLog;
            _debugLogStream = debugLog.GetStream(GetType().Name);
        }

        #region IDbgLogService implementation

        public ICollection<string> GetDebugLogStreams()
        {
            return _debugLogInfo.GetDebugLogStreams();
        }

        public List<DebugLogDescription> GetDebugLogDescriptions()
        {
            List<DebugLogDescription> descrList = new List<DebugLogDescription>();
            foreach (string streamId in GetDebugLogStreams())
            {
                DebugLogDescription descr = GetLogDescription(streamId);
                // Streams without a description are logged as errors and left out, so the result
                // can be shorter than the stream list.
                if (descr == null)
                    _debugLogStream.Write(LogLevelEnum.Error, String.Format("Can`t find debug description for stream {0}", streamId), "GetDebugLogDescriptions");
                else
                    descrList.Add(descr);
            }
            return descrList;
        }

        public DebugLogDescription GetLogDescription(string streamId)
        {
            return _debugLogInfo.GetDebugLogDescription(streamId);
        }

        public Stream GetLogStream(IFilter filter)
        {
            // The filter must also implement IFilterApply, as DbgLogSimpleFilter does, or the cast
            // throws.
            IFilterApply data = (IFilterApply)filter;
            return data.GetLogStream();
        }

        #endregion
    }

    public class DbgLogServiceHost : ServiceHost, IDisposable
    {
        IDbgLogService instance;

        public DbgLogServiceHost(Type type, params Uri[] baseAddresses)
            : base(type, baseAddresses)
        {
        }

        /// <summary>
        /// Hosts the given object as a singleton, which WCF allows only for service classes marked
        /// InstanceContextMode.Single, as DbgLogService is.
        /// </summary>
        public DbgLogServiceHost(IDbgLogService singletonInstance, params Uri[] baseAddresses)
            : base(singletonInstance, baseAddresses)
        {
            this.instance = singletonInstance;
        }

        public void Dispose()
        {


        }
    }
}
