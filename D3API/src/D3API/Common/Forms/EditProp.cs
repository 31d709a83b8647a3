/*
 * Shows a dialog that edits one object through an ITunable editor control chosen by TunableHelpers
 * for that object. The constructor hands the object to the editor, docks the editor in Panel2 and
 * sizes the form around it. If there is no object, no editor, or the editor rejects the object,
 * the property area is hidden instead. When the dialog closes with OK, FormClosing runs
 * ValidateObject and cancels the close on any failure. The title properties set up the header box.
 * The extra button runs ExternalBtnHandler and keeps the dialog open.
 */
using Solrovan;
using D3API.Common.Tunable;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace D3API.Common.Forms
{
    public partial class EditProp : Form
    {
        /// <summary>
        /// Set only after the editor has accepted the object, so it stays null in every case where
        /// the property area is hidden.
        /// </summary>
        private ITunable Editor;
        private object ToEdit;

        /// <summary>
        /// Валидатор для функции проверки корректности имени
        /// </summary>
        public ValidableNameHandler NameValidator;
        /// <summary>
        /// Дополнительная функция для обработки при нажатии на дополнительную кнопку
        /// </summary>
        public Action<object, EventArgs> ExternalBtnHandler;

        // Helper is class that makes property grid editor work in nice and standard way
        private class EditHelper<T>
        {
            /// <summary>
            /// Holds the object cast to T, so the constructor throws InvalidCastException when the
            /// object is not a T.
            /// </summary>
            private T RealObject;
            public EditHelper(object obj)
            {
                RealObject = (T)obj;
            }

            [Description("General attribute")]
            [Category("Appearance")]
            public T Editable
            {
                get { return RealObject; }
                set { RealObject = value; }
            }
        }

        public object EditingObject
        {
            get { return ToEdit; }
        }

        public bool TitleEditable
        {
            set { TitleLabel.Enabled = value; }
        }

        public bool TitleVisible
        {
            set
            {
                // Hiding the title also moves the property box up into the title's place, so no
                // empty gap is left. Showing it again does not move the box back.
                TitleLabel.Enabled = value;
                TitleLabel.Visible = value;
                if (!value)
                {
                    PropertyBox.Location = TitleLabel.Location;
                }
            }
        }

        public String TitleText
        {
            set { TitleLabel.Text = value; }
            get { return TitleLabel.Text; }
        }

        public String TitleValue
        {
            set { TitleEdit.Text = value; }
            get { return TitleEdit.Text; }
        }

        public String PropBoxTitle
        {
            set { PropertyBox.Text = value; }
            get { return PropertyBox.Text; }
        }

        public String ExternalBtnText
        {
            set
            {
                // Setting the text is what makes the extra button visible.
                ExternalButton.Text = value;
                ExternalButton.Visible = true;
            }
            get { return ExternalButton.Text; }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: name validator, then the
        /// object's own IValidable check, then the editor. Each failure shows a message and returns
        /// false.
        /// </summary>
        private bool ValidateObject()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditProp));
            string errorMsg = null;

            if (NameValidator != null && !NameValidator(TitleEdit.Text, out errorMsg))
            {
                MessageBox.Show(errorMsg,
                    resources.GetString("caption_Warning"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            if (ToEdit is IValidable && !((IValidable)ToEdit).Validate(out errorMsg))
            {
                MessageBox.Show(errorMsg,
                                resources.GetString("caption_Warning"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return false;
            }

            try
            {
                if (Editor != null)
                {
                    // Reading the getter is the test itself. If the editor cannot produce settings
                    // from its current input, it throws here, and the exception message is shown
                    // to the user.
                    object setTest = Editor.TunableSettings;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        public EditProp(object to_edit)
        {
            InitializeComponent();
            // Manual placement leaves the form's Location to the caller.
            StartPosition = FormStartPosition.Manual;

            if (to_edit == null)
            {
                PropertyBox.Visible = false;
                PropertyBox.Enabled = false;
                return;
            }

            // This local shadows the field. The field is written only at the end, once the editor
            // has accepted the object.
            ITunable Editor = TunableHelpers.CreateEditorForDataObject(to_edit);

            if (Editor == null)
            {
                PropertyBox.Visible = false;
                PropertyBox.Enabled = false;
                return;
            }

            try
            {
                Editor.TunableSettings = to_edit;
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog(
                    "Can't set object to editor", ex);

                PropertyBox.Visible = false;
                PropertyBox.Enabled = false;
                return;
            }

            this.Editor = Editor;
            this.ToEdit = to_edit;

            controlsContainer.Panel2Collapsed = true;

            Control editorControl = (Control)this.Editor;
            // Sizes the form before docking, while the control still has its own size.
            ResizeFormByControl(editorControl);

            editorControl.Dock = DockStyle.Fill;
            controlsContainer.Panel2.Controls.Add(editorControl);
            // Hides the PropertyGrid in Panel1 and shows Panel2 with the editor (Mono's
            // SplitContainer leaves Panel2 collapsed until it is told).
            controlsContainer.Panel1Collapsed = true;
            controlsContainer.Panel2Collapsed = false;
        }

        private void ResizeFormByControl(Control control)
        {
            // The form keeps the space around the container and swaps the container's size for the
            // control's. For example, a 400x300 form with a 380x220 container gives w=20 and h=80,
            // so a 500x400 control makes the form 520x480.
            int w = this.Width - this.controlsContainer.Width;
            int h = this.Height - this.controlsContainer.Height;

            this.Width = control.Size.Width + w;
            this.Height = control.Size.Height + h;
        }

        private void EditProp_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK close is validated. Cancel closes without any checks.
            if (DialogResult == DialogResult.OK)
            {
                if (!ValidateObject())
                {
                    e.Cancel = true;
                    return;
                }

                // A null result from the editor also blocks the close, but no message is shown.
                if (Editor != null && Editor.TunableSettings == null)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void EditorGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Redraws the grid so any values that depend on the changed property are shown up to
            // date.
            EditorGrid.Refresh();
        }

        private void ExternalButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (ExternalBtnHandler != null)
                {
                    ExternalBtnHandler(sender, e);
                }
                // The button's DialogResult is OK, and clicking it has already set the form's
                // result. Resetting it to None keeps the dialog open. If the handler throws, this
                // reset is skipped and the exception is swallowed, so the OK result stands.
                DialogResult = DialogResult.None;
                ((Control)Editor).Refresh();
            }
            catch (Exception) { }
        }
    }
}
