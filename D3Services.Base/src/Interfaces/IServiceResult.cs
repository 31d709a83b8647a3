/*
 * Outcome of a service call: a success flag, error text on failure, and any returned value.
 */
namespace D3Services.Base.Interfaces
{
    public interface IServiceResult
    {
        bool IsSuccess { get; set; }

        string ErrorText { get; set; }

        object Result { get; set; }
    }
}
