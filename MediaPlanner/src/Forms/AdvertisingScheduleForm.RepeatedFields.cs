/*
 * Holds the state shared by the parts of the form (the grid view model, owning component, schedule
 * and vertical-grid multi-selection), and imports SendMessage from User32.dll.
 */
namespace MediaPlanner.Forms
{
    #region Using Directives

    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using MediaPlanner.ObjectModel;

    #endregion

    public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
    {
        #region Fields
        private AdvertisingGridView advertisingGridView;
        private MediaPlannerControl CurrentComponent;
        private Schedule AdvertisingSchedule;
        /// <summary>
        /// The int parameter spotsCount in CreateVerticalGrid and RemidVerticalGrid hides this
        /// column field inside those methods.
        /// </summary>
        private DataGridViewTextBoxColumn spotsCount;
        #endregion

        #region Public Properties

        private MultiSelection verticalGridMultiSelection;

        #endregion

        /// <summary>
        /// This is the Win32 SendMessage, which is separate from the CurrentComponent.SendMessage
        /// used for error reports.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int SendMessage(
              IntPtr hWnd,         // handle to destination window
              int Msg,          // message
              int wParam,       // first message parameter
              int lParam        // second message parameter
              );
    }
}
