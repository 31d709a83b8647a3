/*
 * Exposes the completion notifications of a SOAP web-service client as public events, one for each
 * import or query operation on the service. Each event's add and remove accessors only forward the
 * subscriber into a private delegate field named like the event in lower camel case, so raising
 * and clearing the handlers happens wherever those fields are used. The class derives from
 * SoapHttpClientProtocol and is partial, so these events merge with the rest of the client's
 * members into one type. Warning 1591, about public members lacking XML documentation, is silenced
 * for the whole file and restored at its end.
 */
#pragma warning disable 1591

namespace IntegrationAdapter.GSelectorRefence {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    public partial class GSImportExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public event ImportStationBreaksCompletedEventHandler ImportStationBreaksCompleted {
            // Subscribing combines the handler into the field's invocation list; adding a null
            // handler leaves the field unchanged, and adding the same handler twice makes it run
            // twice for each notification.
            add { importStationBreaksCompleted += value; }
            // Unsubscribing removes the last matching occurrence from the list; removing a handler
            // that was never added does nothing, and removing the only handler sets the field back
            // to null.
            remove { importStationBreaksCompleted -= value; }
        }
        
        /// <summary>
        /// Uses the same forwarding pattern as the event above; a handler registered here is not
        /// called for the breaks import, because each operation keeps its own field.
        /// </summary>
        public event ImportStationControlEventsCompletedEventHandler ImportStationControlEventsCompleted {
            add { importStationControlEventsCompleted += value; }
            remove { importStationControlEventsCompleted -= value; }
        }
        
        public event ImportStationScheduleCompletedEventHandler ImportStationScheduleCompleted {
            add { importStationScheduleCompleted += value; }
            remove { importStationScheduleCompleted -= value; }
        }
        
        /// <summary>
        /// Separate from ImportStationScheduleCompleted, so a subscriber interested in both the
        /// plain schedule import and this variant must register on each event.
        /// </summary>
        public event ImportStationScheduleAndBroadcastCompletedEventHandler ImportStationScheduleAndBroadcastCompleted {
            add { importStationScheduleAndBroadcastCompleted += value; }
            remove { importStationScheduleAndBroadcastCompleted -= value; }
        }
        
        public event ImportStationScheduleForReconciliationCompletedEventHandler ImportStationScheduleForReconciliationCompleted {
            add { importStationScheduleForReconciliationCompleted += value; }
            remove { importStationScheduleForReconciliationCompleted -= value; }
        }
        
        /// <summary>
        /// The scheduler-and-broadcast variant also has its own handler type and field; no event
        /// here shares a backing list with another.
        /// </summary>
        public event ImportStationScheduleRunSchedulerAndBroadcastCompletedEventHandler ImportStationScheduleRunSchedulerAndBroadcastCompleted {
            add { importStationScheduleRunSchedulerAndBroadcastCompleted += value; }
            remove { importStationScheduleRunSchedulerAndBroadcastCompleted -= value; }
        }
        
        /// <summary>
        /// The song queries come in plain, synchronized and modified forms, each with its own
        /// handler type and field, so code that switches between forms must resubscribe with the
        /// matching handler type.
        /// </summary>
        public event GetSongsCompletedEventHandler GetSongsCompleted {
            add { getSongsCompleted += value; }
            remove { getSongsCompleted -= value; }
        }
        
        public event GetSynchronizedSongsCompletedEventHandler GetSynchronizedSongsCompleted {
            add { getSynchronizedSongsCompleted += value; }
            remove { getSynchronizedSongsCompleted -= value; }
        }
        
        public event GetModifiedSongsCompletedEventHandler GetModifiedSongsCompleted {
            add { getModifiedSongsCompleted += value; }
            remove { getModifiedSongsCompleted -= value; }
        }
        
        /// <summary>
        /// Station-scoped counterpart of GetSongsCompleted, with a handler list independent of the
        /// catalogue-wide one.
        /// </summary>
        public event GetStationSongsCompletedEventHandler GetStationSongsCompleted {
            add { getStationSongsCompleted += value; }
            remove { getStationSongsCompleted -= value; }
        }
        
        public event GetSynchronizedStationSongsCompletedEventHandler GetSynchronizedStationSongsCompleted {
            add { getSynchronizedStationSongsCompleted += value; }
            remove { getSynchronizedStationSongsCompleted -= value; }
        }
        
