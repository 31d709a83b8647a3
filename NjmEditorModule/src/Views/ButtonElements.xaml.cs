/*
 * Code-behind for a grid listing the playing items of the layout's selected button. Delete, Copy
 * and EditPhonogramm on MainDataGrid share one can-execute handler and one execute handler that
 * branch on e.Command. Delete removes the selected items and records each removal with the
 * layout's undo/redo manager. EditPhonogramm, a double-click and the add handler pass the button
 * to the layout and route the returned button through UpdateButtonPhonograms, which then selects
 * the newly appeared item. Double-clicks on the L, M and R cells cycle a gain level, and checking
 * a toggle recomputes the button's duration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using TORBEVIA.NJM.Manager;
using DBApi;
using NetHelpers;
using NJM.Model;
using NjmEditorModule.Behaviors;
using NjmEditorModule.Properties;
using NjmEditorModule.ViewModels;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels;
using Controls.Helpers;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using BriraVik.NewDesign.UndoRedoManagers;
using System.Windows.Controls;
using System.Windows.Input;

namespace NjmEditorModule.Views
{
	/// <summary>
	/// Interaction logic for ButtonElements.xaml
	/// </summary>
	public partial class ButtonElements: System.Windows.Controls.UserControl
	{
		/// <summary>
		/// fader_cell_MouseDown refreshes the target of this attached property's binding on the
		/// clicked Grid after a level changes, so the binding re-reads the new value.
		/// </summary>
		public static readonly DependencyProperty VerticalGainAlignmentProperty =
			DependencyProperty.RegisterAttached("VerticalGainAlignment", typeof (VerticalAlignment), typeof (ButtonElements), new FrameworkPropertyMetadata());

		public static VerticalAlignment GetVerticalGainAlignment(FrameworkElement element)
		{
			return (VerticalAlignment) element.GetValue(VerticalGainAlignmentProperty);
		}

		public static void SetVerticalGainAlignment(FrameworkElement element, VerticalAlignment value)
		{
			element.SetValue(VerticalGainAlignmentProperty, value);
		}

		public ButtonElements()
		{
			InitializeComponent();
			MainDataGrid.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, Command_Executed, OnCanExecute));
			MainDataGrid.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, Command_Executed, OnCanExecute));
			MainDataGrid.CommandBindings.Add(new CommandBinding(NjmEditorCommands.EditPhonogramm, Command_Executed, OnCanExecute));
		}

		private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (e.Command == ApplicationCommands.Copy)
			{
				// Copy is always disabled and marked handled so it stops here; Command_Executed
				// has no Copy branch.
				e.CanExecute = false;
				e.Handled = true;
				return;
			}

			if (e.Command == ApplicationCommands.Delete)
			{
				DataGrid dataGrid = e.Source as DataGrid;
				// SelectedIndex is -1 when no row is selected, so Delete and EditPhonogramm need a
				// DataGrid source with at least one selected row.
				e.CanExecute = dataGrid != null && dataGrid.SelectedIndex > -1;
				return;
			}

			if (e.Command == NjmEditorCommands.EditPhonogramm)
			{
				DataGrid dataGrid = e.Source as DataGrid;
				e.CanExecute = dataGrid != null && dataGrid.SelectedIndex > -1;
			}
		}

		private void Command_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Command == ApplicationCommands.Delete)
			{
				e.Handled = true;
				DataGrid dataGrid = e.Source as DataGrid;
				if (dataGrid == null) return;
				// Removal goes through the grid's editable collection view; when it reports
				// CanRemove false, nothing is removed.
				IEditableCollectionView itemsCollection = dataGrid.Items;
				if (!itemsCollection.CanRemove) return;
				// This is a hard cast, so a DataContext of another type throws here, whereas
				// AddPhonogram uses "as" and just returns.
				var layout = (LayoutViewModel)DataContext;
				if (layout == null) return;
				var selectedButton = layout.GetSelectedButton();
				if (selectedButton == null) return;

				// Runs after the removals and in both undo/redo callbacks. If rows remain but none
				// has Main set, the first becomes main. For example, deleting the main item of
				// three leaves two non-main items, so PlayingItems[0] gets Main = true.
				Action updateViewAction = () =>
				{
					bool needsExchangeMainItem = dataGrid.Items.Count > 0 && selectedButton.OriginalButton.PlayingItems.All(c => c.Main == false);
					if (needsExchangeMainItem)
						selectedButton.OriginalButton.PlayingItems[0].Main = true;
					dataGrid.Items.Refresh();
				};

				foreach (var item in dataGrid.SelectedItems.ToListCast<object>())
				{
					var playingItem = item as PlayingItem;
					// A non-PlayingItem ends the whole handler, so updateViewAction below is
					// skipped for that call.
					if (playingItem == null) return;

					itemsCollection.Remove(playingItem);

					// Each item is recorded as its own Remove change; the first callback adds the
					// item back to the button and the second removes it again, and both finish
					// with updateViewAction.
					layout.UndoRedoManager.UpdateItemChanges(playingItem, selectedButton, BriraVik.Properties.Resources.undoRedoRemovePlayItem,
						ChangeType.Remove, selectedButton, (pi_op, pi_bvm) =>
						{
							layout.AddButtonPlayingItem(playingItem, selectedButton, updateViewAction);
						}, (pi_op, pi_bvm) =>
						{
							layout.RemoveButtonPlayingItem(playingItem, selectedButton, updateViewAction);
						});
				}
				// The view is updated once after all the selected items are gone.
				updateViewAction();
			}
			else if (e.Command == NjmEditorCommands.EditPhonogramm)
			{
				var dataGrid = e.Source as DataGrid;
				EditPhonogram(dataGrid);
			}
		}

		private void EditPhonogram(DataGrid dataGrid)
		{
			PlayingItem playingItem = null;
			if (dataGrid != null)
				playingItem = dataGrid.SelectedItem as PlayingItem;

			// This is a hard cast like in the Delete branch; a null grid, an empty selection or no
			// selected button ends the edit with no change.
			var layout = (LayoutViewModel)DataContext;
			if (layout == null || playingItem == null)
				return;

			var button = layout.GetSelectedButton();
			if (button == null)
				return;

			var newButton = layout.PhonogrammEditItem(button.OriginalButton, playingItem.Id);
			UpdateButtonPhonograms(newButton, layout);
		}

		private void AddPhonogram(object sender, RoutedEventArgs e)
		{
			var layout = DataContext as LayoutViewModel;
			if (layout == null)
				return;

			var button = layout.GetSelectedButton();
			if (button == null)
				return;

			// The layout builds the button after the add; UpdateButtonPhonograms then selects
			// whatever item it added.
			var newButton = layout.PhonogrammAddMdbItem(button.OriginalButton);
			UpdateButtonPhonograms(newButton, layout);
		}

		public void UpdateButtonPhonograms(IButton newButton, LayoutViewModel layout)
		{
			// A null newButton leaves both the grid and the button untouched.
			if (newButton == null)
				return;

			// Ids are captured before the update so the callback can find the new item. For
			// example, ids [1,2] before and [1,2,3] after make item 3 current and focus the grid.
			// If no id is new, only the refresh happens.
			var currentPlayItemsIds = MainDataGrid.Items.SourceCollection.Cast<PlayingItem>().Select(c => c.Id).ToList();

			var button = layout.GetSelectedButton();
			if (button == null) return;
			button.Layout.UpdateButtonPlayingItems(button, newButton, () =>
					{
						MainDataGrid.Items.Refresh();

						var itemsCollection = MainDataGrid.Items.SourceCollection;
						if (itemsCollection == null) return;
						var newItem = itemsCollection.Cast<PlayingItem>().FirstOrDefault(c => !currentPlayItemsIds.Contains(c.Id));
						if (newItem == null)
							return;

						MainDataGrid.Items.MoveCurrentTo(newItem);
						MainDataGrid.Items.Refresh();
						MainDataGrid.Focus();
					});


		}

		private void fader_cell_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left) return;
			if (e.ClickCount != 2) return;

			// The row supplies the PlayingItem and the cell supplies the column; the column header
			// text L, M or R selects Levels index 0, 1 or 2.
			var grid_row = VisualHelper.TryFindParent<DataGridRow>((DependencyObject)sender, null);
			if (grid_row == null) return;
			var pi = grid_row.Item as PlayingItem;
			if (pi == null) return;

			var dGridCell = VisualHelper.TryFindParent<DataGridCell>((DependencyObject)sender, null);
			if (dGridCell == null) return;

			switch (dGridCell.Column.Header.ToString())
			{
				case "L":
					{
						// Steps to the next GainLevels value and wraps around. With n values, the
						// one at index n-1 becomes index 0. A level not in the list gives IndexOf
						// -1, so the result is the first value.
						pi.Levels[0] = _lstGainLevels[(_lstGainLevels.IndexOf(pi.Levels[0]) + 1) % _lstGainLevels.Count];
							  pi.LevelsNotifyPropertyChanged();
							  e.Handled = true;
							  break;
					}
				case "M":
					{
						pi.Levels[1] = _lstGainLevels[(_lstGainLevels.IndexOf(pi.Levels[1]) + 1) % _lstGainLevels.Count];
					pi.LevelsNotifyPropertyChanged();
					e.Handled = true;
					break;
					}
				case "R":
					{
						pi.Levels[2] = _lstGainLevels[(_lstGainLevels.IndexOf(pi.Levels[2]) + 1) % _lstGainLevels.Count];
					pi.LevelsNotifyPropertyChanged();
					e.Handled = true;
					break;
					}
			}
			// The handler must be attached to a Grid or this cast throws; the binding refresh runs
			// for any header, including unmatched ones.
			var grid = (Grid)sender;
			var binding = BindingOperations.GetBindingExpression(grid, VerticalGainAlignmentProperty);
			if (binding != null)
				binding.UpdateTarget();

		}

		
		/// <summary>
		/// Holds the values in the order Enum.GetValues returns them, which sets the cycle order
		/// used by fader_cell_MouseDown.
		/// </summary>
		private readonly List<GainLevels> _lstGainLevels = Enum.GetValues(typeof(GainLevels)).Cast<GainLevels>().ToList();

		private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left) return;
			if (e.ClickCount != 2) return;
			// Edits whatever row MainDataGrid has selected, not necessarily the element clicked.
			EditPhonogram(MainDataGrid);
			e.Handled = true;
		}

		private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
		{
			var layout = DataContext as LayoutViewModel;
			if (layout == null || layout.SelectedOriginalButton == null)
				return;
			var button = layout.SelectedOriginalButton as IButton;
			if (button == null)
				return;

			// A null result from the calculation stores a duration of 0.
			button.Duration = button.PlayingItems.CalculateDurationFromPlayingItems() ?? 0;
		}
	}
}
