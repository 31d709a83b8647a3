/*
 * Carries the options for one report run; the report view starts on and the permission warning
 * off.
 */
using System;
using System.ComponentModel;
using MediaPlanner.ObjectModel;
using Utils.Async;
using Solrovan.Sys;

namespace MediaPlanner.Reports
{
	public class ReportSettings
    {
        public ReportSettings()
        {
            ShowReportView = true;
            ShowPermissionWarningView = false;
        }

        public IMediaPlannerComponent Component { get; set; }
        public ReportTypes ReportType { get; set; }
        public IReportParams ReportParams { get; set; }
        public string ReportName { get; set; }
        public bool ShowReportView { get; set; }
        public bool ShowPermissionWarningView { get; set; }
        public ITaskProgress Progress { get; set; }

        /// <summary>
        /// Needs Component set; the warning flag is passed along, so with its default of false the
        /// check runs without the warning.
        /// </summary>
        public bool CheckPermission(RIGHTS rights)
        {
            return Component.CheckPermission(rights, ShowPermissionWarningView);
        }
    }
}
