/*
 * Code-behind for the virtual-line tree. A mouse-up copies the tree's selected item into the view
 * model's SelectedVirtualLine. A double-click does the same, marks the event handled and runs
 * EditVirtualLine if it can execute.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MatrixConfigurator.ViewModel;

namespace MatrixConfigurator.View
{
	/// <summary>
	/// Interaction logic for VLinesTreeView.xaml
	/// </summary>
	public partial class VLinesTreeView : UserControl
	{
		/// <summary>
		/// The DataContext is cast on every read, so a null DataContext gives null, which both
		/// handlers check before use.
		/// </summary>
		private MatrixConfigViewModel _viewModel
		{
			get { return (MatrixConfigViewModel)DataContext; }
		}

		public VLinesTreeView()
		{
			InitializeComponent();

			_treeListVline.MouseDoubleClick += TreeListViewMouseDoubleClickHandler;
			_treeListVline.MouseUp += TreeListViewMouseUpHandler;
		}

		private void TreeListViewMouseUpHandler(object sender, MouseButtonEventArgs ea)
		{
			var treeView = (TreeListView.TreeListView)sender;

			 if (_viewModel != null)
				 _viewModel.SelectedVirtualLine = treeView.SelectedItem;

		}

		private void TreeListViewMouseDoubleClickHandler(object sender, MouseButtonEventArgs ea)
		{
			var treeView = (TreeListView.TreeListView)sender;

			if (_viewModel != null)
			{
				ea.Handled = true;

				_viewModel.SelectedVirtualLine = treeView.SelectedItem;

					if (_viewModel.EditVirtualLine.CanExecute())
						_viewModel.EditVirtualLine.Execute();
			}
		}
	}
}
