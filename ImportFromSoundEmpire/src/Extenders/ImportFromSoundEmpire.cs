/*
 * Registers a main-menu extender that offers one import action. The action is offered only for an
 * object whose ToString is "Extenders". SetSite stores the plugin site and Shutdown clears it, and
 * each new action receives whatever site is stored at that moment. When run, the action reads the
 * personal settings node if the site supports persistence and opens a modal import form with that
 * node. Any exception is logged rather than passed on.
 */
using System;
using System.Collections.Generic;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Helpers;
using Solrovan.Plugins;
using NetHelpers.Localized;
using Solrovan.Sys;

namespace ImportFromSoundEmpire.Extenders
{
    [Solrovan.Plugins.Extender("MainMenu")]
    [Solrovan.Helpers.ResourceImage("img_ImportFromSoundEmpireExtender", typeof(Resource))]
    [LocalizedDisplayName("txt_ImportFromSoundEmpireExtender", typeof(Resource))]
    [Solrovan.Helpers.LocalizedDescription("txt_ImportFromSoundEmpireExtender_descr", typeof(Resource))]
    [Solrovan.Helpers.LocalizedHelpURI("url_Help", typeof(Resource))]
    public class ImportFromSoundEmpireExtender: IBasePlugin, IActionExtender
    {
        /// <summary>
        /// Holds null before SetSite and after Shutdown, so an action created at those times gets a
        /// null site.
        /// </summary>
        private IPluginSite PluginSite = null;


        public void SetSite(IPluginSite site)
        {
            PluginSite = site;
        }


        public void Shutdown()
        {
            PluginSite = null;
        }


        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            var actions = new List<IAction>();
            // A null object, or any text other than exactly "Extenders", yields an empty list
            // rather than null.
            if (any_object != null && any_object.ToString() == "Extenders")
            {
                actions.Add(new ImportFromSoundEmpireAction(PluginSite));
            }
            return actions;
        }

    }


    /// <summary>
    /// Info returns this object, so one instance serves as both the runnable action and its
    /// description.
    /// </summary>
    class ImportFromSoundEmpireAction : IAction, IActionDescription
    {
        private IPluginSite ExtenderSite = null;
        private string _UID = "ImportFromSoundEmpire";
        private string _Title = "Import from Sound Empire";
        private string _Description = "DESCRIPTION";
        public ImportFromSoundEmpireAction(IPluginSite site)
        {
            ExtenderSite = site;
        }

        public IActionDescription Info
        {
            get
            {
                return this;
            }
        }


        public bool CanDo(object target, object arguments)
        {
            return true;
        }


        public void Do(object target, object arguments)
        {
            try
            {
                IValueContainer settings_set_root = null;
                // If the site is null or lacks IPluginSitePersist, settings_set_root stays null
                // and the form is built with null.
                var ips = ExtenderSite as IPluginSitePersist;
                if (ips != null)
                {
                    settings_set_root = ips.GetSettingsNode(SettingsScope.PluginPersonal);
                }

                var tab_form = new ImportFromSoundEmpireForm(settings_set_root);
                // Blocks until the form closes.
                tab_form.ShowDialog();
            }
            catch (Exception ex)
            {
                // Failures while reading settings or showing the form are logged under "MAIN" and
                // swallowed, so Do always returns normally to its caller.
                DebugLog.DoDbgLog(
                     "MAIN",
                     "ImportFromSoundEmpire",
                     ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
        }

        #region IUnique

        public virtual string UID
        {
            get { return this._UID; }
            set { this._UID = value; }
        }

        #endregion

        #region IActionDescription

        public virtual string Title
        {
            get { return this._Title; }
        }

        public virtual string Description
        {
            get { return this._Description; }
        }

        #endregion

    }
}
