/*
 * Lets an embedded UI block in a RichTextBox be dragged to another place in the same document. On
 * drag enter, when the dragged data carries no non-blank text, the BlockUIContainer under the
 * pointer is stored in the data object under MyDataFormat. On drop, that container is moved so
 * that it splits the block under the drop point. The constructor registers the namespace-level
 * binding converter and descriptor provider, and these affect Binding serialization across the
 * whole process.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interactivity;

using RichTextModules.Helpers;

namespace RichTextModules.Behaviors
{
    public class DragBehavior : Behavior<RichTextBox>
    {
        #region Constants and Fields

        /// <summary>
        /// Format name under which the dragged BlockUIContainer object itself travels from drag
        /// enter to drop.
        /// </summary>
        private const string MyDataFormat = "MyDataFormat";

        private readonly HitTestFor _hitTest = new HitTestFor();

        #endregion

        #region Constructors and Destructors

        public DragBehavior()
        {
            // These resolve to the namespace-level types; the nested ones in
            // BlockUiSupportBehavior are not visible from this class.
            EditorHelper.Register<BindingExpression, BindingConvertor>();
            TypeDescriptor.AddProvider(new BindingTypeDescriptionProvider(),
                typeof(Binding));
        }

        #endregion

        #region Methods

        private void PasteHandler(object sender, DataObjectPastingEventArgs e)
        {
        }

        private void CopyHandler(object sender, DataObjectCopyingEventArgs e)
        {
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            DataObject.AddCopyingHandler(AssociatedObject, CopyHandler);
            DataObject.AddPastingHandler(AssociatedObject, PasteHandler);

            AssociatedObject.PreviewDragEnter += AssociatedObjectOnPreviewDragEnter;
            AssociatedObject.PreviewDrop += AssociatedObjectOnPreviewDrop;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();


            AssociatedObject.PreviewDragEnter -= AssociatedObjectOnPreviewDragEnter;
            AssociatedObject.PreviewDrop -= AssociatedObjectOnPreviewDrop;
        }

        /// <summary>
        /// if drag start point is on BlockUIContainer, then set data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AssociatedObjectOnPreviewDragEnter(object sender, DragEventArgs e)
        {
            // Only drags with no non-blank text are treated as container drags; dragging a
            // selected word, for example, skips the hit test.
            if (string.IsNullOrWhiteSpace(e.Data.GetData(DataFormats.Text) as string)) //text is null
            {
                var curPoint = e.GetPosition(AssociatedObject);
                var r = _hitTest.HitTestForControl(curPoint, AssociatedObject, typeof (FrameworkElement));
                var blockContainer = r.VisualHit.TryFindParent<BlockUIContainer>();
                if (blockContainer != null)
                {
                    e.Data.SetData(MyDataFormat, blockContainer);
                }
            }

            // The event is marked handled in every case, whether or not a container was found.
            e.Handled = true;
        }

        /// <summary>
        /// drag to one place in RichTextBox area and not on textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AssociatedObjectOnPreviewDrop(object sender, DragEventArgs e)
        {
            // Data without a container falls through unhandled, so the box's normal drop runs.
            var blockUiContainer = e.Data.GetData(MyDataFormat) as BlockUIContainer;
            if (blockUiContainer != null)
            {
                DropWithFlowDoc(e, blockUiContainer);
                e.Handled = true;
            }
        }

        /// <summary>
        ///     update dragEnter Area;
        ///     dragEnter Area is a block,which must be divided to 2 part: dragEnter Area will become one block container which include left part of divided block
        ///     other part of divided block
        /// </summary>
        /// <param name="e"></param>
        /// <param name="mBlock"></param>
        private void DropWithFlowDoc(DragEventArgs e, BlockUIContainer mBlock)
        {
            var curPoint = e.GetPosition(AssociatedObject);
            // With snapToText true, the nearest text position is returned even when the point is
            // not over a character.
            var tp = AssociatedObject.GetPositionFromPoint(curPoint, true);

            if (tp != null)
            {
                var block = tp.Parent.TryFindParent<Block>();
                if (block != null)
                {
                    Block block1;
                    Block block2;
                    // SplitBlock gives the parts of block before and after tp; if either part is
                    // null, nothing is moved.
                    block.SplitBlock(AssociatedObject.Document, tp, out block1, out block2);

                    if (block1 != null && block2 != null)
                    {
                        // Order matters here: block stays in the collection as the anchor until
                        // the end, and mBlock is removed before it is reinserted, since a block
                        // can sit in only one collection. The result replaces block with block1,
                        // mBlock, block2.
                        AssociatedObject.Document.Blocks.InsertAfter(block, block1);
                        AssociatedObject.Document.Blocks.Remove(mBlock);
                        AssociatedObject.Document.Blocks.InsertAfter(block1, mBlock);
                        AssociatedObject.Document.Blocks.InsertAfter(mBlock, block2);
                        AssociatedObject.Document.Blocks.Remove(block);
                    }
                }
            }
        }
        #endregion
    }
}
