/*
 * Holds the integration settings: the service address, user credentials and an incremental-sync
 * flag, each shown under a display name localized from the plugin resources. SaveTo writes each
 * property under its own name as the key, and LoadFrom reads the same keys, passing each
 * property's current value as the fallback to VCLoader.Load. Clone returns a shallow copy.
 */
using Solrovan;
using Solrovan.Actions;
using D3API.Common.ValueContainer;
using System;
using NetHelpers;
using NetHelpers.Localized;

namespace BPMIntegrationPlugin
{
    [Requirement("Sort", "No")]
    public class IntegrationSettings : ICloneable, IVCSerializable, IVCDeserializable
    {
        #region Members

        [LocalizedDisplayNameAttribute("Bpm_Service_Url_Title", typeof(Properties.Resources))]
        public String ConnectionString { get; set; }

        [LocalizedDisplayNameAttribute("Bpm_User_Title", typeof(Properties.Resources))]
        public string User { get; set; }

        [LocalizedDisplayNameAttribute("Bpm_User_Password_Title", typeof (Properties.Resources))]
        public string Password { get; set; }

        [LocalizedDisplayNameAttribute("Incremental_Integration_Title", typeof(Properties.Resources))]
        public bool IncrementalIntegration { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// These starting values are the fallbacks LoadFrom passes when it runs on a fresh
        /// instance.
        /// </summary>
        public IntegrationSettings()
        {
            ConnectionString = "http://192.168.0.43:8043";
            User = "Supervisor";
            Password = "Supervisor";
            IncrementalIntegration = true;
        }

        #endregion

        #region Support Interfaces

        public Object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        #region Serialization

        public void SaveTo(IValueContainer dst, ISerializeOptions options)
        {
            dst.SetValue("ConnectionString", ConnectionString);
            dst.SetValue("User", User);
            dst.SetValue("Password", Password);
            dst.SetValue("IncrementalIntegration", IncrementalIntegration);
        }

        public void LoadFrom(IValueContainer src)
        {
            ConnectionString = VCLoader.Load(src, "ConnectionString", ConnectionString);
            User = VCLoader.Load(src, "User", User);
            Password = VCLoader.Load(src, "Password", Password);
            IncrementalIntegration = VCLoader.Load(src, "IncrementalIntegration", IncrementalIntegration);
        }

        #endregion
    }
}
