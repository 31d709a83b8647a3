/*
 * Content control for the add-group dialog; clicking a hyperlink opens its target through the
 * shell with Process.Start and marks the navigation as handled.
 */
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Diagnostics;

namespace TORBEVIA.LogView.Views
{
	/// <summary>
	/// Логика взаимодействия для AddGroupControl.xaml
	/// </summary>
	public partial class AddGroupControl : UserControl
	{
		public AddGroupControl()
		{
			this.InitializeComponent();
		}

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // An empty absolute URI is skipped and the event is left unhandled.
            if(string.IsNullOrEmpty(e.Uri.AbsoluteUri))
            {
                return;
            }

            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
	}
}
