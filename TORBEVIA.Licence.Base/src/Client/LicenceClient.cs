/*
 * Sends licence requests to the licence service. Each type or object is turned into the token from
 * its LicenceAttribute, and the object DoThrow returns is cast to the expected result. The client
 * is also its own callback handler.
 */
using System;
using System.Linq;
using System.ServiceModel;
using TORBEVIA.Core;
using TORBEVIA.Licence.Base.Interfaces;
using D3Services.Base;

namespace TORBEVIA.Licence.Base.Client
{
    /// <summary>
    /// Multiple lets callbacks on this client run concurrently.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class LicenceClient : ServiceClient<ILicenceService, ILicenceCallback>, ILicenceClient, ILicenceCallback
    {

        public LicenceClient(IDebugLog debug_log)
            : base(debug_log)
        {
        }

        private string GetLicenceToken(object context)
        {
            return GetLicenceToken(context.GetType());
        }

        private string GetLicenceToken(Type type)
        {
            // Inherit is false, so only attributes declared on the type itself count.
            var attr = type.GetCustomAttributes(typeof (LicenceAttribute), false).OfType<LicenceAttribute>().FirstOrDefault();
            if (attr == null)
            {
                // A missing attribute yields an empty token, which is still sent to the service.
                return string.Empty;
            }
            return attr.LicenceToken;
        }

        public LicenceInfo GetLicenceInfo(Type licence_type)
        {
            return (LicenceInfo) DoThrow(service => service.GetLicenceInfo(GetLicenceToken(licence_type)));
        }

        public bool Increment(object licence_object)
        {
            return (bool) DoThrow(service => service.Increment(GetLicenceToken(licence_object)));
        }

        public bool Decrement(object licence_object)
        {
            return (bool)DoThrow(service => service.Decrement(GetLicenceToken(licence_object)));
        }

        public void Test()
        {
        }
    }
}
