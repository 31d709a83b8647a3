/*
 * Builds a playback button's visual tree in code as a WPF Grid and repaints it from a
 * BaseButtonViewModel. When the DataContext becomes such a model, the view hands it three
 * callbacks (full refresh, interactive refresh, size refresh) so the model can push updates. A
 * size change asks the model for a full update and then queues a size refresh at background
 * priority. The full refresh copies brushes, title, icons and counter styling, then runs the size
 * and interactive refreshes; the interactive path updates the border, duration counter, progress
 * bars and back-counter badge, creating the bars and badge lazily. The update methods dereference
 * fields assigned by CreateElements without null checks, so it has to have run first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using BriraVik.Converters;
using BriraVik.NewDesign.Buttons.Utils;
using BriraVik.NewDesign.Buttons.ViewModels;
using NJM.Model;
using BriraVik.NewDesign.Utils.Extentions;

namespace BriraVik.NewDesign.Buttons.Views
{
    /// <summary>
    /// Abstract base: the element fields are protected and every update and build step is virtual,
    /// so derived views can reach and override them.
    /// </summary>
    public abstract class BaseButtonView : Grid
    {
        /// <summary>
        /// Pack URI of the resource dictionary whose keyed styles the two progress bar factories
        /// look up.
        /// </summary>
        private const string BUTTON_RESOURCES_PATH = "pack://application:,,,/BriraVik;component/NewDesign/Buttons/Views/Resorces/ButtonResources.xaml";
        /// <summary>
        /// Both progress bars stay null until a playing update first needs that kind; afterwards
        /// they are only shown or collapsed, never recreated.
        /// </summary>
        protected ProgressBar _playingStandartProgressBar;
        protected ProgressBar _playingVerticalProgressBar;
        protected Path _shapePath;
        protected Grid _elementsGrid;
        protected Grid _contentGrid;
        protected TextBlock _titleTextBlock;
        protected StackPanel _leftIconStackPanel;
        protected System.Windows.Controls.Image _dropImage;
        protected System.Windows.Controls.Image _overImage;
        protected System.Windows.Controls.Image _faderImage;
        protected StackPanel _rightIconStackPanel;
        protected System.Windows.Controls.Image _loopImage;
        protected TextBlock _counterTextBlock;
        /// <summary>
        /// Badge pieces are created on demand by CreateBackCounter; the Border is added to and
        /// removed from this grid's Children as the back timer turns on and off.
        /// </summary>
        protected Border _backCounterBorder;
        protected TextBlock _backCounterTextBlock;
        protected System.Windows.Controls.Image _airChannelImage;

        private readonly ResourceDictionary _buttonResources;

        /// <summary>
        /// Null whenever the DataContext is not a BaseButtonViewModel; OnSizeChanged checks it
        /// before doing anything.
        /// </summary>
        internal BaseButtonViewModel Model;
        /// <summary>
        /// Read only when the badge text block is first built; once that block exists, later
        /// changes to this field do not reach its FontSize.
        /// </summary>
        private double _backCounterTextBlockFontSize = 18;

        protected BaseButtonView()
        {
            Name = "MainGrid";
            // Setting Source loads the dictionary at once, so each button instance holds its own
            // copy of the progress bar styles.
            _buttonResources = new ResourceDictionary() { Source = new Uri(BUTTON_RESOURCES_PATH, UriKind.RelativeOrAbsolute) };
            DataContextChanged += OnDataContextChanged;
            SizeChanged += OnSizeChanged;

            // Turns off press-and-hold right-click emulation, tap and touch feedback and flick
            // gestures, so touch presses on the button act as plain presses without visual
            // feedback or gesture delays.
            Stylus.SetIsPressAndHoldEnabled(this, false);
            Stylus.SetIsTapFeedbackEnabled(this, false);
            Stylus.SetIsTouchFeedbackEnabled(this, false);
            Stylus.SetIsFlicksEnabled(this, false);
        }

        /// <summary>
        /// Runs on every DataContext change; a non-model context leaves Model null and registers
        /// nothing.
        /// </summary>
        internal virtual void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs arg)
        {
            Model = DataContext as BaseButtonViewModel;

            if (Model == null)
            {
                return;
            }

            // Method groups are passed in the order full, interactive, size; the model calls back
            // into this view through them.
            Model.SetUpdateViewActions(
                UpdateButtonFullContent,
                UpdateButtonInteractiveContent,
                UpdateButtonContentSize);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs size_changed_event_args)
        {
            if (Model == null)
            {
                return;
            }

            // Asks the model for a full update first; the size pass below is deferred until after
            // it.
            Model.UpdateFullContent();
            // Background priority runs after pending layout and render work, so fonts are resized
            // once the new size has been laid out; the lambda reads the Model field when it runs,
            // not when it is queued.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => UpdateButtonContentSize(Model)));
        }

        /// <summary>
        /// Full repaint: shape brushes, title text and styling, the icon images and counter
        /// styling, then the size and interactive passes.
        /// </summary>
        internal virtual void UpdateButtonFullContent(BaseButtonViewModel model)
        {
            _shapePath.Stroke = model.BorderBrush;
            _shapePath.Fill = model.BackgroundBrush;
            _shapePath.StrokeThickness = model.BorderThickness;

            // Title falls back in order: Title.TitleText if non-empty, else the first playing item
            // with Main set, else the first playing item, else empty. Example: empty TitleText
            // with items A (Main false) and B (Main true) gives "B".
            string lTitleText = string.Empty;

            if (!string.IsNullOrEmpty(model.Title.TitleText))
            {
                lTitleText = model.Title.TitleText;
            }
            else if (model.OriginalButton.PlayingItems != null && model.OriginalButton.PlayingItems.Any())
            {
                var lPlayingItem = model.OriginalButton.PlayingItems.FirstOrDefault(x => x.Main) ??
                                   model.OriginalButton.PlayingItems.FirstOrDefault();

                if (lPlayingItem != null)
                {
                    lTitleText = lPlayingItem.Title;
                }
            }

            _titleTextBlock.Text = lTitleText;
            _titleTextBlock.FontWeight = model.Title.ButtonTextFontWeight;
            _titleTextBlock.FontStyle = model.Title.ButtonTextFontStyle;
            _titleTextBlock.Foreground = model.Title.ButtonTextForeground;


            // A null family leaves whatever FontFamily the block already has rather than resetting
            // it.
            if (model.Title.ButtonTextFontFamily != null)
            {
                _titleTextBlock.FontFamily = new FontFamily(model.Title.ButtonTextFontFamily);
            }


            _dropImage.Source = model.LeftIconsArea.DropImage;
            _dropImage.Visibility = model.LeftIconsArea.DropImageVisibility;

            _overImage.Source = model.LeftIconsArea.OverImage;
            _overImage.Visibility = model.LeftIconsArea.OverImageVisibility;

            _faderImage.Source = model.LeftIconsArea.FaderImage;
            _faderImage.Visibility = model.LeftIconsArea.FaderImageVisibility;

            _loopImage.Source = model.RightIconsArea.LoopImage;
            _loopImage.Visibility = model.RightIconsArea.LoopImageVisibility;

            _airChannelImage.Source = model.RightIconsArea.AirChannelImageSource;
            _airChannelImage.Visibility = model.RightIconsArea.AirChannelImageVisibility;

            _counterTextBlock.FontWeight = model.RightIconsArea.ButtonCounterFontWeight;
            _counterTextBlock.FontStyle = model.RightIconsArea.ButtonCounterFontStyle;
            _counterTextBlock.Foreground = model.RightIconsArea.ButtonTextForeground;
            // Underline marks a time-stretched item; otherwise decorations are cleared.
            _counterTextBlock.TextDecorations = model.RightIconsArea.TimeStretch ? TextDecorations.Underline : null;

            if (model.RightIconsArea.ButtonCounterFontFamily != null)
            {
                _counterTextBlock.FontFamily = new FontFamily(model.RightIconsArea.ButtonCounterFontFamily);
            }

            // Size runs before the interactive pass, which sets the stroke again and refreshes the
            // counter and progress.
            UpdateButtonContentSize(model);
            UpdateButtonInteractiveContent(model);
        }

        /// <summary>
        /// Each font size is clamped to at least 1 because WPF rejects a FontSize of zero or below;
        /// for example 0 becomes 1 while 14 stays 14.
        /// </summary>
        internal virtual void UpdateButtonContentSize(BaseButtonViewModel model)
        {
            if (model.Title != null)
            {
                _titleTextBlock.FontSize = model.Title.ButtonTextFontSize > 0 ? model.Title.ButtonTextFontSize : 1;
            }

            if (model.RightIconsArea != null)
            {
                _counterTextBlock.FontSize = model.RightIconsArea.ButtonCounterFontSize > 0 ? model.RightIconsArea.ButtonCounterFontSize : 1;
            }

            // The back-counter size is only stored here; it is applied when CreateBackCounter next
            // builds the text block.
            if (model.ButtonBackCounterViewModel != null)
            {
                _backCounterTextBlockFontSize = model.ButtonBackCounterViewModel.BackTimerFontSize  > 0 ? model.ButtonBackCounterViewModel.BackTimerFontSize : 1;
            }
        }

        /// <summary>
        /// Lighter refresh for frequent updates: border and playing progress only, no title or
        /// icons.
        /// </summary>
        internal virtual void UpdateButtonInteractiveContent(BaseButtonViewModel model)
        {
            _shapePath.Stroke = model.BorderBrush;
            _shapePath.StrokeThickness = model.BorderThickness;

            UpdatePlayingProgress(model);
        }

        /// <summary>
        /// Counter shows the formatted duration only when the button has playing items; a null or
        /// empty list blanks it.
        /// </summary>
        internal virtual void UpdatePlayingProgress(BaseButtonViewModel model)
        {
            _counterTextBlock.Text = (model.OriginalButton.PlayingItems == null || model.OriginalButton.PlayingItems.Count == 0)
                                             ? string.Empty
                                             : model.RightIconsArea.Duratation.ToStringWithMinutes();

            // While playing, exactly one bar is visible, chosen by ProgressBarType; the other is
            // collapsed if it was ever created.
            if (model.IsPlaying)
            {
                if (model.ProgressBarType == ProgressBarStyle.VerticalLine)
                {
                    if (_playingVerticalProgressBar == null)
                    {
                        CreateVerticalProgressBar();
                    }

                    _playingVerticalProgressBar.Visibility = Visibility.Visible;
                    // Maximum is 1, so the position is a fraction: 0.25 fills a quarter, and
                    // values above 1 are coerced to a full bar.
                    _playingVerticalProgressBar.Value = model.PlayingSongPositionPersent;

                    if (_playingStandartProgressBar != null)
                    {
                        _playingStandartProgressBar.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (_playingStandartProgressBar == null)
                    {
                        CreateStandartProgressBar();
                    }

                    _playingStandartProgressBar.Visibility = Visibility.Visible;
                    _playingStandartProgressBar.Value = model.PlayingSongPositionPersent;

                    if (_playingVerticalProgressBar != null)
                    {
                        _playingVerticalProgressBar.Visibility = Visibility.Collapsed;
                    }
                }


                // Badge appears only when the back timer is enabled and has a non-zero time;
                // otherwise an attached badge is removed.
                if (model.ButtonBackCounterViewModel.Enabled && model.ButtonBackCounterViewModel.BackTimerTime != TimeSpan.Zero)
                {
                    if (_backCounterBorder == null || _backCounterTextBlock == null)
                    {
                        CreateBackCounter();
                    }

                    // Adding an element that already has a parent throws, so the Contains check
                    // keeps repeated updates from re-adding it.
                    if (!Children.Contains(_backCounterBorder))
                    {
                        Children.Add(_backCounterBorder);
                    }

                    _backCounterTextBlock.Text = model.ButtonBackCounterViewModel.BackTimerTime.ToSimpleString();
                    // Text and border turn red during the last seconds and dark green before that.
                    _backCounterTextBlock.Foreground = model.ButtonBackCounterViewModel.BackTimerLastSeconds ? Brushes.Red : Brushes.DarkGreen;
                    _backCounterBorder.BorderBrush = model.ButtonBackCounterViewModel.BackTimerLastSeconds ? Brushes.Red : Brushes.DarkGreen;
                }
                else if (_backCounterBorder != null && Children.Contains(_backCounterBorder))
                {
                    Children.Remove(_backCounterBorder);
                }
            }
            else
            {
                // Not playing: both existing bars are collapsed through the SetCollapse extension
                // and the badge is detached.
                if(_playingStandartProgressBar!=null)
                    _playingStandartProgressBar.SetCollapse();
                if(_playingVerticalProgressBar!=null)
                    _playingVerticalProgressBar.SetCollapse();

                if (_backCounterBorder != null && Children.Contains(_backCounterBorder))
                {
                    Children.Remove(_backCounterBorder);
                }
            }
            
        }

        /// <summary>
        /// Builds the static tree: the background shape, an inner five-row, three-column grid, the
        /// title, and the left and right icon strips.
        /// </summary>
        internal virtual void CreateElements()
        {
            // Negative margin lets the shape extend 3 px past the button edges; ZIndex -5 keeps it
            // behind everything else.
            _shapePath = new Path
            {
                Name = "ShapePath",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Stretch = Stretch.Fill,
                Margin = new Thickness(-3.0)
            };

            SetColumnSpan(_shapePath, 3);
            SetRowSpan(_shapePath, 5);
            SetZIndex(_shapePath, -5);
            Children.Add(_shapePath);

            // ClipToBounds keeps long titles and icons from drawing outside the inner grid's 2 px
            // inset.
            _elementsGrid = new Grid
                                {
                                    Margin = new Thickness(2),
                                    Name = "ElementGrid",
                                    ClipToBounds = true
                                };


            // Rows: 0 title (auto), 1 flexible space (star), 2 and 3 auto with the left icons in
            // row 3, 4 the standard progress bar.
            _elementsGrid.RowDefinitions.Add(new RowDefinition
                                                 {
                                                     Height = new GridLength(1, GridUnitType.Auto)
                                                 });

            _elementsGrid.RowDefinitions.Add(new RowDefinition
                                                 {
                                                     Height = new GridLength(1, GridUnitType.Star)
                                                 });

            _elementsGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            _elementsGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            // MinHeight keeps the progress row at least 2 px tall even while no bar is in it or
            // the bar is collapsed.
            _elementsGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto,
                MinHeight = 2
            });

            // Columns are 15 px, star, 15 px; the title, icon strips and bars all span the three.
            _elementsGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(15.0, GridUnitType.Pixel)
            });

            _elementsGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            _elementsGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(15.0, GridUnitType.Pixel)
            });

            Children.Add(_elementsGrid);

            _titleTextBlock = new TextBlock
                                  {
                                      Name = "TitleTextBlock",
                                      HorizontalAlignment = HorizontalAlignment.Center,
                                      VerticalAlignment = VerticalAlignment.Top,
                                      TextAlignment = TextAlignment.Center,
                                      ClipToBounds = true,
                                      Margin = new Thickness(2,0,2,0),
                                  };

            // Placement goes through the virtual AddTitleTextBlockToGrid, which by default puts
            // the title in row 0 across all columns.
            AddTitleTextBlockToGrid();

            CreateLeftStackElements();
            CreateRightStackElements();
        }

        /// <summary>
        /// Left strip sits in row 3 with a fixed 22 px height; icons run left to right as air
        /// channel, drop, over, fader, all collapsed until a full update sets their visibility.
        /// </summary>
        private void CreateLeftStackElements()
        {
            _leftIconStackPanel = new StackPanel()
            {
                Height = 22,
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Bottom
            };
           
            SetRow(_leftIconStackPanel, 3);
            SetColumnSpan(_leftIconStackPanel, 3);
            _elementsGrid.Children.Add(_leftIconStackPanel);

            _airChannelImage = new System.Windows.Controls.Image
            { //эйр канал
                Height = 20,
                Width = 20,
                Margin = new Thickness(2, 0, 2, 2),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Bottom,
                Visibility = Visibility.Collapsed
            };
            _leftIconStackPanel.Children.Add(_airChannelImage);

            _dropImage = new System.Windows.Controls.Image
            {
                Height = 20,
                Width = 20,
                Margin = new Thickness(2, 0, 2, 2),
                Visibility = Visibility.Collapsed
            };
            _leftIconStackPanel.Children.Add(_dropImage);

            _overImage = new System.Windows.Controls.Image
            {
                Height = 20,
                Width = 20,
                Margin = new Thickness(2, 0, 2, 2),
                Visibility = Visibility.Collapsed
            };
            _leftIconStackPanel.Children.Add(_overImage);

            _faderImage = new System.Windows.Controls.Image
            {
                Height = 20,
                Width = 20,
                Margin = new Thickness(2, 0, 2, 2),
                Visibility = Visibility.Collapsed
            };
            _leftIconStackPanel.Children.Add(_faderImage);

            
        }

        /// <summary>
        /// Right strip spans rows 0 to 3 and is bottom-aligned, so the loop icon and counter sit at
        /// the bottom right just above the progress row.
        /// </summary>
        private void CreateRightStackElements()
        {
            _rightIconStackPanel = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Bottom,
                Margin=new Thickness(0,0,2,0)
            };
            SetRowSpan(_rightIconStackPanel, 4);
            SetColumnSpan(_rightIconStackPanel, 3);
            _elementsGrid.Children.Add(_rightIconStackPanel);

            _loopImage = new System.Windows.Controls.Image
            {
                Height = 20,
                Width = 20,
                Margin = new Thickness(2),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Bottom,
                Visibility = Visibility.Collapsed
            };
            _rightIconStackPanel.Children.Add(_loopImage);

            // Negative top and bottom margins let the counter text sit tighter in the strip than
            // its line height.
            _counterTextBlock = new TextBlock()
            {
                TextAlignment = TextAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom,
                Margin = new Thickness(2,-2, 0, -2)
            };

            _rightIconStackPanel.Children.Add(_counterTextBlock);
        }

        /// <summary>
        /// Builds the text block and border independently, each only if missing; the border is not
        /// added to Children here, as UpdatePlayingProgress does that.
        /// </summary>
        internal virtual void CreateBackCounter()
        {
            if (_backCounterTextBlock == null)
            {
                // "9" is only initial text; UpdatePlayingProgress overwrites it before the badge
                // is shown, and MinWidth 27 keeps short values from shrinking the badge.
                _backCounterTextBlock = new TextBlock()
                   {
                       Background = Brushes.Transparent,
                       TextAlignment = TextAlignment.Center,
                       Margin = new Thickness(3, -2, 3, 0),
                       MinWidth = 27,
                       Text = "9",
                       FontSize = _backCounterTextBlockFontSize,
                       Foreground = Brushes.Red
                   };
            }
            

            if (_backCounterBorder == null)
            {
                // Right/top alignment with negative margins pushes the rounded badge past the
                // button's top-right corner.
                _backCounterBorder = new Border
                    {
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Top,
                        Margin = new Thickness(0,-4,-4,0),
                        BorderThickness = new Thickness(2),
                        CornerRadius = new CornerRadius(12),
                        Background = Brushes.White,
                        Child = _backCounterTextBlock,
                        Visibility = Visibility.Visible,
                        BorderBrush=Brushes.Red
                    };

                // ZIndex 20 keeps the badge above the progress bars (2), and the spans are set on
                // this outer grid, where the badge is added.
                SetZIndex(_backCounterBorder, 20);
                SetColumnSpan(_backCounterBorder, 3);
                SetRowSpan(_backCounterBorder, 5);
            }
        }

        /// <summary>
        /// Standard bar lives in row 4 of the inner grid; a missing style key yields a null Style,
        /// so the default ProgressBar look is used. It starts collapsed and the caller makes it
        /// visible.
        /// </summary>
        private void CreateStandartProgressBar()
        {
            _playingStandartProgressBar = new ProgressBar
            {
                Maximum = 1,
                Style = _buttonResources["ProgressBarPlaybackStyleStandart"] as Style,
                Visibility = Visibility.Collapsed
            };

            SetColumnSpan(_playingStandartProgressBar, 3);
            SetRow(_playingStandartProgressBar, 4);
            SetZIndex(_playingStandartProgressBar, 2);

            _elementsGrid.Children.Add(_playingStandartProgressBar);
        }

        /// <summary>
        /// Vertical bar spans all five rows so its style can draw over the whole button face.
        /// </summary>
        private void CreateVerticalProgressBar()
        {
            _playingVerticalProgressBar = new ProgressBar
            {
                Maximum = 1,
                Style = _buttonResources["ProgressBarPlaybackStyleVertical"] as Style,
                Visibility = Visibility.Collapsed
            };

            SetColumnSpan(_playingVerticalProgressBar, 3);
            SetRowSpan(_playingVerticalProgressBar, 5);
            SetZIndex(_playingVerticalProgressBar, 2);

            _elementsGrid.Children.Add(_playingVerticalProgressBar);
        }

        /// <summary>
        /// Default placement: row 0 of the inner grid across all three columns.
        /// </summary>
        internal virtual void AddTitleTextBlockToGrid()
        {
            SetColumnSpan(_titleTextBlock, 3);

            _elementsGrid.Children.Add(_titleTextBlock);
        }
    }
}
