/*
 * Edits a layout through a working copy. The constructor copies the given JLayoutInfo, builds a
 * checkable group list ticked from the original's groups, and a master-layout list headed by an
 * "<<Empty>>" entry that starts selected. Edits land on the copy; ApplyEdit writes title,
 * ReadyForAir, Master and the checked groups back onto the original. Turning Master on clears
 * ReadyForAir on the copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NJM.Model;
using BriraVik.Model2;


namespace NjmEditorModule.ViewModels
{
    public class LayoutItemEditViewModel
    {
        /// <summary>
        /// The caller's layout, changed only by ApplyEdit.
        /// </summary>
        private JLayoutInfo _originalJLayout;

        public JLayoutInfo JLayout { get; private set; }
        public List<SelectableGroupInfo> GroupsAll { get; private set; }
        public List<ILayoutInfo> LayoutsAll { get; private set; }
        public ILayoutInfo SelectedMasterlayout { get; set; }
        public bool NewLayout { get; private set; }

        public LayoutItemEditViewModel(JLayoutInfo jLayout, NjmEditorModule.ViewModels.LayoutsEditorViewModel lvm)
        {
            _originalJLayout = jLayout;
            JLayout = new JLayoutInfo(jLayout, lvm.GroupsAll.ToArray());

            GroupsAll = new List<SelectableGroupInfo>(
                lvm.GroupsAll.Select(c =>
                {
                    var si_group = new SelectableGroupInfo(c)
                    {
                        IsChecked = _originalJLayout.LayoutGroupsObservable.Any(gr =>
                            gr.Id == c.Id)
                    };

                    return si_group;
                }));

            // We need copy to avoid collection modified exception when we delete master layout in main layouts editor.
            LayoutsAll = lvm.LayoutsAll.Where(c => !String.IsNullOrEmpty(c.Id)).ToList();
            // The placeholder is built from no source layout, inserted at index 0 and preselected.
            var lli = new JLayoutInfo(null, new GroupInfo[0])
            {
                Title = "<<Empty>>"
            };

            SelectedMasterlayout = lli;
            LayoutsAll.Insert(0, lli);

            // A layout with a null or empty Id counts as new.
            NewLayout = string.IsNullOrEmpty(jLayout.Id);

            JLayout.PropertyChanged += JLayout_PropertyChanged;
        }

        public void ApplyEdit()
        {
            // An empty or null title keeps the old one; a whitespace title such as " " is still
            // copied.
            if (!String.IsNullOrEmpty(JLayout.Title))
            {
                _originalJLayout.Title = JLayout.Title;
            }
            _originalJLayout.ReadyForAir = JLayout.ReadyForAir;
            _originalJLayout.Master = JLayout.Master;
            // Groups are replaced wholesale: cleared, then re-added from the checked entries in
            // GroupsAll order.
            _originalJLayout.LayoutGroupsObservable.Clear();
            foreach (var selectable_group in GroupsAll.Where(c => c.IsChecked))
            {
                _originalJLayout.LayoutGroupsObservable.Add(selectable_group.GroupInfoItem);
            }
        }

        #region Event Handling
        void JLayout_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Master")
            {
                // Only switching Master on changes ReadyForAir; switching it off leaves
                // ReadyForAir as it is.
                if (JLayout.Master)
                {
                    JLayout.ReadyForAir = false;
                }
            }
        }
        #endregion
    }
}
