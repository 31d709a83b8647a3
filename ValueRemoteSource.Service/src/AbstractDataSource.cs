/*
 * Polls one configured document on a timer, pulls text for each variable through selectors, and
 * fires one SET_VALUE event per variable to the source's event address. The constructor checks the
 * tree node and starts a one-shot timer. Each tick runs TryParseDataSource, then SendToValueServer
 * if parsing succeeded, then restarts the timer, so passes never overlap. Subclasses read the
 * document through GetStream and GetEncoding and implement SelectorSwitcher with the shared XPath
 * and regex handlers. Results sit in a dictionary keyed by variable name, which the parse pass
 * fills and the send pass reads.
 */
using Solrovan;
using Solrovan.Events;
using Solrovan.Sys;
using ValueRemoteSource.Client;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.ViewModel;
using ValueRemoteSource.Client.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Xml;

namespace ValueRemoteSource.Service
{
    /// <summary>
    /// Base for the document-type-specific sources; CreateDataSource picks the subclass from the
    /// node's document type.
    /// </summary>
    internal abstract class AbstractDataSource : IDisposable
    {
        private const string _startedProp = "Started";
        private const string _stopedProp = "Stopped";
        private const string _disposedProp = "Disposed";
        /// <summary>
        /// Takes the attempted action and the current state, for example Started/Started when
        /// OnTimerStart is called while the timer is already running.
        /// </summary>
        private const string _timerAssertion = "ValueRemoteSource.Service: Timer can not {0}, because it's already {1}";

        /// <summary>
        /// Current holds the data-source settings and Childrens holds variable nodes, whose own
        /// children are selector nodes. It is public so the plugin can find, update and persist it.
        /// </summary>
        public readonly PropertyTreeNodeContract RootNode;
        /// <summary>
        /// The same object as RootNode.Current, so values written through RootNode.Current.SetValue
        /// show up here too.
        /// </summary>
        protected readonly DataSourcePropertyTreeNode _dataSourceNode;
        /// <summary>
        /// Lock object for the tick handler, Dispose and the plugin's update path. It stays null if
        /// a constructor check fails.
        /// </summary>
        public readonly Timer Timer;

        /// <summary>
        /// Gathers one variable's selector results during a parse pass and is cleared after each
        /// variable.
        /// </summary>
        private readonly StringBuilder _stringBuilderOfSelector = new StringBuilder();
        /// <summary>
        /// Both selector handlers use it. Each clears it on entry and returns a string snapshot, so
        /// a later or nested call cannot change a result that was already returned.
        /// </summary>
        private readonly StringBuilder _stringBuilderOfHandler = new StringBuilder();

        /// <summary>
        /// Holds the last extracted text per variable name. Entries are overwritten on every pass
        /// and never removed.
        /// </summary>
        private readonly Dictionary<string, string> _variablesDictionary;
        private bool _disposed;

        /// <summary>
        /// A failed check logs and returns, leaving later fields unset. A frequency under 1 second
        /// leaves the source with a dictionary but no timer.
        /// </summary>
        protected AbstractDataSource(PropertyTreeNodeContract dataSourceNode)
        {
            if ((RootNode = dataSourceNode) == null)
            {
                FentetorException.AssertAndLog("ValueRemoteSource.Service: DataSourceNode can not be a null");
                return;
            }
            if ((_dataSourceNode = RootNode.Current as DataSourcePropertyTreeNode) == null)
            {
                FentetorException.AssertAndLog("ValueRemoteSource.Service: DataSourceNode can not be a null");
                return;
            }
            _variablesDictionary = new Dictionary<string, string>(RootNode.Childrens.Count);

            if (_dataSourceNode.FrequencyRequest < 1)
            {
                FentetorException.AssertAndLog("ValueRemoteSource.Service: Frequency request can not be less than 1 second");
                return;
            }
            // AutoReset false makes each tick fire once; the handler restarts the timer after its
            // pass, so the interval counts from the end of the previous pass.
            Timer = new Timer { AutoReset = false };
            Timer.Elapsed += TimerEventHandler;
            OnTimerStart();
        }

        /// <summary>
        /// Refuses to start a disposed or already running timer. The interval is read again on
        /// every start, so a frequency changed through RootNode.Current applies from the next
        /// start; FrequencyRequest 5 gives 5000 ms.
        /// </summary>
        public void OnTimerStart()
        {
            if (_disposed)
            {
                FentetorException.AssertAndLog(string.Format(_timerAssertion, _startedProp, _disposedProp));
                return;
            }
            if (Timer.Enabled)
            {
                FentetorException.AssertAndLog(string.Format(_timerAssertion, _startedProp, _startedProp));
                return;
            }
            Timer.Interval = ((DataSourcePropertyTreeNode)RootNode.Current).FrequencyRequest * 1000;
            Timer.Start();
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "OnTimerStart", _dataSourceNode.ToString());
        }

