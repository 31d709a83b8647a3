namespace NetHelpers
{
    /// <summary>
    /// An object that takes over the values of another one of type T (see CopyFromHelper).
    /// </summary>
    public interface ICopyFrom<in T>
    {
        void CopyFrom(T item);
    }
}
