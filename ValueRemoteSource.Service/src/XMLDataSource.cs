/*
 * Loads an XML data source into a document and answers selector trees against it.
 * TryParseDataSource reads the base class's stream with its encoding, drops characters XML
 * forbids, buffers the rest in memory and loads it into _xmlDocument. SelectorSwitcher queries
 * that document, so parsing must succeed first. SelectorSwitcher runs an XPath or
 * regular-expression selector and passes its result to each child selector, recursing down the
 * tree.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using Solrovan;
using Solrovan.Sys;
using ValueRemoteSource.Client;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.ViewModel;

namespace ValueRemoteSource.Service
{
	class XMLDataSource : AbstractDataSource
	{
		/// <summary>
		/// Assigned by TryParseDataSource just before Load, so it is non-null even when loading
		/// throws, and null only if parsing never reached that point.
		/// </summary>
		private XmlDocument _xmlDocument;

		public XMLDataSource(PropertyTreeNodeContract dataSourceNode)
			: base(dataSourceNode)
		{
			if (_dataSourceNode.SelectedDocumentType != DocumentTypeEnum.XML)
			{
				FentetorException.AssertAndLog("ValueRemoteSource.Service: DataSourceNode transfer in constructor of XMLDataSource as parameter has invalid SelectedDocumentType");
			}
		}

		protected override bool TryParseDataSource()
		{
			if (!(GetStream() is Stream context))
			{
				return false;
			}

			if (!(GetEncoding() is Encoding encoding))
			{
				return false;
			}

			// The filtered text is re-encoded by the writer's default encoding, not the source
			// encoding, so the XML reader reads it back with that same encoding.
			var mStream = new MemoryStream();
			var writer = new StreamWriter(mStream);
			using (var reader = new StreamReader(context, encoding, true))
			{
				var characterFromStream = 0;
				char? highSurrogate = null;
				while ((characterFromStream = reader.Read()) != -1)
				{
					var chr = (char)characterFromStream;
					// Characters outside the XML range are dropped; a surrogate pair is tested as
					// one character.
					if (highSurrogate.HasValue && char.IsLowSurrogate(chr) && XmlConvert.IsXmlSurrogatePair(chr, highSurrogate.Value))
					{
						writer.Write(highSurrogate.Value);
						writer.Write(chr);
						highSurrogate = null;
						continue;
					}
					// A high surrogate is held back rather than written, since IsXmlChar rejects
					// it on its own; if the next char does not complete a valid pair, it is
					// silently lost.
					highSurrogate = char.IsHighSurrogate(chr) ? chr : (char?)null;
					if (XmlConvert.IsXmlChar(chr))
					{
						writer.Write(chr);
					}
				}
			}
			writer.Flush();
			mStream.Seek(0, SeekOrigin.Begin);

			// Character checking is off because the loop above already removed characters outside
			// the XML range.
			var settings = new XmlReaderSettings { CheckCharacters = false };

			var xmlReader = XmlReader.Create(new StreamReader(mStream, writer.Encoding), settings);
			_xmlDocument = new XmlDocument();

			try
			{
				_xmlDocument.Load(xmlReader);
			}
			catch (System.Xml.XmlException ex)
			{
				FentetorException.AssertAndLog("ValueRemoteSource.Service: XmlException Can not load current xml document", ex);
				return false;
			}
			finally
			{
				xmlReader.Dispose();
				writer.Dispose();
			}

			// Base parsing runs only after the document loaded without an XmlException.
			return base.TryParseDataSource();
		}

		protected override string SelectorSwitcher(PropertyTreeNodeContract selectorNode, string Context)
		{
			string result = null;

			var mainSelector = (SelectorPropertyTreeNode)selectorNode.Current;
			DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Beginning SelectorSwitcher", $"XmlDataSource. {mainSelector.ToString()}");

			switch (mainSelector.SelectedSelectorType)
			{
				case SelectorTypeEnum.XPath:
					// XPath always evaluates against the whole document, so under a parent
					// selector (non-empty Context) it logs and yields null.
					if (!string.IsNullOrEmpty(Context))
					{
						FentetorException.AssertAndLog("ValueRemoteSource.Service: Context must be a null when you using XPath");
						return result;
					}
					result = this.XPathSelectorHandler(_xmlDocument, mainSelector.Value);
					break;
				case SelectorTypeEnum.RegExp:
					// A root regex searches the document's InnerXml, while a child regex searches
					// its parent's result.
					string ctx = string.IsNullOrEmpty(Context) ? _xmlDocument.InnerXml : Context;
					result = this.RegExpSelectorHandler(ctx, mainSelector.Value);
					break;
			}

			if (selectorNode.Childrens.Any())
			{
				string joinedResult = string.Empty;
				foreach(var selector in selectorNode.Childrens)
				{
					// Every child receives the same parent result, and their outputs are
					// concatenated, each followed by Environment.NewLine, e.g. children returning
					// "a" and "b" give "a", newline, "b", newline.
					joinedResult += SelectorSwitcher(selector, result) + Environment.NewLine;
				}
				result = joinedResult;
			}
			DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Finished SelectorSwitcher", $"XmlDataSource. Result: {result.TrimEnd()}, {mainSelector.ToString()}");
			return result;
		}
	}
}
