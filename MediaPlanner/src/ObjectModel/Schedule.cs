/*
 * Describes a serializable schedule entity: name, path, user name, disabled marker and tariff
 * scale id. It can be duplicated through a copy constructor or through Clone. An id of -1 marks
 * the federal schedule, the same value that ReferenceItem.Check lets through for non-local plans.
 */
using System;

namespace MediaPlanner.ObjectModel
{
    [Serializable]
    public class Schedule : BusinessEntity, ICloneable
    {
       
        private int? disabled;
        private int tariffScaleId;

        private string name = string.Empty;
        private string path = string.Empty;
        private string userName = string.Empty;

        public Schedule()
        {
        }

        public Schedule(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Copies the id, name, user name, path and Disabled; TariffScaleId is not copied and stays
        /// 0, unlike in Clone.
        /// </summary>
        public Schedule(Schedule schedule)
            : base(schedule.Id)
        {
            Name = schedule.Name;
            UserName = schedule.UserName;
            Path = schedule.Path;
            Disabled = schedule.Disabled;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
       
        public int? Disabled
        {
            get { return disabled; }
            set { disabled = value; }
        }

        public int TariffScaleId
        {
            get { return tariffScaleId; }
            set { tariffScaleId = value; }
        }

        public override string ToString()
        {
            return name;
        }

        public bool IsFederalSchedule
        {
            get { return Id == -1; }
        }

        /// <summary>
        /// Returns a new Schedule with the same id and all five properties; the string values are
        /// shared, since strings are immutable.
        /// </summary>
        public object Clone()
        {
            var clone = new Schedule(Id)
                            {
                                Name = Name,
                                UserName = UserName,
                                Path = Path,
                                Disabled = Disabled,
                                TariffScaleId = TariffScaleId
                            };

            return clone;
        }
    }
}
