/*
 * Measures the loudness of pending journal entries in three zones (before the block, the block
 * itself and after it) and gives each entry a final state and an email. IterateOverJournalElements
 * fetches entries one at a time through the provider and keeps the current one in _processedItem.
 * Every private method reads that field, and it is cleared after each iteration. CalculateLoudness
 * measures only the first zone that still lacks a value, through TryCalculate. ProcessCalcResult
 * and CheckLoudness then set ControlResult and ErrorText, and the journal row is saved. An entry
 * therefore usually needs several passes of the loop, and ProcessResult queues mail only once its
 * state is no longer NotProcessed.
 */
using Solrovan;
using LoudnessComponent.Models;
using LoudnessComponent.Properties;
using System;
using Solrovan.SolrovanMedia;
using Solrovan.Actions;
using Solrovan.Sys;
using CommonHandlers.EmailSender;

namespace LoudnessComponent.TaskScheduler
{
    /// <summary>
    /// TaskLoudnessCalculation creates a new instance for every scheduled run, so _processedItem
    /// never carries over from one run to the next.
    /// </summary>
    class CalculationOperation
    {
        /// <summary>
        /// Grace period for audio logs: 61 minutes after a zone ends, a measurement that still
        /// returns no value is no longer retried, and the entry becomes WithErrors.
        /// </summary>
        readonly TimeSpan _thresholdLogs = TimeSpan.FromMinutes(TaskLoudnessCalculation.MINUTES_TO_WAIT_LOGS);
        readonly IEmailSender _sender;
        readonly LoudnessSettings _loudnessSettings;
        readonly ISpfConfiguration _spfConfiguration;

        /// <summary>
        /// Entry handled in the current iteration. Every private method throws ApplicationException
        /// when it is null, so they can only run between the fetch and the finally block that
        /// clears it.
        /// </summary>
        Journal _processedItem;
        readonly Provider _provider;

        public CalculationOperation(Provider provider, LoudnessSettings loudness_settings, ISpfConfiguration spf_configuration, IEmailSender sender)
        {
            _sender = sender;
            _loudnessSettings = loudness_settings;
            _spfConfiguration = spf_configuration;
            _provider = provider;
        }

        /// <summary>
        /// Runs until no entry is returned or cancellation is requested. Each iteration measures at
        /// most one zone of one entry, or skips an entry that has no log path.
        /// </summary>
        public void IterateOverJournalElements(IProgressCallback callback)
        {
            // Cursor passed to GetNotProcessedItem; it starts at Int32.MaxValue and is set to each
            // finished or failed entry's Id. An entry whose cursor is not advanced may be fetched again in
            // the next pass.
            int processedEntryId = Int32.MaxValue;
            // Cancellation is checked only here, at the top of each iteration.
            while (!callback.Cancellable.IsCancelRequested)
            {
                try
                {
                    callback.Text = "Getting next item to process from journal";
                    _processedItem = _provider.GetNotProcessedItem(processedEntryId);
                    // A null result ends the run at once; the loop does not wait for new entries
                    // to appear.
                    if (_processedItem == null)
                    {
                        callback.Text = "There is no more ready records to calculate";
                        break;
                    }
                    callback.Text = "Processing item from journal";
                    if (string.IsNullOrEmpty(_processedItem.Streams.LogPath))
                    {
                        DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction stop", "Path to logs has not specified.", EVT_LOG_TYPE.DL_WARN);
                        // Only an entry whose ControlResult equals -1 is marked WithErrors and
                        // saved. Any other entry without a log path is left unchanged and only
                        // skipped by moving the cursor.
                        if (_processedItem.LoudnessJournal.ControlResult != null && _processedItem.LoudnessJournal.ControlResult == -1)
                        {
                            _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.WithErrors;
                            _processedItem.LoudnessJournal.ErrorText = "Path to logs has not specified.";
                            _provider.UpdateJournal(_processedItem.LoudnessJournal);
                        }
                        processedEntryId = _processedItem.Id;
                        // The finally block still runs on continue and clears _processedItem.
                        continue;
                    }

                    // CalculateLoudness has already saved the row, so the state tested below is
                    // the persisted one.
                    var calc_result = CalculateLoudness(callback);

                    // The cursor advances for a NotProcessed entry only when the measurement succeeded
                    // but returned no value. Otherwise the same entry is fetched again, so its
                    // next zone is measured in the following pass.
                    if (_processedItem.LoudnessJournal.ControlResult == (int)Journal.ControlState.NotProcessed)
                    {
                        if (calc_result.IsSuccess && calc_result.Result == null) processedEntryId = _processedItem.Id;
                    }
                    else
                    {
                        // Reached for any state other than NotProcessed. The journal is already
                        // saved, so this step only queues the notification mail.
                        ProcessResult();
                        processedEntryId = _processedItem.Id;
                    }

                    callback.Text = "Finishing calculating item from journal";
                }
                catch (Exception ex)
                {
                    FentetorException.AssertAndLog("Error while calculating loudness", ex);

                    // On an exception the entry is put back to NotProcessed with the message, and the
                    // cursor moves past it, so the later entries are processed and this one is tried
                    // again in the next run.
                    if (_processedItem != null)
                    {
                        processedEntryId = _processedItem.Id;
                        _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.NotProcessed;
                        _processedItem.LoudnessJournal.ErrorText = ex.Message;
                        _provider.UpdateJournal(_processedItem.LoudnessJournal);
                    }
                }
                finally
                {
                    // Cleared on every path, including continue and break. If the next fetch
                    // throws, the catch block then finds null and does not overwrite the previous
                    // entry.
                    _processedItem = null;
                }
            }
            DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction stop", "There is no more records to calculate.", EVT_LOG_TYPE.DL_TEXT);
        }

