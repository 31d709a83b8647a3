using System.Collections.Generic;

namespace Settings
{
    /// <summary>
    /// Группа свойств вкладки раскладки
    /// </summary>
    public class PropertyGroupImpl : Contracts.Settings.IPropertyGroup
    {
        #region Properties

        public string UID { get; set; }
        public ICollection<Contracts.Settings.IPropertyEdit> Properties { get; private set; }
        public string Name { get; set; }
        public int Order { get; set; }

        #endregion

        #region Construction

        public PropertyGroupImpl(string uid, ICollection<Contracts.Settings.IPropertyEdit> properties, string name, int order = 0)
        {
            UID = uid;
            Properties = properties;
            Name = name;
            Order = order;
        }

        #endregion

        #region ITreeItem

        public Contracts.Settings.ITreeItem Parent { get; set; }
        public object Tag { get; set; }

        public ICollection<Contracts.Settings.ITreeItem> Children
        {
            // Non-null only when the properties collection also implements ICollection<ITreeItem>, as for tabs.
            get { return Properties as ICollection<Contracts.Settings.ITreeItem>; }
        }

        #endregion
    }
}
