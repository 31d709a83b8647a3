/*
 * Wraps a schedule edit in a disposable scope. BeginEditScope starts an operation on the editor
 * and returns it bound to a delegate that calls EndEditScope on Dispose. EndEditScope cancels the
 * edit when ExceptionDetector reports an exception in progress. Otherwise it commits the edit with
 * EndEdit and blocks until the operation reports its state, the timeout passes or the token is
 * cancelled. Command errors and unexpected reports become exceptions after the wait, so a using
 * block gets commit, rollback and error reporting from its single Dispose call.
 */
namespace TORBEVIA.Schedule.Types
{
    using NetHelpers.Unix;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;

    //extensions

    /// <summary>
    /// Вспомогательные методы по манипуляции расписанием
    /// </summary>
    public static class IMediaScheduleIntervalEditorExtension
    {
        /// <summary>
        /// Открыть блок операции 
        /// </summary>
        public static DisposableEditOperation BeginEditScope(this IMediaScheduleIntervalEditor this_obj, TORBEVIA.ScheduleManager.Editor.EditOperationInfo oper_info, TimeSpan timeout, CancellationToken canceler = default(CancellationToken))
        {
            // BeginEditScope is refused while ExceptionDetector reports an exception, because the
            // scope's Dispose would then cancel the edit straight away.
            if (ExceptionDetector.IsInException)
                throw new Exception("BeginEditScope can not be called in chain of exception due to detectio of it in EndEditScope");

            var oper = this_obj.BeginEdit(oper_info);
            if (oper == null)
            {
                throw new Exception("BeginEdit returns false");
            }
            
            // The delegate captures the editor, operation, timeout and token, so Dispose ends the
            // edit with the values given here.
            var dd = new DisposeByDelegate(() =>
            {
                EndEditScope(this_obj, oper, timeout, canceler);
            });

            var result = new DisposableEditOperation(dd, oper);
            
            return result;
        }

        /// <summary>
        /// Закрытие корректной операции Oper или отмена некорректной операции
        /// </summary>
        public static bool EndEditScope(this IMediaScheduleIntervalEditor this_obj, IEditOperation oper, TimeSpan timeout, CancellationToken canceler = default(CancellationToken))
        {
            // While ExceptionDetector reports an exception in progress, the edit is rolled back
            // with CancelEdit and false is returned without waiting for any state.
            if (ExceptionDetector.IsInException)
            {
                Trace.TraceWarning("Cancel schedule edit operation {0} due to exception in scope of using{{}}", oper.Id);
                this_obj.CancelEdit(oper);
                return false;
            }

            List<EditCommandState> errors = null;
            Exception error_exception = null;

            OperationState op_result_receiver = null;

            using (var wait_event = new ManualResetEventSlim(false))
            {
                // The handler records command errors or its own failure, and it always sets the
                // event in finally, so the waiter is released even when the report is for a
                // different operation.
                op_result_receiver = new OperationState(oper_state =>
                {
                    try
                    {
                        // A report for a different operation id is stored as error_exception
                        // rather than thrown back to whoever raised the event.
                        if (oper.Id != oper_state.OperationId)
                            throw new Exception(string.Format("Unexpected operation complete. Expected {0}, completed {1}", oper.Id, oper_state.OperationId));

                        foreach (var state in oper_state.EditCommandStates)
                        {
                            if (state.CommandStateType == EditCommandStateType.Error)
                            {
                                if (errors == null)
                                    errors = new List<EditCommandState>();

                                errors.Add(state);
                            }
                        }
                    }
                    catch (Exception result_exp)
                    {
                        error_exception = result_exp;
                    }
                    finally
                    {
                        wait_event.Set();
                    }
                });

                // The handler is subscribed before EndEdit so that a state raised during EndEdit
                // itself is not missed.
                oper.OnCheckOperationState += op_result_receiver;

                try
                {
                    this_obj.EndEdit(oper);
                }
                catch (Exception exp)
                {
                    throw new Exception(string.Format("Exception in EndEdit schedule operation of {0}", oper.Id), exp);
                }

                bool signaled;
                try
                {
                    // Wait returns false on timeout and throws OperationCanceledException when the
                    // token is cancelled. Both cases end up as signaled == false here.
                    signaled = wait_event.Wait(timeout, canceler);
                }
                catch (OperationCanceledException)
                {
                    signaled = false;
                }

                if (!signaled)
                {
                    // Cancellation returns false quietly, while a plain timeout throws
                    // TimeoutException.
                    if (!canceler.IsCancellationRequested)
                    {
                        throw new TimeoutException(string.Format("Timeout of schedule operation {0}", oper.Id));
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Command errors are checked first. error_exception is attached as the inner exception
            // and may be null.
            if (errors != null)
            {
                var new_exception = new Exception(string.Format("Fail of schedule operation {0} with errors.", oper.Id), error_exception);
                throw new_exception;
            }

            if (error_exception != null)
            {
                throw new Exception(string.Format("Exception of operation {0}.", oper.Id), error_exception);
            }
            
            // True means EndEdit completed and the operation reported no command in the Error
            // state.
            return true;
        }
    }
}
