using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Forms
{
    /// <summary>Asks which version (layer) of a media plan to take: 0 or 1.</summary>
    public class SelectVersion : SimpleDialog
    {
        private readonly ComboBox version = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public SelectVersion()
        {
            Text = "Version";
            version.Items.AddRange(new object[] { MediaPlanVersion.Integrated, MediaPlanVersion.BusinessProcess });
            version.SelectedIndex = 1;
            AddField("Version:", version);
        }

        public int GetVersion()
        {
            return version.SelectedIndex;
        }
    }

    /// <summary>Picks one item of a list of (id, name) pairs.</summary>
    public class SelectStringItemForm : SimpleDialog
    {
        private readonly ListBox list = new ListBox { DisplayMember = "Value" };

        public SelectStringItemForm(IEnumerable<KeyValuePair<int, string>> items, int? selectedId, string title)
        {
            Text = title ?? "Select";
            ClientSize = new System.Drawing.Size(360, 300);
            foreach (var item in items)
            {
                list.Items.Add(item);
                if (item.Key == selectedId)
                    list.SelectedIndex = list.Items.Count - 1;
            }
            list.DoubleClick += (sender, e) => OkButton.PerformClick();
            AddField(null, list, 220);
        }

        /// <summary>The id of the chosen item, or null.</summary>
        public int? SelectedItemId
        {
            get { return list.SelectedItem != null ? ((KeyValuePair<int, string>)list.SelectedItem).Key : (int?)null; }
        }
    }

    /// <summary>Picks several strings of a list.</summary>
    public class SelectStringItemsForm : SimpleDialog
    {
        private readonly CheckedListBox list = new CheckedListBox { CheckOnClick = true };

        public SelectStringItemsForm(IEnumerable<string> items, string title)
        {
            Text = title ?? "Select";
            ClientSize = new System.Drawing.Size(360, 300);
            list.Items.AddRange(items.Cast<object>().ToArray());
            AddField(null, list, 220);
        }

        public List<string> SelectedItems
        {
            get { return list.CheckedItems.Cast<string>().ToList(); }
        }
    }

    /// <summary>Picks one schedule of a list.</summary>
    public class SelectScheduleForm : SimpleDialog
    {
        private readonly ListBox list = new ListBox();

        public SelectScheduleForm(IEnumerable<Schedule> schedules)
        {
            Text = "Schedule";
            ClientSize = new System.Drawing.Size(360, 300);
            list.Items.AddRange(schedules.Cast<object>().ToArray());
            list.DoubleClick += (sender, e) => OkButton.PerformClick();
            AddField(null, list, 220);
        }

        public Schedule GetSelectedSchedule()
        {
            return (Schedule)list.SelectedItem;
        }

        protected override bool ValidateInput()
        {
            return list.SelectedItem != null || Refuse("No schedule is selected.");
        }
    }

    /// <summary>Picks several schedules of a list (all checked at first).</summary>
    public class SelectSchedulesForm : SimpleDialog
    {
        protected readonly CheckedListBox List = new CheckedListBox { CheckOnClick = true };

        public SelectSchedulesForm(IEnumerable<Schedule> schedules)
        {
            Text = "Schedules";
            ClientSize = new System.Drawing.Size(360, 320);
            foreach (Schedule schedule in schedules)
                List.Items.Add(schedule, true);
            AddField(null, List, 240);
        }

        public List<Schedule> ChekedSchedules
        {
            get { return List.CheckedItems.Cast<Schedule>().ToList(); }
        }

        public List<string> CheckedSchedulesId
        {
            get { return ChekedSchedules.Select(x => x.Id.ToString()).ToList(); }
        }

        protected override bool ValidateInput()
        {
            return List.CheckedItems.Count > 0 || Refuse("No schedule is selected.");
        }
    }

    /// <summary>
    /// Picks schedules of a media plan (its own, or those of its network with its own checked): one only
    /// unless several are allowed.
    /// </summary>
    public class ExtractSchedule : SelectSchedulesForm
    {
        private bool multiSelect = true;

        public ExtractSchedule(MediaPlan mediaPlan) : base(mediaPlan.ScheduleItems) { }

        public ExtractSchedule(MediaPlan mediaPlan, IEnumerable<Schedule> schedules) : base(schedules)
        {
            for (int i = 0; i < List.Items.Count; i++)
                List.SetItemChecked(i, mediaPlan.ScheduleExists(((Schedule)List.Items[i]).Id));
            List.ItemCheck += (sender, e) =>
            {
                if (!multiSelect && e.NewValue == CheckState.Checked)
                    foreach (int index in List.CheckedIndices.Cast<int>().ToList())
                        if (index != e.Index)
                            List.SetItemChecked(index, false);
            };
        }

        public void SetMultiSelectItems(bool multi)
        {
            multiSelect = multi;
            if (!multi)
                foreach (int index in List.CheckedIndices.Cast<int>().Skip(1).ToList())
                    List.SetItemChecked(index, false);
        }

        public void SetTitleAndButton(string title, string button)
        {
            Text = title;
            OkButton.Text = button;
        }
    }

    /// <summary>Picks the schedules of a multi-local plan, or a saved preset of them.</summary>
    public class SchedulesPreset : SimpleDialog
    {
        private readonly IMediaPlannerComponent component;
        private readonly ComboBox networks = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox presets = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckedListBox list = new CheckedListBox { CheckOnClick = true };
        private readonly List<Schedule> initial;

        public SchedulesPreset(IMediaPlannerComponent component, Network network, List<Network> networkList, List<Schedule> schedules, bool multiSelect)
        {
            this.component = component;
            initial = schedules ?? new List<Schedule>();
            Text = "Schedules";
            ClientSize = new System.Drawing.Size(380, 360);
            networks.Items.AddRange((networkList ?? new List<Network>()).Where(x => x != null && x.Id > 0).Cast<object>().ToArray());
            networks.SelectedIndexChanged += (sender, e) => FillSchedules();
            presets.SelectedIndexChanged += (sender, e) => ApplyPreset();
            AddField("Network:", networks);
            AddField("Preset:", presets);
            AddField(null, list, 220);
            networks.SelectedItem = networks.Items.Cast<Network>().FirstOrDefault(x => network != null && x.Id == network.Id);
            if (networks.SelectedIndex < 0 && networks.Items.Count > 0)
                networks.SelectedIndex = 0;
        }

        private void FillSchedules()
        {
            var network = (Network)networks.SelectedItem;
            list.Items.Clear();
            presets.Items.Clear();
            if (network == null)
                return;
            foreach (Schedule schedule in component.DataAccessor.GetSchedulesByNetwork(network))
                list.Items.Add(schedule, initial.Any(x => x.Id == schedule.Id));
            var regionItems = component.Settings.RegionItems;
            if (regionItems != null)
                presets.Items.AddRange(regionItems.Where(x => x.NetworkId == network.Id).Cast<object>().ToArray());
        }

        private void ApplyPreset()
        {
            var preset = (RegionItem)presets.SelectedItem;
            if (preset == null || preset.ScheduleItems == null)
                return;
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, preset.ScheduleItems.Any(x => x.Id == ((Schedule)list.Items[i]).Id));
        }

        public List<Schedule> GetSelectedItems()
        {
            return list.CheckedItems.Cast<Schedule>().ToList();
        }

        protected override bool ValidateInput()
        {
            return list.CheckedItems.Count > 0 || Refuse("No schedule is selected.");
        }
    }

    /// <summary>Picks a network and one of its schedules.</summary>
    public class AdvancedScheduleSelector : SimpleDialog
    {
        private readonly IMediaPlannerComponent component;
        protected readonly ComboBox NetworkBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        protected readonly ComboBox ScheduleBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public AdvancedScheduleSelector(IMediaPlannerComponent component, List<Network> networks, Network network, Schedule schedule)
        {
            this.component = component;
            Text = "Schedule";
            NetworkBox.Items.AddRange((networks ?? component.DataAccessor.GetNetworks()).Where(x => x != null && x.Id > 0).Cast<object>().ToArray());
            NetworkBox.SelectedIndexChanged += (sender, e) =>
            {
                ScheduleBox.Items.Clear();
                if (NetworkBox.SelectedItem != null)
                    ScheduleBox.Items.AddRange(component.DataAccessor.GetSchedulesByNetwork((Network)NetworkBox.SelectedItem).Cast<object>().ToArray());
                if (ScheduleBox.Items.Count > 0)
                    ScheduleBox.SelectedIndex = 0;
            };
            AddField("Network:", NetworkBox);
            AddField("Schedule:", ScheduleBox);
            NetworkBox.SelectedItem = NetworkBox.Items.Cast<Network>().FirstOrDefault(x => network != null && x.Id == network.Id);
            if (NetworkBox.SelectedIndex < 0 && NetworkBox.Items.Count > 0)
                NetworkBox.SelectedIndex = 0;
            if (schedule != null)
                ScheduleBox.SelectedItem = ScheduleBox.Items.Cast<Schedule>().FirstOrDefault(x => x.Id == schedule.Id);
        }

        public Network Network { get { return (Network)NetworkBox.SelectedItem; } }

        public Schedule Schedule { get { return (Schedule)ScheduleBox.SelectedItem; } }

        protected override bool ValidateInput()
        {
            return Schedule != null || Refuse("No schedule is selected.");
        }
    }

    /// <summary>Picks the network, schedule and day that the advertising schedule shows.</summary>
    public class AdvertisingScheduleChangeForm : AdvancedScheduleSelector
    {
        private readonly DateTimePicker day = new DateTimePicker { Format = DateTimePickerFormat.Short };

        public AdvertisingScheduleChangeForm(IMediaPlannerComponent component, Network network, Schedule schedule, DateTime date)
            : base(component, null, network, schedule)
        {
            Text = "Advertising schedule";
            day.Value = date.Date;
            AddField("Day:", day);
        }

        public DateTime DateTime { get { return day.Value.Date; } }
    }

    /// <summary>Picks a tariff scale: of a list, or of the media plan's network.</summary>
    public class ChangeTariffScale : SimpleDialog
    {
        private readonly ComboBox scales = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public ChangeTariffScale(List<TariffScale> tariffScales, TariffScale selected)
        {
            Text = "Tariff scale";
            scales.Items.AddRange((tariffScales ?? new List<TariffScale>()).Cast<object>().ToArray());
            if (selected != null)
                scales.SelectedItem = scales.Items.Cast<TariffScale>().FirstOrDefault(x => x.Id == selected.Id);
            AddField("Tariff scale:", scales);
        }

        public ChangeTariffScale(IMediaPlannerComponent component, MediaPlan mediaPlan)
            : this(component.DataAccessor.GetTariffScales(mediaPlan.Network).Where(x => !x.Hidden).ToList(), mediaPlan.TariffScale)
        {
        }

        public TariffScale GetSelectedScale()
        {
            return (TariffScale)scales.SelectedItem;
        }

        protected override bool ValidateInput()
        {
            return scales.SelectedItem != null || Refuse("No tariff scale is selected.");
        }
    }

    /// <summary>Puts a list of names in the order the user chooses.</summary>
    public class ItemSorterForm : SimpleDialog
    {
        private readonly ListBox list = new ListBox();

        public ItemSorterForm(IEnumerable<string> items)
        {
            Text = "Order";
            ClientSize = new System.Drawing.Size(360, 320);
            list.Items.AddRange(items.Cast<object>().ToArray());
            var up = new Button { Text = "Up" };
            var down = new Button { Text = "Down" };
            up.Click += (sender, e) => Move(-1);
            down.Click += (sender, e) => Move(1);
            var moves = new FlowLayoutPanel { AutoSize = true };
            moves.Controls.Add(up);
            moves.Controls.Add(down);
            AddField(null, list, 220);
            AddField(null, moves);
        }

        private void Move(int by)
        {
            int index = list.SelectedIndex;
            int target = index + by;
            if (index < 0 || target < 0 || target >= list.Items.Count)
                return;
            object item = list.Items[index];
            list.Items.RemoveAt(index);
            list.Items.Insert(target, item);
            list.SelectedIndex = target;
        }

        public List<string> GetSortedItems()
        {
            return list.Items.Cast<string>().ToList();
        }
    }

    /// <summary>The owners (managers) of a media plan: the users, the owners checked.</summary>
    public class ManagersEditor : SimpleDialog
    {
        public ManagersEditor()
        {
            Text = "Managers";
            ClientSize = new System.Drawing.Size(360, 360);
            LBox = AddField(null, new CheckedListBox { CheckOnClick = true }, 280);
        }

        public CheckedListBox LBox { get; }
    }

    /// <summary>Asks whether the changes of the open edit windows are saved: Yes, No or Cancel.</summary>
    public class SaveChangesDialog : SimpleDialog
    {
        private readonly Label question = new Label { AutoSize = true };
        private readonly ListBox list = new ListBox();

        public SaveChangesDialog()
        {
            ClientSize = new System.Drawing.Size(400, 260);
            AddField(null, question);
            AddField(null, list, 160);
            OkButton.Text = "Yes";
            var no = new Button { Text = "No", DialogResult = DialogResult.No };
            OkButton.Parent.Controls.Add(no);
            OkButton.Parent.Controls.SetChildIndex(no, 1);
        }

        public string Question
        {
            get { return question.Text; }
            set { question.Text = value; }
        }

        public string ItemDisplayMember
        {
            get { return list.DisplayMember; }
            set { list.DisplayMember = value; }
        }

        public IEnumerable DataSource
        {
            set
            {
                list.Items.Clear();
                foreach (object item in value)
                    list.Items.Add(item);
            }
        }

        protected override bool ValidateInput()
        {
            DialogResult = DialogResult.Yes;
            return false;
        }
    }
}
