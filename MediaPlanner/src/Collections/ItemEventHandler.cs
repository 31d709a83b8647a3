namespace MediaPlanner.Collections
{
    /// <summary>
    /// Tells of an item added to or removed from a collection.
    /// </summary>
    public delegate void ItemEventHandler<T>(object sender, ItemEventArgs<T> e);
}
