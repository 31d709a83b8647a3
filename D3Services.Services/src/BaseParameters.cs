namespace D3Services.Services
{
    /// <summary>
    /// Media database parameters that the LORVIRO service names: the attribute that owns the categories
    /// (IDBApi.FindByName looks a category up by name within it; the test adapter of 032 passes the same 1).
    /// </summary>
    public static class BaseParameters
    {
        public enum IdOwning
        {
            Yes = 1
        }
    }
}
