/*
 * One output line of a switching plan: an output channel id and user name, the plan info and line
 * type it was built with, and a factory for SwitchInterval metadata on the line's axes. Only the
 * id is written to XML. Intervals are created either fresh for a named axis type or as clones
 * moved onto this line.
 */
namespace Solrovan.ManagedPlugins.Plan {
    using System;
    using Solrovan.PlanGrid.RetranslationPlanGrid;
    using System.Xml;
    using Solrovan.Base;

    public class SwitchLine : ILineObject, ICloneable {
        /// <summary>
        /// Set only by the constructor. LineInfo supplies the axes that CreateInterval searches.
        /// </summary>
        SwitchPlanInfo PlanInfo;
        LineTypeInfo LineInfo;

        public string OutputChannelId;
        #region IMetaData Members

        public string UID {
            get {
                return OutputChannelId;
            }
        }

        /// <summary>
        /// Falls back to the channel id when no user name is set.
        /// </summary>
        public string UserName {
            get {
                if (!string.IsNullOrEmpty(OutputUserName)) {
                    return OutputUserName;
                }
                return OutputChannelId;
            }
            set {
                OutputUserName = value;
            }
        }

        public LineTypeInfo TypeInfo {
            get {
                return LineInfo;
            }
        }

        /// <summary>
        /// A missing id attribute reads as an empty string, not null, so SaveToXML succeeds after
        /// any load.
        /// </summary>
        public void LoadFromXML(XmlElement src) {
            OutputChannelId = src.GetAttribute("id");
        }

        /// <summary>
        /// Throws when the id was never assigned.
        /// </summary>
        public void SaveToXML(System.Xml.XmlElement dst) {
            if (OutputChannelId == null) {
                throw new FentetorException("Null OutputChannelId");
            }

            dst.SetAttribute("id", OutputChannelId);
        }

        #endregion IMetaData Members

        public SwitchLine(SwitchPlanInfo pi, LineTypeInfo info) {
            PlanInfo = pi;
            LineInfo = info;
        }

        #region IObjectProperties Members

        /// <summary>
        /// No properties are exposed, so every name gives null.
        /// </summary>
        public object GetPropertyValue(string property_name) {
            return null;
        }

        #endregion

        public string OutputUserName;

        #region ILineObject Members

        /// <summary>
        /// Returns an interval for the first axis whose Type equals axistype exactly. No match
        /// gives null, and any exception during the search also gives null.
        /// </summary>
        public IMetaData CreateInterval(string axistype) {
            try {
                foreach (AxisInfo axis in LineInfo.AxisInfo) {
                    if (axis.Type == axistype) {
                        return new SwitchInterval(this, axis);
                    }
                }
            } catch (Exception) {
                return null;
            }
            return null;
        }

        /// <summary>
        /// The clone keeps the source's axis but is moved onto this line. A source that is not a
        /// SwitchInterval throws InvalidCastException.
        /// </summary>
        public IMetaData CreateInterval(IMetaData source) {
            if (source == null) {
                return null;
            }
            SwitchInterval res = (SwitchInterval)((SwitchInterval)source).Clone();
            res.ParentLine = this;
            return res;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The UserName getter is copied, so a line with id "OUT1" and no user name clones with the
        /// user name "OUT1".
        /// </summary>
        public object Clone() {
            return new SwitchLine(PlanInfo, LineInfo) {
                OutputChannelId = this.UID,
                OutputUserName = this.UserName,
            };
        }

        #endregion
    }
}
