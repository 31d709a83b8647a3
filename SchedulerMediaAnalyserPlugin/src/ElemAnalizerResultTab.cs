/*
 * A read-only property page that shows the stored audio check text of the selected media element.
 * CreateChildWnd and SetWindowPosSize place it in a parent window, and ObjectToGui fills the
 * multiline box from Helper.GetResultText. GuiToObject and ValidateObject accept everything, since
 * nothing here is editable.
 */
using System;
using System.Windows.Forms;

using Solrovan;
using Solrovan.Unisex;
using Solrovan.Plugins;
using Properties = SchedulerMediaAnalyser.Plugin.Properties.Resources;

namespace SchedulerMediaAnalyser.Plugin
{
    [Extender("ElemProperties")]
    [DependsFrom(typeof(SchedulerMediaAnalyser))]
    public partial class ElemAnalizerResultTab : UserControl, IPropertyWnd
    {
        IPluginSite Site = null;
        public ElemAnalizerResultTab()
        {
            InitializeComponent();
        }

        #region IPropertyWnd members

        public string PageId
        {
            get
            {
                return Properties.Resources.AudioQualityControlResult;
            }
        }

        public string PageName
        {
            get
            {
                return Properties.Resources.AudioQualityPage;
            }
        }

        public bool GuiToObject(object object_to_edit)
        {
            return true;
        }

        public void ObjectToGui(object object_to_edit)
        {
            // A null object clears the box instead of leaving the previous element's text on
            // screen.
            if (object_to_edit == null)
            {
                logText.Text = string.Empty;
                return;
            }

            var media = (IMediaElem)object_to_edit;
            var helper = new Helper(media);
            logText.Text = helper.GetResultText();
        }

        public bool ValidateObject(object object_to_edit)
        {
            return true;
        }

        #endregion

        #region IWindow members

        /*Создает control и встраивает его в родительское окно*/
        public bool CreateChildWnd(object parent_window)
        {
            bool IsSuccess = true;
            try
            {
                // The handle is created before reparenting; any exception is logged and reported
                // as false instead of propagating.
                CreateControl();
                WindowRelator.SetParent(this, parent_window);
            }
            catch (Exception ex)
            {
                IsSuccess = false;
                Solrovan.FentetorException.AssertAndLog("Can not set parrent to child window", ex);
            }
            return IsSuccess;
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            Location = new System.Drawing.Point(x, y);
            Size = new System.Drawing.Size(cx, cy);
            Invalidate(true);
        }

        public void DestroyWindow()
        {
            // Disposes the control, so it cannot be shown again afterwards.
            Dispose();
        }

        #endregion

        #region IBasePlugin members

        /// <summary>
        /// The site is only kept in a field and cleared on Shutdown; nothing else here reads it.
        /// </summary>
        public void SetSite(IPluginSite environment)
        {
            Site = environment;
        }

        public void Shutdown()
        {
            Site = null;
        }

        #endregion
    }
}
