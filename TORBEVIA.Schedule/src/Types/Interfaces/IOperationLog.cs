/*
 * Records one operation's time, integer state and result text.
 */
using System;
namespace TORBEVIA.Schedule.Types.Interfaces
{
  public interface IOperationLog
  {
    int Id { get; set; }
    DateTime Time { get; set; }
    int State { get; set; }
    string ResultText { get; set; }
  }
}
