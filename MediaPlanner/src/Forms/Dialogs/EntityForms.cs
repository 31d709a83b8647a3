using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Forms
{
    /// <summary>
    /// A client (covenantee) card: name, contacts, agency, responsible manager, number and discount.
    /// OK stores the client (a new one is added) and closes with OK; the card may be read-only.
    /// </summary>
    public class CovenanteeForm : SimpleDialog
    {
        private readonly IMediaPlannerComponent component;
        private readonly TextBox name = new TextBox();
        private readonly TextBox contacts = new TextBox { Multiline = true, Height = 60 };
        private readonly TextBox agency = new TextBox();
        private readonly TextBox number = new TextBox();
        private readonly ComboBox manager = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "FullName" };
        private readonly CheckBox useDiscount = new CheckBox { Text = "Discount" };
        private readonly ComboBox discountType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly NumericUpDown discount = new NumericUpDown { DecimalPlaces = 2, Maximum = 1000000 };

        public CovenanteeForm(IMediaPlannerComponent component, Covenantee covenantee, bool readOnly)
        {
            this.component = component;
            Covenantee = covenantee;
            Text = covenantee.IsNew() ? "New client" : covenantee.Name;
            ClientSize = new Size(440, 300);
            FormBorderStyle = FormBorderStyle.Sizable;
            ShowInTaskbar = true;
            name.Text = covenantee.Name;
            contacts.Text = covenantee.Contacts;
            agency.Text = covenantee.Agency;
            number.Text = covenantee.ID_number;
            manager.Items.AddRange(component.DataAccessor.GetUsers().Cast<object>().ToArray());
            if (covenantee.ResponsibleManager != null)
                manager.SelectedItem = manager.Items.Cast<User>().FirstOrDefault(x => x.Id == covenantee.ResponsibleManager.Id);
            discountType.Items.AddRange(Enum.GetValues(typeof(DiscountApplyType)).Cast<object>().ToArray());
            discountType.SelectedItem = covenantee.DiscountType;
            useDiscount.Checked = covenantee.UseDiscount;
            discount.Value = (decimal)covenantee.DiscountValue;
            AddField("Name:", name);
            AddField("Contacts:", contacts);
            AddField("Agency:", agency);
            AddField("Number:", number);
            AddField("Manager:", manager);
            AddField(null, useDiscount);
            AddField("Discount type:", discountType);
            AddField("Discount:", discount);
            if (readOnly)
            {
                foreach (Control control in Fields.Controls)
                    control.Enabled = control is Label;
                OkButton.Enabled = false;
            }
        }

        public Covenantee Covenantee { get; }

        protected override bool ValidateInput()
        {
            if (name.Text.Trim().Length == 0)
                return Refuse("The client has no name.");
            Covenantee.Name = name.Text.Trim();
            Covenantee.Contacts = contacts.Text;
            Covenantee.Agency = agency.Text;
            Covenantee.ID_number = number.Text;
            Covenantee.ResponsibleManager = (User)manager.SelectedItem ?? Covenantee.ResponsibleManager;
            Covenantee.UseDiscount = useDiscount.Checked;
            if (discountType.SelectedItem != null)
                Covenantee.DiscountType = (DiscountApplyType)discountType.SelectedItem;
            Covenantee.DiscountValue = (double)discount.Value;
            Covenantee.ModificationTime = DateTime.Now;
            if (Covenantee.IsNew())
            {
                Covenantee.InsertionTime = DateTime.Now;
                Covenantee.Id = component.DataAccessor.AddCovenantee(Covenantee);
            }
            else
                component.DataAccessor.UpdateCovenantee(Covenantee);
            component.DataAccessor.ClearCovenanteeCache();
            return true;
        }
    }

    /// <summary>A payment of a client's bill: bill, date, sum, order number, barter. OK stores it.</summary>
    public class PaymentForm : SimpleDialog
    {
        private readonly IMediaPlannerComponent component;
        private readonly Payment payment;
        private readonly ComboBox account = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Number" };
        private readonly DateTimePicker date = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly NumericUpDown price = new NumericUpDown { DecimalPlaces = 2, Maximum = decimal.MaxValue };
        private readonly TextBox orderNumber = new TextBox();
        private readonly CheckBox barter = new CheckBox { Text = "Barter" };

        public PaymentForm(IMediaPlannerComponent component, Covenantee covenantee) : this(component, covenantee, 0) { }

        public PaymentForm(IMediaPlannerComponent component, Covenantee covenantee, int paymentId)
        {
            this.component = component;
            payment = paymentId > 0 ? component.DataAccessor.GetPayment(paymentId) : new Payment { PaymentDate = DateTime.Today };
            Text = "Payment";
            if (covenantee != null)
                account.Items.AddRange(component.DataAccessor.GetAccounts(covenantee).Cast<object>().ToArray());
            if (payment.Account != null)
                account.SelectedItem = account.Items.Cast<Account>().FirstOrDefault(x => x.Id == payment.Account.Id);
            date.Value = payment.PaymentDate == DateTime.MinValue ? DateTime.Today : payment.PaymentDate;
            price.Value = payment.Price;
            orderNumber.Text = payment.OrderNumber;
            barter.Checked = payment.Barter;
            AddField("Bill:", account);
            AddField("Date:", date);
            AddField("Sum:", price);
            AddField("Order:", orderNumber);
            AddField(null, barter);
        }

        /// <summary>Binds the payment to the bill and lets no other be chosen.</summary>
        public void FixedAccount(int accountId)
        {
            account.SelectedItem = account.Items.Cast<Account>().FirstOrDefault(x => x.Id == accountId);
            account.Enabled = false;
        }

        protected override bool ValidateInput()
        {
            if (account.SelectedItem == null)
                return Refuse("No bill is selected.");
            payment.Account = (Account)account.SelectedItem;
            payment.PaymentDate = date.Value.Date;
            payment.Price = price.Value;
            payment.OrderNumber = orderNumber.Text;
            payment.Barter = barter.Checked;
            if (payment.IsNew())
                payment.Id = component.DataAccessor.AddPayment(payment);
            else
                component.DataAccessor.UpdatePayment(payment);
            return true;
        }
    }

    /// <summary>Closes and reopens the days of a network: the closed days are listed, a day is added or removed.</summary>
    public class CloseDayForm : SimpleDialog
    {
        private readonly IMediaPlannerComponent component;
        private readonly ComboBox network = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly DateTimePicker day = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly ListBox closedDays = new ListBox { DisplayMember = "Day", FormatString = "d", FormattingEnabled = true };

        public CloseDayForm(IMediaPlannerComponent component) : this(component, DateTime.Today) { }

        public CloseDayForm(IMediaPlannerComponent component, DateTime date)
        {
            this.component = component;
            Text = "Closed days";
            ClientSize = new Size(380, 360);
            day.Value = date.Date;
            network.Items.AddRange(component.DataAccessor.GetNetworks().Cast<object>().ToArray());
            network.SelectedIndexChanged += (sender, e) => Reload();
            var close = new Button { Text = "Close day", AutoSize = true };
            var reopen = new Button { Text = "Reopen day", AutoSize = true };
            close.Click += (sender, e) => CloseDay();
            reopen.Click += (sender, e) => ReopenDay();
            var actions = new FlowLayoutPanel { AutoSize = true };
            actions.Controls.Add(close);
            actions.Controls.Add(reopen);
            AddField("Network:", network);
            AddField("Day:", day);
            AddField(null, actions);
            AddField(null, closedDays, 200);
            CancelBtn.Visible = false;
            if (network.Items.Count > 0)
                network.SelectedIndex = 0;
        }

        private Network Network { get { return (Network)network.SelectedItem; } }

        private void Reload()
        {
            closedDays.Items.Clear();
            if (Network != null)
                closedDays.Items.AddRange(component.DataAccessor.GetClosedDays(Network.Id).OrderBy(x => x.Day).Cast<object>().ToArray());
        }

        private void CloseDay()
        {
            if (Network == null || closedDays.Items.Cast<ClosedDay>().Any(x => x.Day.Date == day.Value.Date))
                return;
            component.DataAccessor.AddClosedDay(new ClosedDay(Network.Id, day.Value.Date));
            Reload();
        }

        private void ReopenDay()
        {
            var selected = (ClosedDay)closedDays.SelectedItem ?? closedDays.Items.Cast<ClosedDay>().FirstOrDefault(x => x.Day.Date == day.Value.Date);
            if (selected == null)
                return;
            component.DataAccessor.DeleteClosedDay(selected);
            Reload();
        }
    }

    /// <summary>The users of the planner (managers) and their groups.</summary>
    public class ManagersForm : SimpleDialog
    {
        public ManagersForm(IMediaPlannerComponent component)
        {
            Text = "Managers";
            ClientSize = new Size(520, 360);
            CancelBtn.Visible = false;
            var list = new ListView { View = View.Details, FullRowSelect = true };
            list.Columns.Add("Login", 100);
            list.Columns.Add("Name", 180);
            list.Columns.Add("Groups", 200);
            foreach (User user in component.DataAccessor.GetUsers())
                list.Items.Add(new ListViewItem(new[]
                {
                    user.Login, user.FullName,
                    string.Join(", ", component.DataAccessor.GetGroupsOfUser(user).Select(x => x.Name))
                }));
            AddField(null, list, 300);
        }
    }

    /// <summary>The schedules (frequencies) of every network.</summary>
    public class SchedulesForm : SimpleDialog
    {
        public SchedulesForm(IMediaPlannerComponent component)
        {
            Text = "Schedules";
            ClientSize = new Size(480, 360);
            CancelBtn.Visible = false;
            var tree = new TreeView();
            foreach (Network network in component.DataAccessor.GetNetworks())
            {
                TreeNode node = tree.Nodes.Add(network.Name);
                foreach (Schedule schedule in component.DataAccessor.GetSchedulesByNetwork(network))
                    node.Nodes.Add(schedule.Name).Tag = schedule;
            }
            tree.ExpandAll();
            AddField(null, tree, 300);
        }
    }

    /// <summary>The planner's settings, edited in a property grid; OK stores them.</summary>
    public class MediaplanSettings : SimpleDialog
    {
        private readonly IMediaPlannerComponent component;

        public MediaplanSettings(IMediaPlannerComponent component)
        {
            this.component = component;
            Text = "Settings";
            ClientSize = new Size(480, 480);
            AddField(null, new PropertyGrid { SelectedObject = component.Settings }, 420);
        }

        protected override bool ValidateInput()
        {
            component.Settings.Save(component.DataAccessor, component.SettingsNode);
            return true;
        }
    }

    /// <summary>Asks for a period and checks the files of the spots aired in it.</summary>
    public class SetPeriodFilesControl : SimpleDialog
    {
        private readonly MediaPlannerControl component;
        private readonly DateTimePicker begin = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly DateTimePicker end = new DateTimePicker { Format = DateTimePickerFormat.Short };

        public SetPeriodFilesControl(MediaPlannerControl component)
        {
            this.component = component;
            Text = "Spot files";
            begin.Value = DateTime.Today;
            end.Value = DateTime.Today.AddDays(7);
            AddField("From:", begin);
            AddField("To:", end);
        }

        protected override bool ValidateInput()
        {
            new FilesControl().Check(begin.Value.Date, end.Value.Date, component, this);
            return true;
        }
    }

    /// <summary>The steps of a step tariff scale, on its chart.</summary>
    public class StepTariffScaleForm : SimpleDialog
    {
        private readonly StepTariffingGrid.StepScale scale = new StepTariffingGrid.StepScale();

        public StepTariffScaleForm(int tariffScaleId, List<StepTariffingItem> items)
        {
            Text = "Step tariff scale";
            ClientSize = new Size(640, 360);
            FormBorderStyle = FormBorderStyle.Sizable;
            scale.Initialize(tariffScaleId, items.Select(x => x.CreateCopy()).ToList());
            AddField(null, scale, 300);
        }

        public List<StepTariffingItem> GetStepTariffingItems()
        {
            return scale.GetStepTariffingItems();
        }
    }

    /// <summary>
    /// Asks what to do with the spots left outside the blocks of a schedule in a period: move them
    /// forward, delete them, or nothing.
    /// </summary>
    public class ArrangeLostPhonogramsForm : SimpleDialog
    {
        private readonly ComboBox schedule = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox arrangeType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly DateTimePicker begin = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly DateTimePicker end = new DateTimePicker { Format = DateTimePickerFormat.Short };

        /// <param name="networkId">The network whose schedules are offered; null for every network.</param>
        public ArrangeLostPhonogramsForm(IMediaPlannerComponent component, int? networkId)
        {
            Text = "Lost spots";
            foreach (Network network in component.DataAccessor.GetNetworks().Where(x => networkId == null || x.Id == networkId))
                schedule.Items.AddRange(component.DataAccessor.GetSchedulesByNetwork(network).Cast<object>().ToArray());
            if (schedule.Items.Count > 0)
                schedule.SelectedIndex = 0;
            arrangeType.Items.AddRange(Enum.GetValues(typeof(PhonogramArrangeType)).Cast<object>().ToArray());
            arrangeType.SelectedItem = PhonogramArrangeType.MoveForward;
            begin.Value = DateTime.Today;
            end.Value = DateTime.Today.AddDays(7);
            AddField("Schedule:", schedule);
            AddField("Action:", arrangeType);
            AddField("From:", begin);
            AddField("To:", end);
        }

        public PhonogramArrangeType ArrangeType { get { return (PhonogramArrangeType)arrangeType.SelectedItem; } }

        public Schedule CurrentSchedule { get { return (Schedule)schedule.SelectedItem; } }

        public DateTime Begin { get { return begin.Value.Date; } }

        public DateTime End { get { return end.Value.Date; } }
    }
}
