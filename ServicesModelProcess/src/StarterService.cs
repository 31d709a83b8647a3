/*
 * Builds service instances in the plugin host from a semicolon-separated list of service
 * descriptors passed in the host startup parameters. The constructor splits that list. CreateInfo
 * attaches InitialInit to the shared composer's FirstRun event and runs the composer. InitialInit
 * parses each descriptor and adds the created instance to the list that CreateInfo returns.
 * Dispose also disposes the static composer owned by Program.
 */
using Configurator;
using TORBEVIA.Diagnostics;
using D3Services;
using D3Services.Services;
using System;
using System.Collections.Generic;
using WpfHost.Interfaces;

namespace ServicesModelProcess
{
    internal class StarterService : IPCServiceBase
    {
        /// <summary>
        /// When the host has no startup info, ServiceUID stays null.
        /// </summary>
        public StarterService(IWpfHost host)
        {
            HostStartupInfo StartupInfo = host.GetService<HostStartupInfo>();
            if (StartupInfo == null)
                return;

            string ServicesString = StartupInfo.Parameters;

            ServiceUID = ServicesString.Split(';');
        }

        /// <summary>
        /// Hands back this instance only when the requested type is one it already is, such as
        /// IPCServiceBase; otherwise it returns null.
        /// </summary>
        public object GetService(Type service_type)
        {
            if (!service_type.IsAssignableFrom(this.GetType()))
            {
                return null;
            }

            return this;
        }

        /// <summary>
        /// The returned list is filled only if the composer raises FirstRun during Run; otherwise
        /// it stays empty.
        /// </summary>
        public object CreateInfo()
        {
            Creature = new List<CreatureInstanceInfo>();

            if (Program.PluginAppComposer != null)
            {
                Program.PluginAppComposer.FirstRun += InitialInit;
                Program.PluginAppComposer.Run();
            }
            return Creature;
        }

        void InitialInit(object sender, EventArgs ea)
        {
            RootLevelServiceComposer Composer = (RootLevelServiceComposer)sender;

            foreach (var UID in this.ServiceUID)
            {
                string[] UidSplits;
                string UidString;

                UidString = UID;
                // A descriptor such as "Meter/hostA/2/AudioMeterService" gives name "Meter",
                // creator "hostA", NType 2 and model "AudioMeterService". Fewer than four parts or
                // a non-integer third part throws; the error is reported and rethrown.
                UidSplits = UidString.Split('/');
                try
                {
                    string ServiceTypeName = UidSplits[0];
                    string CreatorId = UidSplits[1];
                    int NType = Int32.Parse(UidSplits[2]);
                    string MODELTYPE = UidSplits[3];
                    string HOSTTYPE = null;
                    ICreatureSettings Parameters;
                    switch (MODELTYPE)
                    {
                        case ("AudioMeterService"):
                        case ("ScheduleService"):
                        Parameters = new CreatureSettingsBase(NType, ServiceTypeName) { ServiceSettings = { Host = CreatorId } };
                        break;

                        case ("PlayerService"):
                        Parameters = new PlayerServiceSettings(MODELTYPE, NType, String.Empty, CreatorId) { ServiceSettings = { Name = ServiceTypeName } };
                        break;

                        // An unknown model type stops the loop, so any remaining descriptors are
                        // not created.
                        default:
                        Debug.Fail(MODELTYPE);
                        return;
                    }
                    if (HOSTTYPE == null)
                    {
                        // The control type is derived from the model type, so "PlayerService"
                        // becomes "PlayerServiceHostControl".
                        HOSTTYPE = MODELTYPE + "HostControl";
                    }
                    Creature.Add(Composer.Create(HOSTTYPE, MODELTYPE, Parameters));
                }
                catch (Exception ex)
                {
                    Debug.Fail(ex, null);
                    throw;
                }
            }
        }

        public void Dispose()
        {
            // A repeated call returns at once, so the shared composer is disposed at most once
            // from here.
            if (this.IsDisposed)
                return;
            this.IsDisposed = true;

            if (null != Program.PluginAppComposer)
                Program.PluginAppComposer.Dispose();

            GC.SuppressFinalize(this);
        }

        ~StarterService()
        {
            // The finalizer only marks the instance as disposed and releases nothing.
            if (!this.IsDisposed)
                this.IsDisposed = true;
        }

        readonly string[] ServiceUID;
        List<CreatureInstanceInfo> Creature;
        private bool IsDisposed = false;
    }

}
