using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A kind of conflict and whether it is checked (shown, or allowed on a closed day).
    /// </summary>
    [Serializable]
    public class ConflictValue
    {
        public ConflictValue() { }

        public ConflictValue(Conflicts conflict) : this(conflict, false) { }

        public ConflictValue(Conflicts conflict, bool check)
        {
            Conflict = conflict;
            Checked = check;
        }

        public Conflicts Conflict { get; set; }

        public bool Checked { get; set; }

        public virtual string Name
        {
            get { return Conflict.ToString(); }
        }
    }
}
