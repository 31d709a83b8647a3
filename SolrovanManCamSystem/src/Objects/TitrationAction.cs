/*
 * Models a named titration action for a device as an ordered list of SimpleTitrationAction steps,
 * and moves it between three forms. Load and Save use the container layout: Id, Name, DeviceName
 * and SimpleActionsCount, then one child node per step named simpleAction_i. Clone builds a copy
 * whose steps come from each step's own Clone. PopFromEvent builds an action from an incoming
 * event's simple_action containers and fills only the steps, leaving Id, Name and DeviceName
 * empty.
 */
using System.Collections.Generic;

using Solrovan.Events;
using System;

namespace Solrovan.ManCamSystem.Objects
{
    public class TitrationAction : ICloneable
    {
        private string actionId = String.Empty;

        /// <summary>
        /// Prefix for the per-step child nodes; Load and Save must agree on this prefix and on
        /// zero-based indexes.
        /// </summary>
        private string simpleActionNodeName = "simpleAction";

        public string Name = String.Empty;
        public string DeviceName = String.Empty;

        public List<SimpleTitrationAction> SimpleActions = new List<SimpleTitrationAction>();

        public TitrationAction()
        { }

        public TitrationAction(string id)
        {
            actionId = id;
        }

        public string Id
        {
            get
            {
                return actionId;
            }
            set
            {
                actionId = value;
            }
        }

        /// <summary>
        /// Appends to SimpleActions without clearing it, so call it on a fresh instance. A step
        /// whose simpleAction_i node is missing is skipped, so the list can come out shorter than
        /// the stored count, while the remaining steps keep their order.
        /// </summary>
        public void Load(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }

            actionId = Convert.ToString(container.GetValue("Id"));
            Name = Convert.ToString(container.GetValue("Name"));
            DeviceName = Convert.ToString(container.GetValue("DeviceName"));
            int simpleActionsCount = Convert.ToInt32(container.GetValue("SimpleActionsCount"));
            for (int i = 0; i < simpleActionsCount; ++i)
            {
                SimpleTitrationAction action = new SimpleTitrationAction();
                IValueContainer simpleActionNode = container.FindNode(string.Format("{0}_{1}", simpleActionNodeName, i));
                if (simpleActionNode != null)
                {
                    action.Load(simpleActionNode);
                    SimpleActions.Add(action);
                }
            }
        }

        /// <summary>
        /// Example: two steps are written as SimpleActionsCount = 2 plus child nodes simpleAction_0
        /// and simpleAction_1, each filled by that step's own Save.
        /// </summary>
        public void Save(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }

            container.SetValue("Id", actionId);
            container.SetValue("Name", Name);
            container.SetValue("DeviceName", DeviceName);
            container.SetValue("SimpleActionsCount", SimpleActions.Count);
            for (int i = 0; i < SimpleActions.Count; ++i)
            {
                IValueContainer simpleActionNode = container.CreateNode(string.Format("{0}_{1}", simpleActionNodeName, i), "");
                SimpleTitrationAction simpleAction = SimpleActions[i];
                simpleAction.Save(simpleActionNode);
            }
        }

        /// <summary>
        /// The step list is new and filled with each step's Clone result, so adding or removing
        /// steps on the copy leaves this action's list unchanged.
        /// </summary>
        public object Clone()
        {
            TitrationAction clonedObj = new TitrationAction(actionId);
            clonedObj.Name = Name;
            clonedObj.DeviceName = DeviceName;
            foreach (SimpleTitrationAction orig in SimpleActions)
            {
                clonedObj.SimpleActions.Add((SimpleTitrationAction)orig.Clone());
            }
            return clonedObj;
        }

        /// <summary>
        /// Only containers named simple_action become steps, in the event's iteration order; other
        /// containers are ignored. Within one, cmd sets Cmd and ctrl_id sets a trimmed DeviceId.
        /// Each nested param container adds an (id, value) pair to Params, with the value trimmed
        /// and the id kept as is. A missing id or value stays an empty string, so a param holding
        /// only a value of " 5 " adds ("", "5").
        /// </summary>
        static public TitrationAction PopFromEvent(IEvent evt)
        {
            TitrationAction titrationAction = new TitrationAction();

            foreach (IValueContainer container in evt)
            {
                if (container.ContainerName == "simple_action")
                {
                    SimpleTitrationAction action = new SimpleTitrationAction();
                    foreach (IValue val in container.Values)
                    {
                        if (val.Name == "cmd")
                        {
                            action.Cmd = Convert.ToString(val.Value);
                        }
                        if (val.Name == "ctrl_id")
                        {
                            action.DeviceId = Convert.ToString(val.Value).Trim();
                        }
                    }
                    foreach (IValueContainer paramVals in container)
                    {
                        if (paramVals.ContainerName == "param")
                        {
                            string id = String.Empty;
                            string val = String.Empty;
                            foreach (IValue _val in paramVals.Values)
                            {
                                if (_val.Name == "id")
                                {
                                    id = Convert.ToString(_val.Value);
                                }
                                if (_val.Name == "value")
                                {
                                    val = Convert.ToString(_val.Value).Trim();
                                }
                            }
                            KeyValuePair<string, string> pair = new KeyValuePair<string,string>(id, val);
                            action.Params.Add(pair);
                        }
                    }
                    titrationAction.SimpleActions.Add(action);
                }
            }

            return titrationAction;
        }
    }
}
