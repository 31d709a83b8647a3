namespace IntegrationAdapter
{
    /// <summary>
    /// Comandos utilizados en el servidor Nexus
    /// </summary>
    public enum NexusServerCommands
    {
        GetStations,
        GetFieldList,
        GetCategoryList,
        GetSongsByQuery,
        GetSongsInfo,
        GetSchedule,
        ModifySchedule,
        ReconcileSchedule,
        ReconcileElements,
        ImportSongs,
        UpdateSongs,
        DeleteSongs,
        GetReplacementSongs
    }

    /// <summary>
    /// Enumerado con los campos de canción que utiliza Nexus
    /// </summary>
    public enum NexusServerSongFields
    {
        /// <summary>
        /// These numbers are the service's own field identifiers and must not be renumbered; the
        /// gaps between them are intentional.
        /// </summary>
        SongId = 1,
        Category = 3,
        CategoryType = 10,
        EditDate = 27
    }
}
