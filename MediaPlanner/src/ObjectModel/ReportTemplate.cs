/*
 * Holds a named report template with its report type, edit status and list of report applications,
 * and tracks which application is active. The active one is marked by the IsActive flag on each
 * application; ActiveApplication and ActiveApplicationName read and set that flag. Reading the
 * active application when none is flagged marks the first one as active, so a template with
 * applications always reports one.
 */
using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    public class ReportTemplate
    {
        public enum ReportTemplateStatus
        {
            NEW_TEMPLATE,
            NORMAL_TEMPLATE,
            DELETED_TEMPLATE,
            EDIT_TEMPLATE_NAME
        }

        /// <summary>
        /// New instances start as NORMAL_TEMPLATE.
        /// </summary>
        ReportTemplateStatus templateStatus = ReportTemplateStatus.NORMAL_TEMPLATE;
        private string name;
        private bool isActive;
        private List<ReportApplication> applications = new List<ReportApplication>();
        private ReportTypes reportType;

        public ReportTemplate() { }

        public ReportTemplate(string name, ReportTypes reportType)
        {
            this.name = name;
            this.reportType = reportType;
        }

        public ReportTemplateStatus TemplateStatus { get { return templateStatus; } set { templateStatus = value; } }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        /// <summary>
        /// Returns null for an empty list; otherwise the first application flagged active. When
        /// none is flagged, the getter itself flags the first one and returns it, so reading it
        /// changes state.
        /// </summary>
        public ReportApplication ActiveApplication
        {
            get
            {
                if (applications.Count == 0)
                {
                    return null;
                }

                ReportApplication active = applications.Find(curApp => curApp.IsActive);
                if (active == null)
                {
                    active = applications[0];
                    active.IsActive = true;
                }

                return active;
            }
        }

        public string ActiveApplicationName
        {
            get 
            {
                // With no applications the name is an empty string.
                if (ActiveApplication == null)
                {
                    return string.Empty;
                }
               
                return ActiveApplication.ApplicationName; 
            }
            // An unknown name is ignored and leaves the flags as they were. Otherwise all flags
            // are cleared first, so afterwards only the first application with that name is
            // active.
            set 
            {
                ReportApplication active = applications.Find(curApp => curApp.ApplicationName == value);
                if (active == null)
                {
                    return;
                }

                ResetAllActiveApp();

                active.IsActive = true;
            }
        }

        public ReportTypes ReportType { get { return reportType; } set { reportType = value; } }

        /// <summary>
        /// Returns and replaces the list itself; changes made through it bypass the active-flag
        /// handling.
        /// </summary>
        public List<ReportApplication> ReportApplications
        {
            get { return applications; }
            set { applications = value; }
        }

        private void ResetAllActiveApp()
        {
            foreach (ReportApplication curApp in applications)
            {
                curApp.IsActive = false;
            }
        }
    }
}
