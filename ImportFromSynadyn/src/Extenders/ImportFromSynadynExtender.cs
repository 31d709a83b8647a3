/*
 * Adds an import entry to the host's plugin system. When the host asks about the "Extenders"
 * object, the plugin returns an action that opens the import dialog modally. Errors thrown by the
 * dialog are written to the debug log rather than passed back to the host.
 */
using System;
using System.Collections.Generic;
using Solrovan.Plugins;
using Solrovan.Actions;
using Solrovan;

namespace ImportFromSynadyn.Extenders
{
    #region class ImportSynadynExtender
    [Solrovan.Helpers.LocalizedHelpURI("url_Help", typeof(Properties.Resources))]
    [Solrovan.Helpers.LocalizedDescriptionAttribute("txt_ImportFromSynadynExtender_descr", typeof(Properties.Resources))]
    [Solrovan.Plugins.Extender("MainMenu")]
    [NetHelpers.Localized.LocalizedDisplayName("txt_ImportFromSynadynExtender", typeof(Properties.Resources))]
    public class ImportFromSynadynExtender : IBasePlugin, IActionExtender
    {        
        IPluginSite PluginSite;
        /// <summary>
        /// Keeps the host site until Shutdown clears it.
        /// </summary>
        public void SetSite(IPluginSite site)
        {
            PluginSite = site;
        }

        public void Shutdown()
        {
            PluginSite = null;
        }

        /// <summary>
        /// Returns a list with one new action only when the object's ToString() is exactly
        /// "Extenders". A null or any other object gets an empty list, never null.
        /// </summary>
        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            List<IAction> actions = new List<IAction>();
            if (any_object != null && any_object.ToString() == "Extenders")
            {
                actions.Add(new ImportFromSynadynAction());
            }
            return actions;
        }
    }
    #endregion

    #region class ActDescr           
    /// <summary>
    /// Description always comes from the resources and ignores the constructor arguments. UID can
    /// be reassigned later, while Title and LongText are fixed once the object is built.
    /// </summary>
    class ActDescr : IActionDescription
    {                        
        public string Description { get { return Properties.Resources.ActionDescription; } }
        
        #region UID
        string _UID = "";
        public virtual string UID { get { return _UID; } set { _UID = value; } }
        #endregion

        #region Title
        string _Title = "";
        public virtual string Title { get { return _Title; } }
        #endregion

        #region LongText
        string _LongText = "";
        public virtual string LongText { get { return _LongText; } }
        #endregion

        public ActDescr(string uid, string title, string long_text)
        {
            _UID = uid;
            _Title = title;
            _LongText = long_text;
        }
    }
    #endregion

    #region class ImportSynadynAction
    class ImportFromSynadynAction : IAction
    {
        ActDescr Desc;
        public ImportFromSynadynAction()
        {
            // The title shown for the action is the ActionHistory resource and the long text is
            // the ActionDescription resource.
            Desc = new ActDescr("ImportFromSynadyn", Properties.Resources.ActionHistory, Properties.Resources.ActionDescription);
        }

        public bool CanDo(object target, object arguments)
        {
            // The action is offered for any target and arguments.
            return true;
        }

        /// <summary>
        /// Blocks until the dialog closes; any exception is logged as an error with the "MAIN"
        /// category instead of propagating.
        /// </summary>
        public void Do(object target, object arguments)
        {
            try
            {
                ImportFromSynadynForm form = new ImportFromSynadynForm();
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                Solrovan.Sys.DebugLog.DoDbgLog("MAIN", "ImportFromSynadyn", ex.ToString(), Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
            }
        }

        public IActionDescription Info
        {
            get { return Desc; }
        }
    }
    #endregion    
}
