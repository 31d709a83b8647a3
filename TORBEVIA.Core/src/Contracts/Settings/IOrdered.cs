namespace Contracts.Settings
{
    /// <summary>
    /// Определяет объекты, которые имеют приоритет сортировки
    /// </summary>
    public interface IOrdered
    {
        /// <summary>
        /// Свойство, которое хранит приоритет сортировки объекта
        /// </summary>
        int Order 
        {
            // Lower or higher first depends on the code that sorts by Order.
            get;
            set;
        }

    }
}
