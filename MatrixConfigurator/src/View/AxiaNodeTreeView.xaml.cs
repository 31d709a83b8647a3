/*
 * Code-behind for a node tree: double-clicking a selected row runs the EditNodeCommand of the
 * tree's MatrixConfigViewModel and marks the click handled, so it goes no further.
 */
using System.Windows;
using System.Windows.Controls;
using MatrixConfigurator.ViewModel;

namespace MatrixConfigurator.View
{
	/// <summary>
	/// Interaction logic for AxiaNodeTreeView.xaml
	/// </summary>
	public partial class AxiaNodeTreeView : UserControl
	{
		public AxiaNodeTreeView()
		{
			InitializeComponent();

			_treeListView.MouseDoubleClick += (sender, ea) =>
				{
					var treeView = (TreeListView.TreeListView)sender;

					if (treeView.SelectedItem != null)
					{
						var viewModel = _treeListView.DataContext as MatrixConfigViewModel;
						if (viewModel != null)
						{
							ea.Handled = true;
							viewModel.EditNodeCommand.Execute();
						}
					}
				};
		}
	}
}
