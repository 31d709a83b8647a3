/*
 * Defines one parameterless method that returns a log Stream.
 */
using System.IO;

namespace D3Services.Services.DbgLogService
{
    public interface IFilterApply
    {
		Stream GetLogStream();
    }
}
