using TORBEVIA.Core;
using TORBEVIA.LogView.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TORBEVIA.LogView.Models
{
    /// <summary>
    /// Reads queued tabs on one background task, feeding new bytes to a parser for each tab, and
    /// passes the parsed items to the handler.
    /// </summary>
    internal class LogReaderService : IDisposable
    {
        private const int _bufferSize = 32 * 1024;

        private byte[] _buffer = new byte[_bufferSize];
        private Encoding _defaultEncoding = System.Text.Encoding.UTF8;

        private Action<LogItemDataPacket> _addPacketHandler;

        private List<TabItemViewModel> _itemsList = new List<TabItemViewModel>();
        private Dictionary<TabItemViewModel, LogParser> _parserDict = new Dictionary<TabItemViewModel, LogParser>();

        private CancellationTokenSource _cts = new CancellationTokenSource();
        private Task _readTask;
        private bool _isDisposed;

        public LogReaderService(Action<LogItemDataPacket> addPacketHandler)
        {
            _addPacketHandler = addPacketHandler ?? throw new ArgumentNullException();
        }

        public void ReadFiles(TabItemViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException();
            }

            // A tab that is already queued is moved to the front and not added again. A new task
            // starts only when no task is reading, so at most one task runs.
            using (new DbgLock(_itemsList))
            {
                var index = _itemsList.IndexOf(viewModel);
                if (index != -1)
                {
                    _itemsList.RemoveAt(index);
                    _itemsList.Insert(0, viewModel);
                    return;
                }

                _itemsList.Add(viewModel);
                if (_readTask != null && !_readTask.IsCompleted)
                {
                    return;
                }

                _readTask = Task.Factory.StartNew(TaskHandler, _cts.Token);
            }
        }

        private void TaskHandler()
        {
            while (!_cts.IsCancellationRequested)
            {
                TabItemViewModel viewModel;
                using (new DbgLock(_itemsList))
                {
                    if (_itemsList.Count == 0)
                    {
                        _readTask = null;
                        break;
                    }
                    viewModel = _itemsList[0];
                    _itemsList.RemoveAt(0);
                }

                LogParser parser;
                DbgLock parserLock;
                using (new DbgLock(_parserDict))
                {
                    if (!_parserDict.TryGetValue(viewModel, out parser))
                    {
                        parser = new LogParser(this._defaultEncoding);
                        _parserDict.Add(viewModel, parser);
                    }
                    // The parser is locked before the dictionary is let go, so ReleaseParser ends it
                    // only once this read of the tab is over.
                    parserLock = new DbgLock(parser);
                }

                var resultItems = new List<LogItem>();

                try
                {
                    // ReadWrite sharing lets the file be read while another process is still writing
                    // to it.
                    using (parserLock)
                    using (var fileStream = new FileStream(viewModel.FileInfo.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        viewModel.FileInfo.ByteFileSize = fileStream.Length;

                        if (viewModel.FileInfo.StreamPostion != 0)
                        {
                            // The offset is relative to the stream's position, which is 0 right after
                            // opening, so this seeks to the saved offset.
                            fileStream.Seek(viewModel.FileInfo.StreamPostion, SeekOrigin.Current);
                        }

                        while (fileStream.Position < fileStream.Length)
                        {
                            int byteReaded = fileStream.Read(_buffer, 0, _bufferSize);
                        
                            var items = parser.PushByteArray(_buffer, byteReaded);
                            if ((items != null) && (items.Count != 0))
                            {
                                resultItems.AddRange(items);
                            }
                            // The saved offset moves with every read, also one that produces no
                            // records. The parser keeps the incomplete tail itself, so the next read
                            // does not pass those bytes in again.
                            viewModel.FileInfo.StreamPostion = fileStream.Position;
                        }
                    }
                }
                catch (Exception)
                {
                    // A file that can't be opened or a record that can't be parsed ends the read of
                    // this tab only: the records read before it are still passed on, and the task
                    // goes on with the tabs queued after it.
                }

                if (resultItems.Count != 0)
                {
                    List<LogItem> resultEventsFilter = null;
                    var predicate = viewModel.Filter;
                    if (predicate != null)
                    {
                        // When no filter is set, the packet's filtered list is null.
                        resultEventsFilter = resultItems.Where(predicate).ToList();
                    }

                    var packet = new LogItemDataPacket(viewModel, resultItems, resultEventsFilter);
                    _addPacketHandler(packet);
                }
            }
        }

        /// <summary>
        /// Drops the tab's parser so that the next read creates a new one. A read of the tab that
        /// is under way ends first.
        /// </summary>
        public void ReleaseParser(TabItemViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException();
            }

            LogParser parser;
            using (new DbgLock(_parserDict))
            {
                if (!_parserDict.TryGetValue(viewModel, out parser))
                {
                    return;
                }
                _parserDict.Remove(viewModel);
            }

            using (new DbgLock(parser))
            {
                parser.EndFileParse();
            }
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            _cts.Cancel();

            ICollection<LogParser> parserCollection;
            using (new DbgLock(_parserDict))
            {
                // Values is a live view of the dictionary, so it is empty after Clear and the loop
                // below then finds no parsers to end.
                parserCollection = _parserDict.Values;
                _parserDict.Clear();
            }
            foreach (LogParser parser in parserCollection)
            {
                parser.EndFileParse();
            }
        }
    }
}
