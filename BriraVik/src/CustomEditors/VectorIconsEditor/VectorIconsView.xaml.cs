/*
 * Content of an icon selection window, where double-clicking an item in a list confirms the choice
 * by marking the host window's result as OK and closing it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Controls.AttachedProperties;
using TORBEVIA.Components.SettingsEditorControl.Helpers;

namespace BriraVik.CustomEditors.VectorIconsEditor
{
    public partial class VectorIconsView
    {
        public VectorIconsView()
        {
            InitializeComponent();
        }

        #region Events
        #region Resource events

        /// <summary>
        /// The original source is walked up to a ListBoxItem, so a double-click on empty list space
        /// does nothing. The window is found from this view, and its MessageBoxResult attached
        /// property is set to OK before Close, so the result is in place when the window closes.
        /// </summary>
        private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var element_on_click = (FrameworkElement)e.OriginalSource;

            var list_box_item = VisualHelper.TryFindParent<ListBoxItem>(element_on_click);
            if (list_box_item != null)
            {
                var wnd = VisualHelper.TryFindParent<Window>(this);
                if (wnd == null)
                    return;

                WindowAttachedProperties.SetMessageBoxResult(wnd, MessageBoxResult.OK);
                wnd.Close();
            }
        }

        #endregion
        #endregion
    }
}
