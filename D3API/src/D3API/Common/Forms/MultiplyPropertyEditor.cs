/*
 * Dialog around MultiplyPropertyEditorUserControl that edits several objects at once. TuneObjects
 * and Tune pass the objects straight to the control. The OK button closes the dialog only when the
 * control's CheckControlSettings passes. Dispose also disposes the control explicitly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace D3API.Common.Forms
{
    /// <summary>
    /// форма для редактирования свойств нескольких объектов
    /// </summary>
    public partial class MultiplyPropertyEditor : Form, IEditorWindow
    {
        public MultiplyPropertyEditor()
        {
            InitializeComponent();
        }

        public void TuneObjects(System.Collections.IEnumerable settingsObjects, string name_property)
        {
            multiplyPropertyEditorUserControl.TuneObjects(settingsObjects, name_property);
        }

        public void Tune(System.Collections.Generic.IEnumerable<ISettingsObject> settingsObjects)
        {
            multiplyPropertyEditorUserControl.Tune(settingsObjects);
        }
        
        /// <summary>
        /// OkBtn has no DialogResult of its own, so the dialog stays open until this handler sets
        /// OK.
        /// </summary>
        private void OnSaveChanges(object sender, EventArgs e)
        {
            if (multiplyPropertyEditorUserControl.CheckControlSettings() == false)
            {
                return;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Освобождает ресурсы
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Disposed here directly as well as through the form's Controls collection.
                multiplyPropertyEditorUserControl.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
