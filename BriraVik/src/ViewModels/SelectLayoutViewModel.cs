/*
 * Presents a sorted, filtered view of a layout view model's LayoutInfos for choosing a layout.
 * Items are sorted by title in ascending order. The filter hides, in player mode, layouts that are
 * not ready for air or not in an allowed group, and it hides any layout whose title lacks the
 * filter text, compared in lowercase. Setting Filter refreshes the view, so the predicate runs
 * again over every item.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.ComponentModel;
using BriraVik.NewDesign.Utils;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels.Support;

namespace BriraVik.ViewModels
{
    public class SelectLayoutViewModel : BaseNotifier
    {
        private string _filter;
        private string _filterLowerCase;
        private LayoutViewModel _layout;

        public CollectionViewSource LayoutCollectionViewSource { get; set; }
        public ICollectionView LayoutInfoViews { get { return LayoutCollectionViewSource.View; } }

        public string Filter
        {
            get
            {
                return _filter;
            }

            set
            {
                _filter = value;
                // The lowered copy makes matching case-insensitive, e.g. "News" matches a title
                // "Evening NEWS", and the predicate then lowers only each title.
                _filterLowerCase = _filter.ToLower();
                OnFilterChanged();
            }
        }

        public string FilterText { get; set; }

        private void OnFilterChanged()
        {
            LayoutCollectionViewSource.View.Refresh();
        }

        public SelectLayoutViewModel(LayoutViewModel layout)
        {
            _layout = layout;

            // FilterText holds a resource string and takes no part in filtering.
            FilterText = Properties.Resources.tbSearch;

            LayoutCollectionViewSource = new CollectionViewSource { Source = layout.LayoutInfos };
            LayoutCollectionViewSource.SortDescriptions.Add(new System.ComponentModel.SortDescription { PropertyName = "LayoutInfo.Title", Direction = System.ComponentModel.ListSortDirection.Ascending });

            LayoutCollectionViewSource.Filter += (s, e) =>
            {
                // Items that are not LayoutInfoExtended are always shown.
                var src = e.Item as LayoutInfoExtended;
                if (src == null)
                {
                    e.Accepted = true;
                    return;
                }

                // Outside player mode, every layout passes this test.
                var player = !_layout.PlayerMode || (src.LayoutInfo.ReadyForAir && src.InAllowedGroup);
                var filter = string.IsNullOrWhiteSpace(_filterLowerCase) || _filterLowerCase.Length == 0 || src.LayoutInfo.Title.ToLower().Contains(_filterLowerCase);

                e.Accepted = player && filter;
            };

        }
    }
}
