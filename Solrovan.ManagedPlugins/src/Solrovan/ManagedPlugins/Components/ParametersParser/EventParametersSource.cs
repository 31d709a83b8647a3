/*
 * Holds the settings of an event-driven parameter source and reads its parameter values out of an
 * IValueContainer tree. Callers first hand in the container with SetInputDate, then call
 * SetInputParameters. That call formats ParametersPath with the given arguments, finds the node,
 * and fills the base class's LocVals with one value per static and user parameter. Values are then
 * read back through GetValue. EventType and EventSender are carried through XML save and load,
 * defaults and cloning, but the value lookup does not read them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Solrovan.Base;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
    internal class EventParametersSource : ParametersSource
    {
        public string EventType { get; set; }
        public string EventSender { get; set; }

        public EventParametersSource()
        {
            SetDefaultSettings();
        }

        /// <summary>
        /// Inside this class the call binds to the hiding SetSettings below, so bad XML is logged
        /// and replaced by defaults instead of throwing out of the constructor.
        /// </summary>
        public EventParametersSource(XElement el, string pluginUid)
        {
            SetSettings(el, pluginUid);
        }

        /// <summary>
        /// SetDefaultSettings runs first so that Id is generated and both parameter lists are
        /// non-null. EventSender stays empty.
        /// </summary>
        public EventParametersSource(string sourceType, string name, string eventType, string parametersPath, int parCount, bool isStetic)
        {
            SetDefaultSettings();
            SourceTypeName = sourceType;
            Name = name;
            EventType = eventType;
            ParametersPath = parametersPath;
            ParametersCount = parCount;
            IsStatic = isStetic;
        }

        /// <summary>
        /// Only an IValueContainer is accepted, because SetInputParameters casts Data to that type.
        /// </summary>
        public override void SetInputDate(object data)
        {
            if (data == null ||
                !(data is IValueContainer))
            {
                throw new ArgumentException();
            }

            Data = data;
        }

        /// <summary>
        /// The argument count must equal ParametersCount exactly, otherwise ArgumentException is
        /// thrown. SetInputDate must have been called before this.
        /// </summary>
        public override void SetInputParameters(object[] parameters, string pluginUID, bool next)
        {
            if (parameters == null ||
                parameters.Length != ParametersCount)
            {
                throw new ArgumentException();
            }

            Parameters = parameters;

            // A fresh dictionary replaces the previous values even when the lookup below finds
            // nothing.
            LocVals = new Dictionary<string, object>();

            IValueContainer parentValueContainer = (IValueContainer)Data;

            if (!String.IsNullOrEmpty(ParametersPath))
            {
                // The arguments fill the placeholders of the path, e.g. path "Items/{0}" with
                // parameters { 5 } gives "Items/5". An empty path uses the root container itself.
                parentValueContainer = parentValueContainer.FindNode(String.Format(ParametersPath, Parameters));
            }

            // When no node is found, LocVals stays empty and any later GetValue call throws
            // "Parameter not set".
            if (parentValueContainer != null)
            {
                foreach (BaseParameter par in AllParameters)
                {
                    // Keys are the source name and parameter name joined by a dot, e.g.
                    // "Evt.Speed". A static and a user parameter with the same name would make Add
                    // throw.
                    LocVals.Add(Name + "." + par.Name, GetVal(parentValueContainer, par, pluginUID));
                }
            }
        }

        /// <summary>
        /// Failures are logged and yield null, so one unreadable path does not stop the remaining
        /// parameters from being filled.
        /// </summary>
        private object GetVal(IValueContainer tempNode, BaseParameter param, string pluginUID)
        {
            try
            {
                object parValue = tempNode.GetValue(param.Path);
                return parValue;
            }
            catch (Exception exc)
            {
                MPluginsCommon.Error(pluginUID, "Parameter value faind exception.", exc);
            }

            return null;
        }

        /// <summary>
        /// GetXml overrides the base, so saving through a ParametersSource reference also writes
        /// EventType and EventSender. GetValue and SetSettings use 'new' rather than override, so
        /// they run only when called through an EventParametersSource reference, as the factory
        /// does; through a ParametersSource reference the base SetSettings runs without this
        /// class's error handling.
        /// </summary>
        public new object GetValue(string name)
        {
            return base.GetValue(name);
        }

        public override XElement GetXml()
        {
            XElement xEl = base.GetXml();

            xEl.Add(new XElement("EventType", EventType));
            xEl.Add(new XElement("EventSender", EventSender));

            return xEl;
        }

        /// <summary>
        /// Base fields are read first, then the two event elements. A missing element or a base
        /// parse error lands in the catch, which logs the error, restores defaults (including a new
        /// Id) and returns false.
        /// </summary>
        public new bool SetSettings(XElement el, string pluginUID)
        {
            try
            {
                base.SetSettings(el, pluginUID);

                EventType = el.Element("EventType").Value;
                EventSender = el.Element("EventSender").Value;

                return true;
            }
            catch (Exception exc)
            {
                MPluginsCommon.ParseSettingsError(pluginUID, exc);
                SetDefaultSettings();
                return false;
            }
        }

        public override void SetDefaultSettings()
        {
            base.SetDefaultSettings();
            EventType = string.Empty;
            EventSender = string.Empty;
        }

        /// <summary>
        /// The base Clone creates the object with Activator for the runtime type, so this cast
        /// holds. Only the two event strings need copying here.
        /// </summary>
        public override object Clone()
        {
            EventParametersSource retval = (EventParametersSource)base.Clone();
            retval.EventType = EventType;
            retval.EventSender = EventSender;

            return retval;
        }
    }
}
