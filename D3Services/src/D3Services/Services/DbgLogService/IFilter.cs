/*
 * Describes a filter that carries only a settable service log path string.
 */
namespace D3Services.Services.DbgLogService
{
    public interface IFilter 
    {
        string ServiceLogPath { get; set; }
    }
}
