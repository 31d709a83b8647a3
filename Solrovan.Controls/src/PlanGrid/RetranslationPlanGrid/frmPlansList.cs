using System.Drawing;
using System.Windows.Forms;
using Solrovan.Localization;

namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    /// <summary>
    /// The list of the plans in a folder (PlansList) as a dialog: Open closes it with OK and the
    /// chosen plan, Close with Cancel.
    /// </summary>
    public class frmPlansList : Form
    {
        private PlansList lstPlans;

        public frmPlansList(string path, PlanData opened, IPlanInformation planinfo, MessageHandler onerror)
        {
            Text = Getting.EO("Plans list", "Список планов");
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(560, 360);

            lstPlans = new PlansList { Dock = DockStyle.Fill };
            lstPlans.PlanInformation = planinfo;
            if (onerror != null)
                lstPlans.Error += onerror;
            Controls.Add(lstPlans);
            lstPlans.ReloadFromPath(path, opened);
        }

        public string SelectedName
        {
            get { return lstPlans.SelectedName; }
        }

        public string SelectedFullname
        {
            get { return lstPlans.SelectedFullname; }
        }
    }
}
