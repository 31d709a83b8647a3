/*
 * Property-grid editor that edits TimeSpan values in a modal TimeEditForm dialog.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using D3API.Common.Forms;

namespace D3API.Common.GridEditors
{
    public class TimeSpanEditor : UITypeEditor
    {

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// A null value is returned untouched, and any other value must be a TimeSpan. Without the
        /// editor service the value comes back unchanged; with it, only an OK result replaces it,
        /// and days are lost because the dialog shows hours, minutes and seconds only.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null) return value;
            IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            var src = (TimeSpan)value;

            if (editorService != null)
            {
                using (var dialog = new TimeEditForm())
                {
                    dialog.TimeValue = src;
                    if (editorService.ShowDialog(dialog) == System.Windows.Forms.DialogResult.OK)
                        value = dialog.TimeValue;
                }
            }
            return value;
        }

    }
}
