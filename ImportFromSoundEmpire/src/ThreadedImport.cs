using System.Threading;

namespace ImportFromSoundEmpire
{
    /// <summary>
    /// The kinds of Sound Empire records an import reads (ImportParams.SourceTypes).
    /// </summary>
    [System.Flags]
    public enum SESourceType
    {
        Advertisment = 1,
        Jingle = 2,
        Music = 4
    }

    /// <summary>
    /// Runs ImportFromSEDB on a thread of its own; Abort asks the import to stop at the next record.
    /// </summary>
    public class ThreadedImport : ImportFromSoundEmpire.IThreadedParams
    {
        readonly string _dsn;
        readonly ImportParams _params;
        readonly Thread _thread;
        volatile bool _aborting;

        public ThreadedImport(string dsn, ImportParams import_params, ImportFromSoundEmpire.Progress progress)
        {
            _dsn = dsn;
            _params = import_params;
            Progress = progress;
            _thread = new Thread(Run) { IsBackground = true, Name = "ImportFromSoundEmpire" };
        }

        public bool Aborting { get { return _aborting; } }

        public ImportFromSoundEmpire.Progress Progress { get; private set; }

        public void Start() { _thread.Start(); }

        public void Abort() { _aborting = true; }

        void Run()
        {
            try
            {
                ImportFromSoundEmpire.ImportFromSEDB(_dsn, _params, this);
            }
            catch (System.Exception ex)
            {
                // Opening the data source fails before DoImport reports: the import failed.
                Solrovan.Sys.DebugLog.DoDbgLog("MAIN", "ImportFromSoundEmpire", ex.ToString(), Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
                if (!_aborting && Progress != null)
                    Progress(0, 0, true, false);
            }
        }
    }
}
