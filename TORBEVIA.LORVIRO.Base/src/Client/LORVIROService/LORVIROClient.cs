/*
 * Binds the base service client to the URL stored under the "LORVIROServiceUrl" key, passing the
 * client itself to Init, and implements the callback Test as a no-op.
 */
using TORBEVIA.Core;
using TORBEVIA.LORVIRO.Base.Interfaces;
using D3Services.Base;

namespace TORBEVIA.LORVIRO.Base.Client.LORVIROService
{
    public class LORVIROClient : ServiceClient<IRASService,IRASServiceCallback>, IRASClient
    {

        public LORVIROClient(IDebugLog dbgLog, SettingsManager settingManager) : base(dbgLog)
        {
            string url;
            // When the key is missing, Init is never called here.
            if (settingManager.Services.Urls.TryGetValue("LORVIROServiceUrl", out url))
                Init(this,url);
        }

        public void Test()
        {
        }
    }
}