        /// <summary>
        /// Fills the first null value in the order LufsBefore, LufsBlock, LufsAfter, evaluates the
        /// result and saves the row. Example: with ZoneSizeBefore 300 and BlockBegin 12:00:00, the
        /// before zone is 11:55:00 to 12:00:00 and time_to is 12:00:00.
        /// </summary>
        LoudnessCalcResult CalculateLoudness(IProgressCallback callback)
        {
            if (_processedItem == null) throw new ApplicationException("_processedItem == null");
            // msg goes to TryCalculate by ref, so the log interval is appended to it.
            // ProcessCalcResult receives it by value, so its additions appear only in that
            // method's own log lines.
            string msg =
                $"Journal ID:{_processedItem.Id} Schedule:{_processedItem.Schedule} Stream:{_processedItem.Streams.Name}\r\nRequest loudness calculation part of ";

            DateTime time_from;
            DateTime time_to;
            LoudnessCalcResult calc_result;
            if (_processedItem.LoudnessJournal.LufsBefore == null)
            {
                time_from = _processedItem.LoudnessJournal.BlockBegin.AddSeconds(-_loudnessSettings.ZoneSizeBefore);
                time_to = _processedItem.LoudnessJournal.BlockBegin;
                msg += String.Format("before block [{0} - {1}] ", _processedItem.LoudnessJournal.BlockBegin, _processedItem.LoudnessJournal.BlockEnd);
                calc_result = TryCalculate(time_from, time_to, callback,ref msg);
                // A null result leaves LufsBefore null, so the same zone is measured again on a
                // later pass.
                _processedItem.LoudnessJournal.LufsBefore = calc_result.Result;
            }
            else if (_processedItem.LoudnessJournal.LufsBlock == null)
            {
                time_from = _processedItem.LoudnessJournal.BlockBegin;
                time_to = _processedItem.LoudnessJournal.BlockEnd;
                msg += String.Format("block [{0} - {1}] ", _processedItem.LoudnessJournal.BlockBegin, _processedItem.LoudnessJournal.BlockEnd);
                calc_result = TryCalculate(time_from, time_to, callback, ref msg);
                _processedItem.LoudnessJournal.LufsBlock = calc_result.Result;
            }
            else if (_processedItem.LoudnessJournal.LufsAfter == null)
            {
                time_from = _processedItem.LoudnessJournal.BlockEnd;
                time_to = _processedItem.LoudnessJournal.BlockEnd.AddSeconds(_loudnessSettings.ZoneSizeAfter);
                msg += String.Format("after block [{0} - {1}] ", _processedItem.LoudnessJournal.BlockBegin, _processedItem.LoudnessJournal.BlockEnd);
                calc_result = TryCalculate(time_from, time_to, callback, ref msg);
                _processedItem.LoudnessJournal.LufsAfter = calc_result.Result;
            }
            else
            {
                // All three values are already present. Nothing is measured; a successful result
                // carrying LufsAfter is built so that ProcessCalcResult runs CheckLoudness on the
                // stored values.
                DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction incorrect", "State of stream is not correct.", EVT_LOG_TYPE.DL_WARN);
                calc_result = new LoudnessCalcResult { IsSuccess = true, Result = _processedItem.LoudnessJournal.LufsAfter };
                time_to = _processedItem.LoudnessJournal.BlockEnd.AddMinutes(_loudnessSettings.ZoneSizeAfter);
            }

            // time_to is the zone end before any SignalDelay shift, because TryCalculate only
            // changes its own copies of the times.
            ProcessCalcResult(calc_result, time_to, msg);

            // Saved on every path, including a null result, so the NotProcessed or WithErrors
            // state set above is persisted.
            _provider.UpdateJournal(_processedItem.LoudnessJournal);
            return calc_result;
        }

