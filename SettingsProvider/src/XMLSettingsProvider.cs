/*
 * Loads a settings tree from an XML file into a settings manager, writes it back on request, and
 * watches the file for outside edits. Run must come first: it reads the file, records its last
 * write time, starts the watcher and applies installation settings. When the watcher reports a
 * change with a new write time and the file can be opened exclusively, the tree is reloaded under
 * a lock on the root node. A one-shot timer then raises SettingsUpdate three seconds later.
 * SaveSetting pauses the watcher while writing so that the provider's own write is not read back
 * as an outside edit.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;

namespace SettingsProvider
{
  using TORBEVIA.Core;
  using TORBEVIA.Core.Settings;

  // == источник конфигурации
  [Export(typeof (ISettingsProvider))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class XMLSettingsProvider :
    ISettingsProvider, IDisposable
  {
    /// <summary>
    /// Creation, rename and directory changes also wake the watcher, but the handler acts only on
    /// the Changed event type.
    /// </summary>
    private const NotifyFilters FILTER = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.CreationTime;

    private readonly IDebugLogStream _debugLogStream;
    private readonly FileSystemWatcher _fileSystemWatcherXml;
    /// <summary>
    /// Write time of the file as last read or written here; a change event carrying this same time
    /// is ignored.
    /// </summary>
    private DateTime _lastDate;
    private readonly Timer _delayNotifyTimer;
    private SettingsManagerBase _rootSettingsManager;
    private SettingsSerialize<SettingsContainer> _serialize;
    public string Name
    {
      get { return "XMLSettings"; }
    }

    [ImportingConstructor]
    public XMLSettingsProvider(IDebugLog debug_log)
    {
      if (debug_log == null)
      {
        throw new ArgumentNullException();
      }

      // ReSharper disable once VirtualMemberCallInContructor
      _debugLogStream = debug_log.GetStream(GetType().Name);
      _fileSystemWatcherXml = new FileSystemWatcher();
      // Created without a due time, so it never fires until DelayNotify arms it.
      _delayNotifyTimer = new Timer(TimerCallback);
    }

    public void Run(SettingsManagerBase settings_manager)
    {
      _debugLogStream.Write(LogLevelEnum.Info, String.Format("{0} run method Run", Name), "Run");
      _rootSettingsManager = settings_manager;
      _serialize = new SettingsSerialize<SettingsContainer>(_debugLogStream.Parent);

      // An empty container is the fallback given to ReadSettings here; on reload the current tree
      // is given instead.
      _rootSettingsManager.D3RootNode = _serialize.ReadSettings(() => new SettingsContainer());

      // Recorded before watching starts, so the file as just read is not later reported as
      // changed.
      _lastDate = File.GetLastWriteTime(_serialize.FullFilePath);

      InitFileWatcher();

      //RS-328 поднимать объекты инсталяции 
      // ReSharper disable once PossibleNullReferenceException
      (settings_manager as SettingsManager).GetAndAcceptInstallationSettings();
    }

    public event EventHandler SettingsUpdate
    {
      add { _SettingsUpdate += value; }
      remove { _SettingsUpdate -= value; }
    }

    private event EventHandler _SettingsUpdate;

    private void TimerCallback(object state)
    {
      var handler = _SettingsUpdate;
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    #region Save settings

    public void SaveSetting()
    {
      using (new DbgLock(_rootSettingsManager.D3RootNode))
      {
        _fileSystemWatcherXml.EnableRaisingEvents = false;
        _serialize.WriteSettings((SettingsContainer)_rootSettingsManager.D3RootNode);
        // Storing the new time makes any event for this write fail the equality check and be
        // dropped.
        _lastDate = File.GetLastWriteTime(_serialize.FullFilePath);
        _fileSystemWatcherXml.EnableRaisingEvents = true;
      }
    }
    #endregion

    #region FileWatcher

    private void InitFileWatcher()
    {
      _fileSystemWatcherXml.Path = _serialize.SystemDirectory;

      /* Watch for changes in file and directory names,
         and in LastWrite and creation times. */
      _fileSystemWatcherXml.NotifyFilter = FILTER;

      // Begin watching.
      _fileSystemWatcherXml.EnableRaisingEvents = true;

      _fileSystemWatcherXml.Filter = _serialize.FileName;

      // Add event handlers.
      _fileSystemWatcherXml.Changed += FileSystemWatcherXmlOnChanged;
    }

    private void DelayNotify()
    {
      // Once disposed the timer must not be re-armed, since Change on a disposed timer throws.
      if (_isDisposed)
      {
        return;
      }
      try
      {
        // Due 3000 ms with no period, so it fires once; every new change restarts the wait, and a
        // burst of edits gives one notification.
        _delayNotifyTimer.Change(3000, Timeout.Infinite);
      }
      catch (Exception e)
      {
        _debugLogStream.WriteException(e, null, "DelayNotify");
      }
    }

    private void FileSystemWatcherXmlOnChanged(object sender, FileSystemEventArgs e)
    {
      if (e.ChangeType != WatcherChangeTypes.Changed)
      {
        return;
      }

      // Kept as the earlier time for the log message, because _lastDate is overwritten below.
      var dateTime = _lastDate;
      var lastWriteTime = File.GetLastWriteTime(_serialize.FullFilePath);
      if (dateTime == lastWriteTime)
      {
        return;
      }

      // While another process holds the file, nothing is reloaded and no notification is armed for
      // this event.
      if (IsFileLocked(_serialize.FullFilePath))
      {
        return;
      }

      using (new DbgLock(_rootSettingsManager.D3RootNode))
      {
        if (_lastDate == lastWriteTime)
        {
          return;
        }
        // во время блокировки может быть обработан этот event, поэтому проверка
        var backup = (SettingsContainer)_rootSettingsManager.D3RootNode;
        _rootSettingsManager.D3RootNode = _serialize.ReadSettings(() => backup);
        _lastDate = lastWriteTime;
      }

      _debugLogStream.Write(LogLevelEnum.Info, String.Format("Read {0} from file {1}. LastWriteTime changed from {2} to {3}",
        _serialize.FileName, _serialize.FullFilePath, dateTime, lastWriteTime), "FileSystemWatcherXmlOnChanged");

      DelayNotify();
    }

    /// <summary>
    /// Opens the file for exclusive reading; any IOException, including a missing file, counts as
    /// locked, while other exceptions propagate.
    /// </summary>
    static bool IsFileLocked(string file)
    {
      FileStream stream = null;
      try
      {
        stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None);
      }
      catch (IOException)
      {
        //the file is unavailable because it is:
        //still being written to
        //or being processed by another thread
        //or does not exist (has already been processed)
        return true;
      }
      finally
      {
        if (stream != null)
          stream.Close();
      }

      //file is not locked
      return false;
    }
    #endregion

    private bool _isDisposed;

    public void Dispose()
    {
      if (_isDisposed)
        return;

      _isDisposed = true;
      // Dropping all subscribers first means a timer callback still in flight finds no handler to
      // call.
      _SettingsUpdate = null;

      _delayNotifyTimer.Dispose();

      _fileSystemWatcherXml.EnableRaisingEvents = false;
      _fileSystemWatcherXml.Changed -= FileSystemWatcherXmlOnChanged;
      _fileSystemWatcherXml.Dispose();
    }
  }
}
