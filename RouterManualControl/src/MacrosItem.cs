/*
 * Holds a macro's Id, user name, deleted flag, state and list of preset references, and moves them
 * to and from value-container trees. Load reads Id, UserName, Deleted and the Id of each child
 * "preset" node. Save writes a "macro" node with Id, UserName and one "preset" child per preset,
 * but not Deleted or State. Execute and Remove add only the Id under a "macro" node of the given
 * event. Clone copies the plain fields and clones each preset, so edits to the copy's preset list
 * leave the source untouched.
 */
using System;
using System.Collections.Generic;
using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Events;
using MatrixTypes;

namespace RouterManualControl
{
    public class MacrosItem : ICustomItem, IItemEvent, ISpecifyItemEvent, IDefaultItemEvent, IDefaultItemLoadEvent, IDefaultItemRemoveEvent, IDefaultItemSaveEvent, ICustomItemState, ICustomItemDeleted, ICloneable
    {
        private bool deleted;
        private string id = string.Empty;
        private string userName = string.Empty;
        /// <summary>
        /// Starts empty; the Presets setter replaces the whole list.
        /// </summary>
        private List<PresetItem> presets = new List<PresetItem>();
        private ItemState state;

        public MacrosItem()
        {
        }

        #region IItem Members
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

        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }

        public bool Deleted
        {
            get
            {
                return deleted;
            }
            set
            {
                deleted = value;
            }
        }
        #endregion

        public List<PresetItem> Presets
        {
            get
            {
                return presets;
            }
            set
            {
                presets = value;
            }
        }

        /// <summary>
        /// Plain fields are copied by value and each preset through its own Clone; the cast throws
        /// if a preset's Clone returns another type.
        /// </summary>
        public object Clone()
        {
            MacrosItem result = new MacrosItem();
            result.Id = id;
            result.UserName = userName;
            result.State = state;
            result.Deleted = deleted;
            foreach (PresetItem item in presets)
            {
                result.Presets.Add((PresetItem)item.Clone());
            }
            return result;
        }

        #region IDefaultItemLoadEvent Members

        public void Load(IValueContainer container)
        {
            // Cleared first, so loading again replaces the presets instead of appending to them.
            presets.Clear();
            // Missing values fall back to an empty string or false.
            id = VCLoader.Load(container, "Id", "");
            userName = VCLoader.Load(container, "UserName", "");
            deleted = VCLoader.Load(container, "Deleted", false);
            // Only direct children named "preset" are read, and only their Id; other PresetItem
            // fields keep their defaults.
            foreach (IValueContainer sunNode in container)
            {
                if (sunNode.ContainerName == "preset")
                {
                    var presetItem = new PresetItem
                    {
                        Id = VCLoader.Load(sunNode, "Id", ""),
                    };
                    presets.Add(presetItem);
                }
            }
        }

        #endregion

        #region IDefaultItemEvent Members
        public void Execute(IEvent evt)
        {
            // Writes the same node as Remove; the kind of event decides what the receiver does
            // with the Id.
            IValueContainer container = evt.CreateNode("macro", "");
            container.SetValue("Id", id);
        }
        #endregion
        #region IDefaultItemRemoveEvent Members

        public void Remove(IEvent evt)
        {
            IValueContainer container = evt.CreateNode("macro", "");
            container.SetValue("Id", id);
        }

        #endregion
        #region IDefaultItemSaveEvent Members
        public void Save(IValueContainer container)
        {
            // A null container is skipped without writing anything.
            if (container == null)
                return;

            IValueContainer macro = container.CreateNode("macro", "");
            macro.SetValue("Id", id);
            macro.SetValue("UserName", userName);

            foreach (PresetItem presetItem in presets)
            {
                IValueContainer preset = macro.CreateNode("preset", "");
                preset.SetValue("Id", presetItem.Id);
            }
        }
        #endregion

        #region ICustomItemState Members
        /// <summary>
        /// состояние записи, для редактирования и удаления на сервере
        /// </summary>
        public ItemState State
        {
            // Not written by Save or read by Load; only Clone carries it over.
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        #endregion
    }

}
