/*
 * Dialog window for a node; ShowDialog passes the window and its owner to DialogWindowHelper,
 * which does the showing.
 */
using Solrovan.Practices.Prism.Extender.View;

namespace MatrixConfigurator.View
{
	/// <summary>
	/// Interaction logic for AxiaNodeView.xaml
	/// </summary>
	public partial class AxiaNodeView : IDialogWindow
	{
		public AxiaNodeView()
		{
			InitializeComponent();
		}

		public void ShowDialog(object owner)
		{
			DialogWindowHelper.ShowDialog(this, owner);
		}
	}
}
