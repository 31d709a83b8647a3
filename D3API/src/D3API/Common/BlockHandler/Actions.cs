using System;
using System.Linq;
using Solrovan.Actions;

using System.ServiceModel;
using System.ServiceModel.Description;

using Solrovan.AirSchedule;
using Solrovan.Plugins;
using Solrovan;

using System.Runtime.Serialization;

namespace D3API.Common.BlockHandler
{
    /// <summary>
    /// Действие и его аргумент
    /// </summary>
    [DataContractAttribute(Namespace = "http://solrovan.ru")]
    public class ActionWithArgument : ICloneable
    {
        [DataMemberAttribute]
        public bool Enabled { get; set; }
        /// <summary>
        /// An action counts as enabled only when Enabled is true and no SerializedSettings are
        /// pending.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return Enabled && (SerializedSettings == null);
            }
        }
        [DataMemberAttribute]
        public string UserName { get; set; }
        /// <summary>
        /// Only DataMember properties cross the WCF contract: Enabled, UserName and ActionID.
        /// Title, description, argument and serialized settings do not.
        /// </summary>
        public string ActionTitle { get; set; }
        public string Description { get; set; }
        [DataMemberAttribute]
        public string ActionID { get; set; }

        /// <summary>
        /// Аргумент действия
        /// </summary>
        public ICloneable ActionArgument {
            get
            {
                return actionargument;
            }
            set
            {
                actionargument = value;
                // Only arguments that raise ObjectChanged get a logging handler. Other ICloneable
                // arguments are stored silently.
                var xx = value as ICloneableVC;
                if (xx != null)
                {
                    xx.ObjectChanged += (s, ev) =>
                    {
                        // Logs the argument currently held by the property, read at the moment of
                        // the change.
                        Solrovan.Sys.DebugLog.DoDbgLog("ACTION " + ActionID, "Action was changed", Convert.ToString(ActionArgument));
                    };
                }
            } }

        public string SerializedSettings { get; set; }
        /// <summary>
        /// The argument is copied through its own Clone, and strings are shared. Assigning it
        /// through the property also attaches change logging to the copy.
        /// </summary>
        public object Clone()
        {
            return new ActionWithArgument()
            {
                ActionArgument = ActionArgument==null?null:(ICloneable)(ActionArgument.Clone()),
                ActionID = ActionID,
                Enabled = Enabled,
                ActionTitle = ActionTitle,
                Description = Description,
                UserName = UserName,
                SerializedSettings = SerializedSettings
            };
        }

        private ICloneable actionargument;
        public delegate ActionWithArgument ActionCallback(string action_uid);

        /// <summary>
        /// Writes the action's id, the user's name for it, whether it is on, and its argument (when
        /// the argument saves itself) under the node "Argument".
        /// </summary>
        public void Save(IValueContainer node)
        {
            node.SetValue("ActionID", ActionID);
            node.SetValue("UserName", UserName);
            node.SetValue("Enabled", Enabled);
            var argument = ActionArgument as IVCSerializable;
            if (argument != null)
                argument.SaveTo(node.CreateNode("Argument", ""), null);
        }

        /// <summary>
        /// Reads an action written by Save: the factory gives the action with a new argument for
        /// the saved id (null when no extender offers that action any more, and then null is
        /// returned), and the saved argument is read into it.
        /// </summary>
        public static ActionWithArgument Load(IValueContainer node, ActionCallback factory)
        {
            ActionWithArgument action = factory(Convert.ToString(node.GetValue("ActionID")));
            if (action == null)
                return null;
            action.UserName = Convert.ToString(node.GetValue("UserName"));
            action.Enabled = Convert.ToBoolean(node.GetValue("Enabled"));
            IValueContainer argument = node.FindNode("Argument");
            var loader = action.ActionArgument as IVCDeserializable;
            if (argument != null && loader != null)
                loader.LoadFrom(argument);
            return action;
        }
    }

    /// <summary>
    /// Фабрика 
    /// </summary>
    public class ActionArgumentFactory
    {
        private IExtenderSet Extenders;
        /// <summary>
        /// Создать фабрику ActionWithArgument на основе указанного набора расширений
        /// </summary>
        /// <param name="extenders"></param>
        public ActionArgumentFactory(IExtenderSet extenders)
        {
            Extenders = extenders;
        }

        /// <summary>
        /// Создать ActionArgument для указанного UID
        /// </summary>
        /// <param name="action_id"></param>
        /// <returns></returns>
        public ActionWithArgument CreateActionArgument(string action_id)
        {
            // Scans every IActionExtender for actions with no target (null). The first action
            // whose UID matches wins. Returns null when none matches.
            foreach (var ext in Extenders.OfType<IActionExtender>())
                foreach (var ac in ext.GetActionsFor(null))
                    if (ac.Info.UID == action_id)
                    {
                        var ret = new ActionWithArgument();
                        ret.ActionID = action_id;
                        ret.ActionTitle = ac.Info.Title;
                        ret.Description = ac.Info.Description;
                        ret.Enabled = true;
                        // UserName starts equal to the action title; the user may rename it later.
                        ret.UserName = ac.Info.Title;
                        if (ac is IActionWithArgs)
                        {
                            // Only IActionWithArgs actions get an argument, and CreateArgObject
                            // may itself return null.
                            ret.ActionArgument = ((IActionWithArgs)ac).CreateArgObject();
                        }
                        return ret;
                    }
            return null;
        }
    }

}
