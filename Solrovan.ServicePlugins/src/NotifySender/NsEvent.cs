/*
 * Models one configurable event: a short Id, Name, Type, Sender, Receiver, XML Parameters text,
 * and a Solrovan event object that carries the data when fired. Setting any of the four values
 * reruns CheckValues, and setting Parameters reruns CheckParameters, so IsChecked follows edits.
 * GetXml and the XElement constructor use the same element names for settings storage, and
 * SendEvent revalidates everything before firing.
 */
using System;
using System.Xml.Linq;
using System.Windows.Forms;
using Solrovan.Events;

namespace Solrovan.ServicePlugins.NotifySender
{
    class NsEvent
    {
        public String Id;
        Solrovan.Events.IEvent Event;

        private bool ValuesIsChecked;
        public bool ParametersIsChecked { get; private set; }
        /// <summary>
        /// True only when all four values are non-empty and the last load of Parameters into Event
        /// succeeded.
        /// </summary>
        public bool IsChecked { get { return ValuesIsChecked && ParametersIsChecked; } }


        private String _Name;
        public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;  
                CheckValues();
            }
        }

        private String _Type;
        public String Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;  
                CheckValues();
            }
        }

        private String _Sender;
        public String Sender
        {
            get
            {
                return _Sender;
            }
            set
            {
                _Sender = value;
                CheckValues();
            }
        }

        private String _Receiver;
        public String Receiver
        {
            get
            {
                return _Receiver;
            }
            set
            {
                _Receiver = value;
                CheckValues();
            }
        }

        private String _Parameters;
        public String Parameters
        {
            get
            {
                return _Parameters;
            }
            set
            {
                _Parameters = value;
                CheckParameters();
            }
        }

        public String InfoStr
        {
            // Nulls print as empty quotes; for example, Type "A" with no Sender gives Type: "A"
            // Sender: "" Receiver: "...".
            get 
            {
                return String.Format("Type: \"{0}\" Sender: \"{1}\" Receiver: \"{2}\"", 
                    this.Type?? "",
                    this.Sender ?? "",
                    this.Receiver ?? ""); 
            }
        }

        public NsEvent()
        {
            Id = NsCommon.ShortId();
            Event = EventManager.CreateFentetorEvent();
            ParametersIsChecked = false;
        }

        /// <summary>
        /// Writes the backing fields directly so the setters do not validate partway through
        /// loading; the values are checked once at the end, while ParametersIsChecked is taken as
        /// stored rather than recomputed. A missing child element throws a NullReferenceException
        /// from .Value, and a non-boolean flag throws from bool.Parse.
        /// </summary>
        public NsEvent(XElement el)
        {
            Event = EventManager.CreateFentetorEvent();

            Id = el.Element("Id").Value;
            _Name = el.Element("Name").Value;
            _Type = el.Element("Type").Value;
            _Sender = el.Element("Sender").Value;
            _Receiver = el.Element("Receiver").Value;
            _Parameters = el.Element("Parameters").Value;
            ParametersIsChecked = bool.Parse(el.Element("ParametersIsChecked").Value);
            CheckValues();
        }

        public XElement GetXml()
        {
            // A null property is written as an empty element, so it reloads as an empty string.
            return new XElement("Event",
                new XElement("Id", Id),
                new XElement("Name", Name),
                new XElement("Type", Type),
                new XElement("Sender", Sender),
                new XElement("Receiver", Receiver),
                new XElement("Parameters", Parameters),
                new XElement("ParametersIsChecked", ParametersIsChecked.ToString())
                );
        }

        private bool CheckValues()
        {
            ValuesIsChecked =
                !String.IsNullOrEmpty(Name) &&
                !String.IsNullOrEmpty(Type) &&
                !String.IsNullOrEmpty(Sender) &&
                !String.IsNullOrEmpty(Receiver);

            return ValuesIsChecked;
        }

        public void SendEvent()
        {
            // Short-circuits: when the values fail, Parameters is not reloaded into Event.
            if(!CheckValues() || !CheckParameters())
            {
                throw new Exception("The parameter is incorrect.");
            }

            // These are set after CheckParameters has loaded Parameters into Event, so these three
            // always come from this object even if the XML set them.
            Event.Type = this.Type;
            Event.Sender = this.Sender;
            Event.Receiver = this.Receiver;

            // Fires a clone, so the held Event object stays with this instance for later sends.
            Solrovan.Events.IEvent eventClone = (Solrovan.Events.IEvent)((ICloneable)this.Event).Clone();

            EventManager.FireEvent(eventClone);
        }

        public bool CheckParameters()
        {
            ParametersIsChecked = ((IXmlSerialize)Event).LoadFromXmlStr(Parameters);
            return ParametersIsChecked;
        }
    }
}
