using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrovan.PlanGrid
{
    /// <summary>
    /// Base type for line decorator 
    /// </summary>
    public class LineTypeData
    {
        /// <summary>
        /// User friendly line name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Common name for all metadata type line type
        /// </summary>
        public string OutputUserName;
        /// <summary>
        /// Collection of AxisData
        /// </summary>
        public List<AxisData> AxisData;
    }

    /// <summary>
    /// Screen represenation of what we see while pick metadata source
    /// </summary>
    public class AxisData
    {
        private string _AxisType;
        private string _Name;
        public System.Drawing.Color BackColor;
        /// <summary>
        /// Creates an axis data with null values
        /// </summary>
        public AxisData()
            : this(null, null, System.Drawing.Color.White)
        {
        }

        /// <summary>
        /// Axis_type contains information about type of data needed for belonging axis, 
        /// name defines a user friendly representation of this resource
        /// </summary>
        /// <param name="axis_type">System name of axis</param>
        /// <param name="name">User friendly name of axis</param>
        public AxisData(string axis_type, string name, System.Drawing.Color backcolor)
        {
            _AxisType = axis_type;
            _Name = name;
            BackColor = backcolor;
        }

        /// <summary>
        /// Axis_type (metadata source)
        /// </summary>
        public string AxisType
        {
            get
            {
                return _AxisType;
            }
            set
            {
                _AxisType = value;
            }
        }
        /// <summary>
        /// User friendly Axis name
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
        /// returns user friendly Axis name
        /// </summary>
        /// <returns>user friendly name</returns>
        public override string ToString()
        {
            if (Name != null)
            {
                return Name;
            }
            return "(none)";
        }
    }

    /// <summary>
    /// Stores info to developed interval and one retranslation used for a line/axis
    /// </summary>
    public class LineIntervalData
    {
        public System.Drawing.Color BackColor;
        /// <summary>
        /// Accociated PlanGridLineAxis
        /// </summary>
        public PlanGridLineAxis Parent;

        /// <summary>
        /// Accociated for PlanGridLineAxis axis type name (this is key for axiss dictionary in PlanGridLineAxis)
        /// </summary>
        public string AxisType;

        /// <summary>
        /// Time intarval from PlanGridLine beginning
        /// </summary>
        public TimeSpan Begin;

        public string UserName;

        /// <summary>
        /// One line arbitrary comment to this PlanGridLineAxis
        /// </summary>
        public string Comment;
        private object _Tag;//MetaData


        /// <summary>
        /// Creates interval data to given PlanGridLineAxis
        /// </summary>
        public LineIntervalData(string axis_type, TimeSpan begin, string user_name,
                string comment, object tag)
            : this(axis_type, begin, user_name, comment,System.Drawing.Color.White, tag)
        {
        }

        /// <summary>
        /// -1 marks an interval with no assigned view location.
        /// </summary>
        internal int ViewLocationX = -1;

        public LineIntervalData(string axis_type, TimeSpan begin, string user_name,
                string comment, System.Drawing.Color backcolor, object tag)
        {
            AxisType = axis_type;
            Begin = begin;
            UserName = user_name;
            Comment = comment;
            BackColor = backcolor;
            Tag = tag;
        }
        public TimeSpan Interval
        {
            get
            {
                return GetInterval();
            }
        }

        /// <summary>
        /// Calculates interval from Parent PlanGridLine based on other intervals undo current interval.
        /// </summary>
        /// <returns>calculated interval</returns>
        private TimeSpan GetInterval()
        {
            // Without a Parent there is no axis to measure against, so the length is
            // TimeSpan.MinValue.
            if (Parent == null)
            {
                return TimeSpan.MinValue;
            }


            lock (Parent.Intervals)
            {
                // This interval must be the instance stored under its own Begin in the parent
                // axis. If it is not, there is no defined length and TimeSpan.MinValue is
                // returned.
                if (!Parent.Intervals.ContainsKey(Begin) || Parent.Intervals[Begin] != this)
                {
                    return TimeSpan.MinValue;
                }
                // The parent's intervals are ordered by Begin, so the first larger key is the next
                // interval. The last interval runs to Parent.Duration.
                LineIntervalData nextInterval = Parent.Intervals.Where(i => i.Key > Begin).Select(i => i.Value).FirstOrDefault();
                if (nextInterval == null)
                {
                    return Parent.Duration - Begin;
                }
                return nextInterval.Begin - Begin;
            }
        }

        public object Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                _Tag = value;
            }
        }



        /// <summary>
        /// Interval length (according to pgsql mechanizm, from beginblock to end)
        /// </summary>
        /// <returns>return value of Begin + Interval</returns>
        public TimeSpan GetEnd()
        {
            // When Interval is TimeSpan.MinValue (detached, or not the stored entry), adding it to
            // Begin can throw OverflowException. Attach the interval to its Parent before calling
            // this.
            return this.Begin.Add(Interval);
        }
    }
}
