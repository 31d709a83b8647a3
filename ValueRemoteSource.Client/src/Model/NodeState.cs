namespace ValueRemoteSource.Client.Model
{
    /// <summary>
    /// Перечисление, содержащее состояние объекта относительно предыдущего опроса
    /// </summary>
    public enum NodeState
    {
        /// <summary>
        /// Объект был создан в результате последнего опроса
        /// </summary>
        Inserted,
        /// <summary>
        /// Объект был обновлен в результате последнего опроса
        /// </summary>
        Updated,
        /// <summary>
        /// Объект был удален в результате последнего опроса
        /// </summary>
        Deleted,
        /// <summary>
        /// Объект не был изменен
        /// </summary>
        NotChanged
    }
}
