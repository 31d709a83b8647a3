/*
 * Scheduled action that runs a stored macro, identified only by the macro's Id. A
 * CommonActionEvent handles Id, Description and StartTime inside an "action" node. A
 * "macros_action" child holding "MacrosId" marks that node as a macro action for
 * TaskActionFactory.
 */
using System;
using System.Collections.Generic;

using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Sys;
using MatrixTypes;


namespace RouterManualControl
{
    public class MacrosAction : IMacrosAction
    {
        public MacrosAction()
        {
            commonActionEvent = new CommonActionEvent(this);
        }

        public MacrosAction(string id)
        {
            Id = id;
            commonActionEvent = new CommonActionEvent(this);
        }
        // IItem members
        // ICustomItem members
        private string id = String.Empty;
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string ActionName
        {
            get
            {
                return Properties.Resources.Macro;
            }
        }

        /// <summary>
        /// The display name is the macro item's own user name, or an empty string when no macro
        /// item is set.
        /// </summary>
        public string UserName
        {
            get
            {
                if (macrosItem == null)
                    return "";
                return macrosItem.UserName;
            }
            set
            {
                throw new FentetorAssException("Can`t set MacrosAction user name");
            }
        }

        string description = String.Empty;
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        #region IScheduleAction members
        TimeSpan startTime;
        public TimeSpan StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
            }
        }
        #endregion

        #region IDefaultItemLoadEvent Members

        /// <summary>
        /// Without a "macros_action" child, only the common fields load and the macro item keeps
        /// its current Id.
        /// </summary>
        public void Load(IValueContainer container)
        {
            commonActionEvent.Load(container);

            IValueContainer vc = container.FindNode("macros_action");
            if (vc == null)
                return;
            // Writes the Id into the macro item already held, which the field initializer creates,
            // instead of building a new one.
            macrosItem.Id = VCLoader.Load(vc, "MacrosId", "");

            return;
        }
        #endregion

        #region IDefaultItemRemoveEvent Members
        public void Remove(IValueContainer container)
        {
            commonActionEvent.Remove(container);
            return;
        }
        #endregion

        #region IDefaultItemSaveEvent Members

        public IValueContainer Save(IValueContainer container)
        {
            IValueContainer vc_root = commonActionEvent.Save(container);

            // With no macro item, the common "action" node is still written but has no
            // "macros_action" child, so TaskActionFactory returns null for it when it is read
            // back.
            if (macrosItem == null)
                return container;
            IValueContainer vc = vc_root.CreateNode("macros_action", "");
            vc.SetValue("MacrosId", macrosItem.Id);
            return container;
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            MacrosAction ret = new MacrosAction();
            ret.Id = id;
            ret.Description = description;
            ret.StartTime = this.startTime;
            // A null source macro leaves the clone with the default MacrosItem from its field
            // initializer.
            if (macrosItem != null)
                ret.Macros = (MacrosItem)macrosItem.Clone();
            return ret;
        }

        #endregion

        #region MacrosItem macrosItem;
        private MacrosItem macrosItem = new MacrosItem();
        #endregion

        public MacrosItem Macros
        {
            get
            {
                return macrosItem;
            }
            set
            {
                macrosItem = value;
            }
        }

        /// <summary>
        /// Created in each constructor with this instance; Load, Save and Remove all delegate to it
        /// first.
        /// </summary>
        CommonActionEvent commonActionEvent;
    }
}
