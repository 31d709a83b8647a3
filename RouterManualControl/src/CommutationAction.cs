/*
 * Scheduled action that routes one matrix input pin to one output pin with a given mix action.
 * Common fields go through a CommonActionEvent built in every constructor. Pin Ids and the mix
 * action sit in a "commutation_action" child of the "action" node, and that child is also how
 * TaskActionFactory recognizes this type when reading back. Both pins start as empty MatrixPin
 * instances, so Load only has to fill in their Ids.
 */
using System;
using System.Collections.Generic;

using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Sys;
using MatrixTypes;


namespace RouterManualControl
{
    public class CommutationAction : ICommutationAction
    {
        public CommutationAction()
        {
            commonActionEvent = new CommonActionEvent(this);
        }

        public CommutationAction(string id)
        {
            Id = id;
            commonActionEvent = new CommonActionEvent(this);
        }

        /// <summary>
        /// Pins are taken from the commutation's Clone results rather than assigned directly; this
        /// runs before commonActionEvent exists, which does no harm because LoadFromCommutaton does
        /// not use it.
        /// </summary>
        public CommutationAction(Commutation commutation)
        {
            LoadFromCommutaton(commutation);
            commonActionEvent = new CommonActionEvent(this);
        }

        #region IAction members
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
                return Properties.Resources.Commutation;
            }
        }

        /// <summary>
        /// The display name is derived, output first: an output named "Out1" and an input with no
        /// user name give "Out1&lt;-X", and a null pin on either side gives an empty string.
        /// </summary>
        public string UserName
        {
            get
            {
                if (inputPin == null || outputPin == null)
                    return "";
                return String.Format("{0}<-{1}",
                    !String.IsNullOrEmpty(outputPin.UserName) ? outputPin.UserName : "X",
                    !String.IsNullOrEmpty(inputPin.UserName) ? inputPin.UserName : "X");
            }
            set
            {
                throw new FentetorAssException("Can`t set CommutationAction user name");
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
        #endregion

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

        public MatrixPin InputPin
        {
            get
            {
                return inputPin;
            }
            set
            {
                inputPin = value;
            }
        }

        public MatrixPin OutputPin
        {
            get
            {
                return outputPin;
            }
            set
            {
                outputPin = value;
            }
        }

        public MixAction Action
        {
            get
            {
                return mixAction;
            }
            set
            {
                mixAction = value;
            }
        }

        #region IDefaultItemLoadEvent Members

        /// <summary>
        /// Common fields load first, so an action node without a "commutation_action" child still
        /// gets its Id, Description and StartTime, and the pins and mix action are left unchanged.
        /// </summary>
        public void Load(IValueContainer container)
        {
            commonActionEvent.Load(container);

            IValueContainer vc = container.FindNode("commutation_action");
            if (vc == null)
                return;
            // Only the Ids are restored, and they are written into the existing pin objects; any
            // other pin data stays as those objects already hold it.
            inputPin.Id = VCLoader.Load(vc, "InputPinId", "");
            outputPin.Id = VCLoader.Load(vc, "OutputPinId", "");
            // Save stores the mix action as its integer value, so it is cast back here; a missing
            // value yields the enum member for 0.
            mixAction = (MixAction)VCLoader.Load(vc, "Action", 0);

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

            IValueContainer vc = vc_root.CreateNode("commutation_action", "");
            // A null pin is saved with an empty Id, so the node always carries both keys.
            vc.SetValue("InputPinId", inputPin != null ? inputPin.Id : "");
            vc.SetValue("OutputPinId", outputPin != null ? outputPin.Id : "");
            vc.SetValue("Action", (int)mixAction);

            // Returns the container it was given, not the node it created.
            return container;
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Pins are copied through their Clone; when a source pin is null, the clone keeps the
        /// fresh MatrixPin that its field initializer created.
        /// </summary>
        public object Clone()
        {
            CommutationAction ret = new CommutationAction();
            ret.Id = id;
            ret.Description = description;
            ret.StartTime = this.startTime;
            if (inputPin != null)
                ret.InputPin = (MatrixPin)inputPin.Clone();
            if (outputPin != null)
                ret.OutputPin = (MatrixPin)outputPin.Clone();
            ret.Action = mixAction;
            return ret;
        }

        #endregion

        #region private MatrixPin inputPin;
        private MatrixPin inputPin = new MatrixPin();
        #endregion

        #region private MatrixPin outputPin;
        private MatrixPin outputPin = new MatrixPin();
        #endregion

        #region MixAction mixAction;
        private MixAction mixAction;
        #endregion

        void LoadFromCommutaton(Commutation commutation)
        {
            this.InputPin = (MatrixPin)commutation.InputPin.Clone();
            this.OutputPin = (MatrixPin)commutation.OutputPin.Clone();
            this.Action = commutation.Action;
            return;
        }

        CommonActionEvent commonActionEvent;
    }
}
