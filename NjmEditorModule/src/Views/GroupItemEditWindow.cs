/*
 * Tool-window dialog for a group item name. It selects the tbName text on load and stores OK or
 * Cancel in the window's MessageBoxResult attached property before closing.
 */
using System.Windows;
using Controls.AttachedProperties;
using NJM;
using NJM.Model;
using NjmEditorModule.Validation;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using Window = System.Windows.Window;

namespace NjmEditorModule.Views
{
	/// <summary>
	/// Interaction logic for GroupItemEditWindow.xaml
	/// </summary>
	public partial class GroupItemEditWindow : Window
	{
		public GroupItemEditWindow()
		{
			InitializeComponent();
			Loaded += GroupItemEditWindow_Loaded;
			WindowStyle = WindowStyle.ToolWindow;
		}

		private void GroupItemEditWindow_Loaded(object sender, RoutedEventArgs e)
		{
			System.Windows.Input.Keyboard.Focus(tbName);
			// The caret moves to the end and the text is then fully selected, so typing replaces
			// the current name.
			tbName.CaretIndex = tbName.Text.Length;
			tbName.SelectAll();
		}

		private void Ok_OnClick(object sender, RoutedEventArgs e)
		{
			// An invalid name shows a message and returns without setting a result, leaving the
			// window open.
			if (!NameValidationRule.IsValidName(tbName.Text))
			{
				MessageBox.Show(Properties.Resources.textIncorrectName);
				return;
			}
			WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.OK);
			Close();
		}

		private void Cancel_OnClick(object sender, RoutedEventArgs e)
		{
			WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Cancel);
			Close();
		}

	}
}
