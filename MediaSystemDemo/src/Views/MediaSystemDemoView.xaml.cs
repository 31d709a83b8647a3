/*
 * A user control exported through MEF as an IView, named by metadata and created fresh for each
 * import. MEF passes the view model into the constructor. That view model becomes the DataContext
 * only when the control raises Loaded. ViewModel simply reports the current DataContext.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using MediaSystemDemo.ViewModels;
using Contracts;

namespace MediaSystemDemo.Views
{
    /// <summary>
    /// MediaSystemDemoView.xaml 的交互逻辑
    /// </summary>
    [Export(typeof(IView))]
    [ExportMetadata("Name", "MediaSystemDemo")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MediaSystemDemoView : UserControl, IView
    {
        [ImportingConstructor]
        public MediaSystemDemoView(MediaSystemDemoViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException();
            }

            // The handler captures viewModel, so the assignment waits until the control has
            // loaded; until then DataContext holds whatever it inherits.
            Loaded += (object sender, RoutedEventArgs ea) =>
                {
                    this.DataContext = viewModel;
                };
            InitializeComponent();
        }

        public object ViewModel
        {
            get
            {
                return this.DataContext;
            }
        }

        public IDisposable LifeTimeContext
        {
            get;
            set;
        }

        /// <summary>
        /// Always returns true, so the hosting window may be closed at any time.
        /// </summary>
        public bool CanDestroyWindow()
        {
            return true;
        }
    }
}
