/*
 * Keeps editable copies of the manager's layout groups and layouts, remembers which previously
 * saved items the user removes, and writes both back on save. The constructor loads groups before
 * layouts because each layout is wrapped together with the loaded group objects whose ids it
 * lists. The change handlers are attached only after loading. Each save checks for duplicate
 * titles, then sends deletions before changes, then reloads from the manager, which also empties
 * that kind's deletion record.
 */
namespace NjmEditorModule.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using BriraVik.Model2;
    using NJM;
    using NJM.Model;
    using NjmEditorModule.Properties;
    using BriraVik.NewDesign.Layout.ViewModels;

    public class LayoutsEditorViewModel
    {
        private readonly IManager _njmManager;
        private readonly LayoutViewModel _layout;

        public LayoutsEditorViewModel(LayoutViewModel layout)
        {
            this._njmManager = layout.OriginalManager;
            _layout = layout;
            this.ReloadGroups();
            this.ReloadLayouts();
            _groups.CollectionChanged += _groups_CollectionChanged;
            _layoutsAll.CollectionChanged += _layoutsAll_CollectionChanged;
        }

        private readonly ObservableCollection<ILayoutInfo> _layoutsAll = new ObservableCollection<ILayoutInfo>();
        public ObservableCollection<GroupInfo> GroupsAll
        {
            get { return _groups; }
        }

        public ObservableCollection<GroupInfo> GroupsAllowed
        {
            get { return _groupsAllowed; }
        }

        public ObservableCollection<ILayoutInfo> LayoutsAll
        {
            get { return _layoutsAll; }
        }

        private readonly ObservableCollection<GroupInfo> _groups = new ObservableCollection<GroupInfo>();
        private readonly ObservableCollection<GroupInfo> _groupsAllowed = new ObservableCollection<GroupInfo>();

        private readonly HashSet<string> _hsDeletedGroups = new HashSet<string>();
        private readonly HashSet<string> _hsDeletedLayouts = new HashSet<string>();

        /// <summary>
        /// Only a Remove gives NewStartingIndex -1 with OldItems set; Clear arrives as Reset
        /// without OldItems, so reloads record nothing. Items with an empty Id are skipped because
        /// there is no id to delete.
        /// </summary>
        void _layoutsAll_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if ((e.NewStartingIndex == -1) && (e.OldItems != null))
            {
                foreach (var item in e.OldItems.Cast<ILayoutInfo>().Where(item => !String.IsNullOrEmpty(item.Id)))
                    _hsDeletedLayouts.Add(item.Id);
            }
        }

        void _groups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if ((e.NewStartingIndex == -1) && (e.OldItems != null))
            {
                foreach (var item in e.OldItems.Cast<GroupInfo>().Where(item => !String.IsNullOrEmpty(item.Id)))
                    _hsDeletedGroups.Add(item.Id);
            }
        }

        public void ReloadLayouts()
        {
            if (this._njmManager != null)
            {
                // The deletion record is cleared even when GetLayouts then returns null, in which
                // case the current list stays as it was.
                this._hsDeletedLayouts.Clear();

                var layouts = this._njmManager.GetLayouts();
                if (layouts != null)
                {
                    _layoutsAll.Clear();
                    foreach (var layoutOrig in layouts)
                    {
                        // Ids with no loaded group are dropped: a layout listing "a" and "x" while
                        // groups "a" and "b" are loaded is wrapped with group "a" only.
                        var groups = _groups.Where(c => layoutOrig.LayoutGroups.Any(id => c.Id == id));
                        _layoutsAll.Add(new JLayoutInfo(layoutOrig, groups));
                    }
                }
            }
        }

        public void ReloadGroups()
        {
            if (this._njmManager != null)
            {
                this._hsDeletedGroups.Clear();

                var groups = this._njmManager.GetGroups();
                if (groups != null)
                {
                    _groups.Clear();
                    foreach (var _group in groups)
                        _groups.Add(_group);
                    _groupsAllowed.Clear();
                    // The allowed list holds the same GroupInfo instances as GroupsAll, limited to
                    // ids the layout view model permits.
                    foreach (var _group in _groups.Where(x => _layout.AllowedLayoutGroupIds.Contains(x.Id)))
                        _groupsAllowed.Add(_group);
                }
            }
        }

        public void SynchronizeLayoutsAndGroups()
        {
            // Removes from every layout any group reference whose id no longer appears in
            // GroupsAll. Cast throws if a layout is not a JLayoutInfo.
            var allGroups = new HashSet<string>(_groups.Select(c => c.Id));
            foreach (var layout in _layoutsAll.Cast<JLayoutInfo>())
            {
                // Walking backwards keeps RemoveAt from shifting entries that have not been
                // checked yet.
                for (int i = layout.LayoutGroupsObservable.Count - 1; i >= 0; i--)
                {
                    if (!allGroups.Contains(layout.LayoutGroupsObservable[i].Id))
                        layout.LayoutGroupsObservable.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns null on success, a resource message when titles repeat, or the exception text
        /// when the manager fails.
        /// </summary>
        public string SaveGroups()
        {
            string error = null;

            try
            {
                // The duplicate check runs before any write, so a rejected save sends nothing to
                // the manager.
                if (_groups.GroupBy(c => c.Title).Any(g => g.Count() > 1))
                {
                    return Resources.errorSavingDublicatesGroups;
                }

                _njmManager.DeleteGroups(_hsDeletedGroups.ToArray());
                _njmManager.ChangeGroups(_groups.ToArray());

                this.ReloadGroups();
            }
            catch (Exception ex)
            {
                error = ex.ToString();
            }

            return error;
        }

        /// <summary>
        /// Same result convention as SaveGroups: null, a duplicate-title message, or exception
        /// text.
        /// </summary>
        public string SaveLayouts()
        {
            string error = null;

            try
            {
                if (_layoutsAll.GroupBy(c => c.Title).Any(g => g.Count() > 1))
                {
                    return Resources.errorSavingDublicatesLayouts;
                }

                _njmManager.DeleteLayouts(_hsDeletedLayouts.ToArray());
                List<ILayoutInfo> newLayouts = new List<ILayoutInfo>();
                foreach (var layout in _layoutsAll)
                {
                    // Each layout is sent as a new LayoutInfo holding its own copy of the group-id
                    // list, not as the editing wrapper.
                    var l = new LayoutInfo(layout.Id, layout.Title, layout.ReadyForAir, layout.Master);
                    l.LayoutGroups = new List<string>(layout.LayoutGroups);
                    newLayouts.Add(l);
                }
                _njmManager.ChangeLayouts(newLayouts.ToArray());

                this.ReloadLayouts();

                // The layout view model is given the freshly reloaded list, not the objects that
                // were edited.
                _layout.UpdateLayoutsInfo(_layoutsAll.ToList());
            }
            catch (Exception ex)
            {
                error = ex.ToString();
            }

            return error;
        }
    }
}