        /// <summary>
        /// Stops the timer only while it is running; a second stop logs and does nothing.
        /// </summary>
        public void OnTimerStop()
        {
            if (_disposed)
            {
                FentetorException.AssertAndLog(string.Format(_timerAssertion, _stopedProp, _disposedProp));
                return;
            }
            if (!Timer.Enabled)
            {
                FentetorException.AssertAndLog(string.Format(_timerAssertion, _stopedProp, _stopedProp));
                return;
            }
            Timer.Stop();
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "OnTimerStop", _dataSourceNode.ToString());
        }

        /// <summary>
        /// Runs on a thread-pool thread. Holding the Timer lock keeps a pass from overlapping
        /// Dispose or the plugin's stop-update-start sequence. The timer restarts even after a
        /// failed parse, so polling continues.
        /// </summary>
        private void TimerEventHandler(object sender, ElapsedEventArgs e)
        {
            lock (Timer)
            {
                if (TryParseDataSource())
                {
                    SendToValueServer();
                }

                OnTimerStart();
            }
        }

        public static AbstractDataSource CreateDataSource(PropertyTreeNode current)
        {
            var dataSourceNode = new PropertyTreeNodeContract(current);
            return CreateDataSource(dataSourceNode);
        }

        /// <summary>
        /// Returns null for a null node, for a node that does not hold data-source settings, or for
        /// a document type other than PlainText or XML.
        /// </summary>
        public static AbstractDataSource CreateDataSource(PropertyTreeNodeContract dataSourceNode)
        {
            AbstractDataSource rDataSource = null;

            if (dataSourceNode == null || !(dataSourceNode.Current is DataSourcePropertyTreeNode))
            {
                FentetorException.AssertAndLog("ValueRemoteSource.Service: DataSourceNode can not be a null");
                return rDataSource;
            }
            switch (((DataSourcePropertyTreeNode)dataSourceNode.Current).SelectedDocumentType)
            {
                case DocumentTypeEnum.PlainText:
                    rDataSource = new Model.TextDataSource(dataSourceNode);
                    break;
                case DocumentTypeEnum.XML:
                    rDataSource = new XMLDataSource(dataSourceNode);
                    break;
            }
            return rDataSource;
        }

        /// <summary>
        /// For each variable it runs SelectorSwitcher on each direct selector child with no context
        /// and joins the results with AppendLine. For example, selectors giving "a" and "b" produce
        /// "a", NewLine, "b", NewLine. Overrides load the document first and then call this
        /// version, which always returns true.
        /// </summary>
        protected virtual bool TryParseDataSource()
        {
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Beginning TryParseDataSource", string.Format("Base Implementation. {0}", _dataSourceNode));

            bool result = true;

            foreach (var variableNode in RootNode.Childrens)
            {
                VariablePropertyTreeNode currentVariableNode = (VariablePropertyTreeNode)variableNode.Current;
                foreach (var selectorNode in variableNode.Childrens)
                {
                    string selectedValue = SelectorSwitcher(selectorNode, null);
                    _stringBuilderOfSelector.AppendLine(selectedValue);
                }
                // The text goes both into the dictionary and into the node's PreviousValue.
                // Indexer assignment adds or overwrites, so variables that share a Name share one
                // entry and the later one wins.
                currentVariableNode.PreviousValue = _variablesDictionary[currentVariableNode.Name] = _stringBuilderOfSelector.ToString();
                _stringBuilderOfSelector.Clear();
            }

            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Finished TryParseDataSource", string.Format("Base Implementation. {0}", _dataSourceNode));
            return result;
        }

        /// <summary>
        /// Opens the configured path from disk or the web, and the caller must dispose the stream.
        /// After logging, it returns null for an empty path, a missing file or an exception while
        /// opening. An unhandled source kind also gives null, without a log.
        /// </summary>
        protected Stream GetStream()
        {
            Stream rStream = null;
            if (string.IsNullOrEmpty(_dataSourceNode.Value))
            {
                FentetorException.AssertAndLog("ValueRemoteSource.Service: Source path can not be a null");
                return rStream;
            }
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Beginning GetStream", _dataSourceNode.ToString());

            try
            {
                switch (_dataSourceNode.SelectedDocumentSource)
                {
                    case DocumentSourceEnum.FileSystem:
                        if (!File.Exists(_dataSourceNode.Value))
                        {
                            FentetorException.AssertAndLog(string.Format("ValueRemoteSource.Service: File does not exist in file system, path: {0}", _dataSourceNode.Value));
                            return rStream;
                        }
                        rStream = File.OpenRead(_dataSourceNode.Value);
                        break;
                    case DocumentSourceEnum.Web:
                        var webClient = new WebClient();
                        rStream = webClient.OpenRead(_dataSourceNode.Value);
                        break;
                }
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog(string.Format("ValueRemoteSource.Service: Can not get stream from file: {0}", _dataSourceNode.Value), ex);
                return null;
            }
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Finished GetStream", _dataSourceNode.ToString());

            return rStream;
        }

        /// <summary>
        /// Maps the configured encoding. An unknown value is logged and yields null, which callers
        /// treat as a failed pass.
        /// </summary>
        protected Encoding GetEncoding()
        {
            Encoding rCoding = null;
            switch (_dataSourceNode.SelectedEncoding)
            {
                case EncodingEnum.Default:
                    rCoding = Encoding.Default;
                    break;
                case EncodingEnum.Win1251:
                    rCoding = Encoding.GetEncoding(1251);
                    break;
                case EncodingEnum.Win1252:
                    rCoding = Encoding.GetEncoding(1252);
                    break;
                case EncodingEnum.UTF8:
                    rCoding = Encoding.UTF8;
                    break;
                case EncodingEnum.UTF16:
                    rCoding = Encoding.Unicode;
                    break;
                default:
                    FentetorException.AssertAndLog(string.Format("ValueRemoteSource.Service: Unknown Encoding type: {0}",
                    _dataSourceNode.SelectedEncoding.ToString()));
                    break;
            }
            return rCoding;
        }

        /// <summary>
        /// Returns the trimmed inner text of each node the XPath matches, one per line, and skips
        /// nodes whose text is empty or only whitespace. An empty selector logs and returns an
        /// empty string.
        /// </summary>
        protected string XPathSelectorHandler(XmlNode source, string selector)
        {
            if (string.IsNullOrEmpty(selector))
            {
                FentetorException.AssertAndLog("ValueRemoteSource.Service: Selector can not be a null or empty");
                return string.Empty;
            }
            _stringBuilderOfHandler.Clear();
            foreach (XmlNode node in source.SelectNodes(selector))
            {
                string innerText;
                if (!string.IsNullOrEmpty(innerText = node.InnerText))
                {
                    string trimText;
                    if (!string.IsNullOrEmpty(trimText = innerText.Trim()))
                    {
                        _stringBuilderOfHandler.AppendLine(trimText);
                    }
                }
            }

            return _stringBuilderOfHandler.ToString();
        }

        /// <summary>
        /// Returns the value of every regex match on its own line, in match order; no matches give
        /// an empty string.
        /// </summary>
        protected string RegExpSelectorHandler(string source, string selector)
        {
            if (string.IsNullOrEmpty(selector))
            {
                FentetorException.AssertAndLog("ValueRemoteSource.Service: Selector can not be a null or empty");
                return string.Empty;
            }
            _stringBuilderOfHandler.Clear();
            foreach (Match rMatch in Regex.Matches(source, selector))
            {
                _stringBuilderOfHandler.AppendLine(rMatch.Value);
            }
            return _stringBuilderOfHandler.ToString();
        }

        /// <summary>
        /// Context carries the parent selector's result for nested selectors and is null at top
        /// level.
        /// </summary>
        protected abstract string SelectorSwitcher(PropertyTreeNodeContract selectorNode, string Context);

        /// <summary>
        /// Each event's type is SET_VALUE: plus the variable name, and it carries the value as
        /// plain text. A failed send is logged and the loop moves on. Events that implement
        /// IDisposable are disposed once fired.
        /// </summary>
        private void SendToValueServer()
        {
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Beginning SendToValueServer", _dataSourceNode.ToString());

            if (!_variablesDictionary.Any())
            {
                return;
            }
            foreach (var variable in _variablesDictionary)
            {
                IEvent rEvent = EventManager.CreateFentetorEvent();
                rEvent.Sender = "UNDEFINED";
                rEvent.Receiver = _dataSourceNode.EventAddress.Address;
                rEvent.Type = string.Format("SET_VALUE:{0}", variable.Key);
                rEvent.SetValue("format", "plain");
                rEvent.SetValue("value", variable.Value);
                if (!EventManager.FireEvent(rEvent))
                {
                    FentetorException.AssertAndLog(string.Format("ValueRemoteSource.Service: Can not send event with Type {0} to Reciever {1}", rEvent.Type, rEvent.Receiver));
                }
                var disposableEvent = rEvent as IDisposable;
                if (disposableEvent != null) disposableEvent.Dispose();
            }

            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Finished SendToValueServer", _dataSourceNode.ToString());
        }

        #region IDisposable Members

        /// <summary>
        /// The flag is set under the Timer lock, so a pass already running finishes first, and its
        /// OnTimerStart then refuses to restart. A source whose Timer stayed null is never marked
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            if (_disposed || Timer == null) return;

            lock (Timer)
            {
                _disposed = true;
                Timer.Stop();
                Timer.Dispose();
            }
        }

        ~AbstractDataSource()
        {
            if (!_disposed) Dispose();
        }
        #endregion
    }
}
