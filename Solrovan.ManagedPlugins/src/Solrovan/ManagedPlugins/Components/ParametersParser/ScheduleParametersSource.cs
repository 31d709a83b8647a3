/*
 * Holds the settings of a schedule parameter source and reads its parameter values from an
 * XDocument. SetInputDate stores the document. SetInputParameters formats ParametersPath into an
 * XPath and selects one element, optionally moving to the next sibling "ELEM" of the same type. It
 * then fills LocVals with a value per parameter, typed by the element's "dt" attribute. Settings
 * handling comes from the base class, with parse errors caught here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Solrovan.Base;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
    internal class ScheduleParametersSource : ParametersSource
    {
        public ScheduleParametersSource()
        {
            SetDefaultSettings();
        }

        public ScheduleParametersSource(XElement el, string pluginUID)
        {
            SetSettings(el, pluginUID);
        }

        public ScheduleParametersSource(string sourceType, string name, string parametersPath, int parCount, bool isStetic)
        {
            SetDefaultSettings();
            SourceTypeName = sourceType;
            Name = name;
            ParametersPath = parametersPath;
            ParametersCount = parCount;
            IsStatic = isStetic;
        }

        /// <summary>
        /// Only an XDocument is accepted, because SetInputParameters casts Data to that type.
        /// </summary>
        public override void SetInputDate(object data)
        {
            if (data == null ||
                !(data is XDocument))
            {
                throw new ArgumentException();
            }

            Data = data;
        }

        public override void SetInputParameters(object[] parameters, string pluginUID, bool next)
        {
            if (parameters == null ||
                parameters.Length != ParametersCount)
            {
                throw new ArgumentException();
            }

            Parameters = parameters;

            LocVals = new Dictionary<string, object>();

            // Placeholders are filled from the arguments, e.g. "//ELEM[{0}]" with { 2 } becomes
            // "//ELEM[2]".
            string xpath = String.Format(ParametersPath, Parameters);

            // Only the first matching element is used. No match leaves LocVals empty.
            XElement xm = ((XDocument)Data).XPathSelectElement(xpath);

            if (xm == null)
            {
                return;
            }

            // With next set, the lookup moves to the first following sibling named "ELEM" whose
            // FONO_INFO/Type text equals that of the matched element. If the matched element has
            // no Type, the empty string is compared instead.
            if (next)
            {
                XElement itemTypeVal = xm.XPathSelectElement("FONO_INFO/Type");

                string itemType = "";

                if (itemTypeVal != null)
                {
                    itemType = itemTypeVal.Value.ToString();
                }

                xm = xm.ElementsAfterSelf("ELEM")
                    .FirstOrDefault(x => x.Elements("FONO_INFO").Elements("Type").Any(t => t.Value == itemType));
            }

            if (xm == null)
            {
                return;
            }

            foreach (BaseParameter par in AllParameters)
            {
                LocVals.Add(Name + "." + par.Name, GetVal(xm, par, pluginUID));
            }
        }

        /// <summary>
        /// Walks the slash-separated path one child at a time, e.g. "A/B/C" steps into A, then B,
        /// and reads C. A missing intermediate element causes a NullReferenceException that is
        /// caught and logged.
        /// </summary>
        private object GetVal(XElement tempXml, BaseParameter param, string pluginUID)
        {
            try
            {
                object parValue = null;

                string[] subNodesNames = param.Path.Split('/');

                for (int i = 0; i < subNodesNames.Length - 1; i++)
                {
                    tempXml = tempXml.Element(subNodesNames[i]);
                }

                XElement parValXe = tempXml.Element(subNodesNames[subNodesNames.Length - 1]);

                string parVal = "";

                if (parValXe != null)
                {
                    parVal = parValXe.Value;

                    // Without a "dt" attribute the text is returned as a string.
                    if (parValXe.Attribute("dt") == null)
                    {
                        return parVal;
                    }
                   
                    string parValType = parValXe.Attribute("dt").Value;

                    if (parValType == "s")
                    {
                        return parVal;
                    }

                    // "i4" maps to Int32, "i8" to Int64, and both "d" and "f" to Double. Any other
                    // code throws and is handled by the catch below.
                    if (parValType == "i4")
                    {
                        parValue = Int32.Parse(parVal);
                    }
                    else if (parValType == "i8")
                    {
                        parValue = Int64.Parse(parVal);
                    }
                    else if (parValType == "d")
                    {
                        parValue = Double.Parse(parVal);
                    }
                    else if (parValType == "f")
                    {
                        parValue = Double.Parse(parVal);
                    }
                    else
                    {
                        throw new Exception("Incorrect value type (" + parValType + ")");
                    }

                    return parValue;
                }
            }
            catch (Exception exc)
            {
                MPluginsCommon.Error(pluginUID, "Parameter value faind exception.", exc);
            }

            // Reached after a caught error or when the final element is missing, which is not
            // logged. String-typed parameters get "" and the rest get null.
            if (param.ValueType == MPluginsCommon.ValContValueType.String)
                return "";

            return null;
        }

        public override XElement GetXml()
        {
            return base.GetXml();
        }

        /// <summary>
        /// As an override this also runs through a ParametersSource reference. Errors are logged,
        /// defaults restored and false returned.
        /// </summary>
        public override bool SetSettings(XElement el, string pluginUID)
        {
            try
            {
                base.SetSettings(el, pluginUID);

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
        }

        public override object Clone()
        {
            return base.Clone();
        }
    }
}
