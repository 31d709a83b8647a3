/*
 * Declares a contract that exposes a settable error message string.
 */
using System.ServiceModel;

namespace Contracts
{
  public interface IServiceError
  {
    string Message { get; set; }
  }
}
