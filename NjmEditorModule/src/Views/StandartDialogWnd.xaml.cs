/*
 * Three-button dialog. Each button stores Yes, No or Cancel in the window's message-box result
 * attached property and then closes the window, so whoever opened it reads that property after
 * ShowDialog returns.
 */
using System.Windows;
using Controls.AttachedProperties;

namespace NjmEditorModule.Views
{
    /// <summary>
    /// Логика взаимодействия для StandartDialogWnd.xaml
    /// </summary>
    public partial class StandartDialogWnd
    {

        public StandartDialogWnd()
        {
            InitializeComponent(); 
        }

        //--------------------------------------------------------------------
        private void But_Yes_OnClick(object sender, RoutedEventArgs e)
        {
            // The result is set before Close so it is already in place when the modal call
            // returns.
            WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Yes);
            Close();
        }

        //--------------------------------------------------------------------
        private void But_No_OnClick(object sender, RoutedEventArgs e)
        {
            WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.No);
            Close();
        }

        //--------------------------------------------------------------------
        private void But_Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Cancel);
            Close();
        }
    }
}
