namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A row of the options' attribute list: a spot attribute with what the user set for it.
    /// </summary>
    public class PhonogramAttributeInfo
    {
        public PhonogramAttributeInfo(PhonogramAttribute attribute)
        {
            Id = attribute.Id;
            Name = attribute.Name;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public bool CheckConflicts { get; set; }

        public bool DisallowConflicts { get; set; }

        public bool AdvertisingGridShowing { get; set; }
    }
}
