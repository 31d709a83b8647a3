/*
 * Shows import progress on its own thread and drives the import through FinishImportViewModel. On
 * load it subscribes to the completion and stop events and queues StartImport on the view model's
 * _parentDispatcher. The import therefore runs on that dispatcher's thread, not on this window's.
 * Either event closes the window through its own dispatcher, and closing marks the job stopped and
 * unsubscribes.
 */
using MdbImportFromFileExtender.ViewModels;
using MdbImportFromFileExtender.Properties;
using System;
using System.Windows;
using System.Windows.Interop;
using Solrovan;
using System.Windows.Controls;

namespace MdbImportFromFileExtender.Views
{
    /// <summary>
    /// Interaction logic for IndicationWindow.xaml
    /// </summary>
    public partial class IndicationWindow : Window
    {
        private ImportViewModel _vm;
        /// <summary>
        /// Caches the DataContext on first read, so the creator must set DataContext before the
        /// window loads.
        /// </summary>
        private ImportViewModel ViewModel
        {
            get
            {
                if (_vm == null)
                    _vm = this.DataContext as ImportViewModel;
                return _vm;
            }
        }

        public IntPtr OwnerPtr { get; set; }
        private WindowInteropHelper wih;

        public IndicationWindow()
        {
            this.Loaded += IndicationWindow_Loaded;
            Closing += IndicationWindow_Closing;
            InitializeComponent();
        }

        private void IndicationWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ViewModel.FinishViewModel.IsStopped = true;
            ViewModel.FinishViewModel.JobCompleted -= FinishViewModel_JobFinish;
            ViewModel.FinishViewModel.JobStopped -= FinishViewModel_JobFinish;
        }



        private void FinishViewModel_JobFinish(object sender, EventArgs e)
        {
            // The events may be raised on another thread, so Close is marshalled onto this
            // window's thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Close();
            }));
        }

        private void IndicationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.FinishViewModel.JobCompleted += FinishViewModel_JobFinish;
            ViewModel.FinishViewModel.JobStopped += FinishViewModel_JobFinish;


            // BeginInvoke returns at once, so this Loaded handler finishes while StartImport runs
            // on the other dispatcher.
            ViewModel._parentDispatcher.BeginInvoke(new Action(() =>
            {
                ViewModel.FinishViewModel.StartImport();
            }));
        }

        private void ButStop_Click(object sender, RoutedEventArgs e)
        {

            // The SyncImport lock is held while the question box is open, and StopImport is called
            // only on Yes.
            lock (_vm.FinishViewModel.SyncImport)
            {
                var res = MessageBox.Show(MdbImportFromFileExtender.Properties.Resources.msgStopImportQuestion, MdbImportFromFileExtender.Properties.Resources.msgImportTitle, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (res == MessageBoxResult.Yes)
                {
                    ViewModel.FinishViewModel.StopImport();
                }
            }


        }
    }
}
