/*
 * Declares three enums nested in the partial MediaPlanForm class; only Versions is public, so the
 * other two are usable only inside the form.
 */
using System.Windows.Forms;
using storm.controls.planningGrid;
using D3API; // new base assembly
using storm.controls;

namespace MediaPlanner.Forms
{
    public partial class MediaPlanForm : Form, IMediaPlanEditor, IEditForm
    {
        #region Enums

        /// <summary>
        /// Members take the underlying values 0, 1 and 2 in declaration order.
        /// </summary>
        public enum Versions
        {
            /// <summary>
            /// Manager version
            /// </summary>
            Manager,
            /// <summary>
            /// Traffic Manager version
            /// </summary>
            Traffic_Manager,
            Both
        }

        /// <summary>
        /// Custom comes first, so it is the default value (0) of an unassigned field of this type.
        /// </summary>
        private enum ViewIntervalType
        {
            Custom,
            Mediaplan,
            Week1,
            Week2,
            Week4
        }

        /// <summary>
        /// Open is the zero value, so a FormState field holds Open until it is assigned.
        /// </summary>
        private enum FormState
        {
            Open,
            Closing,
            Closed
        }

        #endregion
    }
}
