/*
 * Keeps the column editor open while every column model in its DataContext is hidden. In that case
 * it shows a modal notice owned by this window instead of closing.
 */
namespace Controls.NodeListViewNs
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using DialogsNs.Common;
	using DialogsNs.StandartDialogs;
	using Microsoft.Practices.Prism.Commands;
	using ViewModels;

	/// <summary>
	/// Interaction logic for ColumnsEditorWindow.xaml
	/// </summary>
	public partial class ColumnsEditorWindow : Window
	{
		public ColumnsEditorWindow()
		{
			Closing += OnClosing;
			InitializeComponent();
		}

		void OnClosing(object sender, CancelEventArgs e)
		{
			var models = DataContext as IEnumerable<IListViewColumnModel>;
			if (models != null)
			{
				// All returns true for an empty sequence, so an empty column collection also
				// blocks closing.
				var isAllCollapsed = models.All(c => !c.IsVisible);
				if (isAllCollapsed)
				{
					var dlgModel = new DialogViewModel("Attention", "At least one column must be visible", new IDialogButton[] { });
					dlgModel.DialogContent.ContentIcon = DialogIcon.Information;
					dlgModel.WindowResizeMode = ResizeMode.CanResize;
					dlgModel.CanMaximize = true;
					dlgModel.CanMinimize = true;
					dlgModel.SetButtons(new DialogButtonViewModel("ОК", new DelegateCommand(() =>
					{
						dlgModel.IsClosed = true;
					})));
					var dlg = new DialogWnd {DataContext = dlgModel, WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = this};
					dlg.ShowDialog();
					// Cancelling after the notice closes keeps the editor open so the user can
					// make a column visible again.
					e.Cancel = true;
				}
			}
		}
	}
}
