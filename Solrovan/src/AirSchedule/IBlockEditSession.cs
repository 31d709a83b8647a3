/*
 * Scopes an edit of a schedule block. The constructor calls BeginEdit, EndEdit commits, and
 * CancelEdit or Dispose rolls back. The finalizer also rolls back and asserts if the session was
 * never closed. To keep changes, call EndEdit inside a using block before disposal.
 */
using System;
using System.Diagnostics;

namespace Solrovan.AirSchedule
{
    public class BlockEditSession : IDisposable
    {
        bool _isEditInProgress;

        public readonly IScheduleBlock Block;

        public readonly IScheduleBlockEditable Editable;

        public bool IsEditInProgress
        {
            get { return _isEditInProgress; }
        }

        public bool EndEdit()
        {
            if (IsEditInProgress == false)
            {
                // EndEdit called twice, or after BeginEdit failed, trips the assertion and returns
                // false without touching the block.
                Trace.Assert(false, "Edit session is not started");
                return false;
            }

            Editable.EndEdit();
            _isEditInProgress = false;
            return true;
        }

        public void CancelEdit()
        {
            if (IsEditInProgress == false)
            {
                Trace.Assert(false, "Edit session is not started");
                return;
            }

            Editable.CancelEdit();
            _isEditInProgress = false;
        }

        public BlockEditSession(IScheduleBlockEditable editable, FileEditInfo ei)
        {
            // The object must implement both interfaces; otherwise the session is never started.
            Block = editable as IScheduleBlock;
            Editable = editable;

            if (Editable == null || Block == null)
            {

                Trace.Assert(false, "Block is not editable");

                return;

            }

            // BeginEdit may refuse. A false result leaves the session inactive, so Dispose then
            // does nothing.
            _isEditInProgress = Editable.BeginEdit(ei);
        }

        public BlockEditSession(IScheduleBlock blk, FileEditInfo ei)
        {
            Block = blk;
            Editable = blk as IScheduleBlockEditable;

            if (Editable == null || Block == null)
            {

                Trace.Assert(false, "Block is not editable");

                return;
            }

            _isEditInProgress = Editable.BeginEdit(ei);
        }

        ~BlockEditSession()
        {
            if (_isEditInProgress)
            {
                // Reached only when neither EndEdit, CancelEdit nor Dispose ran. The pending edit
                // is rolled back before the assertion reports it.
                CancelEdit();
                Trace.Assert(false, "The edit session was not released.");
            }
        }

        public void Dispose()
        {
            // Unlike the finalizer, this raises no assertion: disposing an open session is the
            // normal way to abandon it.
            if (_isEditInProgress)
                CancelEdit();
        }


    }

    public static class IScheduleBlockEditableExtension
    {
        /// <summary>
        /// Two overloads let either interface view of a block open a session.
        /// </summary>
        public static BlockEditSession BeginEditSession(this IScheduleBlock blk, FileEditInfo info)
        {
            return new BlockEditSession(blk, info);
        }

        public static BlockEditSession BeginEditSession(this IScheduleBlockEditable blk, FileEditInfo info)
        {
            return new BlockEditSession(blk, info);
        }
    }
}
