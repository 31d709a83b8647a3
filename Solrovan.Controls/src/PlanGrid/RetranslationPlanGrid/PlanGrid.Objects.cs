/*
 * Holds a day-by-day plan in memory, reads and writes it as XML, and exports it to an Excel
 * workbook. PlanData keeps PlanDayData entries in a SortedList keyed by day; each day maps line
 * UIDs to LineData, which maps axis types to SortedLists of IntervalData ordered by begin time.
 * PlanFromXML builds this tree through an IPlanInformation that creates and validates the metadata
 * objects, and PlanToXML walks the same tree to write it back. An interval has no stored length:
 * IntervalData works it out from the next begin time in its list, or from the day's duration when
 * it is the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    /// <summary>
    /// Describes one axis type: its system type name, its display name, the colour used to draw it
    /// and the sources that may be placed on it.
    /// </summary>
    public class AxisInfo
    {
        public string Type;
        public string UserTypeName;
        /// <summary>
        /// Axes that never set a colour are drawn light grey.
        /// </summary>
        public System.Drawing.Color BackgroundColor = System.Drawing.Color.LightGray;
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add sources straight away.
        /// </summary>
        public List<ISourceInfo> Sources = new List<ISourceInfo>();
    }

    /// <summary>
    /// Describes one line type and the axes that belong to it.
    /// </summary>
    public class LineTypeInfo
    {
        public string Type;
        public string UserTypeName;
        /// <summary>
        /// Starts empty, so a new line type has no axes until some are added.
        /// </summary>
        public List<AxisInfo> AxisInfo = new List<AxisInfo>();
    }

    /// <summary>
    /// Carries a metadata used to add objects onto the plan this object is a member of.
    /// </summary>
    public class NodeMetadata
    {
        /// <summary>
        /// Null until metadata is passed in or set; nothing in this class checks it before use.
        /// </summary>
        private IMetaData _Metadata;
        
        
        /// <summary>
        /// Leaves the metadata null; a caller must set MetaData before anything that saves or reads
        /// it.
        /// </summary>
        public NodeMetadata()
        {
            _Metadata = null;
        }

        /// <summary>
        /// Keeps the given object as it is, so this node and the caller share the same metadata
        /// instance.
        /// </summary>
        public NodeMetadata(IMetaData metadata)
        {
            _Metadata = metadata;
        }

        public IMetaData MetaData
        {
            get
            {
                return _Metadata;
            }
            set
            {
                _Metadata = value;
            }
        }
    }
    /// <summary>
    /// Stores a data conequential to some source to certain interval in the time line
    /// </summary>
    [System.Xml.Serialization.XmlRoot("line")]
    public class LineData : NodeMetadata
    {
        /// <summary>
        /// Outer key is the axis type; each inner list holds that axis's intervals sorted by their
        /// begin time.
        /// </summary>
        private Dictionary<string, SortedList<TimeSpan, IntervalData>> _AxisData;
        private string _UserName;
        private string _Type;

        /// <summary>
        /// Creates a line data with an empty axiss
        /// </summary>
        public LineData()
            : this(null, null, new Dictionary<string, SortedList<TimeSpan, IntervalData>>(), null)
        {

        }

        /// <summary>
        /// Creates a line data with given axiss
        /// </summary>
        /// <param name="axisdata">Related to a ISource.Type intervals data</param>
        public LineData(string type, string username, Dictionary<string, SortedList<TimeSpan, IntervalData>> axisdata, IMetaData metadata)
            : base(metadata)
        {
            // The dictionary is stored by reference, so later changes by the caller show up in
            // this line.
            _AxisData = axisdata;
            _Type = type;
            _UserName = username;
        }

        /// <summary>
        /// Returns the user friendly name of the line
        /// </summary>
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
            }
        }

        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }

        /// <summary>
        /// Returns a axises with contained intrevals to corresponded source
        /// </summary>
        public Dictionary<string, SortedList<TimeSpan, IntervalData>> AxisData
        {
            get
            {
                return _AxisData;
            }
            set
            {
                _AxisData = value;
            }
        }
    }
    /// <summary>
    /// Helps to store that from PlanGrid.LineInterval, stores MetaData that builds axis with data from plan.grid.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("interval")]
    public class IntervalData : NodeMetadata
    {

        /// <summary>
        /// Creates a interval data that helps to store data from PlanGrid.LineInterval fot certain axis type
        /// </summary>
        public IntervalData(IMetaData metadata)
            : base(metadata)
        {
            // Reads UserName from the metadata at once, so a null metadata argument throws
            // NullReferenceException here.
            UserName = metadata.UserName;
        }

        /// <summary>
        /// User friendly name from ISource of Meta.Data
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Time from the beginning of the day to interval beginning
        /// </summary>
        public TimeSpan Begin { get; set; }

        /// <summary>
        /// Arbitrary comment to this interval.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Calculate interval based on input_intervals collection with used intervals. If there 
        /// is no interval then ending of day will be returned.
        /// </summary>
        /// <param name="input_intervals">Ordered collection of input based on time based intervals</param>
        /// <param name="duration">Duration of day</param>
        /// <returns>Duration of certain interval</returns>
        internal TimeSpan GetInterval(SortedList<TimeSpan, IntervalData> input_intervals, TimeSpan duration)
        {
            // A null list returns TimeSpan.MinValue, the same sentinel used when this interval is
            // not in the list.
            if (input_intervals == null)
            {
                return TimeSpan.MinValue;
            }

            // Locks on the list object itself, so other code that locks the same list cannot
            // change it while the next begin time is looked up.
            lock (input_intervals)
            {
                // The list must hold this same object under its own Begin; another object at that
                // key, or a Begin changed after insertion, gives the MinValue sentinel.
                if (!input_intervals.ContainsKey(Begin) || input_intervals[Begin] != this)
                {
                    return TimeSpan.MinValue;
                }

                // A SortedList enumerates in ascending key order, so the first entry with a larger
                // key is the next interval in time.
                IntervalData next_input_interval = input_intervals.Where(i => i.Key > Begin).Select(i => i.Value).FirstOrDefault();
                if (next_input_interval == null)
                {
                    // The last interval runs to the end of the day: with a duration of 23:59:59
                    // and Begin 18:00, the length is 05:59:59.
                    return duration - Begin;
                }
                // For intervals at 06:00 and 18:00, the one at 06:00 gets a length of 12:00.
                return next_input_interval.Begin - Begin;
            }
        }

        /// <summary>
        /// Returns Begin plus the computed length; for Begin 06:00 with the next interval at 18:00
        /// the end is 18:00.
        /// </summary>
        internal TimeSpan GetEnd(SortedList<TimeSpan, IntervalData> input_intervals, TimeSpan duration)
        {
            TimeSpan length = GetInterval(input_intervals, duration);
            // Passes the MinValue sentinel straight through instead of adding it to Begin, which
            // would give a nonsense time.
            if (length == TimeSpan.MinValue)
            {
                return TimeSpan.MinValue;
            }
            return Begin.Add(length);
        }
    }
    /// <summary>
    /// Stores prepared to save data about PlanData.Days
    /// </summary>
    [System.Xml.Serialization.XmlRoot("day")]
    public class PlanDayData
    {
        private WeekDayEnum _Daytype;
        private byte _Day;
        private byte _Month;
        /// <summary>
        /// The default day length is one second short of 24 hours.
        /// </summary>
        public TimeSpan Duration = new TimeSpan(23,59,59);
        /// <summary>
        /// Keyed by the line object's UID when a plan is read from XML.
        /// </summary>
        private Dictionary<string, LineData> _Lines = new Dictionary<string, LineData>();


        public WeekDayEnum DayType
        {
            get { return _Daytype; }
            set { _Daytype = value; }
        }
        /// <summary>
        /// Object key for plan day, day part
        /// </summary>
        public byte Day
        {
            get { return _Day; }
            set { _Day = value; }
        }

        /// <summary>
        /// Object key for plan day, month part
        /// </summary>
        public byte Month
        {
            get { return _Month; }
            set { _Month = value; }
        }

        /// <summary>
        /// user friendly names and lines data with axis data
        /// </summary>
        public Dictionary<string, LineData> Lines
        {
            get
            {
                return _Lines;
            }
            set
            {
                // Assigning the same dictionary again does nothing; any other value, null
                // included, replaces it.
                if (_Lines == value)
                {
                    return;
                }
                _Lines = value;
            }
        }

        /// <summary>
        /// plan day name.
        /// </summary>
        ///  
        public string GetPlanDayName()
        {
            // Named day types such as weekdays or weekends get their text description; only
            // month-day entries map to Other and are named by date.
            DayType type = PlanData.WeekDayEnumToBlockType(_Daytype);
            string result = null;
            if (type != Solrovan.PlanGrid.DayType.Other)
            {
                result = PlansByDay.GetEnumDayTypeDescription(type);
            }
            else
            {
                DateTime dt;
                try
                {
                    // Year 2000 is a leap year, so 29 February is accepted; only the day and month
                    // appear in the result, such as "05, March" in an English culture.
                    dt = new DateTime(2000, Month, Day);
                    result = dt.ToString("dd, MMMM");
                }
                catch
                {
                    // An invalid day or month, such as the default 0 for both, makes the DateTime
                    // constructor throw, and the name is then null.
                    return null;
                }
            }
            return result;
        }
        /// <summary>
        /// Exports this day to a worksheet.
        /// </summary>
        /// <param name="book">Workbook file</param>
        /// <param name="sheet">worksheet of Workbook.</param>
        /// <param name="fToExcelProgress">ToExcelProgress form.</param> 
        internal bool ExportToExcelSheet(Microsoft.Office.Interop.Excel.Workbook book, Microsoft.Office.Interop.Excel.Worksheet sheet, Solrovan.PlanGrid.Excel.frmToExcelProgress fToExcelProgress)
        {
            // Hands the whole day to the export helper, which fills the given sheet and reports
            // progress on the given form.
            return global::Solrovan.PlanGrid.Excel.Export.ToSheet(this, book, sheet, fToExcelProgress);
        }
    }


    /// <summary>
    /// Plan data contains collection of days where each intenval related to a source from system
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRoot("plan")]
    public class PlanData
    {
        private bool _IsActive;
        private string _Name;
        private DateTime _Date = DateTime.MinValue;
        /// <summary>
        /// Keys are built in PlanFromXML from the day type or from the day and month, so days are
        /// kept in key order.
        /// </summary>
        private SortedList<int, PlanDayData> _Days = new SortedList<int, PlanDayData>();

        /// <summary>
        /// Creates a plan data with empty name
        /// </summary>
        public PlanData()
        {
        }

        /// <summary>
        /// Create a ready to use palan data from xml node (see sample.meta.xml)
        /// </summary>
        /// <param name="plan">xml node to plandata</param>
        public PlanData(System.Xml.XmlElement plan, IPlanInformation planinfo, MessageHandler onerror)
        {
            // Passes everything to PlanFromXML, so a null element or null plan information gives
            // an empty plan with default values.
            PlanFromXML(plan, planinfo, onerror);
        }

        /// <summary>
        /// Save plan to file at filename
        /// </summary>
        /// <param name="filename">A place to store plan data.</param>
        public void SaveToFile(string filename)
        {
            // The element is created in a new document of its own, so it can be written out
            // directly.
            System.Xml.XmlElement plan = PlanToXML();
            if (plan == null)
            {
                throw new Exception("Plan data is not saved to xml");
            }

            // An existing file is deleted first; if the delete fails, the exception leaves this
            // method before anything is written.
            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }

            // Writes indented output with two spaces per level; the using block flushes and closes
            // the file.
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "  ";
            using (System.Xml.XmlWriter writer = System.Xml.XmlTextWriter.Create(filename, settings))
            {
                plan.WriteTo(writer);
            }
        }

        /// <summary>
        /// Saves a plan to string buffer
        /// </summary>
        /// <returns>Outer xml of plan</returns>
        public string PlanToXMLString()
        {
            System.Xml.XmlElement planxml = PlanToXML();
            if (planxml == null)
            {
                return null;
            }

            // OuterXml of the element has no XML declaration, only the plan element and its
            // children.
            return planxml.OuterXml;
        }

        /// <summary>
        /// Initialize a plan data clearing presented data and setting from xml.
        /// Thows XmlException
        /// </summary>
        /// <param name="plan">XmlElement "plan" child of document, see meta.xml</param>
        public void PlanFromXML(System.Xml.XmlElement plan, IPlanInformation planinfo, MessageHandler onerror)
        {
            // A null argument returns early and leaves the current name, flags and days as they
            // were.
            if (plan == null || planinfo == null)
            {
                return;
            }

            _Name = plan.GetAttribute("name");
            // GetAttribute returns an empty string when the attribute is absent, and bool.Parse
            // then throws FormatException; "True" and "False" as written by PlanToXML both parse.
            _IsActive = bool.Parse(plan.GetAttribute("active"));
            string datestr = plan.GetAttribute("date");
            if (string.IsNullOrEmpty(datestr))
            {
                _Date = DateTime.MinValue;
            }
            else
            {
                // Parsed with the current culture's rules, so the date text must be readable in
                // that culture.
                _Date = DateTime.Parse(datestr);
            }

            // The old days are dropped before any day is read, so an exception further on leaves
            // the plan with only the days read so far.
            _Days = new SortedList<int, PlanDayData>();
            System.Xml.XmlNode plannode = plan.FirstChild;
            if (plannode == null)
            {
                return;
            }
            // it needs to prepare source/axis types in aviable state before reading.
            List<AxisInfo> axiss = planinfo.GetAxises();

            // Reading stops at the first child that is not a day element, so no day after it is
            // read.
            while (plannode != null && plannode.Name == "day")
            {
                System.Xml.XmlElement xmlplanday = (System.Xml.XmlElement)plannode;
                PlanDayData planday = new PlanDayData();
                string dayType = xmlplanday.GetAttribute("type");
                // A day without a type attribute is skipped with all of its lines.
                if (string.IsNullOrEmpty(dayType))
                {
                    plannode = plannode.NextSibling;
                    continue;
                }

                // The type is stored as the enum's integer value, the same form PlanToXML writes.
                planday.DayType = (WeekDayEnum)Int32.Parse(dayType);
                string day;
                string month;
                // Only month-day entries carry day and month attributes; byte.Parse throws if
                // either is missing or above 255.
                if (planday.DayType == WeekDayEnum.WD_MONTH_DAY)
                {
                    day = xmlplanday.GetAttribute("day");
                    planday.Day = byte.Parse(day);
                    month = xmlplanday.GetAttribute("month");
                    planday.Month = byte.Parse(month);
                }
                System.Xml.XmlNode lineNode = plannode.FirstChild;
                while (lineNode != null && lineNode.Name == "line")
                {
                    System.Xml.XmlElement line = (System.Xml.XmlElement)lineNode;
                    LineData lineData = new LineData();
                    lineData.Type = line.GetAttribute("type");
                    // The plan information creates the line object from its type name; a type it
                    // does not know gives null, which is handled below.
                    lineData.MetaData = planinfo.CreateLineObject(lineData.Type);
                    // A non-null object that is not an ILineObject throws InvalidCastException
                    // here, and nothing in this method catches it.
                    ILineObject item = (ILineObject)lineData.MetaData;
                    if (item != null) item.LoadFromXML(line);

                    string message = null;
                    // A line that could not be created or fails validation is reported through
                    // onerror, if one was given, and skipped, so the day is still read without it.
                    if (item == null || !planinfo.Validate(item, ref message))
                    {
                        if (onerror != null)
                        {
                            if (message != null)
                            {
                                onerror.Invoke(message);
                            }
                            else if (item == null)
                            {
                                onerror.Invoke("When loading plan \"" + _Name + "\" do not loaded metadata for output line type \"" + lineData.Type + "\"");
                            }
                        }
                        lineNode = lineNode.NextSibling;
                        continue;
                    }
                    // The display name comes from the loaded line object, not from the XML
                    // element.
                    lineData.UserName = item.UserName;
                    if (lineData.AxisData == null)
                    {
                        lineData.AxisData = new Dictionary<string, SortedList<TimeSpan, IntervalData>>();
                    }
                    System.Xml.XmlNode axisNode = lineNode.FirstChild;

                    while (axisNode != null && axisNode.Name == "axis")
                    {
                        System.Xml.XmlElement axis = (System.Xml.XmlElement)axisNode;
                        string axistype = axis.GetAttribute("type");
                        try
                        {
                            // Only the first axis element of each type is kept; continue still
                            // runs the finally block, so the loop moves to the next sibling.
                            if (lineData.AxisData.ContainsKey(axistype))
                            {
                                continue;
                            }
                            SortedList<TimeSpan, IntervalData> intervals = new SortedList<TimeSpan, IntervalData>();
                            System.Xml.XmlNode src = axisNode.FirstChild;
                            while (src != null && src.Name == "interval")
                            {

                                System.Xml.XmlElement interval = (System.Xml.XmlElement)src;
                                try
                                {
                                    // Each interval element gets a new source object from the line
                                    // for this axis type; a null result skips the element, and the
                                    // finally block still advances.
                                    ISourceInfo sourceinfo = (ISourceInfo)((ILineData)item).CreateInterval(axistype);
                                    if (sourceinfo == null)
                                    {
                                        continue;
                                    }

                                    if (sourceinfo != null)
                                        sourceinfo.LoadFromXML(interval);

                                    // A source that fails validation is reported through onerror,
                                    // if given, and left out of the axis.
                                    if (sourceinfo == null || !planinfo.Validate(sourceinfo, ref message))
                                    {
                                        if (onerror != null)
                                        {
                                            if (message != null)
                                            {
                                                onerror.Invoke(message);
                                            }
                                            else if (sourceinfo == null)
                                            {
                                                onerror.Invoke("When loading plan \"" + _Name + "\" do not loaded metadata for input source to axis type \"" + axistype + "\"");
                                            }
                                        }
                                        continue;
                                    }
                                    // The display name is set by the constructor and then set
                                    // again from the same source below.
                                    IntervalData interval_data = new IntervalData(sourceinfo);
                                    string begin = interval.GetAttribute("begin");
                                    interval_data.UserName = sourceinfo.UserName;
                                    interval_data.Begin = TimeSpan.Parse(begin);
                                    interval_data.Comment = interval.GetAttribute("comment");
                                    // When two intervals share a begin time, the first one read is
                                    // kept and the later one is dropped.
                                    if (intervals.ContainsKey(interval_data.Begin))
                                    {
                                        continue;
                                    }
                                    intervals.Add(interval_data.Begin, interval_data);

                                }
                                catch
                                {
                                    // Any exception while reading one interval, for example from
                                    // TimeSpan.Parse on a bad begin value, skips only that
                                    // interval.
                                    continue;
                                }
                                finally
                                {
                                    // Runs on every path, including continue and exceptions, so
                                    // the loop always reaches the next sibling and ends.
                                    src = src.NextSibling;
                                }
                            }
                            // An axis is added even when none of its intervals survived, giving an
                            // empty list for that type.
                            lineData.AxisData.Add(axistype, intervals);
                        }
                        catch
                        {
                            // An error for a whole axis drops that axis and goes on to the next
                            // one.
                            continue;
                        }
                        finally
                        {
                            axisNode = axisNode.NextSibling;
                        }
                    }

                    // Lines are keyed by UID; a second line with the same UID makes Dictionary.Add
                    // throw ArgumentException, which leaves this method.
                    planday.Lines.Add(item.UID, lineData);
                    lineNode = lineNode.NextSibling;
                }

                short key = 0;
                if (planday.DayType == WeekDayEnum.WD_MONTH_DAY)
                {
                    // Month-day keys pack the two bytes into one short; on a little-endian machine
                    // day 15 of month 3 gives 15 + 3 * 256 = 783.
                    key = BitConverter.ToInt16(new byte[] { planday.Day, planday.Month }, 0);
                }
                else
                {
                    // Named day types are keyed by their DayType value, so there is one slot per
                    // named type.
                    key = (short)WeekDayEnumToBlockType(planday.DayType);
                }


                // Two days with the same key make SortedList.Add throw ArgumentException, which
                // this method does not catch.
                _Days.Add(key, planday);

                plannode = plannode.NextSibling;
            }
        }

        /// <summary>
        ///  Saves the plan to XmlElement
        /// </summary>
        /// <returns>Correctly formated xml node, see meta.xml</returns>
        public System.Xml.XmlElement PlanToXML()
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            // Every element below is created from this document, so AppendChild can attach them to
            // the root element.
            document.LoadXml("<?xml version='1.0' encoding='UTF-8'?><plan />");
            System.Xml.XmlElement plan = document.DocumentElement;
            plan.SetAttribute("name", _Name);
            // Writes "True" or "False", which bool.Parse reads back in PlanFromXML.
            plan.SetAttribute("active", _IsActive.ToString());
            if (_Date != DateTime.MinValue)
            {
                // The date attribute is left out when no date is set, and PlanFromXML then reads
                // it back as DateTime.MinValue.
                plan.SetAttribute("date", _Date.ToString("yyyy.MM.dd"));
            }
            if (_Days == null || _Days.Count == 0)
            {
                return plan;
            }

            // Days are written in ascending key order, as the SortedList keeps them.
            foreach (int key in _Days.Keys)
            {
                PlanDayData planday = _Days[key];
                System.Xml.XmlElement xmlplanday = document.CreateElement("day");
                // The type is written as the integer enum value, which PlanFromXML reads back with
                // Int32.Parse.
                xmlplanday.SetAttribute("type", ((int)planday.DayType).ToString());
                if (planday.DayType == WeekDayEnum.WD_MONTH_DAY)
                {
                    xmlplanday.SetAttribute("day", planday.Day.ToString());
                    xmlplanday.SetAttribute("month", planday.Month.ToString());
                }
                foreach (string lname in planday.Lines.Keys)
                {
                    LineData ld = planday.Lines[lname];
                    System.Xml.XmlElement line = document.CreateElement("line");
                    line.SetAttribute("type", ld.Type);
                    // The line's own metadata writes its attributes onto the line element, so
                    // MetaData must not be null for any saved line.
                    ld.MetaData.SaveToXML(line);
                    foreach (string axistype in ld.AxisData.Keys)
                    {
                        SortedList<TimeSpan, IntervalData> intervals = ld.AxisData[axistype];

                        System.Xml.XmlElement axis = document.CreateElement("axis");
                        axis.SetAttribute("type", axistype);

                        foreach (TimeSpan b in intervals.Keys)
                        {
                            IntervalData data = intervals[b];
                            System.Xml.XmlElement intervalNode = document.CreateElement("interval");
                            // The list key is written as the begin time; TimeSpan.ToString gives
                            // text such as "06:00:00", which TimeSpan.Parse reads back.
                            intervalNode.SetAttribute("begin", b.ToString());
                            if (!string.IsNullOrEmpty(data.Comment))
                            {
                                // Empty comments are not written, and kept comments lose their
                                // leading and trailing whitespace.
                                intervalNode.SetAttribute("comment", data.Comment.Trim());
                            }
                            // Each interval's source metadata adds its own attributes to the
                            // interval element.
                            data.MetaData.SaveToXML(intervalNode);
                            axis.AppendChild(intervalNode);

                        }

                        line.AppendChild(axis);
                    }

                    xmlplanday.AppendChild(line);
                }

                plan.AppendChild(xmlplanday);
            }

            return plan;

        }
        /// <summary>
        /// Export data in plandata to one sheet.
        /// </summary>
        /// <param name="invoke_control">Control used to invoke UI actions.</param>
        public void ExportToExcel(System.Windows.Forms.UserControl invoke_control, string plan_name)
        {
            // With no days there is nothing to export, and no progress form or Excel instance is
            // created.
            if (_Days.Count == 0)
            {
                return;
            }
            var fToExcelProgress = new global::Solrovan.PlanGrid.Excel.frmToExcelProgress();
            fToExcelProgress.Info = "Exporting...";
            fToExcelProgress.Show();
            // The progress form is shown on the calling thread, while the Excel work runs on a
            // thread-pool thread so that thread is not blocked.
            System.Threading.ThreadPool.QueueUserWorkItem((param) =>
                {

                    var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    // Excel interop calls run under the en-US culture; the old culture is restored
                    // in the outer finally because thread-pool threads are reused.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                    try
                    {
                        bool isSuccessfull = false;
                        Microsoft.Office.Interop.Excel.Application app = null;
                        Microsoft.Office.Interop.Excel.Workbook book = null;
                        try
                        {
                            //create our excel file
                            app = new Microsoft.Office.Interop.Excel.Application();
                            book = app.Workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
                            object missing = System.Type.Missing;


                            string plan_filename = plan_name + ".xls";
                            // The dialog object is built here, but it is shown through
                            // invoke_control on that control's thread.
                            System.Windows.Forms.SaveFileDialog savePlanExcelDlg =
                                    new System.Windows.Forms.SaveFileDialog();
                            savePlanExcelDlg.Filter = "Excel 97/2003 (*.xls)|*.xls";
                            savePlanExcelDlg.RestoreDirectory = true;
                            savePlanExcelDlg.FileName = plan_filename;
                            // Invoke waits for the delegate to finish, so the worker sees
                            // plan_filename set to null when the user cancels.
                            invoke_control.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                                    {
                                        if (savePlanExcelDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                                        {
                                            plan_filename = null;
                                        }

                                        fToExcelProgress.Focus();
                                    }));

                            // Returning here still runs the finally below, which closes the
                            // unsaved workbook, quits Excel and closes the progress form.
                            if (plan_filename == null)
                            {

                                return;
                            }

                            plan_filename = savePlanExcelDlg.FileName;
                            try
                            {
                                // An existing file is deleted first; if the delete fails, the
                                // catch below ends the export with a warning.
                                if (System.IO.File.Exists(plan_filename))
                                {
                                    System.IO.File.Delete(plan_filename);
                                }
                            }
                            catch
                            {
                                // The form variable is set to null so that the finally block does
                                // not try to close the same form again.
                                invoke_control.Invoke(new System.Windows.Forms.MethodInvoker(
                                    () =>
                                    {
                                        fToExcelProgress.Close();
                                        fToExcelProgress = null;
                                        
                                    }));
                                System.Windows.Forms.MessageBox.Show(String.Format(Localization.Getting.EO("File {0} is blocked other process.",
                                        "Файл {0} занят другим приложением."), plan_filename),
                                        Localization.Getting.EO("Warning", "Внимание"),
                                        System.Windows.Forms.MessageBoxButtons.OK,
                                        System.Windows.Forms.MessageBoxIcon.Warning);
                                        return;

                            }
                            // The workbook is written to the chosen file before any sheet is
                            // filled; after a full export, book.Save writes it again.
                            book.SaveAs(plan_filename, Microsoft.Office.Interop.Excel.XlFileFormat.xlXMLSpreadsheet,
                                    missing, missing, false, false,
                                    Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                                    missing, missing, missing, missing, missing);

                         
                            int plansCount = _Days.Count;
                            fToExcelProgress.Invoke(new System.Windows.Forms.MethodInvoker(
                                      () =>
                                      {
                                          fToExcelProgress.MaxProgress1 = plansCount;
                                      }));

                            // Days are processed from the last key down to the first.
                            int i = plansCount - 1;
                            Microsoft.Office.Interop.Excel.Worksheet sheet =
                                (Microsoft.Office.Interop.Excel.Worksheet)book.ActiveSheet;
                            while (true)
                            {
                                // Keys[i] gives the key at position i in sorted order, so i counts
                                // positions, not day keys.
                                int key = _Days.Keys[i];
                                PlanDayData pdd = _Days[key];
                                fToExcelProgress.Invoke(new System.Windows.Forms.MethodInvoker(
                                      () =>
                                      {
                                          // Shows how many days are finished: with three days, i
                                          // moves 2, 1, 0 and progress shows 0, 1, 2.
                                          fToExcelProgress.Progress1 = (plansCount - (i + 1));
                                      }));
                                pdd.ExportToExcelSheet(book, sheet, fToExcelProgress);

                                // Cancel is checked only after a whole sheet is done, so the
                                // current day is always finished first.
                                if (fToExcelProgress.IsCanceling)
                                {
                                    break;
                                }

                                // Stops after the first key has been exported, so no empty sheet
                                // is added at the end.
                                if (--i < 0)
                                {
                                    break;
                                }

                                System.Windows.Forms.Application.DoEvents();
                                // With no Before or After sheet given, the new sheet goes in front
                                // of the active one; going backwards, this leaves the sheets in
                                // ascending key order.
                                sheet = (Microsoft.Office.Interop.Excel.Worksheet)book.Sheets.Add(missing, missing, 1,
                                        missing);

                            }
                            // Only a run that was not cancelled counts as a success; a cancelled
                            // workbook is closed below without saving.
                            isSuccessfull = !fToExcelProgress.IsCanceling;
                            if (isSuccessfull)
                            {
                                // After a successful export, Excel stays open and visible with the
                                // saved workbook active for the user.
                                app.Visible = true;
                                book.Save();
                                book.Activate();
                            }
                        }
                        finally
                        {
                            //close all loose Excel instances
                            if (!isSuccessfull &&
                                    app != null &&
                                    book != null &&
                                    app.Workbooks != null)
                            {
                                // Runs after a cancel, a cancelled dialog or an exception, closing
                                // the workbook without saving and quitting Excel.
                                book.Close(false, false, false);
                                app.Quit();
                            }
                            // The form is null only when the blocked-file path above has already
                            // closed it.
                            if (fToExcelProgress != null)
                            {
                                 fToExcelProgress.Invoke(new System.Windows.Forms.MethodInvoker(
                                () =>
                                {
                                    fToExcelProgress.Close();

                                }));
                            }
                        }

                    }
                    catch (System.Exception)
                    {
                        // Every exception from the block above comes here, including ones not
                        // caused by Excel, and is shown with this one warning.
                        System.Windows.Forms.MessageBox.Show(Localization.Getting.EO("The application MS Excel not installed on this computer.",
                                                                    "Приложение MS Excel не установлено на данном компьютере."),
                                                          Localization.Getting.EO("Warning", "Внимание"),
                                                          System.Windows.Forms.MessageBoxButtons.OK,
                                                          System.Windows.Forms.MessageBoxIcon.Warning);

                    }
                    finally
                    {
                        // Puts the thread's original culture back before the thread returns to the
                        // pool.
                        System.Threading.Thread.CurrentThread.CurrentCulture = culture;    
                    }
                   
                    
                });
        }

        /// <summary>
        /// PlanDate
        /// </summary>
        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }
        }

        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                _IsActive = value;
            }
        }
        /// <summary>
        /// user friendly plan name
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }


        /// <summary>
        /// Collection of days inside a plan
        /// </summary>
        public SortedList<int, PlanDayData> Days
        {
            get
            {
                return _Days;
            }
            set
            {
                if (_Days == value)
                {
                    return;
                }

                _Days = value;
            }
        }

        /// <summary>
        /// Converts WeekDayEnum to DayType
        /// </summary>
        /// <returns>Converted by its day part of wl_d_type value</returns>
        public static DayType WeekDayEnumToBlockType(WeekDayEnum dayenum)
        {
            // Any value not listed below keeps the default Other, the same result as WD_MONTH_DAY.
            DayType daytype = DayType.Other;

            switch (dayenum)
            {
                case WeekDayEnum.WD_ANY_DAY:
                    daytype = DayType.AllDays;
                    break;
                case WeekDayEnum.WD_WEEKEND:
                    daytype = DayType.Weekend;
                    break;
                case WeekDayEnum.WD_WORK:
                    daytype = DayType.Working;
                    break;
                case WeekDayEnum.WD_TO_SAVING_TIME_25H:
                    daytype = DayType.ToSavingTime25H;
                    break;
                case WeekDayEnum.WD_TO_WINTER_TIME_23H:
                    daytype = DayType.ToWinterTime23H;
                    break;
                case WeekDayEnum.WD_MON:
                    daytype = DayType.Monday;
                    break;
                case WeekDayEnum.WD_TUES:
                    daytype = DayType.Tuesday;
                    break;
                case WeekDayEnum.WD_WEDNES:
                    daytype = DayType.Wednesday;
                    break;
                case WeekDayEnum.WD_THURS:
                    daytype = DayType.Thursday;
                    break;
                case WeekDayEnum.WD_FRI:
                    daytype = DayType.Friday;
                    break;
                case WeekDayEnum.WD_SATUR:
                    daytype = DayType.Saturday;
                    break;
                case WeekDayEnum.WD_SUN:
                    daytype = DayType.Sunday;
                    break;
                // Month-day entries have no named day type, so they map to Other and are
                // identified by day and month.
                case WeekDayEnum.WD_MONTH_DAY:
                    daytype = DayType.Other;
                    break;
            }

            return daytype;
        }

        /// <summary>
        /// Converts DayType to WeekDayEnum
        /// </summary>
        public static WeekDayEnum BlockTypeToWeekDayEnum(DayType dayenum)
        {
            // Reverses WeekDayEnumToBlockType; Other and any unlisted value give WD_MONTH_DAY, so
            // each listed pair converts back to where it started.
            WeekDayEnum daytype = WeekDayEnum.WD_MONTH_DAY;

            switch (dayenum)
            {
                case DayType.AllDays:
                    daytype = WeekDayEnum.WD_ANY_DAY;
                    break;
                case DayType.Weekend:
                    daytype = WeekDayEnum.WD_WEEKEND;
                    break;
                case DayType.Working:
                    daytype = WeekDayEnum.WD_WORK;
                    break;
                case DayType.ToSavingTime25H:
                    daytype = WeekDayEnum.WD_TO_SAVING_TIME_25H;
                    break;
                case DayType.ToWinterTime23H:
                    daytype = WeekDayEnum.WD_TO_WINTER_TIME_23H;
                    break;
                case DayType.Monday:
                    daytype = WeekDayEnum.WD_MON;
                    break;
                case DayType.Tuesday:
                    daytype = WeekDayEnum.WD_TUES;
                    break;
                case DayType.Wednesday:
                    daytype = WeekDayEnum.WD_WEDNES;
                    break;
                case DayType.Thursday:
                    daytype = WeekDayEnum.WD_THURS;
                    break;
                case DayType.Friday:
                    daytype = WeekDayEnum.WD_FRI;
                    break;
                case DayType.Saturday:
                    daytype = WeekDayEnum.WD_SATUR;
                    break;
                case DayType.Sunday:
                    daytype = WeekDayEnum.WD_SUN;
                    break;
                case DayType.Other:
                    daytype = WeekDayEnum.WD_MONTH_DAY;
                    break;
            }

            return daytype;
        }

    }
}
