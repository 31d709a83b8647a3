/*
 * Metadata for one interval on a switching line: the source it uses, a reserve flag and a display
 * colour. The axis type fixed at construction decides which fields take part. An "input" axis
 * keeps a non-null SourceId, a "reserve" axis a non-null Reserve, and LoadFromXML and SaveToXML
 * handle only the fields that are non-null. Equality compares the source and reserve fields but
 * not colour or parents. Clone copies the values and keeps the same line and axis references.
 */
namespace Solrovan.ManagedPlugins.Plan {
    using System;
    using System.Drawing;
    using System.Xml;
    using Solrovan.Base;
    using Solrovan.PlanGrid;
    using Solrovan.PlanGrid.RetranslationPlanGrid;

    public class SwitchInterval : ISourceInfo, IMetaData, ICloneable {
        /// <summary>
        /// Set only in the constructor, exposed as ParentAxis and handed on to clones.
        /// </summary>
        private AxisInfo Axis;
        private SwitchLine parentLine;
        public string SourceId;
        public string SourceUserName;
        public bool? Reserve;

        public ILineObject ParentLine {
            get { return parentLine; }
            // Values that are not a SwitchLine throw InvalidCastException here.
            set { parentLine = (SwitchLine)value; }
        }

        /// <summary>
        /// Used as the key for colour entries in plansettings: SourceId when non-empty, otherwise
        /// the user name. UserName applies the reverse priority.
        /// </summary>
        public string UID {
            get {
                if (!string.IsNullOrEmpty(SourceId)) {
                    return SourceId;
                }
                return SourceUserName;
            }
        }

        public string UserName {
            get {
                if (!string.IsNullOrEmpty(SourceUserName)) {
                    return SourceUserName;
                }
                return SourceId;
            }
            set {
                SourceUserName = value;
            }
        }

        /// <summary>
        /// Stays white until a stored colour is applied from plansettings.
        /// </summary>
        private Color _BackgroundColor = Color.White;

        public Color BackgroundColor {
            get { return _BackgroundColor; }
            set { _BackgroundColor = value; }
        }

        public AxisInfo ParentAxis {
            get { return Axis; }
        }

        public SwitchInterval(SwitchLine line, AxisInfo axis) {
            Axis = axis;
            this.ParentLine = line;
            // Null versus non-null marks which fields apply. An "input" axis gives SourceId "" and
            // Reserve null. A "reserve" axis gives SourceId null and Reserve true. Any other type
            // leaves both null, so nothing is loaded or saved.
            bool source = (axis.Type == "input");
            bool reserved = (axis.Type == "reserve");
            if (source) {
                SourceId = string.Empty;
            } else {
                SourceId = null;
            }
            this.Reserve = null;
            if (reserved) {
                this.Reserve = new Nullable<bool>(true);
            }
        }

        /// <summary>
        /// A missing source attribute reads as empty, which throws FentetorException. Reserve
        /// becomes true only for "1" or "true" in any case, and any other value, including a
        /// missing one, gives false.
        /// </summary>
        public void LoadFromXML(XmlElement src) {
            if (SourceId != null) {
                SourceId = src.GetAttribute("source");
                if (string.IsNullOrEmpty(SourceId)) {
                    throw new FentetorException("Can't load interval. Empty source id.");
                }
            }

            if (Reserve.HasValue) {
                string str = src.GetAttribute("reserve");
                this.Reserve = (str == "1" || string.Compare(str, "True", true) == 0);
            }
        }

        /// <summary>
        /// Reserve is written as "1" or "0", which LoadFromXML reads back.
        /// </summary>
        public void SaveToXML(XmlElement dst) {
            if (SourceId != null) {
                dst.SetAttribute("source", SourceId);
            }
            if (this.Reserve.HasValue) {
                dst.SetAttribute("reserve", Reserve.Value ? "1" : "0");
            } 
        }

        public virtual object GetPropertyValue(string property_name) {
            // The property name is matched without regard to case. A null name throws.
            if (property_name.ToLower() == "reserve") {
                return this.Reserve;
            } else {
                return null;
            }
        }

        #region ICloneable Members

        /// <summary>
        /// When this interval has a user name, it is compared with the other's user name, or with
        /// the other's id when that name is empty. For example, {Id "A", Name "A"} equals {Id "A",
        /// Name null}, because "A" is compared with the other's id "A".
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null || !(obj is SwitchInterval)) {
                return false;
            }

            SwitchInterval other = (SwitchInterval)obj;
            if (!string.IsNullOrEmpty(SourceUserName)) {
                return
                  SourceId == other.SourceId
                    && SourceUserName == (!string.IsNullOrEmpty(other.SourceUserName) ? other.SourceUserName : other.SourceId)
                      && Reserve == other.Reserve;
            } else {
                return
                    SourceId == other.SourceId
                      && SourceUserName == other.SourceUserName
                        && Reserve == other.Reserve;
            }
        }

        public override string ToString() {
            return UserName;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// The constructor first sets SourceId and Reserve by axis type, then the initializer
        /// overwrites them with the copied values. SwitchLine.CreateInterval reassigns the parent
        /// line afterwards.
        /// </summary>
        public object Clone() {
            return new SwitchInterval(ParentLine as SwitchLine, ParentAxis) {
                SourceId = this.SourceId,
                SourceUserName = this.SourceUserName,
                Reserve = this.Reserve,
                BackgroundColor = this.BackgroundColor,
            };
        }

        #endregion
    }
}
