/*
 * Code-behind for the devices view. It intercepts the mouse wheel on a ScrollViewer and raises it
 * again from that viewer.
 */
#region Using Directives

using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace Intercom.ClientEmulator.Views
{
    /// <summary>
    /// The interaction logic for devicesview.xaml.
    /// </summary>
    public partial class DevicesView : UserControl
    {
        #region Constructors

        public DevicesView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the preview event handled, which stops normal routing. It then raises a new
        /// bubbling MouseWheel with the same device, timestamp and delta, starting at the
        /// ScrollViewer itself.
        /// </summary>
        private void Scroll_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollviev = (ScrollViewer) sender;

            e.Handled = true;
            var en = new MouseWheelEventArgs(e.MouseDevice,
                e.Timestamp, e.Delta);
            en.RoutedEvent = MouseWheelEvent;

            scrollviev.RaiseEvent(en);
        }

        #endregion
    }
}
