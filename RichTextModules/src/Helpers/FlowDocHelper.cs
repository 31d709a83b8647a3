using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace RichTextModules.Helpers
{
    public static class FlowDocHelper
    {
        /// <summary>
        /// Simple function to convert a FlowDocument to a XAML object
        /// </summary>
        /// <param name="tr"></param>
        /// <returns></returns>
        public static object ToXamlObject(this TextRange tr)
        {
            // Nice simple memory stream to get the data
            var stream = new System.IO.MemoryStream();

            // Can save the text range?  (It's not empty)
            if (tr.CanSave(DataFormats.Xaml))
            {
                // With nothing saved the stream stays empty and XamlReader.Load will fail on it.
                tr.Save(stream, DataFormats.Xaml);
            }

            // It was saved to the stream, so read it back out.
            stream.Position = 0;

            // Another way to convert 'stuff' to a XAML object.
            return XamlReader.Load(stream);
        }

        /// <summary>
        /// When the selected text is both a Block and an Inline, we don't know which type it is.
        /// This method takes the ToXamlObject returns a block, unless it is specifically an inline.
        /// </summary>
        public static Section ToSection(this TextRange tr)
        {
            var s = tr.ToXamlObject();
            if (s == null)
            {
                return null;
            }

            // An object that is neither Block nor Inline yields an empty section, not null.
            var sec = new Section();

            if (s is Block)
            {
                sec.Blocks.Add(s as Block);
            }
            else if (s is Inline)
            {
                var para = new Paragraph(s as Inline);
                sec.Blocks.Add(para);
            }

            return sec;
        }

        /// <summary>
        /// When the selected text is both a Block and an Inline, we don't know which type it is.
        /// This method takes the ToXamlObject returns a block, unless it is unspecifically an inline,
        /// then it will automatically return a paragraph containing the inline.
        /// </summary>
        public static Block ToBlock(this TextRange tr)
        {
            var s = tr.ToXamlObject();
            if (s == null)
            {
                return null;
            }

            if (s is Block block)
            {
                return block;
            }
            else if (s is Inline inline)
            {
                return new Paragraph(inline);
            }

            // Anything neither Block nor Inline gives null, which callers treat as no content.
            return null;
        }



        /// <summary>
        /// Copies a document. UI containers holding a ContentControl get a new ContentControl with the same data
        /// and the given template selector (or the original one if none is given).
        /// </summary>
        public static System.Windows.Documents.FlowDocument Copy(this System.Windows.Documents.FlowDocument doc, DataTemplateSelector templateSelectorForContentControl)
        {
            var copyDocument = new System.Windows.Documents.FlowDocument();

            foreach (var block in doc.Blocks)
            {
                // UI containers are rebuilt rather than serialized. Only those whose child is a
                // ContentControl are kept; any other container is dropped from the copy.
                if (block is BlockUIContainer blockUiContainer)
                {
                    var copyUIContainer = new BlockUIContainer();
                    copyUIContainer.DataContext = blockUiContainer.DataContext;

                    if (blockUiContainer.Child is ContentControl)
                    {
                        var copyContentControl = new ContentControl();
                        // Content is the container's DataContext, not the old control's Content.
                        copyContentControl.Content = copyUIContainer.DataContext;
                        if (templateSelectorForContentControl != null)
                        {
                            copyContentControl.ContentTemplateSelector = templateSelectorForContentControl;
                        }
                        else
                        {
                            copyContentControl.ContentTemplateSelector = (blockUiContainer.Child as ContentControl).ContentTemplateSelector;
                        }

                        copyUIContainer.Child = copyContentControl;
                        copyDocument.Blocks.Add(copyUIContainer);
                    }
                }
                else
                    copyDocument.Blocks.Add(block.Copy());
            }
            return copyDocument;
        }

        public static void SplitDocument(this System.Windows.Documents.FlowDocument fdoc, int offsetToSplit, out System.Windows.Documents.FlowDocument docBefore, out System.Windows.Documents.FlowDocument docAfter)
        {
            docBefore = new System.Windows.Documents.FlowDocument();
            docAfter = new System.Windows.Documents.FlowDocument();

            // The offset counts symbols and element edges, not characters; out of range gives a
            // null pointer, and the TextRange constructor then throws.
            var posSplit = fdoc.ContentStart.GetPositionAtOffset(offsetToSplit);

            var rBefore = new TextRange(fdoc.ContentStart, posSplit);
            var rAfter = new TextRange(posSplit, fdoc.ContentEnd);

            var bBefore = rBefore.ToBlock();
            var bAfter = rAfter.ToBlock();

            // Either part may be left empty when its range holds nothing convertible.
            if (bBefore != null) docBefore.Blocks.Add(bBefore);
            if (bAfter != null) docAfter.Blocks.Add(bAfter);
        }

        public static System.Windows.Documents.FlowDocument MergeDocuments(this IEnumerable<System.Windows.Documents.FlowDocument> documentsCollection)
        {
            var secResult = new System.Windows.Documents.Section();

            var docResult = new System.Windows.Documents.FlowDocument(secResult);

            foreach (var document in documentsCollection)
            {
                if (document != null)
                {
                    foreach (var item in document.Blocks)
                    {
                        // A XAML round trip clones each block, since a block can belong to only
                        // one document. Null documents in the input are skipped.
                        string xamlBlock = System.Windows.Markup.XamlWriter.Save(item);
                        secResult.Blocks.Add((Block)XamlReader.Parse(xamlBlock));
                    }
                }
            }

            return docResult;
        }

        /// <summary>
        /// Returns the Block previous to 'elem'
        /// </summary>
        public static Block FindBlockBefore(this BlockCollection blocks, Block elem)
        {
            Block result = null;
            foreach (Block item in blocks)
            {
                if (object.Equals(item, elem)) break;
                result = item;
            }
            return result;
        }

        /// <summary>
        /// Neither input is changed; both halves are new blocks made from XAML. The doc argument
        /// goes unused.
        /// </summary>
        public static void SplitBlock(this System.Windows.Documents.Block block, System.Windows.Documents.FlowDocument doc, System.Windows.Documents.TextPointer pos, out System.Windows.Documents.Block blockBefore, out System.Windows.Documents.Block blockAfter)
        {
            var posStart = block.ElementStart;
            var posMid = pos;
            var posEnd = block.ElementEnd;

            var rBefore = new TextRange(posStart, posMid);
            blockBefore = rBefore.ToBlock();

            var rAfter = new TextRange(posMid, posEnd);
            blockAfter = rAfter.ToBlock();
        }

        public static Block Copy(this Block block)
        {
            // Deep copy by XAML round trip; anything XamlWriter cannot write will not survive.
            string xaml = System.Windows.Markup.XamlWriter.Save(block);
            return System.Windows.Markup.XamlReader.Parse(xaml) as Block;
        }

        public static string ToXamlText(this Block tr)
        {
            var textWithXaml = System.Windows.Markup.XamlWriter.Save(tr);
            return textWithXaml;
        }


    }
}
