namespace TORBEVIA.NjmPlayerCompleteWPF
{
    using System.Windows;

    /// <summary>
    /// The installer's window: AppMain shows it with the wizard's MainViewModel as its data context.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }
    }
}
