/*
 * Pairs an integer id with an operation type name.
 */
using System;

namespace TORBEVIA.Schedule.Types.Interfaces
{
  public interface IOperationTypes
  {
    int Id { get; set; }
    String Name { get; set; }
  }
}
