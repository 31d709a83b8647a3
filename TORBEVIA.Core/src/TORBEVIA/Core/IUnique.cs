namespace TORBEVIA.Core
{
    /// <summary>
    /// Уникальность
    /// </summary>
    public interface IUnique
    {
        /// <summary>
        /// Уникальный строковой идентификатор объекта
        /// </summary>
        string UID
        {
            // The key by which edit and delete handlers address the object.
            get;
        }
    }
}