        /// <summary>
        /// Shifts the window by the stream's SignalDelay in milliseconds and asks the media manager
        /// to measure the stream's audio log, applying LevelCorrection (0 when null). Example: a
        /// delay of 2000 turns 11:55:00–12:00:00 into 11:55:02–12:00:02.
        /// </summary>
        LoudnessCalcResult TryCalculate(DateTime time_from, DateTime time_to, IProgressCallback callback, ref string msg)
        {
            if (_processedItem == null) throw new ApplicationException("_processedItem == null");
            LoudnessCalcResult calc_result;
            if (_processedItem.Streams.SignalDelay != null)
            {
                time_from = time_from.AddMilliseconds((int)_processedItem.Streams.SignalDelay);
                time_to = time_to.AddMilliseconds((int)_processedItem.Streams.SignalDelay);
            }
            msg += string.Format("Log interval:[{0} - {1}]", time_from, time_to);
                DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction try calculate", msg, EVT_LOG_TYPE.DL_TEXT);
                calc_result = SolrovanEnvironment.DmManagerImpl.CalculateAudioLogLoudness(_processedItem.Streams.LogPath, time_from, time_to, 
                    _processedItem.Streams.LevelCorrection??0, callback);
            return calc_result;
        }

        /// <summary>
        /// Turns one measurement into ControlResult. A failure gives WithErrors with the returned
        /// ErrMsg. A missing value gives NotProcessed until _thresholdLogs has passed since
        /// time_to, and WithErrors after that. A value goes on to CheckLoudness.
        /// </summary>
        void ProcessCalcResult(LoudnessCalcResult calc_result, DateTime time_to, string msg)
        {
            if (_processedItem == null) throw new ApplicationException("_processedItem == null");

            msg += "\r\nResult: ";
            if (!calc_result.IsSuccess)
            {
                msg += string.Format("{0}", Journal.ControlState.WithErrors);
                DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction Calculation failed", msg, EVT_LOG_TYPE.DL_ERROR);
                _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.WithErrors;
                _processedItem.LoudnessJournal.ErrorText = calc_result.ErrMsg;
            }
            else if (calc_result.Result == null)
            {
                // The log may not be written yet. Up to MINUTES_TO_WAIT_LOGS after the zone ends
                // the entry stays NotProcessed so it can be retried; after that it is marked with
                // errors.
                if (DateTime.Now - time_to > _thresholdLogs)
                {
                    msg += string.Format("{0}", Journal.ControlState.WithErrors);
                    DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction Calculation timeout exceeded", msg, EVT_LOG_TYPE.DL_ERROR);
                    _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.WithErrors;
                    _processedItem.LoudnessJournal.ErrorText = calc_result.ErrMsg;
                }
                else
                {
                    _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.NotProcessed;
                    _processedItem.LoudnessJournal.ErrorText = calc_result.ErrMsg; 
                }
            }
            else
            {
                CheckLoudness(msg);
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order: completeness, then the minimum, then the maximum, then
        /// the spread between zones. The first check that applies sets the state and returns, so a
        /// minimum violation hides any maximum or spread problem.
        /// </summary>
        private void CheckLoudness(string msg)
        {
            if (_processedItem == null) throw new ApplicationException("_processedItem == null");
            // Values are still missing, so the entry stays NotProcessed and the remaining zones are
            // measured in later passes.
            if (_processedItem.LoudnessJournal.LufsBefore == null ||
                _processedItem.LoudnessJournal.LufsBlock == null ||
                _processedItem.LoudnessJournal.LufsAfter == null)
            {
                _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.NotProcessed;
                return;
            }

            // A null limit means it is disabled in settings. A single zone below the limit is
            // enough to give a warning.
            if (_loudnessSettings.MinLoudnessValue != null &&
                (_processedItem.LoudnessJournal.LufsBefore < _loudnessSettings.MinLoudnessValue ||
                 _processedItem.LoudnessJournal.LufsBlock < _loudnessSettings.MinLoudnessValue ||
                 _processedItem.LoudnessJournal.LufsAfter < _loudnessSettings.MinLoudnessValue))
            {
                _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.WithWarning;
                _processedItem.LoudnessJournal.ErrorText = Resources.MinThreshold;
                msg += $"Min threshold value {_loudnessSettings.MinLoudnessValue} is exceeded\r\nBefore:{_processedItem.LoudnessJournal.LufsBefore},Block:{_processedItem.LoudnessJournal.LufsBlock},After:{_processedItem.LoudnessJournal.LufsAfter}";
                DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction warning", msg, EVT_LOG_TYPE.DL_TEXT);

                return;
            }

            if (_loudnessSettings.MaxLoudnessValue != null &&
             (_processedItem.LoudnessJournal.LufsBefore > _loudnessSettings.MaxLoudnessValue ||
              _processedItem.LoudnessJournal.LufsBlock > _loudnessSettings.MaxLoudnessValue ||
              _processedItem.LoudnessJournal.LufsAfter > _loudnessSettings.MaxLoudnessValue))
            {
                _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.WithWarning;
                _processedItem.LoudnessJournal.ErrorText = Resources.MaxThreshold;
                msg += $"Max threshold value {_loudnessSettings.MaxLoudnessValue} is exceeded\r\nBefore:{_processedItem.LoudnessJournal.LufsBefore},Block:{_processedItem.LoudnessJournal.LufsBlock},After:{_processedItem.LoudnessJournal.LufsAfter}";
                DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction warning", msg, EVT_LOG_TYPE.DL_TEXT);

                return;
            }

            // prev and next are the absolute differences between the block and the zone before it
            // and after it.
            double prev = Math.Abs(_processedItem.LoudnessJournal.LufsBlock.Value - _processedItem.LoudnessJournal.LufsBefore.Value);
            double next = Math.Abs(_processedItem.LoudnessJournal.LufsBlock.Value - _processedItem.LoudnessJournal.LufsAfter.Value);

            // Both must be strictly below MaxLoudnessRange. Example with range 1.5: before -23.0,
            // block -24.2 and after -23.5 give prev 1.2 and next 0.7, so the result is Normal. A
            // block of -24.5 gives prev 1.5, which is not below 1.5, so the result is WithWarning.
            if (next < _loudnessSettings.MaxLoudnessRange && prev < _loudnessSettings.MaxLoudnessRange)
            {
                _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.Normal;
                _processedItem.LoudnessJournal.ErrorText = null;
                msg += string.Format("{0}", Journal.ControlState.Normal);
                DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction OK", msg, EVT_LOG_TYPE.DL_TEXT);
            }
            else
            {
                _processedItem.LoudnessJournal.ControlResult = (int)Journal.ControlState.WithWarning;
                _processedItem.LoudnessJournal.ErrorText = Resources.WarningMsg;
                msg += string.Format("{0}\r\nThreshold is [{1}].\r\nCalculated: |[Iblock-Ibefore]| = {2} & |[Iblock-Iafter]| = {3}", Journal.ControlState.WithWarning,
                    _loudnessSettings.MaxLoudnessRange, prev, next);
                DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction Warning", msg, EVT_LOG_TYPE.DL_TEXT);
            }
        }

        /// <summary>
        /// Fills the subject and body templates for this entry through LoudnessFormatsReplacer. It
        /// then queues one mail to the address that matches the state, if that kind of notification
        /// is enabled. Without a sender, nothing is built or sent.
        /// </summary>
        void ProcessResult()
        {
            if (_processedItem == null) throw new ApplicationException("_processedItem == null");

            if (_sender == null) return;

            var replacer = new LoudnessFormatsReplacer(_spfConfiguration, _processedItem);
            var subject = replacer.Replace(_loudnessSettings.MailSubject);
            var body = replacer.Replace(_loudnessSettings.MailBody);
            // Mail failures are logged here instead of reaching the loop's catch block, which
            // would reset the already saved entry to NotProcessed.
            try
            {
                switch (_processedItem.LoudnessJournal.ControlResult)
                {
                    case (int)Journal.ControlState.WithErrors:
                        if (_loudnessSettings.FailsMeasuring)
                            _sender.Queue(_loudnessSettings.FailMeasuringEmail, subject, body);
                        break;
                    case (int)Journal.ControlState.WithWarning:
                        if (_loudnessSettings.ViolationsMeasuring)
                            _sender.Queue(_loudnessSettings.ViolationsEmail, subject, body);
                        break;
                    case (int)Journal.ControlState.Normal:
                        if (_loudnessSettings.SuccessMeasuring)
                            _sender.Queue(_loudnessSettings.SuccessMeasuringEmail, subject, body);
                        break;
                    default:
                        // Reached for NotProcessed or any other state that is not final.
                        DebugLog.DoDbgLog("LoudnessComponents", "ProcessResult", string.Format("Abnormal control result of {0}-{1}.", _processedItem.Stream, _processedItem.Schedule), EVT_LOG_TYPE.DL_WARN);
                        break;
                }
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("Failed to send mail", ex);
            }
        }
    }
}
