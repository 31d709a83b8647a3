/*
 * Scheduled action that applies a stored preset, identified by the preset's Id. Common fields go
 * through a CommonActionEvent into an "action" node. A "preset_action" child holding "PresetId" is
 * the marker that TaskActionFactory looks for when deciding to build a PresetAction.
 */
using System;
using System.Collections.Generic;

using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Sys;
using MatrixTypes;


namespace RouterManualControl
{
    public class PresetAction : IPresetAction
    {
        public PresetAction()
        {
            commonActionEvent = new CommonActionEvent(this);
        }

        public PresetAction(string id)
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
                return Properties.Resources.Preset;
            }
        }

        /// <summary>
        /// Shows the preset item's user name; a null preset item gives an empty string rather than
        /// an exception.
        /// </summary>
        public string UserName
        {
            get
            {
                if (presetItem == null)
                    return "";
                return presetItem.UserName;
            }
            set
            {
                // The name is always derived from the preset, so assigning it is rejected with an
                // exception.
                throw new FentetorAssException("Can`t set PresetAction user name");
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
        /// Common fields load even when the "preset_action" child is absent; in that case the
        /// preset item's Id is left as it was.
        /// </summary>
        public void Load(IValueContainer container)
        {
            commonActionEvent.Load(container);

            IValueContainer vc = container.FindNode("preset_action");
            if (vc == null)
                return;
            // The Id goes into the preset item object already held, which the field initializer
            // creates for a new action.
            presetItem.Id = VCLoader.Load(vc, "PresetId", "");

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

            // A null preset item produces an "action" node with only common fields; on reload
            // TaskActionFactory finds no marker child and returns null for it.
            if (presetItem == null)
                return container;
            IValueContainer vc = vc_root.CreateNode("preset_action", "");
            vc.SetValue("PresetId", presetItem.Id);
            // The caller's container is returned, not the nested node.
            return container;
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            PresetAction ret = new PresetAction();
            ret.Id = id;
            ret.Description = description;
            ret.StartTime = this.startTime;
            // Without a source preset, the clone keeps its own default PresetItem.
            if (presetItem != null)
                ret.Preset =  (PresetItem)presetItem.Clone();
            return ret;
        }

        #endregion

        #region PresetItem presetItem;
        private PresetItem presetItem = new PresetItem();
        #endregion

        public PresetItem Preset
        {
            get
            {
                return presetItem;
            }
            set
            {
                presetItem = value;
            }
        }

        CommonActionEvent commonActionEvent;
    }
}
