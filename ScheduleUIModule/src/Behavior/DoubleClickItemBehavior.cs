/*
 * Lets a NodeListView preview schedule items and expand media blocks on double-click. A
 * double-click on a schedule row closes all preview channels and restores the previously previewed
 * row. It then swaps the clicked row's style to PreviewStyle and starts a new preview channel for
 * the item's media on MainVm's player. A double-click on a media block row toggles its expansion
 * instead. The previewed row, its old style and its node are kept in three fields until ResetStyle
 * restores the style and disposes the channel, on playback end, a selection change, a start
 * failure or before the next preview.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Controls.DialogsNs.StandartDialogs;
using Controls.NodeListViewNs;
using Controls.ViewModels;
using TORBEVIA.Media;
using TORBEVIA.Media.Contracts;
using TORBEVIA.Schedule.Types;
using ScheduleUIModule.Model;
using ScheduleUIModule.ViewModels;

#pragma warning disable 618

namespace ScheduleUIModule.Behavior
{
	class DoubleClickItemBehavior : System.Windows.Interactivity.Behavior<NodeListView>
	{
		/// <summary>
		/// Style given to the row while its preview plays; ResetStyle puts the row's earlier style
		/// back.
		/// </summary>
		public static readonly DependencyProperty PreviewStyleProperty = DependencyProperty.Register("PreviewStyle",
			typeof(Style),
			typeof(DoubleClickItemBehavior),
			new PropertyMetadata((PropertyChangedCallback)null));

		public Style PreviewStyle
		{
			get { return (Style) GetValue(PreviewStyleProperty); }
			set { SetValue(PreviewStyleProperty, value); }
		}

		/// <summary>
		/// Supplies the PreviewPlayer used to open channels and the WindowService used to show
		/// start errors, so it must be set before a schedule row is double-clicked.
		/// </summary>
		public static readonly DependencyProperty MainVmProperty = DependencyProperty.Register("MainVm",
			typeof(ScheduleModuleViewModel),
			typeof(DoubleClickItemBehavior),
			new PropertyMetadata((PropertyChangedCallback)null));

		public ScheduleModuleViewModel MainVm
		{
			get { return (ScheduleModuleViewModel) GetValue(MainVmProperty); }
			set { SetValue(MainVmProperty, value); }
		}

		#region Overrides of Behavior

		protected override void OnAttached()
		{
			AssociatedObject.MouseDoubleClick += AssociatedObjectOnMouseDoubleClick;
			AssociatedObject.SelectionChanged += AssociatedObjectOnSelectionChanged;
			base.OnAttached();
		}

		#endregion

		private void AssociatedObjectOnSelectionChanged(object sender,
			SelectionChangedEventArgs selectionChangedEventArgs)
		{
			// Changing the selection ends any running preview and restores its row.
			if (_currentNode != null)
				ResetStyle();
		}

		private void AssociatedObjectOnMouseDoubleClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
		{
			// OriginalSource is the inner visual that was hit, so the walk goes up to the
			// enclosing row; a double-click outside any row finds null and is ignored.
			var itemLv =
				VisualHelper.TryFindParent<ListViewItem>(mouseButtonEventArgs.OriginalSource as Visual);
			var nodeItem = itemLv?.Content as NodeItemView;
			if (nodeItem == null) return;
			if (nodeItem.Source is ScheduleNodeItem)
				TryStartPreviewScheduleItem((IScheduleItem) nodeItem.Source.Tag, itemLv);
			else if (nodeItem.Source.Tag is IMediaBlock)
				nodeItem.Source.IsExpanded = !nodeItem.Source.IsExpanded;
		}

		/// <summary>
		/// These three are set together in TryStartPreviewScheduleItem and cleared together in
		/// ResetStyle.
		/// </summary>
		private ListViewItem _previewLvItem;
		private Style _lastNormalStyle;
		private ScheduleNodeItem _currentNode;

		private void TryStartPreviewScheduleItem(IScheduleItem scheduleItem, ListViewItem itemLv)
		{
			MainVm.PreviewPlayer.CloseAllChannels();
			ResetStyle();
			_currentNode = (itemLv.Content as NodeItemView)?.Source as ScheduleNodeItem;
			if (_currentNode == null) return;
			_previewLvItem = itemLv;
			// Kept before the swap so ResetStyle can restore exactly this style.
			_lastNormalStyle = itemLv.Style;
			itemLv.Style = PreviewStyle;
			try
			{
				_currentNode.PreviewChannel = MainVm.PreviewPlayer.AddChannel(scheduleItem.MediaItem);
				// Subscribed before Start so that the Ended state raised later triggers
				// ResetStyle.
				_currentNode.PreviewChannel.StateChanged += PreviewChannelOnStateChanged;
				_currentNode.PreviewChannel.Start();
			}
			catch (Exception e)
			{
				var errDialog = new ErrorDialog(ModuleLocalizer.Instance.TryGetLocalizedValue(ModuleLocalizer.Message_ErrorTitle),
					e.ToString());
				MainVm.WindowService.ShowDialog(errDialog);
				// Restores the row and, if AddChannel had succeeded, unsubscribes and disposes the
				// channel.
				ResetStyle();
			}
		}

		private void PreviewChannelOnStateChanged(object sender, MediaTransportState mediaTransportState)
		{
			if (mediaTransportState == MediaTransportState.Ended)
			{
				ResetStyle();
			}
		}

		private void ResetStyle()
		{
			// Dispatcher.Invoke runs the reset on the application's UI thread, so the row style
			// and channel are changed there whichever thread raised StateChanged.
			Application.Current.Dispatcher.Invoke(() =>
			{
				if (_previewLvItem != null)
					_previewLvItem.Style = _lastNormalStyle;
				if (_currentNode?.PreviewChannel != null)
				{
					_currentNode.PreviewChannel.StateChanged -= PreviewChannelOnStateChanged;
					_currentNode.PreviewChannel.Dispose();
					_currentNode.PreviewChannel = null;
					_currentNode = null;
					_lastNormalStyle = null;
					_previewLvItem = null;
				}
			});
		}
	}
}
