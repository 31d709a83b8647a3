using System;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.Localization;

namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    /// <summary>
    /// Shows, read-only, the plan that is in force at a given time, with the lines and axes of
    /// the editor's grid.
    /// </summary>
    public class frmRetranslationPlanPreview : Form
    {
        public frmRetranslationPlanPreview(DateTime datetime, string path, IPlanInformation planinfo, PlansByDay plans_control, MessageHandler onerror)
        {
            ClientSize = new Size(800, 400);
            RetranslationPlanPreview preview = new RetranslationPlanPreview { Dock = DockStyle.Fill };
            if (onerror != null)
                preview.Error += onerror;
            Controls.Add(preview);

            string plan_name;
            string plan_fullpath;
            preview.LoadPlanInView(datetime, path, planinfo, plans_control.LinesNames, plans_control.LineAxis, out plan_name, out plan_fullpath);
            Text = string.Format("{0}: {1} ({2:g})", Getting.EO("Plan view", "Просмотр плана"),
                plan_name ?? Getting.EO("(Plan not set)", "(План не указан)"), datetime);
        }
    }
}
