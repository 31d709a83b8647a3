using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace Solrovan.PlanGrid
{
    /// <summary>
    /// Error text reported by the plan editor and its loaders.
    /// </summary>
    public delegate void MessageHandler(string message);

    /// <summary>
    /// Day of a plan as the grid shows it. AllDays to Sunday are 0 to 9 in menu order: PlansByDay
    /// inserts each menu item at its value, and a weekday is DayOfWeek + 2. The others never go
    /// into that menu. All is the day of the plan preview, so it is Preview; day keys of calendar
    /// days (month * 256 + day) are above it.
    /// </summary>
    public enum DayType
    {
        AllDays = 0,
        Working,
        Weekend,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday,
        ToSavingTime25H,
        ToWinterTime23H,
        Preview,
        Other,
        All = Preview,
    }

    /// <summary>
    /// Day type as a *.plan file stores it (its number, in the "type" attribute of a day).
    /// </summary>
    public enum WeekDayEnum
    {
        WD_ANY_DAY = 0,
        WD_WORK,
        WD_WEEKEND,
        WD_MON,
        WD_TUES,
        WD_WEDNES,
        WD_THURS,
        WD_FRI,
        WD_SATUR,
        WD_SUN,
        WD_TO_SAVING_TIME_25H,
        WD_TO_WINTER_TIME_23H,
        WD_MONTH_DAY,
    }

    /// <summary>
    /// Draws the content of one interval of the grid (the plan owner supplies it).
    /// </summary>
    public interface IDrawInterval
    {
        void Draw(Graphics g, Rectangle rect, Point view_location, Rectangle clip_rect,
            RetranslationPlanGrid.IntervalData interval, LineIntervalData line_interval);
    }
}

namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    /// <summary>
    /// An object of a plan (a line or a source interval) that is saved in the plan's XML.
    /// </summary>
    public interface IMetaData
    {
        string UID { get; }
        string UserName { get; set; }
        void LoadFromXML(XmlElement src);
        void SaveToXML(XmlElement dst);
    }

    /// <summary>
    /// A line of the plan: it makes the intervals that can be placed on its axes.
    /// </summary>
    public interface ILineData : IMetaData
    {
        IMetaData CreateInterval(string axistype);
        IMetaData CreateInterval(IMetaData source);
    }

    public interface ILineObject : ILineData
    {
        LineTypeInfo TypeInfo { get; }
    }

    /// <summary>
    /// A source that an interval of an axis relays.
    /// </summary>
    public interface ISourceInfo : IMetaData
    {
        Color BackgroundColor { get; set; }
        AxisInfo ParentAxis { get; }
        ILineObject ParentLine { get; set; }
    }

    /// <summary>
    /// What the plan owner knows: its axes, lines, plan folder, and how intervals are drawn and
    /// edited.
    /// </summary>
    public interface IPlanInformation
    {
        List<AxisInfo> GetAxises();
        List<ILineObject> GetLineObjects();
        string PlanStoreFolder { get; }
        IEditionData EditionData { get; }
        IDrawInterval DrawInterval { get; }
        ILineData CreateLineObject(string line_type);
        ILineData CreateLineObject(ILineData linedata);
        bool Validate(IMetaData to_validate, ref string user_message);
    }

    /// <summary>
    /// Gives the control that edits an interval's data in the interval dialog.
    /// </summary>
    public interface IEditionData
    {
        IMetadataControl GetControl(IntervalData interval);
    }

    /// <summary>
    /// A control (a System.Windows.Forms.Control) that edits one interval; SaveData writes the
    /// edit back and returns false when there is nothing to save.
    /// </summary>
    public interface IMetadataControl
    {
        bool SaveData();
    }
}
