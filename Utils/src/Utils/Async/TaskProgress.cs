using System;

namespace Utils.Async
{
  /// <summary>
  /// Plain mutable progress value and state holder implementing ITaskProgress.
  /// </summary>
  public class TaskProgress : ITaskProgress
  {
    public int Progress { get; set; }
    public TaskProgressState State { get; set; }
  }
}
