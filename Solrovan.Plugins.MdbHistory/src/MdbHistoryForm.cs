/*
 * Modal dialog hosting an MdbHistoryViewer: each load method hands the caller's open SqlConnection
 * to the viewer before querying, and the copy button exports the selected rows, or all rows when
 * none are selected.
 */
using System;
using System.Windows.Forms;

using System.Data.SqlClient;

namespace Solrovan.Plugins
{
	public partial class MdbHistoryForm : Form
	{
		public MdbHistoryForm()
		{
			this.InitializeComponent();

			this.Text = this.mdbHistoryViewer.PageName;
		}

		public bool LoadHistoryByInsertedPH(int PH_ID, SqlConnection connection)
		{
			this.mdbHistoryViewer.Connection = connection;
			return this.mdbHistoryViewer.LoadHistoryByInsertedPH(PH_ID);
		}

		public bool LoadHistoryByDeletedPH(int PH_ID, SqlConnection connection)
		{
			this.mdbHistoryViewer.Connection = connection;
			return this.mdbHistoryViewer.LoadHistoryByDeletedPH(PH_ID);
		}

		private void btnCopyToClipboard_Click(object sender, EventArgs e)
		{
			this.mdbHistoryViewer.CopySelectedToClipboard();
		}
	}
}
