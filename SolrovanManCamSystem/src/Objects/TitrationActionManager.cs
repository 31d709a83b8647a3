/*
 * Holds the list of titration actions and persists it under an actionsList node. The node holds an
 * ActionsCount value plus one child node per action, named action_i, which each TitrationAction
 * fills through its own Load and Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Solrovan.ManCamSystem.Objects
{
    public class TitrationActionManager
    {
        private string rootNodeName = "actionsList";
        private string actionNodeName = "action";

        private List<TitrationAction> titrationActions = new List<TitrationAction>();

        public TitrationActionManager()
        {
        }

        /// <summary>
        /// The setter replaces the list, so AddAction, RemoveAction, ActionNames and the
        /// persistence methods then work on the assigned list.
        /// </summary>
        public List<TitrationAction> Actions
        {
            get
            {
                return titrationActions;
            }
            set
            {
                titrationActions = value;
            }
        }

        public void AddAction(TitrationAction action)
        {
            titrationActions.Add(action);
        }

        public void RemoveAction(TitrationAction action)
        {
            // TitrationAction does not override Equals, so List.Remove matches by reference and
            // removes only the first occurrence of this exact instance.
            titrationActions.Remove(action);
        }

        /// <summary>
        /// Builds a new list on each read, with one name per action in list order, empty names
        /// included.
        /// </summary>
        public List<string> ActionNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (TitrationAction titrationAction in titrationActions)
                {
                    names.Add(titrationAction.Name);
                }
                return names;
            }
        }

        /// <summary>
        /// Appends without clearing. A missing action_i node still adds a default action, because
        /// TitrationAction.Load returns early on null, so the list grows by exactly the stored
        /// count.
        /// </summary>
        public void Load(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }

            IValueContainer actionsNode = container.FindNode(rootNodeName);
            if (actionsNode == null)
            {
                return;
            }

            int actionsCount = Convert.ToInt32(actionsNode.GetValue("ActionsCount"));
            for (int i = 0; i < actionsCount; ++i)
            {
                string actionNodeName = String.Format("{0}_{1}", this.actionNodeName, i);
                TitrationAction action = new TitrationAction();
                action.Load(actionsNode.FindNode(actionNodeName));
                titrationActions.Add(action);
            }
        }

        public void Save(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }

            // Example: three actions produce ActionsCount = 3 and the nodes action_0, action_1 and
            // action_2 under actionsList.
            IValueContainer actionsNode = container.CreateNode(rootNodeName, "");

            if (actionsNode == null)
            {
                return;
            }

            actionsNode.SetValue("ActionsCount", titrationActions.Count);
            for (int i = 0; i < titrationActions.Count; ++i)
            {
                TitrationAction action = titrationActions[i];
                action.Save(actionsNode.CreateNode(String.Format("{0}_{1}", this.actionNodeName, i), ""));
            }
        }
    }
}
