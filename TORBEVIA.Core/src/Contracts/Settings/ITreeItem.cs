namespace Contracts.Settings
{
    /// <summary>
    /// Определяет объекты, которые могут быть помещены в коллекцию <see cref="ITreeItemsContainer.Children"/>
    /// </summary>
    public interface ITreeItem
    {
        /// <summary>
        /// Свойство, которое хранит имя объекта
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// Свойство, которое хранит ссылку на родительский объект
        /// </summary>
        ITreeItem Parent
        {
            // Settable so a container can set it when it takes a child into Children.
            get;
            set;
        }

        /// <summary>
        /// Свойство, которое хранит посторонний объект
        /// </summary>
        object Tag
        {
            // Free slot for the caller's own data; nothing in these contracts reads it.
            get;
            set;
        }
    }
}
