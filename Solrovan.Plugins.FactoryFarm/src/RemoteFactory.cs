/*
 * A client proxy that implements IManagedFactory by sending each call through one EvtMethodCaller
 * to the "FactoryFarm" endpoint on RemoteHost, addressed to FactoryId, and then checking the type
 * of the reply. A null reply or a reply of the wrong type gives a neutral default: an empty
 * string, an empty list, null or false. A wrong type is also logged. RemoteHost and FactoryId must
 * be set before any call.
 */
using System;
using System.Collections.Generic;
using Solrovan.Events;

namespace Solrovan.Plugins
{
    public class RemoteFactory<T> : IManagedFactory<T>
         where T : class
    {
        public string RemoteHost
        {
            get { return RemoteRecepient.Host; }
            set
            {
                RemoteRecepient.Host = value;
            }
        }

        protected string dstAddress
        {
            get
            {
                return this.RemoteRecepient.Address;
            }
        }

        public string FactoryId
        {
            get;
            set;
        }

        /// <summary>
        /// The endpoint name matches the farm's UID, which is also its event endpoint name. The
        /// host stays empty until RemoteHost is assigned.
        /// </summary>
        protected EvtAddress RemoteRecepient = new EvtAddress("", "FactoryFarm");
        protected EvtMethodCaller caller = new EvtMethodCaller();



        public RemoteFactory()
        {
            // Before replying, the farm registers each result's type in the same way. These two
            // cover the settings replies and the list returned by GetObjectIds.
            caller.AddKnownType(typeof(T));
            caller.AddKnownType(typeof(List<string>));
        }

        /// <summary>
        /// Costs one GetObjectIds round trip plus one GetSettings call per id. Ids whose settings
        /// come back null are skipped, so the result can be shorter than the id list.
        /// </summary>
        public IEnumerable<T> GetObjects()
        {
            List<T> res = new List<T>();
            foreach (var item in GetObjectIds())
            {
                var settings = GetSettings(item);
                if (settings != null)
                    res.Add(settings);
            }
            return res;
        }
        public string CreateObject(T settings)
        {
            var res = caller.ResultMethod(dstAddress, FactoryId, "CreateObject", settings);
            if (res == null)
                return string.Empty;

            if (!(res is string))
            {
                FentetorException.AssertAndLog("Return type is not string");
                return string.Empty;
            }
            return (string)res;
        }
        public IEnumerable<string> GetObjectIds()
        {
            // Passes null as the argument for this parameterless remote method.
            var res = caller.ResultMethod(dstAddress, FactoryId, "GetObjectIds", null);
            if (res == null)
                return new List<string>();
            if (!(res is List<string>))
            {
                FentetorException.AssertAndLog("Return type is not List<string>");
                return new List<string>();
            }
            return (List<string>)res;
        }
        public T GetSettings(string uid)
        {
            var res = caller.ResultMethod(dstAddress, FactoryId, "GetSettings", uid);
            if (res == null)
                return null;
            // A null reply has already returned, so this test only catches a reply of the wrong
            // type.
            if (!(res is T))
            {
                FentetorException.AssertAndLog("Return type is not " + typeof(T).FullName);
                return null;
            }
            return (T)res;
        }
        public bool TuneObject(string uid, T settings)
        {
            var res = caller.ResultMethod(dstAddress, FactoryId, "TuneObject", uid, settings);
            if (res == null)
                return false;
            if (!(res is bool))
            {
                FentetorException.AssertAndLog("Return type is not bool");
                return false;
            }
            return (bool)res;
        }

        public bool DeleteObject(string uid)
        {
            var res = caller.ResultMethod(dstAddress, FactoryId, "DeleteObject", uid);
            if (res == null)
                return false;
            if (!(res is bool))
            {
                FentetorException.AssertAndLog("Return type is not bool");
                return false;
            }
            return (bool)res;
        }

        /// <summary>
        /// The farm's locator compares this id with each extender's UID to pick the factory that
        /// serves a call.
        /// </summary>
        public string UID
        {
            get { return FactoryId; }
        }

        /// <summary>
        /// Adds to the known types and does not replace them, so T and List&lt;string&gt; stay
        /// registered.
        /// </summary>
        public void SetKnownTypes(IEnumerable<Type> types)
        {
            caller.AddKnownTypes(types);
        }

        public IEnumerable<System.Type> KnownTypes
        {
            get { return caller.KnowTypes; }
        }
    }
}
