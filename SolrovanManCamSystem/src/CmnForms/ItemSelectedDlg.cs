/*
 * Modal dialog that lists items by name in a checked list box and returns the checked ones, in
 * either multi-select or single-select mode. The constructor fills the list and pre-checks the
 * given items by Id. SelectedItems maps checked entries back to items by display name. In
 * single-select mode the ItemCheck handler clears the existing checks before each new check is
 * applied.
 */
namespace Solrovan.ManCamSystem.CmnForms
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Solrovan.ManCamSystem.Objects;

    public partial class ItemSelectedDlg : Form
    {
        private bool multiselect = false;
        private List<ICustomItem> availableItems = null;

        /// <summary>
        /// Control title
        /// </summary>
        public string Title
        {
            get { return ElemsLabel.Text; }
            set { ElemsLabel.Text = value; }
        }

        /// <summary>
        /// Main control title
        /// </summary>
        public string MainTitle
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// List of selected items
        /// </summary>
        public List<ICustomItem> SelectedItems
        {
            get 
            {
                List<ICustomItem> items = new List<ICustomItem>();
                foreach (object item in CheckedItems.CheckedItems)
                {
                    // The list box holds names rather than items, so two items with the same Name
                    // both resolve to the first one found.
                    ICustomItem findedItem = availableItems.Find(it => it.Name == item.ToString());
                    if(findedItem != null)
                        items.Add(findedItem);
                }
                return items; 
            }
        }
        
        /// <summary>
        /// Ctor
        /// </summary>
        public ItemSelectedDlg(List<ICustomItem> availableItems, List<ICustomItem> selectedItems, bool multiselect)
        {
            InitializeComponent();

            this.availableItems = availableItems;
            // Set before UpdateItemsList because pre-checking raises ItemCheck. In single-select
            // mode with two pre-selected items, the second check clears the first, so only the
            // last one stays checked.
            this.multiselect = multiselect;

            UpdateItemsList(availableItems, selectedItems);
        }

        private void UpdateItemsList(List<ICustomItem> availableItems, List<ICustomItem> checkedItems)
        {
            foreach (ICustomItem item in availableItems)
            {
                int index = CheckedItems.Items.Add(item.Name);
                // Pre-checked items are matched by Id, whereas SelectedItems matches by Name.
                if (checkedItems.Exists(checkedItem => checkedItem.Id == item.Id))
                {
                    CheckedItems.SetItemChecked(index, true);
                }
            }
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the new state is applied. Clearing every check here means the
            // pending change alone decides the result: clicking another item leaves only it
            // checked, and clicking the checked item leaves none checked.
            if (!multiselect && CheckedItems.CheckedItems.Count > 0)
            {
                // Detached while clearing because SetItemChecked raises ItemCheck again and would
                // re-enter this handler.
                CheckedItems.ItemCheck -= this.OnItemCheck;
                for (int i = 0; i < CheckedItems.Items.Count; i++)
                {
                    CheckedItems.SetItemChecked(i, false);
                }
                CheckedItems.ItemCheck += this.OnItemCheck;
            }
        }
    }
}
