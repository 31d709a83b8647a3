/*
 * Registers a main-menu extender that hands out a WMI settings action when the host requests its
 * Extenders list. It exposes whether that action is active through a static flag that other code
 * can read. WmiActionDescription holds an action's id, title and long text, plus a description
 * taken from resources.
 */
using System.Collections.Generic;
using Solrovan.Actions;
using Solrovan.Plugins;
using Extender = Solrovan.Plugins.Extender;

namespace StateTree.WMISpace
{
    [Extender("MainMenu")]
    [Solrovan.Helpers.LocalizedHelpURI("url_WmiStateTreeExtender_help", typeof(Properties.Resources))]
    [NetHelpers.Localized.LocalizedDisplayNameAttribute("txt_WmiStateTreeExtender", typeof(Properties.Resources))]
    [Solrovan.Helpers.LocalizedDescriptionAttribute("txt_WmiStateTreeExtender_descr", typeof(Properties.Resources))]
    [Solrovan.Helpers.ResourceImageAttribute("wmi_icon", typeof(Properties.Resources))]
    public class WmiStateTreeExtender : IActionExtender, IBasePlugin
    {
        IPluginSite PluginSite = null;
        /// <summary>
        /// Static, so the one settings action and IsWmiEnable are shared across every instance of
        /// the extender in the process.
        /// </summary>
        static WmiSettingsAction settingsAction = null;

        public void SetSite(IPluginSite site)
        {
            PluginSite = site;
        }

        public void Shutdown()
        {
            // Shutdown closes the current action but keeps the reference, so IsWmiEnable then
            // depends on what the closed action reports as IsActive.
            if (settingsAction != null)
            {
                settingsAction.Close();
            }
            PluginSite = null;
        }

        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            List<IAction> actions = new List<IAction>();

            // The action is offered only when the host asks for its "Extenders" list. Each request
            // closes the static settings action and replaces it with a new one.
            if (any_object != null && any_object.ToString() == "Extenders")
            {
                if (settingsAction != null)
                {
                    settingsAction.Close();
                }
                // The site is cast with as, so a site that does not implement IPluginSitePersist
                // passes null to the action.
                settingsAction = new WmiSettingsAction((PluginSite as IPluginSitePersist));
                actions.Add(settingsAction);
            }

            return actions;
        }

        /// <summary>
        /// False until the first Extenders request creates an action.
        /// </summary>
        public static bool IsWmiEnable { get { return settingsAction != null && settingsAction.IsActive; } }
    }


    public class WmiActionDescription : IActionDescription
    {
        public virtual string UID
        {
            get { return ActionUid; }
            set { ActionUid = value; }
        }
        public virtual string Title
        {
            get { return ActionTitle; }
        }
        public virtual string LongText
        {
            get { return ActionLongText; }
        }

        string ActionUid = "";
        string ActionTitle = "";
        string ActionLongText = "";

        public WmiActionDescription(string uid, string title, string long_text)
        {
            ActionUid = uid;
            ActionTitle = title;
            ActionLongText = long_text;
        }

        public string Description
        {
            // Comes from the resources, so every instance returns the same text whatever it was
            // built with.
            get { return global::StateTree.Properties.Resources.WmiActionDescription; }
        }
    }


}
