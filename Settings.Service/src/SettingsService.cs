/*
 * Publishes the settings tree to WCF clients through one service instance that serves concurrent
 * calls. Each subscriber gets the serialized tree once when it subscribes, and every channel gets
 * it again whenever the settings manager raises its update event. The constructor fills its
 * imports from the shared composition container, then creates the channel manager, and only then
 * hooks the update event. SettingsServiceHost exposes the service on a TCP endpoint with security
 * turned off.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ServiceModel;
using System.ServiceModel.Description;
using Configurator;
using Solrovan;
using TORBEVIA.Core;
using TORBEVIA.Settings.Base.Interfaces;
using D3Services;
using D3Services.Base.Interfaces;
using D3Services.Services;
using SerializerHelper = Solrovan.SerializerHelper;


namespace Settings.Service
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SettingsService : ServiceBase<ISettingsCallback>, ISettingsService
    {
        #region Propfields

        private readonly IDebugLogStream _debugLogStream;

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IDebugLog DebugLog { get; set; }

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private SettingsManager SettingsManager { get; set; }
        #endregion

        public SettingsService()
        {
            #region Import

            // Imports are filled here from the application-wide container. Only DebugLog is
            // checked for null.
            AttributedModelServices.SatisfyImportsOnce(AppComposer.Current.Container, this);
            if (DebugLog == null)
                throw new ArgumentNullException();
            #endregion

            _debugLogStream = DebugLog.GetStream(GetType().Name);
            _channelManager = new ServiceChannelManager<ISettingsCallback>(DebugLog);
            // The subscription comes last because the handler needs both the imported manager and
            // the channel manager.
            SettingsManager.SettingsUpdate += SettingsManager_SettingsUpdate;
        }

        protected override void OnSubscribe(ServiceChannel<ISettingsCallback> channel)
        {
            // Base handling runs first, and then this subscriber receives the full current tree as
            // a string.
            base.OnSubscribe(channel);
            var callbackString = SerializerHelper.ObjectToString<ISettingsContainer>(SettingsManager.D2RootNode, null);
            channel.Callback.SetSettings(callbackString);
        }

        void SettingsManager_SettingsUpdate(object sender, EventArgs e)
        {
            // The tree is serialized again inside the lambda, so each channel receives the state
            // as it is at send time.
            _channelManager.SendEventToChannels(elem =>
                                                     {
                                                         var callbackString = SerializerHelper.ObjectToString<ISettingsContainer>(SettingsManager.D2RootNode, null);
                                                         elem.Callback.SetSettings(callbackString);
                                                     });
        }


    }

    internal class SettingsServiceHost : ServiceHost
    {
        public SettingsServiceHost(string uri)
            : base(typeof(SettingsService), new Uri(uri))
        {
            // The address is relative, so the endpoint sits at the base URI followed by
            // SettingsService.
            AddServiceEndpoint(typeof(ISettingsService), new NetTcpBinding(SecurityMode.None), "SettingsService");
        }
    }
}
