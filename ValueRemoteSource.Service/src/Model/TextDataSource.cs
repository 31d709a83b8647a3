/*
 * Plain-text source. It reads the whole document into a string with the configured encoding, then
 * lets the base pass resolve each variable's selectors against that string with regular
 * expressions. A nested selector searches its parent selector's result.
 */
using ValueRemoteSource.Client;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.ViewModel;
using ValueRemoteSource.Client.Helpers;
using Solrovan;
using Solrovan.Sys;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace ValueRemoteSource.Service.Model
{
    internal class TextDataSource : AbstractDataSource
    {

        #region Attributes

        private string _textContext;

        #endregion Attributes

        #region Constructors

        public TextDataSource(PropertyTreeNodeContract dataSourceNode)
            : base(dataSourceNode)
        {
            if (_dataSourceNode.SelectedDocumentType != DocumentTypeEnum.PlainText)
            {
                FentetorException.AssertAndLog("DataSourceNode transfer in constructor of TextDataSource as parameter has invalid SelectedDocumentType");
            }
        }

        #endregion Constructors

        #region Private Functions

        /// <summary>
        /// Returns false, which skips the send, if the stream or the encoding can't be obtained.
        /// The reader may switch encoding when the data begins with a byte order mark, and
        /// disposing it also closes the stream.
        /// </summary>
        protected override bool TryParseDataSource()
        {
            Stream docStream;

            if ((docStream = GetStream()) == null)
            {
                return false;
            }
            Encoding currentEncoding;
            if ((currentEncoding = GetEncoding()) == null)
            {
                return false;
            }
            using (var streamReader = new StreamReader(docStream, currentEncoding, true))
            {
                _textContext = streamReader.ReadToEnd();
            }
            return base.TryParseDataSource();
        }

        protected override string SelectorSwitcher(PropertyTreeNodeContract selectorNode, string Context)
        {
            string returnValue = null;

            SelectorPropertyTreeNode node = (SelectorPropertyTreeNode)selectorNode.Current;

            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Beginning SelectorSwitcher", string.Format("TextDataSource. {0}", node));

            switch (node.SelectedSelectorType)
            {
                case SelectorTypeEnum.XPath:
                    FentetorException.AssertAndLog("Can not use XPath in text document");
                    return returnValue;
                case SelectorTypeEnum.RegExp:
                    // A top-level call searches the whole text. A nested call searches its
                    // parent's matches, but falls back to the whole text when those are empty.
                    string current = string.IsNullOrEmpty(Context) ? _textContext : Context;
                    returnValue = RegExpSelectorHandler(current, node.Value);
                    break;
            }

            // When there are children, the node's own matches only feed them. The result becomes
            // each child's result followed by NewLine; for example, a parent giving "12" and a
            // child \d give "1", NewLine, "2", NewLine, NewLine.
            if (selectorNode.Childrens.Any())
            {
                string writedValue = string.Empty;
                foreach (PropertyTreeNodeContract child in selectorNode.Childrens)
                {
                    writedValue = string.Format("{0}{1}{2}", writedValue, SelectorSwitcher(child, returnValue), Environment.NewLine);
                }
                returnValue = writedValue;
            }
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Finished SelectorSwitcher", string.Format("TextDataSource. Result: {0}, {1}", returnValue.TrimEnd(), node));

            return returnValue;
        }

        #endregion Private Functions
    }
}
