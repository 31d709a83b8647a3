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
            add { CombineHandler(ref jk, value); }
            remove { RemoveHandler(ref jk, value); }
        }
        
        public event CloseConnectionCompletedEventHandler CloseConnectionCompleted {
            add { CombineHandler(ref jl, value); }
            remove { RemoveHandler(ref jl, value); }
        }
        
        public event GetSynchronizedStationSongIDsCompletedEventHandler GetSynchronizedStationSongIDsCompleted {
            add { CombineHandler(ref jm, value); }
            remove { RemoveHandler(ref jm, value); }
        }
        
        public event GetSynchronizedStationLinkIDsCompletedEventHandler GetSynchronizedStationLinkIDsCompleted {
            add { CombineHandler(ref jn, value); }
            remove { RemoveHandler(ref jn, value); }
        }
        
        public event GetStationSongsByIDCompletedEventHandler GetStationSongsByIDCompleted {
            add { CombineHandler(ref jo, value); }
            remove { RemoveHandler(ref jo, value); }
        }
        
        public event GetSongsByIDCompletedEventHandler GetSongsByIDCompleted {
            add { CombineHandler(ref jp, value); }
            remove { RemoveHandler(ref jp, value); }
        }
        
        public event GetLinksByIDCompletedEventHandler GetLinksByIDCompleted {
            add { CombineHandler(ref jq, value); }
            remove { RemoveHandler(ref jq, value); }
        }
        
        public event GetStationLinksByIDCompletedEventHandler GetStationLinksByIDCompleted {
            add { CombineHandler(ref jr, value); }
            remove { RemoveHandler(ref jr, value); }
        }
        
        public event GetSystemInfoCompletedEventHandler GetSystemInfoCompleted {
            add { CombineHandler(ref js, value); }
            remove { RemoveHandler(ref js, value); }
        }
        
        public event ImportPolicyCompletedEventHandler ImportPolicyCompleted {
            add { CombineHandler(ref jt, value); }
            remove { RemoveHandler(ref jt, value); }
        }
        
        public event GetPolicyCompletedEventHandler GetPolicyCompleted {
            add { CombineHandler(ref ju, value); }
            remove { RemoveHandler(ref ju, value); }
        }
        
        public event GetSynchronizedPolicyCompletedEventHandler GetSynchronizedPolicyCompleted {
            add { CombineHandler(ref jv, value); }
            remove { RemoveHandler(ref jv, value); }
        }
        
        public event GetSpecificPolicyCompletedEventHandler GetSpecificPolicyCompleted {
            add { CombineHandler(ref jw, value); }
            remove { RemoveHandler(ref jw, value); }
        }
        
        public event GetSpecificSynchronizedPolicyCompletedEventHandler GetSpecificSynchronizedPolicyCompleted {
            add { CombineHandler(ref jx, value); }
            remove { RemoveHandler(ref jx, value); }
        }
        
        public event AcknowledgeDeactivationSynchronizationCompletedEventHandler AcknowledgeDeactivationSynchronizationCompleted {
            add { CombineHandler(ref jy, value); }
            remove { RemoveHandler(ref jy, value); }
        }
        
        public event GetGlobalSettingsCompletedEventHandler GetGlobalSettingsCompleted {
            add { CombineHandler(ref jz, value); }
            remove { RemoveHandler(ref jz, value); }
        }
        
        public event SetGlobalSettingsCompletedEventHandler SetGlobalSettingsCompleted {
            add { CombineHandler(ref ka, value); }
            remove { RemoveHandler(ref ka, value); }
        }
        
        public event GetSongsForDeactivationCompletedEventHandler GetSongsForDeactivationCompleted {
            add { CombineHandler(ref kb, value); }
            remove { RemoveHandler(ref kb, value); }
        }
        
        public event GetLinksForDeactivationCompletedEventHandler GetLinksForDeactivationCompleted {
            add { CombineHandler(ref kc, value); }
            remove { RemoveHandler(ref kc, value); }
        }
        
        public event DeactivateSongsCompletedEventHandler DeactivateSongsCompleted {
            add { CombineHandler(ref kd, value); }
            remove { RemoveHandler(ref kd, value); }
        }
        
        public event DeactivateLinksCompletedEventHandler DeactivateLinksCompleted {
            add { CombineHandler(ref ke, value); }
            remove { RemoveHandler(ref ke, value); }
        }
        
        public event GetStationBrowseListEntriesCompletedEventHandler GetStationBrowseListEntriesCompleted {
            add { CombineHandler(ref kf, value); }
            remove { RemoveHandler(ref kf, value); }
        }
        
        public event GetStationBrowseListsCompletedEventHandler GetStationBrowseListsCompleted {
            add { CombineHandler(ref kg, value); }
            remove { RemoveHandler(ref kg, value); }
        }
        
        public event ImportStationBrowseListEntriesCompletedEventHandler ImportStationBrowseListEntriesCompleted {
            add { CombineHandler(ref kh, value); }
            remove { RemoveHandler(ref kh, value); }
        }
        
        public event DoLicenseCompletedEventHandler DoLicenseCompleted {
            add { CombineHandler(ref ki, value); }
            remove { RemoveHandler(ref ki, value); }
        }
        
        public event IsDMCAEnabledCompletedEventHandler IsDMCAEnabledCompleted {
            add { CombineHandler(ref kj, value); }
            remove { RemoveHandler(ref kj, value); }
        }
        
        public event UpdateStationDmcaExemptRecordlabelsCompletedEventHandler UpdateStationDmcaExemptRecordlabelsCompleted {
            add { CombineHandler(ref kk, value); }
            remove { RemoveHandler(ref kk, value); }
        }
    }
}

#pragma warning restore 1591
