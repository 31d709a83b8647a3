/*
 * Forms the common base of parameter sources. It keeps the identifying settings, two lists of
 * BaseParameter, and the per-run state: input data, argument array and resolved values. Subclasses
 * supply SetInputDate and SetInputParameters, which fill LocVals. GetValue reads LocVals by
 * "SourceName.ParameterName". GetXml and SetSettings write and read the same "Source" element
 * layout, SetDefaultSettings resets everything with a new Id, and Clone copies settings and
 * per-run state into a new instance of the runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Linq;
using Solrovan.Base;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
    internal abstract class ParametersSource : IVariablesContext, ICloneable, ISettings
    {
        /// <summary>
        /// Set by the subclass's SetInputDate; its expected type depends on the subclass.
        /// </summary>
        protected object Data;
        protected object[] Parameters;

        /// <summary>
        /// Null until the first SetInputParameters call, and rebuilt on each call.
        /// </summary>
        protected Dictionary<string, object> LocVals;

        public string Id { get; protected set; }
        public string SourceTypeName { get; set; }
        public string Name { get; set; }
        public string ParametersPath { get; set; }
        public bool IsStatic { get; set; }
        public int ParametersCount { get; set; }

        /// <summary>
        /// Builds a new list on every read, static parameters first, then user parameters. Adding
        /// to the returned list does not change the source.
        /// </summary>
        public List<BaseParameter> AllParameters
        {
            get
            {
                List<BaseParameter> retVal = new List<BaseParameter>();
                retVal.AddRange(StaticParameters);
                retVal.AddRange(UserParameters);

                return retVal;
            }
        }

        public List<BaseParameter> StaticParameters { get; set; }

        protected List<BaseParameter> _UserParameters;

        /// <summary>
        /// Only this setter raises ParametersChange, with null event data. SetSettings,
        /// SetDefaultSettings and Clone assign _UserParameters directly and raise no event.
        /// </summary>
        public List<BaseParameter> UserParameters
        {
            get { return _UserParameters; }
            set
            {
                _UserParameters = value;

                if (ParametersChange != null)
                {
                    ParametersChange(this, null);
                }
            }
        }

        public event EventHandler ParametersChange;

        public abstract void SetInputDate(object data);

        public abstract void SetInputParameters(object[] parameters, string pluginUID, bool next);

        /// <summary>
        /// Throws both before any input has been processed and for a name that the last
        /// SetInputParameters did not fill.
        /// </summary>
        public object GetValue(string name)
        {
            if (LocVals == null || !LocVals.ContainsKey(name))
            {
                throw new Exception("Parameter not set");
            }

            return LocVals[name];
        }

        /// <summary>
        /// Element order and names match what SetSettings reads back. Bool and int values are
        /// written with ToString.
        /// </summary>
        public virtual XElement GetXml()
        {
            List<XElement> staticParameters = new List<XElement>();
            StaticParameters.ForEach(x => staticParameters.Add(x.GetXml()));

            List<XElement> userParameters = new List<XElement>();
            _UserParameters.ForEach(x => userParameters.Add(x.GetXml()));

            XElement xEl = new XElement("Source",
                new XElement("Id", Id),
                new XElement("SourceTypeName", SourceTypeName),
                new XElement("Name", Name),
                new XElement("ParametersPath", ParametersPath),
                new XElement("IsStatic", IsStatic.ToString()),
                new XElement("ParametersCount", ParametersCount.ToString()),
                new XElement("StaticParameters", staticParameters),
                new XElement("UserParameters", userParameters));

            return xEl;
        }

        /// <summary>
        /// No exception handling here: a missing child element causes a NullReferenceException, and
        /// bad bool or int text causes a FormatException. The subclasses catch these.
        /// </summary>
        public virtual bool SetSettings(XElement el, string pluginUID)
        {
            if (el == null)
                throw new ArgumentNullException("Source settings are not set.");

            Id = el.Element("Id").Value;
            SourceTypeName = el.Element("SourceTypeName").Value;
            Name = el.Element("Name").Value;
            ParametersPath = el.Element("ParametersPath").Value;
            IsStatic = Boolean.Parse(el.Element("IsStatic").Value);
            ParametersCount = Int32.Parse(el.Element("ParametersCount").Value);

            StaticParameters = new List<BaseParameter>();

            foreach (XElement xsp in el.Element("StaticParameters").Elements())
            {
                StaticParameters.Add(new BaseParameter(xsp, pluginUID));
            }

            _UserParameters = new List<BaseParameter>();

            foreach (XElement xup in el.Element("UserParameters").Elements())
            {
                _UserParameters.Add(new BaseParameter(xup, pluginUID));
            }

            return true;
        }

        /// <summary>
        /// Each call generates a new Id through MPluginsCommon.ShortId.
        /// </summary>
        public virtual void SetDefaultSettings()
        {
            Id = MPluginsCommon.ShortId();
            SourceTypeName = string.Empty;
            Name = string.Empty;
            ParametersPath = string.Empty;
            IsStatic = false;
            ParametersCount = 0;
            StaticParameters = new List<BaseParameter>();
            _UserParameters = new List<BaseParameter>();
        }

        public virtual object Clone()
        {
            // Requires a public parameterless constructor. That constructor runs
            // SetDefaultSettings, and the fields it sets are then overwritten below.
            ParametersSource retval = (ParametersSource)Activator.CreateInstance(this.GetType());

            retval.Id = Id;
            retval.SourceTypeName = SourceTypeName;
            retval.Name = Name;
            retval.ParametersPath = ParametersPath;
            retval.IsStatic = IsStatic;
            retval.ParametersCount = ParametersCount;

            retval.StaticParameters = new List<BaseParameter>();
            // Parameters are cloned one by one, so edits to the copy's parameters do not reach
            // this source.
            StaticParameters.ForEach(x => retval.StaticParameters.Add((BaseParameter)x.Clone()));

            retval._UserParameters = new List<BaseParameter>();
            _UserParameters.ForEach(x => retval._UserParameters.Add((BaseParameter)x.Clone()));
            
            // Data and the argument array are shared by reference. LocVals gets a new dictionary,
            // but the values in it are the same objects.
            retval.Data = this.Data;
            retval.Parameters = this.Parameters;
            retval.LocVals = null;

            if (LocVals != null)
            {
                retval.LocVals = new Dictionary<string, object>();
                foreach (var item in LocVals)
                {
                    retval.LocVals.Add(item.Key, item.Value);
                }
            }

            return retval;
        }
    }
}
