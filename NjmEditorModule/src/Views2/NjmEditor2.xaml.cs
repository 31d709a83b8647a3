/*
 * Code-behind for the editor view. Right-clicking a list item focuses that item.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using BriraVik.NewDesign.Pages;

using BriraVik;

using Contracts.Settings;
using NjmEditorModule.ViewModels;
using Settings = NjmEditorModule.Properties.Settings;

namespace NjmEditorModule.Views2
{
	/// <summary>
	/// Interaction logic for NjmEditor2.xaml
	/// </summary>
	public partial class NjmEditor2
	{
		public NjmEditor2()
		{
			InitializeComponent();
		}

		void OnListViewItemPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			var item = sender as ListViewItem;
			if (item == null) 
				return;

			if (!item.IsFocused)
				item.Focus();
			// Handling the preview stops the press from reaching later handlers, including the
			// item's own right-button handling.
			e.Handled = true;
		}
	}
}
