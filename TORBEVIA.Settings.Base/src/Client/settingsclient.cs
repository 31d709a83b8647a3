/*
 * Receives settings that the settings service pushes over a duplex callback and passes them on as
 * a .NET event. SetSettings turns the incoming string into a SettingsContainer and raises
 * SettingsUpdate with it.
 */
using System;
using D3Services.Base;
using D3Services.Base.Interfaces;
using TORBEVIA.Settings.Base.Interfaces;
using TORBEVIA.Core;
using Solrovan;
using System.ServiceModel;

namespace TORBEVIA.Settings.Base.Client
{
    /// <summary>
    /// ConcurrencyMode.Multiple lets WCF run callbacks concurrently, so SettingsUpdate handlers may
    /// be called from several threads at once.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SettingsClient : ServiceClient<ISettingsService, ISettingsCallback>, ISettingsCallback, ISettingsClient
    {
        public SettingsClient(IDebugLog debug_log)
            : base(debug_log)
        {
        }

        public void SetSettings(string settings_container)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value,
            // even if a subscriber detaches between them.
            var handler = SettingsUpdate;
            if (handler != null)
            {
                // The string is only deserialized when there is at least one subscriber.
                handler(this, new SettingsUpdateEventArgs {Container = SerializerHelper.ObjectFromString<SettingsContainer>(settings_container)});
            }
        }

        #region ISettingsClient Members

        public event EventHandler<SettingsUpdateEventArgs> SettingsUpdate;

        #endregion
    }
}
