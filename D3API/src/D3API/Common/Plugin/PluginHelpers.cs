/*
 * BasePlugin links a plugin's lifetime to a site: SetSite stores the site and then calls OnCreate;
 * Shutdown calls OnShutdown and then drops the site. On the first GetActionsFor call, MenuExtender
 * builds menu actions by reflection over static methods of its target types. It groups those
 * actions in a dictionary keyed by parent menu name and returns the group whose key matches the
 * object's text.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

using Solrovan;
using Solrovan.Actions;
using Solrovan.Plugins;

using D3API.Common.Action;

namespace D3API.Common.Plugin
{
    public class BasePlugin : IBasePlugin
    {
        protected IPluginSite Site;

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnShutdown()
        {
        }

        public void SetSite(IPluginSite environment)
        {
            // The site is assigned before OnCreate so that overrides can already use it. Shutdown
            // clears it only after OnShutdown, for the same reason.
            this.Site = environment;
            OnCreate();
        }

        public void Shutdown()
        {
            OnShutdown();
            this.Site = null;
        }
    }
    
    public abstract class MenuExtender : BasePlugin, IActionExtender
    {
        protected abstract Type TargetType
        {
            get;
        }

        /// <summary>
        /// By default the only target is TargetType; override this to scan several types.
        /// </summary>
        protected virtual Type[] TargetTypes { get { return new Type[] { TargetType}; } }

        public System.Collections.Generic.IEnumerable<IAction> GetActionsFor(object any_object)
        {
            // The dictionary is built lazily, once. After the first call MenuDelegates is
            // non-null, so later calls reuse it.
            if (MenuDelegates == null)
            {   
                FillDelegates();
            }

            List<DelegateAction> cmds;
            // The lookup key is the object's ToString text, matched against a method's MenuName
            // requirement; methods without one are registered under "". A null object yields no
            // actions.
            if (any_object == null || !MenuDelegates.TryGetValue(any_object.ToString(), out cmds))
                return Enumerable.Empty<IAction>();

            return cmds;
        }

        /// <summary>
        /// Maps a parent menu name to its actions. Methods with no MenuName requirement are stored
        /// under "".
        /// </summary>
        System.Collections.Generic.Dictionary<string, List<DelegateAction>> MenuDelegates;

        protected void FillDelegates()
        {
            // Starts from an empty dictionary, which FillMenuCommands needs to exist before it
            // adds entries.
            MenuDelegates = new System.Collections.Generic.Dictionary<string, List<DelegateAction>>();

            foreach (var type in TargetTypes)
            {
                FillMenuCommands(type);
            }
        }

        /// <summary>
        ///     type is a static class containing [DisplayText,Description] static methods
        /// </summary>
        /// <param name="type"></param>
        protected void FillMenuCommands(Type type)
        {

            // Public and non-public static methods are scanned; instance methods are never
            // considered.
            foreach (
                MethodInfo mi in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic))
            {
                DelegateAction.TDo handler = null;
                {
                    object[] attribs = mi.GetCustomAttributes(typeof (DisplayNameAttribute), true);
                    // A method becomes a menu item only when it has exactly one DisplayName
                    // attribute and takes two or three parameters. All other methods are skipped.
                    if (attribs.Length == 1)
                    {
                        if ((mi.GetParameters().Length == 3 || mi.GetParameters().Length==2))
                        {
                            bool with_param = mi.GetParameters().Length == 2;

                            string menu_name = ((DisplayNameAttribute) attribs[0]).DisplayName;
                            attribs = mi.GetCustomAttributes(typeof (DescriptionAttribute), true);
                            string tooltip = "";
                            if (attribs.Length == 1)
                                tooltip = ((DescriptionAttribute) attribs[0]).Description;

                            // The identifier joins the type's full name and the method name. For
                            // example, type Menus.FileCommands with method Open gives
                            // "Menus.FileCommands-Open".
                            string SID = type.FullName + "-" + mi.Name;
                            //query attributes for Requirement

                            attribs = mi.GetCustomAttributes(typeof (Requirement), false);
                            string parent_menu_name = "";

                            // When several MenuName requirements are present, the last one read
                            // wins.
                            foreach (Requirement r in attribs)
                            {
                                if (r.Name == "MenuName") parent_menu_name = r.Value.ToString();
                            }

                            DelegateAction.TDo delexec = null;


                            // A two-parameter method is wrapped: the wrapper drops the IAction and
                            // invokes the method by reflection with the object and its arguments.
                            if (with_param)
                            {
                                if (handler == null)
                                {
                                    handler = delegate(IAction act, object obj, object args)
                                              { mi.Invoke(null, new object[] { obj, args }); };
                                }
                                delexec = handler;
                            }
                            else
                            {
                                // A three-parameter method is bound directly. Its signature must
                                // match TDo, or CreateDelegate throws.
                                delexec =
                                    (DelegateAction.TDo)
                                    Delegate.CreateDelegate(typeof (DelegateAction.TDo), mi);
                            }

                            var menuitem = new DelegateAction(delexec, SID, menu_name, tooltip);
                            
                            // Items are appended to the list for their parent name in the order
                            // GetMethods returns them.
                            if (!MenuDelegates.TryGetValue(parent_menu_name, out List<DelegateAction> delegates))
                            {
                                delegates = MenuDelegates[parent_menu_name] = new List<DelegateAction>();
                            }

                            delegates.Add(menuitem);
                        }
                    }
                }
            }
        }
    }
}
