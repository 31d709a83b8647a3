/*
 * Creates the import view model when the control loads and makes it the DataContext. The start
 * button checks the input first: ParseFile must return rows, and a default media type other than
 * MT_UNDEFINED must be chosen. It then opens the progress window on its own STA thread with its
 * own dispatcher loop. The start button stays disabled until that window closes.
 */
using MdbImportFromFileExtender.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Interop;
using MdbImportFromFileExtender.Model;
using MdbImportFromFileExtender.Properties;
using System.Collections.Generic;

namespace MdbImportFromFileExtender.Views
{
    /// <summary>
    /// Interaction logic for ImportControl.xaml
    /// </summary>
    public partial class ImportControl : UserControl
    {
        public ImportControl()
        {
            // Subscribed before InitializeComponent; the view model is created only at Loaded, not
            // in the constructor.
            this.Loaded += ImportControl_Loaded;
            InitializeComponent();
        }

        System.Windows.Threading.Dispatcher disp;



        public ImportViewModel ImportVM { get; private set; }

        private void ImportControl_Loaded(object sender, RoutedEventArgs e)
        {
            ImportVM = new ImportViewModel();
            this.DataContext = ImportVM;
            this.TryFindParent<MdbImportWindow>();
            if (ImportVM != null)
            {
                ImportVM._parentDispatcher = this.Dispatcher;
            }
        }

        private void StartImport_Click(object sender, RoutedEventArgs e)
        {
            System.Collections.Generic.List<ParsedMediaRow> rows;
            var vm = this.DataContext as ImportViewModel;
            if (vm != null)
            {
                // Parsing here only validates the file; the rows aren't passed on, and the import
                // itself starts from the indication window.
                rows = vm.ParseFile();
                if (rows == null)
                {
                    return;
                }
                if (vm.DefaultMediaType == Solrovan.MediaType.MT_UNDEFINED)
                {
                    MessageBox.Show(MdbImportFromFileExtender.Properties.Resources.msgDefaultMediaType, MdbImportFromFileExtender.Properties.Resources.msgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            // Dispatcher.Run blocks this thread until the window's Closed handler calls
            // InvokeShutdown, so the line that re-enables the button runs only after the window
            // closes.
            Thread thr = new Thread(new ThreadStart(delegate ()
            {
                vm.IsButtonStartEnabled = false;
                IndicationWindow indicationWin = new IndicationWindow();
                indicationWin.DataContext = vm;
                indicationWin.Closed += (sender_, args) =>
                {
                    indicationWin.Dispatcher.InvokeShutdown();
                };
                indicationWin.Show();
                System.Windows.Threading.Dispatcher.Run();

                vm.IsButtonStartEnabled = true;
            }));
            // WPF windows need a single-threaded apartment thread.
            thr.SetApartmentState(ApartmentState.STA);
            thr.Start();
        }
    }
}
