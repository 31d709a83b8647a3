/*
 * Wraps one IPage for display in a layout, deriving a grid-line path string, a background brush
 * and a channel icon from the page and recomputing them when the page raises PropertyChanged.
 * Every page property change is also reported to the layout's undo/redo manager as an internal
 * edit, with an undo and redo callback that selects this page in the layout. Change flags roll up:
 * HasChanges combines the page's own flag with its button view models' flags and pushes each
 * result up to the layout. The constructor subscribes to the page, so Dispose must be called to
 * detach the handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NJM.Model;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.UndoRedoManagers;
using BriraVik.NewDesign.Utils;
using BriraVik.NewDesign.Utils.Converters;
using BriraVik.NewDesign.Utils.ImageUtils;
using BriraVik.Properties;

namespace BriraVik.NewDesign.Pages
{
    using Resources = BriraVik.Properties.Resources;
    /// <summary>
    /// View model for one page; Layout must be non-null, since the change handler, HasChanges and
    /// UpdatePlayingHighlight all dereference it.
    /// </summary>
    public class PageViewModel : BaseNotifier, IUndoRedoChangeable, IDisposable
    {
        private bool _hasPreviosButtons;
        private bool _hasNextButtons;
        private bool _hasParrentLinkButton;
        private bool _hasChanges;
        private bool _isReadOnly;
        private bool _isSelected;
        private Visibility _visibility;
        private string _gridCellPathData;
        private SolidColorBrush _backgroundBrush;
        private bool _hasInternalChanges;
        private BitmapSource _pageIcon;
        private ButtonStates _pageHighlightState;

        public bool HasPreviosButtons
        {
            get
            {
                return _hasPreviosButtons;
            }
            set
            {
                // These three flag setters notify only on a real change, unlike most setters
                // below, which notify on every assignment.
                if (_hasPreviosButtons != value)
                {
                    _hasPreviosButtons = value;
                    OnPropertyChanged("HasPreviosButtons");
                }
            }
        }

        public bool HasNextButtons
        {
            get
            {
                return _hasNextButtons;
            }
            set
            {
                if (_hasNextButtons != value)
                {
                    _hasNextButtons = value;
                    OnPropertyChanged("HasNextButtons");
                }
            }
        }

        public bool HasParrentLinkButton
        {
            get
            {
                return _hasParrentLinkButton;
            }
            set
            {
                if (_hasParrentLinkButton != value)
                {
                    _hasParrentLinkButton = value;
                    OnPropertyChanged("HasParrentLinkButton");
                }
            }
        }

        public IPage OriginalPage { get; private set; }

        public LayoutViewModel Layout { get; private set; }

        public List<BaseButtonViewModel> ButtonViewModels { get; private set; }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                // No equality check, so assigning the same value still raises IsReadOnly.
                _isReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        public BitmapSource PageIcon
        {
            get { return _pageIcon; }
            set
            {
                _pageIcon = value;
                OnPropertyChanged("PageIcon");
            }
        }

        /// <summary>
        /// Shared by undo and redo; the second argument is the callback parameter, which the page
        /// handler sets to this view model, and the "as" cast ignores anything else. The page is
        /// selected only if it is not already selected, so repeated undo and redo steps on one page
        /// do not reassign SelectedPage.
        /// </summary>
        readonly Action<object, object> _showPageAction = new Action<object, object>((op, pvm) =>
        {
            var current = pvm as PageViewModel;
            if (current != null && current.Layout.SelectedPage != current)
            {
                current.Layout.SelectedPage = current;
            }
        });

        /// <summary>
        /// Derived properties are computed from the page at once, so bindings have values before
        /// any page change arrives.
        /// </summary>
        public PageViewModel(IPage page, LayoutViewModel layout)
        {
            OriginalPage = page;
            Layout = layout;
            ButtonViewModels = new List<BaseButtonViewModel>();
            UpdateGridCell();
            UpdateBackground();
            UpdatePageIcon();
            // The page's event holds a reference to this view model until Dispose removes the
            // handler.
            OriginalPage.PropertyChanged += OriginalPageOnPropertyChanged;
        }

        /// <summary>
        /// Channels A to D each map to a 20x20 icon tinted with the page's ButtonTextColor; any
        /// other channel value clears PageIcon to null.
        /// </summary>
        private void UpdatePageIcon()
        {
            switch (OriginalPage.BeatPlayerChannel)
            {
                case BeatPlayerChannelEnum.BeatPlayerChannelA:
                    PageIcon = ImageFactory.Instance.GetBitmapImage("System_AirChannelA", OriginalPage.ButtonTextColor, 20, 20);
                    break;

                case BeatPlayerChannelEnum.BeatPlayerChannelB:
                    PageIcon = ImageFactory.Instance.GetBitmapImage("System_AirChannelB", OriginalPage.ButtonTextColor, 20, 20);
                    break;

                case BeatPlayerChannelEnum.BeatPlayerChannelC:
                    PageIcon = ImageFactory.Instance.GetBitmapImage("System_AirChannelC", OriginalPage.ButtonTextColor, 20, 20);
                    break;
                case BeatPlayerChannelEnum.BeatPlayerChannelD:
                    PageIcon = ImageFactory.Instance.GetBitmapImage("System_AirChannelD", OriginalPage.ButtonTextColor, 20, 20);
                    break;
                default:
                    PageIcon = null;
                    break;
            }
        }

        /// <summary>
        /// Only replaces the list reference; HasChanges is not recomputed here, so call
        /// UpdateHasChanges afterwards if the new buttons carry change flags.
        /// </summary>
        public void SetButtonViewModels(List<BaseButtonViewModel> button_view_models)
        {
            ButtonViewModels = button_view_models;
        }

        /// <summary>
        /// Raises a notification named "UpdateView", which matches no property of this class, so
        /// only listeners that check for that name react to it.
        /// </summary>
        public void UpdateView()
        {
            OnPropertyChanged("UpdateView");
        }

        /// <summary>
        /// The reference is unchanged; raising the notification makes bindings re-read values
        /// through OriginalPage.
        /// </summary>
        public void UpdateOriginalPage()
        {
            OnPropertyChanged("OriginalPage");
        }

        #region Events

        /// <summary>
        /// Grid and background are rebuilt only for their own property names, but the undo record
        /// and the icon refresh run for every property name the page reports.
        /// </summary>
        private void OriginalPageOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GridHeight" || e.PropertyName == "GridWidth")
            {
                UpdateGridCell();
            }

            if (e.PropertyName == "BackgroundColor")
            {
                UpdateBackground();
            }

            // This view model is passed both as the changeable item and as the callback parameter,
            // so _showPageAction receives it and reselects this page on undo or redo.
            Layout.UndoRedoManager.UpdateItemChanges(OriginalPage, this,
                Resources.undoRedoEditPage, ChangeType.Internal, this,
                _showPageAction, _showPageAction);
            // Always refreshed, because both the channel and ButtonTextColor feed the icon.
            UpdatePageIcon();
        }

        /// <summary>
        /// Builds path markup in cell units: GridWidth+1 vertical lines, then GridHeight+1
        /// horizontal lines. For width 2 and height 1 the result is " M0,0 L0,1 M1,0 L1,1 M2,0 L2,1
        /// M0,0 L2,0 M0,1 L2,1"; a zero size still yields one line on that axis.
        /// </summary>
        private void UpdateGridCell()
        {
            if (OriginalPage == null)
            {
                return;
            }

            var line_data = new StringBuilder();
            uint gw = OriginalPage.GridWidth;
            uint gh = OriginalPage.GridHeight;
            int i;
            for (i = 0; i < gw + 1; i++)
            {
                line_data.Append(string.Format(" M{0},{1} L{0},{2}", i, 0, gh));
            }
            for (i = 0; i < gh + 1; i++)
            {
                // The argument order puts the loop index into the y position, giving a horizontal
                // line from x=0 to x=GridWidth.
                line_data.Append(string.Format(" M{1},{0} L{2},{0}", i, 0, gw));
            }
            string path_data = line_data.ToString();
            GridCellPathData = path_data;
        }

        private void UpdateBackground()
        {
            if (OriginalPage == null)
            {
                return;
            }

            // Converts the page's packed uint color into a brush using the page-specific element
            // rules.
            BackgroundBrush = UintToBrushConverter.CreateSolidColorBrush(OriginalPage.BackgroundColor,
                UintToBrushConverter.ElementType.Page);
        }

        #endregion

        public bool HasChanges
        {
            get
            {
                return _hasChanges;
            }
            // No equality check: every UpdateHasChanges call reaches Layout.UpdateHasChanges, so
            // the layout's aggregate flag is refreshed first and then HasChanges is raised.
            private set
            {
                _hasChanges = value;
                Layout.UpdateHasChanges();
                OnPropertyChanged("HasChanges");
            }
        }
        public bool HasInternalChanges
        {
            get
            {
                return _hasInternalChanges; 
            }
            set
            {
                _hasInternalChanges = value;
                UpdateHasChanges();
            }
        }

        public void UpdateHasChanges()
        {
            // A null button list counts as no button changes; for example, HasInternalChanges
            // false with one button reporting HasChanges gives true.
            HasChanges = HasInternalChanges || ((ButtonViewModels != null) && (ButtonViewModels.Any(p => p.HasChanges)));
        }

        public void ResetHasChanges()
        {
            // Buttons are cleared before the internal flag, so the recomputation triggered by the
            // HasInternalChanges setter already sees clean buttons. Unlike UpdateHasChanges, this
            // loop needs a non-null ButtonViewModels.
            foreach (var buttonViewModel in ButtonViewModels)
            {
                buttonViewModel.ResetHasChanges();
            }

            HasInternalChanges = false;
            UpdateHasChanges();
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public Visibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        public string GridCellPathData
        {
            get
            {
                return _gridCellPathData;
            }
            set
            {
                _gridCellPathData = value;
                OnPropertyChanged("GridCellPathData");
            }
        }

        public SolidColorBrush BackgroundBrush
        {
            get
            {
                return _backgroundBrush;
            }
            set
            {
                _backgroundBrush = value;
                OnPropertyChanged("BackgroundBrush");
            }
        }

        public bool Disposed { get; private set; }

        public bool UserButtonMode { get; set; }
		
		/// <summary>
		/// Removing an event handler that is no longer attached does nothing, so a second Dispose
		/// call only sets Disposed again.
		/// </summary>
		public void Dispose()
        {
            Disposed = true;
            OriginalPage.PropertyChanged -= OriginalPageOnPropertyChanged;
        }

		/// <summary>
		/// Pages start highlighted until a caller clears the flag.
		/// </summary>
		bool _isHighlighted = true;
        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set
            {
                _isHighlighted = value;
                OnPropertyChanged("IsHighlighted");
            }
        }

        public ButtonStates PageHighlightState
        {
            get { return _pageHighlightState; }
            set
            {
                _pageHighlightState = value;
                OnPropertyChanged("PageHighlightState");
            }
        }

        public void UpdatePlayingHighlight()
        {
            // Selects the layout buttons whose OriginalButton belongs to this page and that have a
            // playing counterpart; the others cannot contribute a state.
            var page_buttons =
                Layout.LayoutButtons.Where(
                    x => OriginalPage.Buttons.Contains(x.OriginalButton) && x.OriginalPlayingButton != null).ToList();
            var is_playing = page_buttons.Any(x => (x.OriginalPlayingButton.State & ButtonStates.Playing) != 0);
            var is_waiting = page_buttons.Any(x => (x.OriginalPlayingButton.State & ButtonStates.Awaiting) != 0);
            // Playing wins over Awaiting. The states are tested as bit flags, so a button with
            // both bits set counts as playing. No matching buttons yields None.
            if (is_playing)
            {
                PageHighlightState = ButtonStates.Playing;
            }
            else if (is_waiting)
            {
                PageHighlightState = ButtonStates.Awaiting;
            }
            else
            {
                PageHighlightState = ButtonStates.None;
            }
        }
    }
}
