/*
 * Builds a switching plan description from a configuration event, then checks edited plan objects
 * against it. Construction walks the outs\outNN entries and creates at most one input axis,
 * holding every srcs\srcNN source, and one reserve axis, holding two fixed enable/disable entries.
 * Each output is filed under a line type named by its capabilities. Validate and CreateLineObject
 * rely on the resulting Inputs, Outputs and LineTypes, so they only give meaningful answers on an
 * instance produced by CreateFromEvent. Validate copies display names and colours from those
 * lookups onto the objects it accepts.
 */
namespace Solrovan.ManagedPlugins.Plan
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using Solrovan.Events;
    using Solrovan.PlanGrid;
    using Solrovan.PlanGrid.RetranslationPlanGrid;
    using Solrovan.Sys;

    public class SwitchPlanInfo : IPlanInformation
    {
        private List<AxisInfo> Axises = new List<AxisInfo>();
        /// <summary>
        /// Keyed by SourceId; a later source with the same id replaces the earlier one here, while
        /// both remain in the input axis.
        /// </summary>
        private Dictionary<string, SwitchInterval> Inputs = new Dictionary<string, SwitchInterval>();
        /// <summary>
        /// Every created line in output order, including lines whose output id was duplicated.
        /// </summary>
        private List<ILineObject> LineObjects = new List<ILineObject>();
        private List<LineTypeInfo> LineTypes = new List<LineTypeInfo>();
        /// <summary>
        /// Keyed by OutputChannelId; on a duplicate id the later line wins.
        /// </summary>
        private Dictionary<string, SwitchLine> Outputs = new Dictionary<string, SwitchLine>();
        private string PlanFolder;
        private IEditionData _EditionData = new EditionData();
        private IDrawInterval _DrawInterval = new DrawInterval();

        /// <summary>
        /// Returns null instead of throwing when construction fails, for example when a count
        /// cannot be converted to an integer or a name value is not a string; the exception is
        /// logged first.
        /// </summary>
        public static SwitchPlanInfo CreateFromEvent(IEvent evt)
        {
            try
            {
                return _CreateFromEvent(evt);
            }
            catch (Exception exception)
            {
                DebugLog.DoDbgLog("ERR_MSG", "Switch plan", "Can't init by event:" + exception.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
            return null;
        }

        private static SwitchPlanInfo _CreateFromEvent(IEvent evt)
        {
            SwitchPlanInfo info = new SwitchPlanInfo
            {
                PlanFolder = (string) evt.GetValue("PlansPath")
            };
            // A missing folder is only logged; the plan is still built with that path.
            if (!Directory.Exists(info.PlanFolder))
            {
                DebugLog.DoDbgLog("ERR_MSG", "Switch plan", "Directory " + info.PlanFolder + " is not found.", EVT_LOG_TYPE.DL_WARN);
            }
            AxisInfo inputAxis = null;
            AxisInfo reserveAxis = null;
            // An absent count becomes 0, so a missing outs or srcs section yields a plan with no
            // lines or no inputs.
            int outputCount = Convert.ToInt32(evt.GetValue(@"outs\count") ?? 0);
            int sourceCount = Convert.ToInt32(evt.GetValue(@"srcs\count") ?? 0);
            for (int i = 0; i < outputCount; i++)
            {
                // The index is formatted with two digits, so output 3 is read from outs\out03.
                string str = @"outs\out" + i.ToString("00");
                string key = (string) (evt.GetValue(str + @"\name") ?? "");
                string userName = (string) (evt.GetValue(str + @"\user_name") ?? "");
                bool canSwitch = Convert.ToInt32(evt.GetValue(str + @"\switch") ?? 0) != 0;
                bool allowsReserve = Convert.ToInt32(evt.GetValue(str + @"\reserve") ?? 0) != 0;
                // The input axis is built once, at the first switchable output, and all later
                // switchable lines share it; if no output can switch, the sources are never read.
                if (canSwitch && (inputAxis == null))
                {
                    inputAxis = new AxisInfo
                    {
                        Type = "input",
                        UserTypeName = Localization.Getting.EO("Inputs", "Входы")
                    };
                    for (int j = 0; j < sourceCount; j++)
                    {
                        SwitchInterval semantics = new SwitchInterval(null, inputAxis);
                        string str4 = @"srcs\src" + j.ToString("00");
                        semantics.SourceId = (string) (evt.GetValue(str4 + @"\name") ?? "");
                        semantics.UserName = (string) (evt.GetValue(str4 + @"\user_name") ?? "");
                        inputAxis.Sources.Add(semantics);
                        // Counting before and after the indexer assignment detects a duplicate id,
                        // because overwriting an existing key leaves the count unchanged.
                        int count = info.Inputs.Count;
                        info.Inputs[semantics.SourceId] = semantics;
                        if (count == info.Inputs.Count)
                        {
                            DebugLog.DoDbgLog("ERR_MSG", "Switch plan", "Initialization. Duplicated input id:" + semantics.SourceId, EVT_LOG_TYPE.DL_ERROR);
                        }
                    }
                }
                // The reserve axis always carries exactly two choices, enable and disable, told
                // apart by Reserve and by SourceUserName, which Validate later matches on.
                if (allowsReserve && (reserveAxis == null))
                {
                    reserveAxis = new AxisInfo
                    {
                        Type = "reserve",
                        UserTypeName = Localization.Getting.EO("Reserve", "Резерв")
                    };
                    SwitchInterval interval2 = new SwitchInterval(null, reserveAxis)
                    {
                        SourceUserName = Localization.Getting.EO("Enable reserve", "Разрешить резерв"),
                        Reserve = true
                    };
                    reserveAxis.Sources.Add(interval2);
                    interval2 = new SwitchInterval(null, reserveAxis)
                    {
                        SourceUserName = Localization.Getting.EO("Disable reserve", "Запретить резерв"),
                        Reserve = false
                    };
                    reserveAxis.Sources.Add(interval2);
                }
                // Outputs with neither flag produce no line and no Outputs entry.
                if (allowsReserve || canSwitch)
                {
                    // Example: switch=1, reserve=0 gives "S"; switch=0, reserve=1 gives "R"; both
                    // flags give "SR". Outputs with the same flags share one LineTypeInfo.
                    string type = (canSwitch ? "S" : "") + (allowsReserve ? "R" : "");
                    LineTypeInfo lineTypeInfo = info.GetLineTypeInfo(type);
                    if (lineTypeInfo == null)
                    {
                        lineTypeInfo = new LineTypeInfo
                        {
                            Type = type,
                            UserTypeName = type
                        };
                        // Axes are added input first, then reserve; both already exist at this
                        // point because the same flags created them above.
                        if (canSwitch)
                        {
                            lineTypeInfo.AxisInfo.Add(inputAxis);
                        }
                        if (allowsReserve)
                        {
                            lineTypeInfo.AxisInfo.Add(reserveAxis);
                        }
                        info.LineTypes.Add(lineTypeInfo);
                    }
                    SwitchLine item = new SwitchLine(info, lineTypeInfo)
                    {
                        OutputChannelId = key,
                        UserName = userName
                    };
                    info.LineObjects.Add(item);
                    int outputsBefore = info.Outputs.Count;
                    info.Outputs[key] = item;
                    if (outputsBefore == info.Outputs.Count)
                    {
                        DebugLog.DoDbgLog("ERR_MSG", "Switch plan", "Initialization. Duplicated output id:" + key, EVT_LOG_TYPE.DL_ERROR);
                    }
                }
            }
            // Added after the loop so the plan lists the input axis before the reserve axis, and
            // only the axes that some output needed.
            if (inputAxis != null)
            {
                info.Axises.Add(inputAxis);
            }
            if (reserveAxis != null)
            {
                info.Axises.Add(reserveAxis);
            }
            return info;
        }

        /// <summary>
        /// Returns the internal list itself, so changes made by the caller alter this plan.
        /// </summary>
        public List<AxisInfo> GetAxises()
        {
            return this.Axises;
        }

        public List<ILineObject> GetLineObjects()
        {
            return this.LineObjects;
        }

        public virtual string PlanStoreFolder
        {
            get
            {
                return this.PlanFolder;
            }
        }

        public IEditionData EditionData
        {
            get
            {
                return this._EditionData;
            }
        }

        public IDrawInterval DrawInterval
        {
            get
            {
                return this._DrawInterval;
            }
        }

        /// <summary>
        /// Makes an empty line of a registered type; an unknown type string gives null.
        /// </summary>
        public ILineData CreateLineObject(string line_type)
        {
            foreach (LineTypeInfo info in this.LineTypes)
            {
                if (info.Type == line_type)
                {
                    return new SwitchLine(this, info);
                }
            }
            return null;
        }

        /// <summary>
        /// Copies an existing line through Clone; anything that is not a SwitchLine makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public ILineData CreateLineObject(ILineData linedata)
        {
            if (linedata == null)
            {
                return null;
            }
            SwitchLine line = (SwitchLine) linedata;
            return (ILineData) line.Clone();
        }

        /// <summary>
        /// Returns false with user_message set for rejected objects, and fills display fields on
        /// accepted ones. Types are compared exactly, so a subclass of SwitchInterval or SwitchLine
        /// reaches the exception at the end.
        /// </summary>
        public bool Validate(IMetaData to_validate, ref string user_message)
        {
            AxisInfo axisInfo;
            if (to_validate == null)
            {
                user_message = "Null object";
                return false;
            }
            this.GetAxisInfo("input");
            if (to_validate.GetType() == typeof(SwitchInterval))
            {
                SwitchInterval interval = (SwitchInterval) to_validate;
                SwitchInterval semantics2 = null;
                // An interval names either a source channel, which must be present in Inputs and
                // then supplies the UserName, or only a reserve choice; with neither it is
                // rejected.
                if (interval.SourceId != null)
                {
                    this.Inputs.TryGetValue(interval.SourceId, out semantics2);
                    if (semantics2 == null)
                    {
                        user_message = "Unknown source channel identifier:" + interval.SourceId;
                        return false;
                    }
                    to_validate.UserName = semantics2.UserName;
                }
                else if (!interval.Reserve.HasValue)
                {
                    user_message = "No source and reserve information found";
                    return false;
                }
                bool? reserve;
                // When Reserve is set, UserName is replaced from the "Enable reserve"/"Disable
                // reserve" pair, with true choosing enable, even if a source was also given.
                if (interval.Reserve.HasValue)
                {
                    SwitchInterval interval2 = interval;
                    reserve = interval.Reserve;
                    interval2.UserName = ((reserve.GetValueOrDefault() && reserve.HasValue) ? Localization.Getting.EO("Enable reserve", "Разрешить резерв") : Localization.Getting.EO("Disable reserve", "Запретить резерв"));
                }
                // Reserve-only intervals are matched to one of the two reserve axis entries by
                // SourceUserName, so their colour comes from that entry.
                if (interval.SourceId == null)
                {
                    axisInfo = this.GetAxisInfo("reserve");
                    foreach (SwitchInterval interval3 in axisInfo.Sources)
                    {
                        if (interval3.SourceUserName == interval.SourceUserName)
                        {
                            semantics2 = interval3;
                            break;
                        }
                    }
                }
                // The background colour is taken from the matched input or reserve entry; with no
                // match the interval keeps its own colour.
                if (semantics2 != null)
                {
                    interval.BackgroundColor = semantics2.BackgroundColor;
                }
                return true;
            }
            if (to_validate.GetType() == typeof(SwitchLine))
            {
                SwitchLine line = (SwitchLine) to_validate;
                SwitchLine line2 = null;
                // A null id is rejected without a lookup, and the message then ends with an empty
                // id.
                if ((line.OutputChannelId == null) || !this.Outputs.TryGetValue(line.OutputChannelId, out line2))
                {
                    user_message = "Unknown output id:" + line.OutputChannelId;
                    return false;
                }
                // Accepted lines take their display name from the output registered at
                // construction.
                line.UserName = line2.UserName;
                return true;
            }
            throw new FentetorException("Can't validate object, unknown type:" + to_validate.GetType());
        }

        /// <summary>
        /// Linear search returning the first line type with that name, or null; names are unique
        /// because construction reuses an existing entry before adding one.
        /// </summary>
        public LineTypeInfo GetLineTypeInfo(string type)
        {
            foreach (LineTypeInfo info in this.LineTypes)
            {
                if (info.Type == type)
                {
                    return info;
                }
            }
            return null;
        }

        public AxisInfo GetAxisInfo(string axis_type)
        {
            foreach (AxisInfo info in this.Axises)
            {
                if (info.Type == axis_type)
                {
                    return info;
                }
            }
            return null;
        }
    }
}
