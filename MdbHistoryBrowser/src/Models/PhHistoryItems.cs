/*
 * Turns one history value, a system name plus a raw value, into a name and value ready for
 * display. The base class looks up the display name in the resources and caches it. Subclasses for
 * attributes, properties and fields override Value so that some raw codes become enum
 * descriptions. TryGetEnum converts the raw value to an enum, checks it and stores the result back
 * into SystemValue, so later calls skip the parsing. The description tables are static and built
 * from the enums on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan;
using Solrovan.Helpers;

namespace MdbHistoryBrowser.Models
{
    public abstract class PhHistoryItem
    {
        public readonly PhHistoryType PhType;
        public readonly string SystemName;
        protected string _name;
        public object SystemValue;
        protected object _value;

        protected PhHistoryItem(PhHistoryType phType, string sysName, object sysValue)
        {
            // SystemName is assigned inside the check, so it is set even when the constructor then
            // throws.
            if (string.IsNullOrEmpty(SystemName = sysName))
                throw new ArgumentNullException("MdbHistoryBrowser: header can not be group null or empty");

            SystemValue = sysValue;
            PhType = phType;
        }

        /// <summary>
        /// Example: for SystemName "UserName" with no matching resource entry, the name shown is
        /// "UserName" itself. A found string is cached in _name.
        /// </summary>
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    _name = Properties.Resources.ResourceManager.GetString(SystemName);
                    if (string.IsNullOrEmpty(_name))
                        _name = SystemName;
                }

                return _name;
            }
        }

        public virtual object Value
        {
            get
            {
                // A null SystemValue leaves _value null, so the fallback runs again on every read
                // and the result stays null.
                if (_value == null)
                    _value = SystemValue;

                return _value;
            }
            internal set
            {
                _value = value;
            }
        }

        private static Dictionary<PH_HISTORY_ACTION, string> _historyActionDescription;
        internal static Dictionary<PH_HISTORY_ACTION, string> HistoryActionDescription
        {
            get
            {
                // Maps every value of the enum to its description once. Later reads reuse the same
                // dictionary for all items.
                if (_historyActionDescription == null)
                    _historyActionDescription = Enum.GetValues(typeof(PH_HISTORY_ACTION))
                                                    .Cast<PH_HISTORY_ACTION>()
                                                    .ToDictionary(o => o,
                                                                  o => o.GetDescription());

                return _historyActionDescription;
            }
        }

        /// <summary>
        /// Example: SystemValue "3" is parsed to 3. If 3 is defined in T, it becomes the enum value
        /// and replaces SystemValue, so the next call returns at the type check. A string that is
        /// not a number throws from int.Parse, and an undefined value throws ArgumentException.
        /// </summary>
        internal T TryGetEnum<T>() where T : struct
        {
            if (SystemValue == null)
                throw new ArgumentNullException("MdbHistoryBrowser: SystemValue can not be group null");

            object val = SystemValue;

            if (val is T)
                return (T)val;

            if (val is string)
                val = int.Parse((string)val);

            if (!Enum.IsDefined(typeof(T), val))
                throw new ArgumentException("MdbHistoryBrowser: SystemValue is undefined in type T");

            T t = (T)Enum.ToObject(typeof(T), val);
            SystemValue = t;
            return t;
        }

        /// <summary>
        /// Goes through Value, so subclasses show their translated text rather than the raw value.
        /// </summary>
        public override string ToString()
        {
            if (Value != null)
                return Value.ToString();

            return string.Empty;
        }
    }

    public class PhHistoryAttribute : PhHistoryItem
    {
        private AttributeItem _attributeItem;

        public PhHistoryAttribute(string sysName, object sysValue)
            : base(PhHistoryType.Attributes, sysName, sysValue)
        {
        }

        public override object Value
        {
            get
            {
                // For attributes, the raw value is read as a history action code, and its
                // description is cached in _value.
                if (_value == null)
                {
                    if (SystemValue == null)
                        return null;

                    PH_HISTORY_ACTION action = this.TryGetEnum<PH_HISTORY_ACTION>();
                    _value = HistoryActionDescription[action];
                }

                return _value;
            }
            internal set
            {
                _value = value;
            }
        }

        public AttributeItem AttributeItem
        {
            get { return _attributeItem; }
            set
            {
                // The item can be set once. Setting the same instance again is allowed, but any
                // other value, null included, throws once one is stored.
                if (_attributeItem != null && _attributeItem != value)
                    throw new ArgumentException("Can not set value repeatedly");

                _attributeItem = value;
            }
        }
    }

    public class PhHistoryProperties : PhHistoryItem
    {
        private static Dictionary<MediaType, string> _mediaTypesDescription;

        public PhHistoryProperties(string sysName, object sysValue)
            : base(PhHistoryType.Properties, sysName, sysValue)
        {
        }

        private static Dictionary<MediaType, string> MediaTypesDescription
        {
            get {
                if (_mediaTypesDescription == null)
                    _mediaTypesDescription = Enum.GetValues(typeof(MediaType))
                                                 .Cast<MediaType>()
                                                 .ToDictionary(o => o,
                                                               o => o.GetDescription());

                return _mediaTypesDescription; 
            }
        }

        public override object Value
        {
            get
            {
                if (_value != null)
                    return _value;

                MediaType mediaType;
                // Only the "Type" property is translated, to a media type description. Every other
                // property shows its raw value.
                switch (SystemName)
                {
                    case "Type":
                        mediaType = this.TryGetEnum<MediaType>();
                        _value = MediaTypesDescription[mediaType];
                        break;
                    default:
                        _value = SystemValue;
                        break;
                }

                return _value;
            }
        }
    }

    public class PhHistoryField : PhHistoryItem
    {
        public PhHistoryField(string sysName, object sysValue)
            : base(PhHistoryType.Fields, sysName, sysValue)
        {
        }

        public override object Value
        {
            get {
                if (_value != null)
                    return _value;

                // OP_Code becomes an action description and ModifyDate becomes its ToString text,
                // which follows the current culture. Other fields pass through unchanged. A null
                // raw value in the default case leaves _value null, so this switch runs again on
                // the next read.
                switch (SystemName)
                {
                    case PH_HISTORY.OP_CodeProp:
                        PH_HISTORY_ACTION action = this.TryGetEnum<PH_HISTORY_ACTION>();
                        _value = HistoryActionDescription[action];
                        break;
                    case PH_HISTORY.ModifyDateProp:
                        _value = SystemValue.ToString();
                        break;
                    default:
                        _value = SystemValue;
                        break;
                }

                return _value; 
            }
        }
    }
}
