using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// What the user set for one spot attribute: whether its conflicts are checked, whether they
    /// stop a placement, and whether the advertising grid shows it.
    /// </summary>
    [Serializable]
    public class UserAttributeSetting
    {
        public int AttributeId { get; set; }

        public bool CheckConflicts { get; set; }

        public bool DisallowConflicts { get; set; }

        public bool AdvertisingGridShowing { get; set; }
    }
}
