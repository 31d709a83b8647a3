/*
 * Exports this WPF view to MEF as an IView named PlayerUINodeView, with a new instance for each
 * import. The importing constructor rejects a null view model and sets it as DataContext only once
 * the control has loaded, so ViewModel, which reads DataContext, returns null before then.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Contracts;
using PlayerUI.NodeView.ViewModels;
using UserControl = System.Windows.Controls.UserControl;

namespace PlayerUI.NodeView.Views
{
    [Export(typeof(IView))]
    [ExportMetadata("Name", "PlayerUINodeView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PlayerUINodeView : UserControl, IView
    {
        public PlayerUINodeView()
        {
            InitializeComponent();
        }

        [ImportingConstructor]
        public PlayerUINodeView(PlayerUINodeViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException();
            }
            Loaded += (sender, ea) => { DataContext = viewModel; };
            InitializeComponent();
        }


        #region Implementation of IView
        
        public object ViewModel
        {
            get { return DataContext; }
        }

        public IDisposable LifeTimeContext { get; set; }

        public bool CanDestroyWindow()
        {
            // This view never blocks closing of the window that hosts it.
            return true;
        }

        #endregion
    }
}
