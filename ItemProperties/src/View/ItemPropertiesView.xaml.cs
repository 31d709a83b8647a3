/*
 * Hosts the item-properties editor as a plugin view exported under the view model's contract name,
 * with a fresh view and injected view model per import.
 */
using Contracts;
using ItemProperties.ViewModel;
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace ItemProperties.View
{
    #region ControlPannelView
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IView))]
    [ExportMetadata("Name", ItemPropertiesViewModel.ContractName)]
    public partial class ItemPropertiesView : UserControl, IView
    {
        [ImportingConstructor]
        public ItemPropertiesView(ItemPropertiesViewModel vm)
        {
            // DataContext is assigned only once the control has loaded, so ViewModel returns null
            // until then.
            Loaded += (s, ea) => DataContext = vm;
            InitializeComponent();
        }
        public object ViewModel
        {
            get { return DataContext; }
        }
        public IDisposable LifeTimeContext { get; set; }
        public bool CanDestroyWindow()
        {
            return true;
        }
    }
    #endregion
}
