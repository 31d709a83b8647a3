using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommonUtils.ModelProviders;
using D23API.Base;
using D23API.Broadcasts.Models;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models
{
    /// <summary>
    /// A programme of the broadcast grid: its name, description, colour and default length, the
    /// network it belongs to (none: all networks), and whether it is deleted (kept with Deleted 1).
    /// </summary>
    public class Broadcast : BaseModel, IBroadcast
    {
        string _name;
        int? _color;

        public string Name { get { return _name; } set { _name = value; OnPropertyChanged(); } }
        public int? Color { get { return _color; } set { _color = value; OnPropertyChanged(); } }
        public string Description { get; set; }
        public TimeSpan DurationDefault { get; set; }
        public int? NetworkId { get; set; }
        public int Deleted { get; set; }

        /// <summary>
        /// A programme marked Deleted is kept in the table: it is written as modified with Deleted 1.
        /// </summary>
        public Broadcast UpdateSoftDeleted()
        {
            if (ModelState == ModelStateEnum.Deleted)
            {
                Deleted = 1;
                SetModelState(ModelStateEnum.Modified, true);
            }
            return this;
        }

        public override string ToString() { return Name; }
    }
}

namespace BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.Positions
{
    /// <summary>A programme at a time of a day, for a length.</summary>
    public abstract class BroadcastPosition : BaseModel, IBroadcastPosition
    {
        public IBroadcast Broadcast { get; set; }
        public TimeSpan TimeStart { get; set; }
        public TimeSpan Duration { get; set; }
    }

    /// <summary>A programme placed by a block of the grid.</summary>
    public class BroadcastBlockPosition : BroadcastPosition
    {
    }

    /// <summary>A single airing of a programme (a release).</summary>
    public class BroadcastReleasePosition : BroadcastPosition
    {
    }

    /// <summary>A programme that recurs from StartDate to EndDate on the days its rule gives (week day, week, month, month day).</summary>
    public class BroadcastTemplatePosition : BroadcastPosition, IDay
    {
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? WeekDay { get; set; }
        public int? MonthNum { get; set; }
        public int? MonthDay { get; set; }
        public int? Week { get; set; }
    }
}

namespace BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.D2
{
    /// <summary>A block of the grid: its name, type, start in the day and length.</summary>
    public class Block : BaseModel, IBlock
    {
        public string Name { get; set; }
        public int Type { get; set; }
        public TimeSpan TimeStart { get; set; }
        public TimeSpan Duration { get; set; }
    }
}

namespace BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.Days
{
    /// <summary>A day of the grid: its blocks and the programmes placed in it.</summary>
    public abstract class BroadcastDay : BaseModel, IBroadcastDay
    {
        public DateTime Date { get; set; }
        public ICollection<IBroadcastPosition> Positions { get; } = new ObservableCollection<IBroadcastPosition>();
        public ICollection<IBlock> Blocks { get; } = new ObservableCollection<IBlock>();
    }

    /// <summary>A day whose programme is signed off: only its releases stand.</summary>
    public class BroadcastSignedDay : BroadcastDay
    {
    }

    /// <summary>A day still planned from the grid's blocks, the templates and the releases.</summary>
    public class BroadcastUnsignedDay : BroadcastDay
    {
    }
}
