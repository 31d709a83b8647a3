/*
 * Window hosting the add-group dialog, exported through MEF with a new instance per import and no
 * code beyond loading its markup.
 */
using System.Windows;
using System.ComponentModel.Composition;
using Controls.DialogsNs.Common;
using System.Windows.Controls;
using TORBEVIA.LogView.ViewModels;

namespace TORBEVIA.LogView.Views
{
	/// <summary>
	/// Логика взаимодействия для AddGroupWindow.xaml
	/// </summary>
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class AddGroupWindow : Window
	{
		public AddGroupWindow()
		{
			this.InitializeComponent();
		}
	}
}
