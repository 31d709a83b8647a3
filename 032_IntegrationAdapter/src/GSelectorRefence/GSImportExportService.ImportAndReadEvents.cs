#pragma warning disable 1591

namespace IntegrationAdapter.GSelectorRefence {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    public partial class GSImportExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Custom accessors forward each subscription to a private delegate field, one field per
        /// event. Adding the same handler twice makes it run twice per completion. Removing it once
        /// drops only one copy.
        /// </summary>
        public event ImportStationBreaksCompletedEventHandler ImportStationBreaksCompleted {
            // Delegate addition builds a new invocation list, so handlers run in the order they
            // were added.
            add { hd += value; }
            // Removing a handler that was never added leaves the list as it is and throws nothing.
            // Removing the last handler makes the list null.
            remove { hd -= value; }
        }
        
        /// <summary>
        /// Each event is raised once per finished asynchronous call of the matching operation.
        /// Handlers subscribed after a call has finished do not see its result.
        /// </summary>
        public event ImportStationControlEventsCompletedEventHandler ImportStationControlEventsCompleted {
            add { he += value; }
            remove { he -= value; }
        }
        
        /// <summary>
        /// The schedule import operations each have their own event. A handler on one of them is
        /// not told when another variant finishes.
        /// </summary>
        public event ImportStationScheduleCompletedEventHandler ImportStationScheduleCompleted {
            add { hf += value; }
            remove { hf -= value; }
        }
        
        public event ImportStationScheduleAndBroadcastCompletedEventHandler ImportStationScheduleAndBroadcastCompleted {
            add { hg += value; }
            remove { hg -= value; }
        }
        
        public event ImportStationScheduleForReconciliationCompletedEventHandler ImportStationScheduleForReconciliationCompleted {
            add { hh += value; }
            remove { hh -= value; }
        }
        
        public event ImportStationScheduleRunSchedulerAndBroadcastCompletedEventHandler ImportStationScheduleRunSchedulerAndBroadcastCompleted {
            add { hi += value; }
            remove { hi -= value; }
        }
        
        /// <summary>
        /// Song, link, break, control-event and schedule reads also have separate events for their
        /// plain, synchronized and modified variants. Subscribe to the event that matches the call
        /// you started.
        /// </summary>
        public event GetSongsCompletedEventHandler GetSongsCompleted {
            add { hj += value; }
            remove { hj -= value; }
        }
        
        public event GetSynchronizedSongsCompletedEventHandler GetSynchronizedSongsCompleted {
            add { hk += value; }
            remove { hk -= value; }
        }
        
        public event GetModifiedSongsCompletedEventHandler GetModifiedSongsCompleted {
            add { hl += value; }
            remove { hl -= value; }
        }
        
        public event GetStationSongsCompletedEventHandler GetStationSongsCompleted {
            add { hm += value; }
            remove { hm -= value; }
        }
        
        public event GetSynchronizedStationSongsCompletedEventHandler GetSynchronizedStationSongsCompleted {
            add { hn += value; }
            remove { hn -= value; }
        }
        
        public event GetModifiedStationSongsCompletedEventHandler GetModifiedStationSongsCompleted {
            add { ho += value; }
            remove { ho -= value; }
        }
        
        public event GetLinksCompletedEventHandler GetLinksCompleted {
            add { hp += value; }
            remove { hp -= value; }
        }
        
        public event GetStationLinksCompletedEventHandler GetStationLinksCompleted {
            add { hq += value; }
            remove { hq -= value; }
        }
        
        public event GetSynchronizedLinksCompletedEventHandler GetSynchronizedLinksCompleted {
            add { hr += value; }
            remove { hr -= value; }
        }

        public event GetSynchronizedStationLinksCompletedEventHandler GetSynchronizedStationLinksCompleted {
            add { hs += value; }
            remove { hs -= value; }
        }
        
        public event GetModifiedLinksCompletedEventHandler GetModifiedLinksCompleted {
            add { ht += value; }
            remove { ht -= value; }
        }
        
        public event GetModifiedStationLinksCompletedEventHandler GetModifiedStationLinksCompleted {
            add { hu += value; }
            remove { hu -= value; }
        }
        
        public event GetStationBreaksCompletedEventHandler GetStationBreaksCompleted {
            add { hv += value; }
            remove { hv -= value; }
        }
        
        public event GetSynchronizedStationBreaksCompletedEventHandler GetSynchronizedStationBreaksCompleted {
            add { hw += value; }
            remove { hw -= value; }
        }
        
        public event GetStationControlEventsCompletedEventHandler GetStationControlEventsCompleted {
            add { hx += value; }
            remove { hx -= value; }
        }
        
        public event GetSynchronizedStationControlEventsCompletedEventHandler GetSynchronizedStationControlEventsCompleted {
            add { hy += value; }
            remove { hy -= value; }
        }
        
        public event GetStationScheduleCompletedEventHandler GetStationScheduleCompleted {
            add { hz += value; }
            remove { hz -= value; }
        }
        
        public event GetStationScheduleForDataExchangeCompletedEventHandler GetStationScheduleForDataExchangeCompleted {
            add { ia += value; }
            remove { ia -= value; }
        }
        
        /// <summary>
        /// Raised when the server's current date and time has been returned. It can be used as a
        /// reference time for the synchronized and modified queries.
        /// </summary>
        public event GetCurrentDateTimeCompletedEventHandler GetCurrentDateTimeCompleted {
            add { ib += value; }
            remove { ib -= value; }
        }
        
        public event GetStationsCompletedEventHandler GetStationsCompleted {
            add { ic += value; }
            remove { ic -= value; }
        }
        
        /// <summary>
        /// This is the last event in this class. A new operation needs both a new event and its own
        /// delegate field so it does not share handlers with an existing event.
        /// </summary>
        public event GetStationsForSongCompletedEventHandler GetStationsForSongCompleted {
            add { ie += value; }
            remove { ie -= value; }
        }
    }
}

#pragma warning restore 1591
