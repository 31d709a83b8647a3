#pragma warning disable 1591

namespace IntegrationAdapter.GSelectorRefence {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Threading;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(_ConnectionHeader))]
    public partial class GSImportExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private static void CombineHandler<T>(ref T field, T value) where T : class {
            T current = field;
            T previous;
            do {
                previous = current;
                T combined = (T)(object)Delegate.Combine((Delegate)(object)previous, (Delegate)(object)value);
                current = Interlocked.CompareExchange(ref field, combined, previous);
            } while (current != previous);
        }
        
        private static void RemoveHandler<T>(ref T field, T value) where T : class {
            T current = field;
            T previous;
            do {
                previous = current;
                T reduced = (T)(object)Delegate.Remove((Delegate)(object)previous, (Delegate)(object)value);
                current = Interlocked.CompareExchange(ref field, reduced, previous);
            } while (current != previous);
        }
        
        public event DeleteStationControlEventsCompletedEventHandler DeleteStationControlEventsCompleted {
            add { CombineHandler(ref deleteStationControlEventsCompleted, value); }
            remove { RemoveHandler(ref deleteStationControlEventsCompleted, value); }
        }
        
        public event CloseConnectionCompletedEventHandler CloseConnectionCompleted {
            add { CombineHandler(ref closeConnectionCompleted, value); }
            remove { RemoveHandler(ref closeConnectionCompleted, value); }
        }
        
        public event GetSynchronizedStationSongIDsCompletedEventHandler GetSynchronizedStationSongIDsCompleted {
            add { CombineHandler(ref getSynchronizedStationSongIDsCompleted, value); }
            remove { RemoveHandler(ref getSynchronizedStationSongIDsCompleted, value); }
        }
        
        public event GetSynchronizedStationLinkIDsCompletedEventHandler GetSynchronizedStationLinkIDsCompleted {
            add { CombineHandler(ref getSynchronizedStationLinkIDsCompleted, value); }
            remove { RemoveHandler(ref getSynchronizedStationLinkIDsCompleted, value); }
        }
        
        public event GetStationSongsByIDCompletedEventHandler GetStationSongsByIDCompleted {
            add { CombineHandler(ref getStationSongsByIDCompleted, value); }
            remove { RemoveHandler(ref getStationSongsByIDCompleted, value); }
        }
        
        public event GetSongsByIDCompletedEventHandler GetSongsByIDCompleted {
            add { CombineHandler(ref getSongsByIDCompleted, value); }
            remove { RemoveHandler(ref getSongsByIDCompleted, value); }
        }
        
        public event GetLinksByIDCompletedEventHandler GetLinksByIDCompleted {
            add { CombineHandler(ref getLinksByIDCompleted, value); }
            remove { RemoveHandler(ref getLinksByIDCompleted, value); }
        }
        
        public event GetStationLinksByIDCompletedEventHandler GetStationLinksByIDCompleted {
            add { CombineHandler(ref getStationLinksByIDCompleted, value); }
            remove { RemoveHandler(ref getStationLinksByIDCompleted, value); }
        }
        
        public event GetSystemInfoCompletedEventHandler GetSystemInfoCompleted {
            add { CombineHandler(ref getSystemInfoCompleted, value); }
            remove { RemoveHandler(ref getSystemInfoCompleted, value); }
        }
        
        public event ImportPolicyCompletedEventHandler ImportPolicyCompleted {
            add { CombineHandler(ref importPolicyCompleted, value); }
            remove { RemoveHandler(ref importPolicyCompleted, value); }
        }
        
        public event GetPolicyCompletedEventHandler GetPolicyCompleted {
            add { CombineHandler(ref getPolicyCompleted, value); }
            remove { RemoveHandler(ref getPolicyCompleted, value); }
        }
        
        public event GetSynchronizedPolicyCompletedEventHandler GetSynchronizedPolicyCompleted {
            add { CombineHandler(ref getSynchronizedPolicyCompleted, value); }
            remove { RemoveHandler(ref getSynchronizedPolicyCompleted, value); }
        }
        
        public event GetSpecificPolicyCompletedEventHandler GetSpecificPolicyCompleted {
            add { CombineHandler(ref getSpecificPolicyCompleted, value); }
            remove { RemoveHandler(ref getSpecificPolicyCompleted, value); }
        }
        
        public event GetSpecificSynchronizedPolicyCompletedEventHandler GetSpecificSynchronizedPolicyCompleted {
            add { CombineHandler(ref getSpecificSynchronizedPolicyCompleted, value); }
            remove { RemoveHandler(ref getSpecificSynchronizedPolicyCompleted, value); }
        }
        
        public event AcknowledgeDeactivationSynchronizationCompletedEventHandler AcknowledgeDeactivationSynchronizationCompleted {
            add { CombineHandler(ref acknowledgeDeactivationSynchronizationCompleted, value); }
            remove { RemoveHandler(ref acknowledgeDeactivationSynchronizationCompleted, value); }
        }
        
        public event GetGlobalSettingsCompletedEventHandler GetGlobalSettingsCompleted {
            add { CombineHandler(ref getGlobalSettingsCompleted, value); }
            remove { RemoveHandler(ref getGlobalSettingsCompleted, value); }
        }
        
        public event SetGlobalSettingsCompletedEventHandler SetGlobalSettingsCompleted {
            add { CombineHandler(ref setGlobalSettingsCompleted, value); }
            remove { RemoveHandler(ref setGlobalSettingsCompleted, value); }
        }
        
        public event GetSongsForDeactivationCompletedEventHandler GetSongsForDeactivationCompleted {
            add { CombineHandler(ref getSongsForDeactivationCompleted, value); }
            remove { RemoveHandler(ref getSongsForDeactivationCompleted, value); }
        }
        
        public event GetLinksForDeactivationCompletedEventHandler GetLinksForDeactivationCompleted {
            add { CombineHandler(ref getLinksForDeactivationCompleted, value); }
            remove { RemoveHandler(ref getLinksForDeactivationCompleted, value); }
        }
        
        public event DeactivateSongsCompletedEventHandler DeactivateSongsCompleted {
            add { CombineHandler(ref deactivateSongsCompleted, value); }
            remove { RemoveHandler(ref deactivateSongsCompleted, value); }
        }
        
        public event DeactivateLinksCompletedEventHandler DeactivateLinksCompleted {
            add { CombineHandler(ref deactivateLinksCompleted, value); }
            remove { RemoveHandler(ref deactivateLinksCompleted, value); }
        }
        
        public event GetStationBrowseListEntriesCompletedEventHandler GetStationBrowseListEntriesCompleted {
            add { CombineHandler(ref getStationBrowseListEntriesCompleted, value); }
            remove { RemoveHandler(ref getStationBrowseListEntriesCompleted, value); }
        }
        
        public event GetStationBrowseListsCompletedEventHandler GetStationBrowseListsCompleted {
            add { CombineHandler(ref getStationBrowseListsCompleted, value); }
            remove { RemoveHandler(ref getStationBrowseListsCompleted, value); }
        }
        
        public event ImportStationBrowseListEntriesCompletedEventHandler ImportStationBrowseListEntriesCompleted {
            add { CombineHandler(ref importStationBrowseListEntriesCompleted, value); }
            remove { RemoveHandler(ref importStationBrowseListEntriesCompleted, value); }
        }
        
        public event DoLicenseCompletedEventHandler DoLicenseCompleted {
            add { CombineHandler(ref doLicenseCompleted, value); }
            remove { RemoveHandler(ref doLicenseCompleted, value); }
        }
        
        public event IsDMCAEnabledCompletedEventHandler IsDMCAEnabledCompleted {
            add { CombineHandler(ref isDMCAEnabledCompleted, value); }
            remove { RemoveHandler(ref isDMCAEnabledCompleted, value); }
        }
        
        public event UpdateStationDmcaExemptRecordlabelsCompletedEventHandler UpdateStationDmcaExemptRecordlabelsCompleted {
            add { CombineHandler(ref updateStationDmcaExemptRecordlabelsCompleted, value); }
            remove { RemoveHandler(ref updateStationDmcaExemptRecordlabelsCompleted, value); }
        }
    }
}

#pragma warning restore 1591