        public event GetModifiedStationSongsCompletedEventHandler GetModifiedStationSongsCompleted {
            add { getModifiedStationSongsCompleted += value; }
            remove { getModifiedStationSongsCompleted -= value; }
        }
        
        /// <summary>
        /// Link queries repeat the song pattern: catalogue-wide and station-scoped, each in plain,
        /// synchronized and modified forms, giving six separate events.
        /// </summary>
        public event GetLinksCompletedEventHandler GetLinksCompleted {
            add { getLinksCompleted += value; }
            remove { getLinksCompleted -= value; }
        }
        
        public event GetStationLinksCompletedEventHandler GetStationLinksCompleted {
            add { getStationLinksCompleted += value; }
            remove { getStationLinksCompleted -= value; }
        }
        
        public event GetSynchronizedLinksCompletedEventHandler GetSynchronizedLinksCompleted {
            add { getSynchronizedLinksCompleted += value; }
            remove { getSynchronizedLinksCompleted -= value; }
        }

        public event GetSynchronizedStationLinksCompletedEventHandler GetSynchronizedStationLinksCompleted {
            // Delegates are immutable, so each += or -= replaces the field with a new list; a copy
            // taken earlier keeps its old members, so after adding A then B, a copy taken before B
            // was added still calls only A.
            add { getSynchronizedStationLinksCompleted += value; }
            remove { getSynchronizedStationLinksCompleted -= value; }
        }
        
        public event GetModifiedLinksCompletedEventHandler GetModifiedLinksCompleted {
            add { getModifiedLinksCompleted += value; }
            remove { getModifiedLinksCompleted -= value; }
        }
        
        public event GetModifiedStationLinksCompletedEventHandler GetModifiedStationLinksCompleted {
            add { getModifiedStationLinksCompleted += value; }
            remove { getModifiedStationLinksCompleted -= value; }
        }
        
        /// <summary>
        /// Break queries have only plain and synchronized station forms, with no modified variant
        /// among these events.
        /// </summary>
        public event GetStationBreaksCompletedEventHandler GetStationBreaksCompleted {
            add { getStationBreaksCompleted += value; }
            remove { getStationBreaksCompleted -= value; }
        }
        
        public event GetSynchronizedStationBreaksCompletedEventHandler GetSynchronizedStationBreaksCompleted {
            add { getSynchronizedStationBreaksCompleted += value; }
            remove { getSynchronizedStationBreaksCompleted -= value; }
        }
        
        public event GetStationControlEventsCompletedEventHandler GetStationControlEventsCompleted {
            add { getStationControlEventsCompleted += value; }
            remove { getStationControlEventsCompleted -= value; }
        }
        
        public event GetSynchronizedStationControlEventsCompletedEventHandler GetSynchronizedStationControlEventsCompleted {
            add { getSynchronizedStationControlEventsCompleted += value; }
            remove { getSynchronizedStationControlEventsCompleted -= value; }
        }
        
        /// <summary>
        /// Schedule retrieval has a separate data-exchange form with its own event, distinct from
        /// the plain station schedule.
        /// </summary>
        public event GetStationScheduleCompletedEventHandler GetStationScheduleCompleted {
            add { getStationScheduleCompleted += value; }
            remove { getStationScheduleCompleted -= value; }
        }
        
        public event GetStationScheduleForDataExchangeCompletedEventHandler GetStationScheduleForDataExchangeCompleted {
            add { getStationScheduleForDataExchangeCompleted += value; }
            remove { getStationScheduleForDataExchangeCompleted -= value; }
        }
        
        /// <summary>
        /// The date-time query follows the same forwarding pattern as every other event in this
        /// file.
        /// </summary>
        public event GetCurrentDateTimeCompletedEventHandler GetCurrentDateTimeCompleted {
            add { getCurrentDateTimeCompleted += value; }
            remove { getCurrentDateTimeCompleted -= value; }
        }
        
        public event GetStationsCompletedEventHandler GetStationsCompleted {
            add { getStationsCompleted += value; }
            remove { getStationsCompleted -= value; }
        }
        
        public event GetStationsForSongCompletedEventHandler GetStationsForSongCompleted {
            add { getStationsForSongCompleted += value; }
            // Removal of a handler from the station-for-song list affects only this event's field.
            remove { getStationsForSongCompleted -= value; }
        }
    }
}

#pragma warning restore 1591
