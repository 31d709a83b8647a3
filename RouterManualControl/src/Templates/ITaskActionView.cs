/*
 * A view exposing, read-only, the ITaskAction it shows.
 */
using System.Windows.Forms;

namespace RouterManualControl.Templates
{
    public interface ITaskActionView
    {
        ITaskAction TaskAction { get; }
    }
}
