using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A row lock of locked_objects: what is locked, by whom and since when. A value type, so a
    /// lock editor's copy changes only through its own field.
    /// </summary>
    public struct LockedObject
    {
        public int Id;
        public string Name;
        public string Owner;
        public string BeginDateLocked;
    }
}
