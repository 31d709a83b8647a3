/*
 * Declares, inside the partial MediaPlannerControl, a private delegate type that takes a
 * ProgressBar and an int step and returns nothing; no other member is declared here.
 */
using System.Windows.Forms;

using Solrovan.Helpers;
using Solrovan.Plugins;

using D23API;
using D23API.Broadcasts;
using D23API.Broadcasts.Models;
using D3API.Common.Generic;
using MediaPlanner.DataAccess;
using MediaPlanner.Forms;
using NetHelpers;
using storm.controls;
using storm.controls.planningGrid;


namespace MediaPlanner
{
    public partial class MediaPlannerControl : UserControl, IWindowPlugin, IMediaPlannerComponent
    {
        #region Пиздец, не трогать!

        private delegate void OnUpdateStateCallback(ProgressBar progress, int step);

        #endregion
    }
}
