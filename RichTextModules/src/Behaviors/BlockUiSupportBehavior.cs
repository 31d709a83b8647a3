/*
 * Keeps embedded UI blocks of a RichTextBox usable across copy, paste and selection. On copy,
 * GetXamlString writes the selection as XAML in which each BlockUIContainer found in the live
 * document is replaced by a fresh clone tagged with a tick number. The original container's
 * DataContext is stored in _dicBindingsMap under that number. Pasting only sets a flag; the
 * TextChanged that follows runs UpdateDataContexts, which gives each tagged top-level block its
 * stored DataContext back. The selection handler stretches a selection that starts just after an
 * embedded element back over it, and the nested type-descriptor classes let XamlWriter keep
 * bindings inside copied containers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interactivity;
using System.Windows.Markup;

using RichTextModules.Helpers;

namespace RichTextModules.Behaviors
{
    public class BlockUiSupportBehavior : Behavior<RichTextBox>
    {
        #region Fields

        /// <summary>
        /// Maps a copy-time tick number to the DataContext of the container it was cloned from;
        /// entries stay after a restore, so pasting the same clipboard content again finds them
        /// too.
        /// </summary>
        readonly Dictionary<long, object> _dicBindingsMap = new Dictionary<long, object>();

        /// <summary>
        /// Set by PasteHandler and cleared by UpdateDataContexts, so the block scan runs only on
        /// the first text change after a paste.
        /// </summary>
        private bool _needToUpdatedataContexts;

        /// <summary>
        /// Set just before this handler calls Selection.Select, so the SelectionChanged raised by
        /// that call is ignored once instead of extending the selection again.
        /// </summary>
        private bool _skipSelection;

        #endregion Fields

        #region Methods

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.TextChanged += AssociatedObjectOnTextChanged;
            AssociatedObject.SelectionChanged += AssociatedObjectOnSelectionChanged;

            // Inside this class these names resolve to the nested helper types, not the
            // namespace-level ones; both registrations are global to TypeDescriptor.
            EditorHelper.Register<BindingExpression, BindingConvertor>();
            TypeDescriptor.AddProvider(new BindingTypeDescriptionProvider(), typeof(Binding));

            // Hooked through DataObject so the XAML written on copy can be replaced and so pastes
            // can be noticed.
            DataObject.AddCopyingHandler(AssociatedObject, CopyHandler);
            DataObject.AddPastingHandler(AssociatedObject, PasteHandler);
        }

        /// <summary>
        /// to solve issue: when UI textbox is selected via selected mode, selection should skip UI textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AssociatedObjectOnSelectionChanged(object sender, RoutedEventArgs e)
        {
            var rtb = AssociatedObject;
            if (_skipSelection)
            {
                _skipSelection = false;
                return;
            }

            var start = rtb.Selection.Start;
            // A backward context of EmbeddedElement means the selection starts right after an
            // embedded UI element.
            var ctx = start.GetPointerContext(LogicalDirection.Backward);
            if (ctx == TextPointerContext.EmbeddedElement)
            {
                // The end is kept as a symbol offset and turned back into a forward-gravity
                // pointer for the new range.
                var offset = rtb.Document.ContentStart.GetOffsetToPosition(rtb.Selection.End);
                // Two backward context steps move the start in front of the embedded element and
                // then one more symbol back.
                var tpLeft = rtb.Selection.Start.GetNextContextPosition(LogicalDirection.Backward);
                if (tpLeft != null)//to solve there's just one UI textbox, so can't set previous TextPointer, so throw exception
                {
                    tpLeft = tpLeft.GetNextContextPosition(LogicalDirection.Backward);
                }
                var tpRight = rtb.Document.ContentStart.GetPositionAtOffset(offset, LogicalDirection.Forward);
                if (tpLeft != null && tpRight != null)
                {
                    _skipSelection = true;
                    rtb.Selection.Select(tpLeft, tpRight);
                }
            }
        }

        void AssociatedObjectOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            // Runs on every text change, but returns at once unless a paste has set the flag.
            UpdateDataContexts();
        }

        /// <summary>
        /// Text and selection handlers are removed when detaching.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.TextChanged -= AssociatedObjectOnTextChanged;
            AssociatedObject.SelectionChanged -= AssociatedObjectOnSelectionChanged;
            DataObject.RemoveCopyingHandler(AssociatedObject, CopyHandler);
            DataObject.RemovePastingHandler(AssociatedObject, PasteHandler);
        }

        private void PasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Pasting is raised before the content is inserted, so restoring waits for the
            // TextChanged that follows.
            _needToUpdatedataContexts = true;
        }

        /// <summary>
        /// when copy BlockUIContainer object; create new BlockUIContainer in the copied xaml
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyHandler(object sender, DataObjectCopyingEventArgs e)
        {
            // Any XAML already on the data object is replaced by the version holding cloned,
            // tagged containers; other formats are left as they are.
            var xamlString = GetXamlString(AssociatedObject.Selection);
            e.DataObject.SetData(DataFormats.Xaml, xamlString);
        }

        /// <summary>
        /// restore dataContext for UI textbox
        /// </summary>
        private void UpdateDataContexts()
        {
            if (!_needToUpdatedataContexts)
                return;

            object bindingData;
            foreach (var block in AssociatedObject.Document.Blocks)
            {
                // Only top-level blocks are checked; a block matches when its Tag holds a long
                // that is a key in the map.
                if (block.Tag is long && _dicBindingsMap.TryGetValue((long)block.Tag, out bindingData))
                {
                    block.DataContext = bindingData;
                    // Clearing Tag keeps a later paste scan from restoring this block again.
                    block.Tag = null;
                }
            }
            _needToUpdatedataContexts = false;
        }

        /// <summary>
        /// to solve issue: there's no dependency between tag and lifetime of document
        /// </summary>
        /// <param name="tr"></param>
        /// <returns></returns>
        private string GetXamlString(TextRange tr)
        {
            // Only a Section result gets the container handling; any other object is saved as it
            // is, and null yields null.
            var xObj = tr.ToXamlObject();

            // Offset of the selection start in the live document, used to map positions in the
            // copy back onto it.
            var curOffset = AssociatedObject.Document.ContentStart.GetOffsetToPosition(tr.Start);

            if (xObj != null)
            {
                if (xObj is Section)
                {
                    var sec = xObj as Section;
                    // Paragraphs with exactly one inline; ToArray fixes the list, so sec.Blocks
                    // can be changed inside the loop.
                    var lst =
                        sec.Blocks.Where(c => c is Paragraph && ((c as Paragraph).Inlines.Count == 1)).Select(
                            c => c as Paragraph).ToArray();
                    foreach (var block in lst)
                    {
                        var run = block.Inlines.FirstInline as Run;
                        if (run != null)
                        {
                            // A paragraph whose only run is a single space is checked against the
                            // live document for a container at the same spot.
                            if (run.Text == " ")
                            {
                                // Example: if the selection starts at offset 40 and the paragraph
                                // begins 12 symbols into the section, the live position is 52, and
                                // a BlockUIContainer is looked for on either side of it.
                                var offset = sec.ElementStart.GetOffsetToPosition(block.ElementStart);
                                var tempTp =
                                    AssociatedObject.Document.ContentStart.GetPositionAtOffset(curOffset + offset);
                                if (tempTp != null)
                                {
                                    var blockUiContainer = tempTp.GetAdjacentElement(LogicalDirection.Backward) as BlockUIContainer;
                                    if (blockUiContainer == null)
                                        blockUiContainer = tempTp.GetAdjacentElement(LogicalDirection.Forward) as BlockUIContainer;

                                    if (blockUiContainer != null)
                                    {
                                        // This yields block itself; the block before it decides
                                        // where the clone is inserted.
                                        var referPara = sec.Blocks.FirstOrDefault(c => Equals(c, block));
                                        var beforePara = sec.Blocks.FindBlockBefore(referPara);

                                        // Saving and then parsing the live container gives a
                                        // separate object tree that can go into the section
                                        // without touching the live document.
                                        var xaml = XamlWriter.Save(blockUiContainer);
                                        var newBlockUiContainer = XamlReader.Parse(xaml) as Block;

                                        if (newBlockUiContainer != null)
                                        {
                                            //parse XamlObject的BlockUIContainer会丢失Tag,DataContext属性
                                            var tag = DateTime.Now.Ticks;
                                            newBlockUiContainer.Tag = tag;
                                            // Keyed by the tick so UpdateDataContexts can give the
                                            // pasted clone the original DataContext; an equal tick
                                            // overwrites the earlier entry.
                                            _dicBindingsMap[tag] = blockUiContainer.DataContext;

                                            // With a predecessor present, the clone takes the
                                            // removed paragraph's place.
                                            if (beforePara != null)
                                            {
                                                sec.Blocks.Remove(block);
                                                sec.Blocks.InsertAfter(beforePara, newBlockUiContainer);
                                            }
                                            else
                                            {
                                                sec.Blocks.Remove(block); //delete space paragraph
                                                // When the paragraph was first, an empty paragraph
                                                // is put at the front and the clone follows it; a
                                                // section left empty gets that paragraph appended
                                                // instead.
                                                var firstParagraph = sec.Blocks.FirstOrDefault();
                                                if (firstParagraph != null)
                                                {
                                                    var newP = new Paragraph(); //to protect BlockUIContainer be first element
                                                    sec.Blocks.InsertBefore(firstParagraph, newP);
                                                    sec.Blocks.InsertAfter(newP, (Block)newBlockUiContainer);
                                                }
                                                else
                                                {
                                                    var newP = new Paragraph(); //to protect BlockUIContainer be first element
                                                    sec.Blocks.Add(newP);
                                                    sec.Blocks.InsertAfter(newP, (Block)newBlockUiContainer);
                                                }
                                            }
                                        }

                                        System.Threading.Thread.Sleep(1);//to make Tag difference
                                    }
                                }
                            }
                        }
                    }

                    // The altered section is serialized with the nested descriptor registrations
                    // in effect, which shape how bindings inside the cloned containers are
                    // written.
                    return XamlWriter.Save(sec);
                }

                return XamlWriter.Save(xObj);
            }

            return null;
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Same as the namespace-level helper; this copy is the one OnAttached calls.
        /// </summary>
        internal static class EditorHelper
        {
            public static void Register<T, TC>()
            {
                TypeDescriptor.AddAttributes(typeof(T), new TypeConverterAttribute(typeof(TC)));
            }
        }

        /// <summary>
        /// Registered for Binding by OnAttached; it wraps instances in the namespace-level
        /// BindingCustomTypeDescriptor, which is named in full below.
        /// </summary>
        private class BindingTypeDescriptionProvider : TypeDescriptionProvider
        {
            private static TypeDescriptionProvider defaultTypeProvider = TypeDescriptor.GetProvider(typeof(Binding));

            public BindingTypeDescriptionProvider()
                : base(defaultTypeProvider)
            {
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                ICustomTypeDescriptor defaultDescriptor = base.GetTypeDescriptor(objectType, instance);
                return instance == null
                    ? defaultDescriptor
                    : new RichTextModules.Behaviors.BindingCustomTypeDescriptor(defaultDescriptor);
            }
        }

        /// <summary>
        /// Same Source and ValidationRules swap as the namespace-level descriptor.
        /// </summary>
        private class BindingCustomTypeDescriptor : CustomTypeDescriptor
        {
            public BindingCustomTypeDescriptor(ICustomTypeDescriptor parent)
                : base(parent)
            {
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(new Attribute[0]);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                var pdc =
                    new PropertyDescriptorCollection(base.GetProperties().Cast<PropertyDescriptor>().ToArray());
                foreach (
                    var prop in
                        new[] { "Source", "ValidationRules" }.Select(x => pdc.Find(x, false)))
                {
                    var temp =
                        TypeDescriptor.CreateProperty(
                            typeof(Binding),
                            prop, new DefaultValueAttribute(null),
                            new DesignerSerializationVisibilityAttribute(
                                DesignerSerializationVisibility.Content));
                    pdc.Add(temp);
                    pdc.Remove(prop);
                }
                return pdc;
            }
        }

        /// <summary>
        /// Registered for BindingExpression by OnAttached; when a MarkupExtension is requested, it
        /// returns the expression's ParentBinding and throws a plain Exception for any other value.
        /// </summary>
        private class BindingConvertor : ExpressionConverter
        {
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(MarkupExtension))
                {
                    return true;
                }
                return false;
            }

            public override object ConvertTo(
                ITypeDescriptorContext context, CultureInfo culture, object value,
                Type destinationType)
            {
                if (destinationType == typeof(MarkupExtension))
                {
                    var binding = value as BindingExpression;
                    if (binding == null)
                    {
                        throw new Exception();
                    }
                    return binding.ParentBinding;
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        #endregion Nested Types
    }
}
