/*
 * Adds entries to the menu model bound through MenuModel and routes clicks in the page list to the
 * editor layout. On Loaded it adds a separator and two items, Playback Settings and Properties,
 * each only when the menu lacks it. The editor view model is found by walking up the visual tree
 * to the enclosing NjmEditor2 and reading its DataContext. Preview handlers on the menu button
 * raise LostFocus on the focused element.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Contracts.Settings;
using Controls.Helpers;
using Microsoft.Practices.Prism.Commands;
using NJM.Model;
using NjmEditorModule.ViewModels;
using BriraVik;
using BriraVik.Converters;
using BriraVik.NewDesign.Pages;
using BriraVik.NewDesign.Utils;
using BriraVik.Properties;
using BriraVik.Views;

namespace NjmEditorModule.Views2
{
	/// <summary>
	/// Interaction logic for InlineHeaderView.xaml
	/// </summary>
	public partial class InlineHeaderView
	{
		public static readonly DependencyProperty MenuModelProperty = DependencyProperty.RegisterAttached(
			"MenuModel", typeof(IMenuItemBase), typeof(InlineHeaderView));
		public IMenuItemBase MenuModel
		{
			get { return (IMenuItemBase)GetValue(MenuModelProperty); }
			set { SetValue(MenuModelProperty, value); }
		}

		public static readonly DependencyProperty FilterOnAirItemsProperty = DependencyProperty.RegisterAttached(
			"FilterOnAirItems", typeof(bool), typeof(InlineHeaderView));
		public bool FilterOnAirItems
		{
			get { return (bool)GetValue(FilterOnAirItemsProperty); }
			set { SetValue(FilterOnAirItemsProperty, value); }
		}

		NjmEditorViewModel _mainVm;
		/// <summary>
		/// A null lookup result is not stored, so the tree search is retried on each access until
		/// it finds an editor.
		/// </summary>
		public NjmEditorViewModel MainVm
		{
			get { return _mainVm ?? (_mainVm = GetMainEditorVm()); }
		}

		public InlineHeaderView()
		{
			InitializeComponent();
			Loaded += OnLoaded;
		}

		void OnLoaded(object sender, RoutedEventArgs routed_event_args)
		{
			// The separator is added only when neither entry is present yet, so it comes once,
			// before both items.
			if (!MenuModel.Children.Any(x => x.Name == BriraVik.Properties.Resources.menu_PlaybackSettings || x.Name == BriraVik.Properties.Resources.menu_Properties))
			{
				MenuModel.Children.Add(new SeparatorMenuItem("PropertiesSeparator", true));
			}
			// Items are matched by name, so when Loaded fires again, for example after the control
			// re-enters the visual tree, no duplicates are added.
			if (MenuModel.Children.All(x => x.Name != BriraVik.Properties.Resources.menu_PlaybackSettings))
			{
				MenuModel.Children.Add(new CommonMenuItem(BriraVik.Properties.Resources.menu_PlaybackSettings,
					null, null, new DelegateCommand(MenuItem_OnClickPlaybackSettings))
				{IsVisible = true});
			}
			if (MenuModel.Children.All(x => x.Name != BriraVik.Properties.Resources.menu_Properties))
			{
				MenuModel.Children.Add(new CommonMenuItem(BriraVik.Properties.Resources.menu_Properties,
					null, null, new DelegateCommand(() =>
					{
						// The editor view model is looked up when the item is clicked, not when it
						// is added.
						StandartHeaderView.ShowNjmSettingsWindow(this, GetMainEditorVm().NjmPlayer);
					}))
				{ IsVisible = true });
			}
		}

		NjmEditorViewModel GetMainEditorVm()
		{
			var njmEditor = VisualHelper.TryFindParent<NjmEditor2>(this);
			return njmEditor != null ? njmEditor.DataContext as NjmEditorViewModel : null;
		}

		void MenuItem_OnClickPlaybackSettings()
		{
			// This needs the control to sit inside an NjmEditor2 whose DataContext is an
			// NjmEditorViewModel; otherwise the lookup or the cast fails.
			var vm = (NjmEditorViewModel)VisualHelper.TryFindParent<NjmEditor2>(this).DataContext;
			var player = vm.NjmPlayer;
			var manager = vm.NjmManager;
			var win = new PlaybackSettingsWindow(player, manager, !vm.Layout.PlayerMode)
			{WindowStartupLocation = WindowStartupLocation.CenterScreen};
			VisualHelper.ShowModal(win, this);
		}

		private void MenuButton_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// The LostFocus event is raised without moving keyboard focus, so handlers on the
			// focused element run before the menu takes the input.
			var focusedElement = Keyboard.FocusedElement;
			if (focusedElement != null)
				focusedElement.RaiseEvent(new RoutedEventArgs(LostFocusEvent));
		}

		void MenuButton_OnPreviewTouchDown(object sender, TouchEventArgs e)
		{
			var focusedElement = Keyboard.FocusedElement;
			if (focusedElement != null)
				focusedElement.RaiseEvent(new RoutedEventArgs(LostFocusEvent));
		}

		/// <summary>
		/// This selects the page under the pointer and ignores items whose DataContext is not a
		/// PageViewModel.
		/// </summary>
		void EventSetter_OnPreviewDown(object sender, EventArgs e)
		{
			var item = sender as ListViewItem;
			if (item == null) 
				return;
			var pvm = item.DataContext as PageViewModel;
			if (pvm == null)
				return;
			
			MainVm.Layout.SelectedPage = pvm;
		}

	}
}
