/*
 * A property-grid editor that opens ScheduleSelectorForm as a modal dialog to edit a list of
 * strings. When the dialog ends with OK, it returns the form's Schedules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using D3API.Common.Forms;


namespace D3API.Common.GridEditors
{
    public class ScheduleSelector: UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            List<string> lst = value as List<string>;

            // Without the editor service or a List<string> value, the dialog is skipped and the
            // value comes back unchanged. Closing with anything but OK also returns the original
            // value.
            if (svc != null && lst != null)
            {
                using (ScheduleSelectorForm f = new ScheduleSelectorForm())
                {
                    f.Schedules = lst;
                    if (svc.ShowDialog(f) == System.Windows.Forms.DialogResult.OK)
                    {
                        value = f.Schedules;
                    }
                }
            }

            return value;
        }
    }
}
