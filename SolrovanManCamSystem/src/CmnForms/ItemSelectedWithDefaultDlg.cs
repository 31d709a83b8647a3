/*
 * Shows the given items as check boxes and offers the same items, after a leading empty choice, as
 * the default in a drop-down. The constructor fills both controls through UpdateItemsList. After
 * the dialog closes, SelectedItems maps the checked names back to available items and DefaultItem
 * reads the drop-down. In single-select mode the ItemCheck handler leaves only the clicked box
 * checked.
 */
namespace Solrovan.ManCamSystem.CmnForms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Solrovan.ManCamSystem.Objects;

    /// <summary>Представляет собой окно выбора элементов с учетом списка элементов по умолчанию для заданной камеры</summary>
    public partial class ItemSelectedWithDefaultDlg : Form
    {
        /// <summary>
        /// Sits at combo index 0 to mean "no default"; DefaultItem recognises it by reference, so
        /// it must be the same instance that UpdateItemsList adds.
        /// </summary>
        private readonly ICustomItem noneDefaultValue = new DevicePresetProxyDynamic(string.Empty);

        private bool multiselect;
        private List<ICustomItem> availableItems;

        public string Title
        {
            get { return this.ElemsLabel.Text; }
            set { this.ElemsLabel.Text = value; }
        }

        public string MainTitle
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public List<ICustomItem> SelectedItems
        {
            get
            {
                var result_list = new List<ICustomItem>();
                foreach (var checkedItem in this.CheckedItems.CheckedItems)
                {
                    // The list holds plain name strings, so the match is by Name: with duplicate
                    // names the first available item wins, and a name missing from availableItems
                    // is skipped.
                    var resultItem = this.availableItems.Find(it => it.Name == checkedItem.ToString());

                    if (resultItem != null)
                    {
                        result_list.Add(resultItem);
                    }
                }

                return result_list;
            }
        }

        public ICustomItem DefaultItem
        {
            get
            {
                var result = this.DefaultComboBox.SelectedItem as ICustomItem;
                return (ReferenceEquals(result, this.noneDefaultValue)) ? null : result;
            }
        }

        public ItemSelectedWithDefaultDlg(List<ICustomItem> availableItems, List<ICustomItem> selectedItems, bool multiselect, ICustomItem defaultItem = null)
        {
            this.InitializeComponent();

            this.availableItems = availableItems;
            this.multiselect = multiselect;
            this.UpdateItemsList(availableItems, selectedItems, defaultItem);
        }

        /// <summary>
        /// The placeholder goes in first and the items follow in availableItems order, so a default
        /// at availableItems index 2 gets SelectedIndex 3. Preselection compares Id, not reference.
        /// </summary>
        private void UpdateItemsList(List<ICustomItem> availableItems, List<ICustomItem> checkedItems, ICustomItem defaultItem = null)
        {
            this.DefaultComboBox.Items.Add(this.noneDefaultValue);
            foreach (var item in availableItems)
            {
                int ndx = this.CheckedItems.Items.Add(item.Name);
                if (checkedItems.Exists(checkedItem => checkedItem.Id == item.Id))
                {
                    // SetItemChecked raises ItemCheck, so in single-select mode each preselected
                    // match clears the earlier ones and only the last stays checked.
                    this.CheckedItems.SetItemChecked(ndx, true);
                }

                this.DefaultComboBox.Items.Add(item);
            }

            if (defaultItem == null)
            {
                this.DefaultComboBox.SelectedIndex = 0;
            }
            else
            {
                var defaultPreset = availableItems.FirstOrDefault(x => x.Id == defaultItem.Id);
                this.DefaultComboBox.SelectedIndex = (defaultPreset == null) 
                    ? 0 
                    : availableItems.IndexOf(defaultPreset) + 1;
            }
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the clicked box changes, so clearing everything here and then
            // letting the pending value apply leaves only the clicked item. Example: A is checked
            // and the user clicks B; A and B are cleared, then B becomes checked.
            if (!this.multiselect && this.CheckedItems.CheckedItems.Count > 0)
            {
                // Temporary detach event to prevent recursive call
                this.CheckedItems.ItemCheck -= this.OnItemCheck;
                for (int i = 0; i < this.CheckedItems.Items.Count; ++i)
                {
                    this.CheckedItems.SetItemChecked(i, false);
                }

                this.CheckedItems.ItemCheck += this.OnItemCheck;
            }
        }
    }
}
