#pragma warning disable 1591

namespace IntegrationAdapter {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEvent")]
    public class GSScheduleDayEvent {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EventInfo")]
        public GSScheduleDayEventEventInfo EventInfo {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SpotBlockStart", typeof(SpotBlockStart), Namespace="SpotSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Spot", typeof(Spot), Namespace="SpotSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Control", typeof(Control), Namespace="ControlSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("ProgramElement", typeof(GSScheduleDayEventProgramElement))]
        [System.Xml.Serialization.XmlElementAttribute("SpotBlockEnd", typeof(SpotBlockEnd), Namespace="SpotSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("TimeMarker", typeof(GSScheduleDayEventTimeMarker))]
        [System.Xml.Serialization.XmlElementAttribute("VoiceTrack", typeof(GSScheduleDayEventVoiceTrack))]
        public object Item {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Note", Namespace="NoteSchemaGS")]
        public Note[] Note {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "entryID")]
        public string EntryID {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "entryType")]
        public GSScheduleDayEventEntryType EntryType {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "status")]
        [System.ComponentModel.DefaultValueAttribute(GSScheduleDayEventStatus.Scheduled)]
        public GSScheduleDayEventStatus Status {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "timing")]
        [System.ComponentModel.DefaultValueAttribute(GSScheduleDayEventTiming.None)]
        public GSScheduleDayEventTiming Timing {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "chain")]
        [System.ComponentModel.DefaultValueAttribute(GSScheduleDayEventChain.Overlap)]
        public GSScheduleDayEventChain Chain {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "airDate")]
        public string AirDate {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "airTime")]
        public string AirTime {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "cumulativeAirTime")]
        public string CumulativeAirTime {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "duration")]
        public string Duration {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "startOffset")]
        public string StartOffset {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "editCode")]
        public int EditCode {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "failureCode")]
        public int FailureCode {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "fileName")]
        public string FileName {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "runtime")]
        public float Runtime {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "scheduledTime", DataType = "time")]
        public System.DateTime ScheduledTime {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "skip")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Skip {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "external")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool External {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "dontCopyPosition")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DontCopyPosition {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "fixedPosition")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool FixedPosition {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "unscheduledCategoryGroup")]
        public string UnscheduledCategoryGroup {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "guid")]
        public string Guid {
            get;
            set;
        }
        
        public string HistoryId => string.Format("{0}|{1}", CumulativeAirTime, Guid);
        
        /// <remarks/>
        public System.TimeSpan RunTime => System.TimeSpan.FromSeconds(Runtime);

        public GSScheduleDayEvent() {
            this.Status = GSScheduleDayEventStatus.Scheduled;
            this.Timing = GSScheduleDayEventTiming.None;
            this.Chain = GSScheduleDayEventChain.Overlap;
            this.Skip = false;
            this.External = false;
            this.DontCopyPosition = false;
            this.FixedPosition = false;
        }
    }
    
}

#pragma warning restore 1591
