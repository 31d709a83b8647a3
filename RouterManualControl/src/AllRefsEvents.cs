/*
 * Delegates and one enum that tie forms and items to the matrix layer: each save delegate receives
 * the owner form, the item and an IAcyncResult, and each check delegate returns a bool or a
 * CheckTemplateResult.
 */
using D3API.Common.Generic;
using MatrixTypes;
using System.Windows.Forms;

namespace RouterManualControl
{
    public delegate void MatrixQueueStateEvent();

    public delegate void CommutationEvent(IButtonData item, bool stateEquals);

    public delegate void ExecuteCustomItem(ICustomItem item);

    /// <summary>
    /// The only delegate here that returns a value, an object looked up by request id.
    /// </summary>
    public delegate object MatrixNormalReplyEvent(string reqId);

    public delegate void TryToSavePreset(Form ownerForm, PresetItem item, IAcyncResult asyncResult);
    public delegate void TryToSaveMacros(Form ownerForm, MacrosItem item, IAcyncResult asyncResult);

    namespace Templates
    {
        /// <summary>
        /// Result type returned by CheckTemplate; Ok is its default value.
        /// </summary>
        public enum CheckTemplateResult
        {
            Ok,
            NameExists,
            StartDateExists
        }
        public delegate CheckTemplateResult CheckTemplate(IScheduleTemplate item);

        public delegate void TryToSaveTemplate(Form ownerForm, IScheduleTemplate item, IAcyncResult asyncResult);
    }

    namespace Layout
    {
        public delegate bool CheckLayoutName(ILayoutItem item);

        public delegate void TryToSaveLayout(Form ownerForm, ILayoutItem item, IAcyncResult asyncResult);
    }

    namespace MatrixLayout
    {
        /// <summary>
        /// Same names as in the Layout namespace but typed to IMatrixLayoutItem; the separate
        /// namespaces keep the two pairs apart.
        /// </summary>
        public delegate bool CheckLayoutName(IMatrixLayoutItem item);

        public delegate void TryToSaveLayout(Form ownerForm, IMatrixLayoutItem item, IAcyncResult asyncResult);
    }
}
