/*
 * Holds one player setup: the sender and receiver event addresses, a schedule name, a receiver
 * variable name and a required element count, plus a runtime player state. Host and module
 * properties read and write straight through to the two EvtAddress objects, so the class keeps no
 * separate copy of them. UID and EndpointName are built lazily from a Guid that is assigned at
 * construction, or after data-contract deserialization if the stream had none. Equals compares the
 * public properties by reflection, and Clone gives a copy with cloned address objects, which the
 * configuration dialog edits and then compares against the original.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using Solrovan.Events;

namespace ValueXPlayer.Plugins
{
    /// <summary>
    /// Only members marked DataMember are serialized: the two addresses, _id, RequireElementCount,
    /// ScheduleName and RecieverVariable. The cached UID and endpoint strings are rebuilt on first
    /// read after loading, and the player state starts out null.
    /// </summary>
    [DataContract(Namespace = "solrovan.ru/valuexplayer")]
    public class ValueXPlayerConfiguration : INotifyPropertyChanged, Model.IValueXPlayerConfiguration, IEquatable<ValueXPlayerConfiguration>, ICloneable
    {
        [DataMember]
        private readonly EvtAddress _playerEvent;

        /// <summary>
        /// Source of UID. Each constructed instance gets a new Guid, so two instances built with
        /// the same arguments still differ in UID and EndpointName.
        /// </summary>
        [DataMember]
        private Guid _id = Guid.NewGuid();

        /// <summary>
        /// _uid and _endpoint cache the strings built from _id on first read and are not recomputed
        /// after that.
        /// </summary>
        private string _uid;

        private string _endpoint;

        [DataMember]
        private readonly EvtAddress _recieverEvent;


        /// <summary>
        /// Runtime state, not a DataMember, so it stays null after construction or deserialization
        /// until something assigns it.
        /// </summary>
        private ValueXPlayerState _valueXPlayerState;

        public ValueXPlayerConfiguration(int requireElementCount = 4) : this(new EvtAddress(null, "5807"), "Default", new EvtAddress(null, "ValueServer"), string.Empty, requireElementCount) { }

        /// <summary>
        /// The address objects are stored as given, not copied, so host or module changes made
        /// through this instance modify the caller's EvtAddress objects.
        /// </summary>
        public ValueXPlayerConfiguration(EvtAddress playerEvent, string scheduleName, EvtAddress recieverEvent, string recieverVar, int requireElementCount = 4)
        {
            _playerEvent = playerEvent;
            ScheduleName = scheduleName;
            _recieverEvent = recieverEvent;
            RecieverVariable = recieverVar;
            RequireElementCount = requireElementCount;
        }



        #region members Interface IValueXPlayerConfiguration

        [DataMember]
        public int RequireElementCount
        {
            get;
            set;

        }

        /// <summary>
        /// Уникальный идентификатор, для подписки на ValueX player
        /// </summary>
        public string UID
        {
            // Formats _id in the default Guid form (hex digits with hyphens) and caches the
            // result.
            get
            {
                if (string.IsNullOrEmpty(_uid))
                    _uid = _id.ToString();

                return _uid;
            }
        }

        /// <summary>
        /// Уникальный идентификатор, чтобы подписаться на ValueX player endpoint
        /// </summary>
        public string EndpointName
        {
            // Appends "_endpoint" to UID; for example, a UID of "abc" would give "abc_endpoint".
            // The result is cached after the first read.
            get
            {
                if (string.IsNullOrEmpty(_endpoint))
                    _endpoint = string.Format("{0}_endpoint", UID);

                return _endpoint;
            }
        }

        /// <summary>
        /// Имя хоста отправителя. Может быть NULL.
        /// </summary>
        public string EventSenderHost
        {
            get { return _playerEvent.Host; }
            set { _playerEvent.Host = value; }
        }

        public string EventSender
        {
            get { return _playerEvent.Module; }
            set { _playerEvent.Module = value; }
        }

       public string EventSenderFullAddress
       {
           get { return _playerEvent.Address; }
        }

        [DataMember]
        public string ScheduleName
        {
            get;
            set;
        }

        #region Reciever value X

        public string RecieverModule
        {
            get { return _recieverEvent.Module; }
            set { _recieverEvent.Module = value; }
        }

        public string RecieverHost
        {
            get { return _recieverEvent.Host; }
            set { _recieverEvent.Host = value; }
        }

        public string RecieverFullAddress
        {
            get { return _recieverEvent.Address; }
        }

        [DataMember]
        public string RecieverVariable
        {
            get;
            set;
        }


        public ValueXPlayerState ValueXPlayerState
        {
            get { return _valueXPlayerState; }
            set
            {
                // Assigns the value and raises PropertyChanged only when ValueXPlayerState.Equals
                // reports a difference. While the current state is null, every assignment counts
                // as a change, even an assignment of null. Assigning an equal state keeps the old
                // instance.
                if (_valueXPlayerState == null || !_valueXPlayerState.Equals(value))
                {
                    _valueXPlayerState = value;
                    RaisePropertyChanged(ValueXPlayerStateProperty);
                }

            }
        }

        #endregion
        #endregion

        #region INotify Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            // The delegate is copied to a local, so a handler removed on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            var eventHandler = PropertyChanged;

            if (eventHandler != null)
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        
        #region IEquatable members

        /// <summary>
        /// Reads every public property through reflection, including the computed UID, EndpointName
        /// and full-address properties and ValueXPlayerState, and stops at the first pair that
        /// differs. Two nulls count as equal; a null on only one side counts as different.
        /// </summary>
        public bool Equals(ValueXPlayerConfiguration obj)
        {
            if (obj == null) return false;

            bool isSameValues = true;
            Type targetType = typeof(ValueXPlayerConfiguration);
            foreach (var propInfo in targetType.GetProperties())
            {
                var thisValue = propInfo.GetValue(this, null);
                var objValue = propInfo.GetValue(obj, null);

                if (objValue == null && thisValue == null)
                    continue;

                if (objValue == null || !objValue.Equals(thisValue))
                {
                    isSameValues = false;
                    break;
                }
            }

            return isSameValues;
        }
        #endregion

        #region ICloneable members

        public object Clone()
        {
            // The copy gets cloned address objects, so host and module edits on the copy go to
            // those clones rather than to this instance's address fields.
            var playerEvent = (EvtAddress)_playerEvent.Clone();
            var recieverEvent = (EvtAddress)_recieverEvent.Clone();


            // Scalar values pass through the constructor. The player state is set on the field
            // directly, so the copy shares this instance's ValueXPlayerState object and raises no
            // PropertyChanged.
            var clone = new ValueXPlayerConfiguration(playerEvent, ScheduleName, recieverEvent, RecieverVariable, RequireElementCount)
            {
                _valueXPlayerState = ValueXPlayerState
            };

            return clone;
        }

        #endregion

        /// <summary>
        /// Before code execute after the deserialization
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // DataContractSerializer runs no constructors or field initializers, so _id stays
            // Guid.Empty when the stream carried none; a fresh Guid is assigned in that case.
            if (_id == Guid.Empty)
                _id = Guid.NewGuid();
        }

        /// <summary>
        /// Name passed with PropertyChanged for the player state; the configuration dialog's view
        /// model filters events from the source configuration by this name.
        /// </summary>
        public static readonly string ValueXPlayerStateProperty = "ValueXPlayerState";


    }
}
