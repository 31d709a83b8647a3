namespace D3Services.Base.Interfaces
{
    /// <summary>
    /// Runs calls on a service of type T, at once or in the background.
    /// </summary>
    public interface IDoService<T> : IDoFunc<T, object>, IAsyncDoAction<T>
    {
    }
}
