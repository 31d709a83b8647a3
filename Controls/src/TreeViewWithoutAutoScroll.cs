/*
 * TreeView whose item containers are TreeViewItemEx instances. After its template is applied, it
 * subscribes to the ScrollChanged event of the template's ScrollViewer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;

namespace Controls
{
    class TreeViewWithoutAutoScroll : TreeView
    {
        ScrollViewer sv;
        public TreeViewWithoutAutoScroll()
            : base()
        {

        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must name its ScrollViewer "_tv_scrollviewer_". If it does not, sv
            // stays null and no handler is attached.
            sv = this.GetTemplateChild("_tv_scrollviewer_") as ScrollViewer;
            if (sv != null)
            {
                sv.ScrollChanged += new ScrollChangedEventHandler(sv_ScrollChanged);
            }
        }

        void sv_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        private class TreeViewItemEx : TreeViewItem
        {
            public TreeViewItemEx()
            {
                RequestBringIntoView += new RequestBringIntoViewEventHandler(TreeViewItemEx_RequestBringIntoView);
                PreviewKeyUp += new KeyEventHandler(TreeViewItemEx_PreviewKeyUp);
                PreviewKeyDown += new KeyEventHandler(TreeViewItemEx_PreviewKeyDown);
            }

            void TreeViewItemEx_PreviewKeyUp(object sender, KeyEventArgs e)
            {
            }

            void TreeViewItemEx_PreviewKeyDown(object sender, KeyEventArgs e)
            {
            }

            void TreeViewItemEx_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
            {
            }


        }

        /// <summary>
        /// An item that is already a TreeViewItemEx is shown as it is. Any other item, including a
        /// plain TreeViewItem, gets a new TreeViewItemEx from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is TreeViewItemEx);
        }

        /// <summary>
        /// Applies to this tree's own top-level items. Deeper levels get their containers from the
        /// TreeViewItem base class.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            TreeViewItemEx li = new TreeViewItemEx();
            return li;
        }
    }

}
