/*
 * Defines a clickable, enablable button with text and a three-state progress status.
 */
using System;

namespace storm.controls
{
    public enum ProgressStatus
    {
        None,
        Waiting,
        Done
    }
    public interface IProgressButton
    {
        event EventHandler Click;
        string Text { get; set; }
        ProgressStatus Status { get; set; }
        Boolean Enabled { get; set; }
    }
}
