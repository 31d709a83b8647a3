/*
 * Generates media plan reports on several threads and hands them to one consumer. PrepareReports
 * queues the plans, sets the pending count and starts the workers. Each worker moves plans from
 * the pending queue to either the ready queue, as a plan with its file name, or the failed queue.
 * GetReportBlocking polls the ready queue until a report appears, the callback is cancelled, or
 * nothing is left pending or ready. CancelAndJoin stops and joins the workers, then deletes the
 * files of reports nobody took.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using D3API.Common.Helpers;
using Solrovan.Actions;
using Solrovan.Sys;
using BPMIntegrationPlugin.Models;

namespace BPMIntegrationPlugin
{
  internal class ReportsPreparator
  {
    private readonly ConcurrentQueue<ExportMediaPlan> _needReports = new ConcurrentQueue<ExportMediaPlan>();
    private readonly ConcurrentQueue<Tuple<ExportMediaPlan, string>> _readyReports = new ConcurrentQueue<Tuple<ExportMediaPlan, string>>();
    private readonly ConcurrentQueue<ExportMediaPlan> _failedReports = new ConcurrentQueue<ExportMediaPlan>();

    private readonly D2LogStream                _logStream;
    private readonly Func<DataLayer>            _dataLayerFactory;
    private readonly IProgressCallback          _callback;
    /// <summary>
    /// Number of plans not yet processed: workers lower it with Interlocked, and GetReportBlocking
    /// reads it to decide when to stop waiting.
    /// </summary>
    private volatile int                        _needReportsCount;
    private readonly CancellationTokenSource    _cancellationToken   = new CancellationTokenSource();
    private readonly List<Thread>               _reportWorkersList   = new List<Thread>();


    public ReportsPreparator(Func<DataLayer> data_layer_factory,
                             D2LogStream log_stream,
                             IProgressCallback callback)
    {
      _dataLayerFactory = data_layer_factory;
      _logStream = log_stream;
      _callback = callback;
    }

    public IEnumerable<ExportMediaPlan> FailedReports => _failedReports;


    public void PrepareReports(List<ExportMediaPlan> prepare_mediaplans)
    {
      foreach (var mediaplan in prepare_mediaplans)
      {
        _needReports.Enqueue(mediaplan);
      }

      // Set before the workers start, so it equals the number of queued plans; for example, three
      // plans give 3, and it reaches 0 after the third is handled.
      _needReportsCount = prepare_mediaplans.Count;

      StartReportWorkers();
    }

    public Tuple<ExportMediaPlan, string> GetReportBlocking()
    {
      // Checking the ready queue as well keeps reports that finished before the count reached zero
      // from being lost.
      while (!_callback.IsCancelled() && (_needReportsCount != 0 || _readyReports.Any()))
      {
        Tuple<ExportMediaPlan, string> result;

        if (_readyReports.TryDequeue(out result))
        {
          return result;
        }

        Thread.Sleep(500);
      }

      return null;
    }

    private void StartReportWorkers()
    {
      // One thread per logical processor; when there are fewer plans than threads, the extra
      // threads exit at once because TryDequeue finds nothing.
      for (var x = 0; x < Environment.ProcessorCount; x++)
      {
        _reportWorkersList.Add(new Thread(ReportGenerator) { IsBackground = true });
      }

      _reportWorkersList.ForEach(t => t.Start());
    }

    private void ReportGenerator()
    {
      var ru_culture = new CultureInfo("ru-RU");
      Thread.CurrentThread.CurrentCulture = ru_culture;
      Thread.CurrentThread.CurrentUICulture = ru_culture;

      // Each worker gets its own DataLayer from the factory instead of sharing one across threads.
      var data_layer = _dataLayerFactory();

      ExportMediaPlan mediaplan;

      while (_needReports.TryDequeue(out mediaplan) &&
             !_cancellationToken.Token.IsCancellationRequested)
      {
        try
        {
          var file_name = data_layer.CreateMediaplanReport(mediaplan.MdbId);
          _readyReports.Enqueue(new Tuple<ExportMediaPlan, string>(mediaplan, file_name));
        }
        catch (Exception ex)
        {
          AddFailedReport(mediaplan);

          _logStream.Log("Error", "Error {0}", D3API.Common.Helpers.ExceptionToStringExpander.GetExpandedException(ex));
          _logStream.Error("Sync reports", "Sync reports. Report generation {0} failed", mediaplan);
        }

        // Runs after both success and failure, so the count still reaches zero when reports fail.
        Interlocked.Decrement(ref _needReportsCount);
      }
    }

    public void AddFailedReport(ExportMediaPlan mediaplan)
    {
      _failedReports.Enqueue(mediaplan);
    }

    public void CancelAndJoin(DataLayer data_layer)
    {
      // The token source is disposed only after every worker has been joined.
      using (_cancellationToken)
      {
        _cancellationToken.Cancel();
        _reportWorkersList.ForEach(t => t.Join());
      }

      Tuple<ExportMediaPlan, string> report;

      while (_readyReports.TryDequeue(out report))
      {
        data_layer.DeleteReportFile(report);
      }
    }
  }
}
