/*
 * Wraps an IEditOperation and forwards the editing calls and most properties to it, re-raising its
 * OnCheckOperationState event from the wrapper. DisposableEditOperation adds a DisposeByDelegate.
 * Disposing the operation runs the closing step bound to that delegate, such as the one
 * BeginEditScope builds, and Cancel disarms that step.
 */
namespace TORBEVIA.Schedule.Types
{
    using TORBEVIA.ScheduleManager.Editor;
    using NetHelpers.Unix;
    using System;

    public class EditOperationProxy : IEditOperation
    {
        private IEditOperation _realOperation;

        public EditOperationProxy(IEditOperation iface)
        {
            _realOperation = iface;
            // Handlers added to the proxy receive each state the wrapped operation raises, through
            // the handler below.
            iface.OnCheckOperationState += OnCheckOperationStateHandler;
        }

        private void OnCheckOperationStateHandler(EditOperationState oper_state)
        {
            // Checking for subscribers first means a raise with no handlers attached does nothing
            // instead of throwing.
            if (OnCheckOperationState != null)
            {
                OnCheckOperationState(oper_state);
            }
        }

        public string Id
        {
            get
            {
                return _realOperation.Id;
            }
        }

        public IMediaScheduleInterval ScheduleInterval
        {
            get
            {
                // This property is not forwarded: the proxy always reports no interval, whatever
                // the wrapped operation holds.
                return null;
            }
        }

        public event OperationState OnCheckOperationState;

        public TORBEVIA.ScheduleManager.Editor.EditOperationInfo OperationInfo
        {
            get
            {
                return _realOperation.OperationInfo;
            }
        }

        public void AddItems(IEditOperationItems items)
        {
            _realOperation.AddItems(items);
        }

        public void AddBlock(IMediaBlock block)
        {
            _realOperation.AddBlock(block);
        }

        public void RemoveBlock(IMediaBlock block)
        {
            _realOperation.RemoveBlock(block);
        }

        public void UpdateBlock(IMediaBlock block)
        {
            _realOperation.UpdateBlock(block);
        }

        public void SplitBlock(IMediaBlock block, uint splitElemId, DateTime blockPlanTime)
        {
            _realOperation.SplitBlock(block, splitElemId, blockPlanTime);
        }

        public void InsertScheduleItem(IScheduleItem scheduleItem, uint? InBlockId = null, bool insertAfter = true)
        {
            _realOperation.InsertScheduleItem(scheduleItem, InBlockId, insertAfter);
        }

        public void UpdateScheduleItem(IScheduleItem scheduleItem)
        {
            _realOperation.UpdateScheduleItem(scheduleItem);
        }

        public void RemoveScheduleItem(IScheduleItem scheduleItem)
        {
            _realOperation.RemoveScheduleItem(scheduleItem);
        }

        public void MoveScheduleItem(IScheduleItem scheduleItem, IMediaBlock dstBlock, uint? inBlockId = null, bool insertAfter = true)
        {
            _realOperation.MoveScheduleItem(scheduleItem, dstBlock, inBlockId, insertAfter);
        }
        public void MoveScheduleItem(IScheduleItem scheduleItem, uint? inBlockId = null, bool insertAfter = true)
        {
            _realOperation.MoveScheduleItem(scheduleItem, inBlockId, insertAfter);
        }

        public IEditCommand Find(string cmdId)
        {
            return _realOperation.Find(cmdId);
        }
    }

    public class DisposableEditOperation : EditOperationProxy, IDisposable
    {
        private DisposeByDelegate _delegateDisposer;

        public DisposableEditOperation(DisposeByDelegate dd, IEditOperation operation) : base(operation)
        {
            _delegateDisposer = dd;
        }

        public void Cancel()
        {
            // Only disarms the delegate, so a later Dispose runs nothing. With the delegate
            // BeginEditScope supplies, neither EndEdit nor CancelEdit then reaches the editor.
            _delegateDisposer.Cancel();
        }

        public void Dispose()
        {
            // The delegate runs at most once, so disposing twice ends the operation only once.
            _delegateDisposer.Dispose();
        }
    }
}
