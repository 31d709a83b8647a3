using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Forms
{
    /// <summary>Asks whether a string may be taken (for example a name that must be unique).</summary>
    public delegate bool CheckStringHandler(object parent, string value);

    /// <summary>Edits a comment.</summary>
    public class EditCommentForm : SimpleDialog
    {
        private readonly TextBox comment = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };

        public EditCommentForm()
        {
            Text = "Comment";
            ClientSize = new System.Drawing.Size(420, 220);
            AddField(null, comment, 140);
        }

        public string CommentText
        {
            get { return comment.Text; }
            set { comment.Text = value; }
        }
    }

    /// <summary>Edits one name; OnCheckString may refuse it (the dialog then stays open).</summary>
    public class EditStringItemForm : SimpleDialog
    {
        private readonly Label fieldLabel;
        private readonly TextBox name = new TextBox();

        public EditStringItemForm() : this(string.Empty) { }

        public EditStringItemForm(string value)
        {
            Text = "Name";
            name.Text = value;
            AddField("Name:", name);
            fieldLabel = (Label)Fields.GetControlFromPosition(0, 0);
        }

        public event CheckStringHandler OnCheckString;

        /// <summary>The object the name belongs to, handed to OnCheckString.</summary>
        public object ParentObject { get; set; }

        public string StringName
        {
            get { return name.Text.Trim(); }
            set { name.Text = value; }
        }

        public string FieldName
        {
            get { return fieldLabel.Text; }
            set { fieldLabel.Text = value; }
        }

        protected override bool ValidateInput()
        {
            if (StringName.Length == 0)
                return Refuse("The name is empty.");
            return OnCheckString == null || OnCheckString(ParentObject, StringName);
        }
    }

    /// <summary>Edits a spot type: its name and the kind of spot it makes.</summary>
    public class EditSpotTypeForm : EditStringItemForm
    {
        private readonly ComboBox template = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public EditSpotTypeForm(SpotType spotType)
        {
            Text = "Spot type";
            foreach (SpotType type in Enum.GetValues(typeof(SpotType)))
                if (type != SpotType.CustomSpot)
                    template.Items.Add(type);
            template.SelectedItem = spotType == SpotType.CustomSpot ? SpotType.Standard : spotType;
            AddField("Spot:", template);
        }

        public SpotType SpotType
        {
            get { return (SpotType)template.SelectedItem; }
        }
    }

    /// <summary>Edits a value of type T, read from its text by a ParseValue.</summary>
    public class EditGenericItemForm<T> : SimpleDialog
    {
        private readonly ParseValue<T> parser;
        private readonly TextBox text = new TextBox();

        public EditGenericItemForm(ParseValue<T> parser, string value, string caption, string label)
        {
            this.parser = parser;
            Text = caption ?? "Value";
            text.Text = value;
            AddField(label ?? "Value:", text);
        }

        public T Value { get; private set; }

        protected override bool ValidateInput()
        {
            T value;
            if (!parser.TryParse(text.Text, out value))
                return Refuse("The value is not valid.");
            Value = value;
            return true;
        }
    }

    /// <summary>Asks the user for the value of a report field.</summary>
    public class InputValueForm : SimpleDialog
    {
        private readonly TextBox text = new TextBox();

        public InputValueForm()
        {
            Text = "Report";
            AddField("Value:", text);
        }

        /// <summary>The name of the value asked for.</summary>
        public string SetCaption
        {
            set { Text = value; }
        }

        /// <summary>Shows the dialog and gives the value entered (empty when cancelled).</summary>
        public string GetValue
        {
            get { return ShowDialog() == DialogResult.OK ? text.Text : string.Empty; }
        }
    }

    /// <summary>Edits the value of a discount of a media plan, within its limits.</summary>
    public class EditUsedDiscountForm : SimpleDialog
    {
        private readonly NumericUpDown value = new NumericUpDown { DecimalPlaces = 2 };
        private readonly CheckBox enabled = new CheckBox { Text = "Applied" };

        public EditUsedDiscountForm(double currentValue, double minValue, double maxValue, bool isEnabled, bool isEditable, bool canBeDisabled)
        {
            Text = "Discount";
            value.Minimum = (decimal)Math.Min(minValue, maxValue);
            value.Maximum = (decimal)Math.Max(Math.Max(minValue, maxValue), currentValue);
            value.Minimum = Math.Min(value.Minimum, (decimal)currentValue);
            value.Value = (decimal)currentValue;
            value.Enabled = isEditable;
            enabled.Checked = isEnabled;
            enabled.Enabled = canBeDisabled;
            AddField("Value:", value);
            AddField(null, enabled);
        }

        public double Value { get { return (double)value.Value; } }

        public bool DiscountEnabled { get { return enabled.Checked; } }
    }

    /// <summary>Asks for a base cost (the price of a second in the chosen cells).</summary>
    public class BaseCostEnterForm : SimpleDialog
    {
        private readonly NumericUpDown value = new NumericUpDown { DecimalPlaces = 2, Maximum = decimal.MaxValue };

        public BaseCostEnterForm()
        {
            Text = "Base cost";
            AddField("Cost:", value);
        }

        public decimal Value { get { return value.Value; } }
    }

    /// <summary>Asks for how long (hours) a media plan stays reserved.</summary>
    public class Reservation : SimpleDialog
    {
        private readonly NumericUpDown hours = new NumericUpDown { Minimum = 1, Maximum = 24 * 365, Value = 24 };
        private readonly CheckBox unlimited = new CheckBox { Text = "Without a term" };

        public Reservation()
        {
            Text = "Reservation";
            AddField("Term, hours:", hours);
            AddField(null, unlimited);
            unlimited.CheckedChanged += (sender, e) => hours.Enabled = !unlimited.Checked;
        }

        /// <summary>The term in hours; int.MaxValue for a reservation that never expires.</summary>
        public int ReservationTerm
        {
            get { return unlimited.Checked ? int.MaxValue : (int)hours.Value; }
        }
    }

    /// <summary>Edits an additional service of a bill: its name and cost.</summary>
    public class BillServiceEditor : SimpleDialog
    {
        private readonly AccountService service;
        private readonly TextBox name = new TextBox();
        private readonly NumericUpDown cost = new NumericUpDown { DecimalPlaces = 2, Maximum = decimal.MaxValue };

        public BillServiceEditor(AccountService service)
        {
            this.service = service;
            Text = "Service";
            name.Text = service.ServiceName;
            cost.Value = service.ServiceCost ?? 0;
            AddField("Service:", name);
            AddField("Cost:", cost);
        }

        protected override bool ValidateInput()
        {
            if (name.Text.Trim().Length == 0)
                return Refuse("The service has no name.");
            service.ServiceName = name.Text.Trim();
            service.ServiceCost = cost.Value;
            return true;
        }
    }
}
